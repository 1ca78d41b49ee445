// Stand-in for the ABIPlugins plugin's popup base: Show activates the popup and stacks it, Hide
// takes it off the stack, deactivates it and runs the callbacks.
using System;
using UnityEngine;

namespace ABIPlugins
{
    public class SingletonPopup<T> : Singleton<T>, IPopup where T : MonoBehaviour
    {
        Action hiddenAction;

        public void Show(Action callback = null)
        {
            PopupManager.Instance.Push(this);
            gameObject.SetActive(true);
            callback?.Invoke();
        }

        /// <summary>
        /// With overlay false the popups on show are hidden first; hiddenCallback runs when this
        /// popup is next hidden.
        /// </summary>
        public void Show(Action callback, bool overlay, Action hiddenCallback = null)
        {
            if (!overlay)
            {
                foreach (IPopup popup in PopupManager.Instance.popupStacks.ToArray())
                {
                    if (popup != (IPopup)this) popup.Hide();
                }
            }
            hiddenAction = hiddenCallback;
            Show(callback);
        }

        public void Hide(Action callback = null)
        {
            PopupManager.Instance.Remove(this);
            gameObject.SetActive(false);
            Action hidden = hiddenAction;
            hiddenAction = null;
            hidden?.Invoke();
            callback?.Invoke();
        }
    }
}
