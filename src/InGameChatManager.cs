using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chat of a 1v1 match: short chat bubbles during play, and after the match the wish to play
/// again or to go on chatting. A wish takes effect when both players made it.
/// </summary>
public class InGameChatManager : SingletonGame<InGameChatManager>
{
    public const float BUBBLE_SECONDS = 3f;

    public GameObject controlButtons;
    public GameObject myBubble;
    public Text txtMyChat;
    public GameObject optBubble;
    public Text txtOptChat;
    /// <summary>Marks that the opponent asked for a replay or to chat.</summary>
    public GameObject optReplayMark;
    public GameObject optGoChatMark;
    /// <summary>Text of each short chat code, code 1 first.</summary>
    public string[] shortChats;

    /// <summary>Chat sender id of the opponent who wants to go on chatting.</summary>
    public string optChatSenderId;

    private bool isMyReplay;
    private bool isOptReplay;
    private bool isMyGoChat;
    private bool isOptGoChat;

    public void ClickReplay()
    {
        isMyReplay = true;
        GameManager.Instance.RegisterReplay();
    }

    public void ClickGoChat()
    {
        isMyGoChat = true;
        GameManager.Instance.RegisterGoChat();
    }

    public void ClickShortChat(int chatCode)
    {
        GameManager.Instance.SendShortChat(chatCode);
    }

    public void HideControlButton()
    {
        if (controlButtons != null)
        {
            controlButtons.SetActive(false);
        }
    }

    public bool IsReplayAfterMatch()
    {
        return isMyReplay && isOptReplay;
    }

    public bool IsGoChatAfterMatch()
    {
        return isMyGoChat && isOptGoChat;
    }

    public void OpponentRegisterGoChat(string chatSenderId)
    {
        isOptGoChat = true;
        optChatSenderId = chatSenderId;
        if (optGoChatMark != null)
        {
            optGoChatMark.SetActive(true);
        }
    }

    public void OpponentRegisterReplay()
    {
        isOptReplay = true;
        if (optReplayMark != null)
        {
            optReplayMark.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the player's own chat; the code is then cleared so the next data sync does not send
    /// it again.
    /// </summary>
    public void ShowMyShortChat(int chatCode)
    {
        ShowBubble(myBubble, txtMyChat, chatCode);
        PvPGameManager.playerData.chatCode = 0;
    }

    public void ShowOptShortChat(int chatCode)
    {
        ShowBubble(optBubble, txtOptChat, chatCode);
    }

    private void ShowBubble(GameObject bubble, Text text, int chatCode)
    {
        if (bubble == null || shortChats == null || chatCode < 1 || chatCode > shortChats.Length)
        {
            return;
        }
        text.text = shortChats[chatCode - 1];
        bubble.SetActive(true);
        StartCoroutine(IHideBubble(bubble));
    }

    private IEnumerator IHideBubble(GameObject bubble)
    {
        yield return new WaitForSeconds(BUBBLE_SECONDS);
        bubble.SetActive(false);
    }
}
