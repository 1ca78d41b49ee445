using ChatService;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world chat panel: opening it connects to chat; it lists what is said on the world channel
/// and sends what the player types.
/// </summary>
public class ChatPanelManager : Singleton<ChatPanelManager>
{
    public const int MAX_LINES = 50;

    public GameObject panel;
    public Text txtMessages;
    public InputField inputMessage;
    public Button btnSend;

    public bool isShowed;

    private readonly System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();

    void Start()
    {
        btnSend.onClick.AddListener(() => ClickSend());
    }

    void OnEnable()
    {
        ChatHandler.Instance.OnMessage += OnMessage;
    }

    void OnDisable()
    {
        ChatHandler.Instance.OnMessage -= OnMessage;
    }

    public void OnClickShow()
    {
        if (!ChatHandler.Instance.IsConnected)
        {
            ChatHandler.Instance.Connect();
        }
        panel.SetActive(true);
        isShowed = true;
    }

    public void OnHideClick()
    {
        panel.SetActive(false);
        isShowed = false;
    }

    /// <summary>
    /// An empty text is not sent.
    /// </summary>
    public void ClickSend()
    {
        string text = inputMessage.text.Trim();
        if (text == string.Empty)
        {
            return;
        }
        ChatHandler.Instance.Publish(ChatHandler.WORLD_CHANNEL, text);
        inputMessage.text = string.Empty;
    }

    void OnMessage(ChatMessage message)
    {
        if (message.channel != ChatHandler.WORLD_CHANNEL)
        {
            return;
        }
        lines.Add(ChatUserData.Parse(message.sender).name + ": " + message.text);
        if (lines.Count > MAX_LINES)
        {
            lines.RemoveAt(0);
        }
        txtMessages.text = string.Join("\n", lines);
    }
}
