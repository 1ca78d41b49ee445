using System;

/// <summary>
/// The waiting spinner shown while a request runs. Hiding it with a message shows the message in
/// DialogConfirm, whose OK runs the callback.
/// </summary>
public class UIWating : SingletonPopup<UIWating>
{
    public void Hide(Action callback, string message = null)
    {
        Hide(message, callback, null);
    }

    public void Hide(string message, Action callback = null, string txtOk = null)
    {
        base.Hide();
        if (string.IsNullOrEmpty(message))
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        DialogConfirm.Instance.Show(message, callback, null, txtOk);
    }
}
