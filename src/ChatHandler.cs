using System;
using ChatService;
using UnityEngine;

/// <summary>
/// The chat client: connects the local player to the chat service under their sender id, keeps
/// the world channel subscribed, sets the status others see, sends channel and private messages,
/// and hands what arrives to OnMessage on the frame loop.
/// </summary>
public class ChatHandler : Singleton<ChatHandler>
{
    public const string WORLD_CHANNEL = "world";
    public static readonly string[] DEFAULT_CHANNELS = { WORLD_CHANNEL };

    /// <summary>The Facebook id of a logged-in player.</summary>
    public string facebookId;

    public event Action<ChatMessage> OnMessage;

    private readonly ChatClient client = new ChatClient();

    public ChatUserData User { get; private set; }

    public bool IsConnected
    {
        get { return client.IsConnected; }
    }

    /// <summary>
    /// Connects under the player's name and subscribes the default channels; the status is Online.
    /// </summary>
    public void Connect()
    {
        User = ChatUserData.Create(PlayerPrefs.GetString("NameUser", "NoName"));
        client.Connect(User.SenderID);
        foreach (string channel in DEFAULT_CHANNELS)
        {
            client.Subscribe(channel);
        }
        SetUserStatus(ChatUserState.Online);
    }

    public void Disconnected()
    {
        client.Disconnect();
    }

    public void UnsubscribeDefaultChannels()
    {
        foreach (string channel in DEFAULT_CHANNELS)
        {
            client.Unsubscribe(channel);
        }
    }

    public void SetUserStatus(ChatUserState state)
    {
        client.Status = (int)state;
    }

    public void Publish(string channel, string text)
    {
        client.Publish(channel, text);
    }

    /// <summary>
    /// False when the user is not connected to chat.
    /// </summary>
    public bool SendPrivateMessage(string senderId, string text)
    {
        return client.SendPrivateMessage(senderId, text);
    }

    void Update()
    {
        ChatMessage message;
        while (client.TryReceive(out message))
        {
            if (OnMessage != null)
            {
                OnMessage(message);
            }
        }
    }

    void OnDestroy()
    {
        client.Disconnect();
    }
}
