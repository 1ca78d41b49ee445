using ChatService;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Private conversation of the clan chat with one member, used to challenge them: the challenger
/// opens a clan room and sends its code, the other side accepts, joins the room and answers.
/// </summary>
public class ClanPvPPrivateMessage : MonoBehaviour
{
    public const string INVITE = "pvp_invite:";
    public const string ACCEPT = "pvp_accept";

    public ClanRoomManager clanRoomManager;
    /// <summary>Shown to the challenger until the other side joins.</summary>
    public GameObject WaitingJoinRoom;
    public GameObject invitePanel;
    public Text txtInvite;

    /// <summary>Chat sender id of the member talked to.</summary>
    public string targetSenderId;

    private string inviteRoom;

    void OnEnable()
    {
        ChatHandler.Instance.OnMessage += OnMessage;
    }

    void OnDisable()
    {
        ChatHandler.Instance.OnMessage -= OnMessage;
    }

    /// <summary>
    /// Opens a clan room with a new code and sends the code to the member.
    /// </summary>
    public void ClickInvite()
    {
        string room = Random.Range(100000, 1000000).ToString();
        clanRoomManager.OnClickCreate(room);
        ChatHandler.Instance.SendPrivateMessage(targetSenderId, INVITE + room);
        WaitingJoinRoom.SetActive(true);
        ClanPvPChat.Instance.SetUserStatus(ChatUserState.Playing);
    }

    public void ClickAccept()
    {
        invitePanel.SetActive(false);
        clanRoomManager.OnClickJoin(inviteRoom);
    }

    /// <summary>
    /// Tells the challenger the challenge was accepted.
    /// </summary>
    public void SenMessageAccept()
    {
        ChatHandler.Instance.SendPrivateMessage(targetSenderId, ACCEPT);
        ClanPvPChat.Instance.SetUserStatus(ChatUserState.Playing);
    }

    void OnMessage(ChatMessage message)
    {
        if (message.channel != null || !message.text.StartsWith(INVITE))
        {
            return;
        }
        targetSenderId = message.sender;
        inviteRoom = message.text.Substring(INVITE.Length);
        txtInvite.text = ChatUserData.Parse(message.sender).name;
        invitePanel.SetActive(true);
    }
}
