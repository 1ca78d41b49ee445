using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message popup: OK runs the confirm action, close runs the close action, each after the
/// popup hides. The OK button shows only when there is a confirm action.
/// </summary>
public class DialogConfirm : SingletonPopup<DialogConfirm>
{
    public Text txtMessage;
    public Text txtOk;
    public Button btnOk;
    public Button btnClose;

    private Action okAction;
    private Action closeAction;

    void Awake()
    {
        btnOk.onClick.AddListener(ClickOk);
        btnClose.onClick.AddListener(ClickClose);
    }

    public void Show(string message, Action okCallback = null, Action closeCallback = null, string openTxtForOk = "")
    {
        txtMessage.text = message;
        okAction = okCallback;
        closeAction = closeCallback;
        btnOk.gameObject.SetActive(okCallback != null);
        if (!string.IsNullOrEmpty(openTxtForOk))
        {
            txtOk.text = openTxtForOk;
        }
        Show();
    }

    public void ClickOk()
    {
        Action action = okAction;
        Hide(action);
    }

    public void ClickClose()
    {
        Action action = closeAction;
        Hide(action);
    }
}
