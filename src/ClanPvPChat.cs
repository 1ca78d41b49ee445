using UnityEngine;

/// <summary>
/// The clan chat screen where members challenge each other to a 1v1: its private conversation
/// with the challenger, the waiting overlay, and the status the player shows in chat.
/// </summary>
public class ClanPvPChat : Singleton<ClanPvPChat>
{
    public ClanPvPPrivateMessage privateMessage;
    public GameObject waiting;

    public void ShowWaiting()
    {
        waiting.SetActive(true);
    }

    public void HideWaiting()
    {
        waiting.SetActive(false);
    }

    public void SetUserStatus(ChatUserState state)
    {
        ChatHandler.Instance.SetUserStatus(state);
    }
}
