// Stand-in for the ABIPlugins plugin's popup base: Show activates the popup and stacks it, Hide
// takes it off the stack, deactivates it and runs the callback.
using System;
using UnityEngine;

namespace ABIPlugins
{
    public class SingletonPopup<T> : Singleton<T>, IPopup where T : MonoBehaviour
    {
        public void Show(Action callback = null)
        {
            PopupManager.Instance.Push(this);
            gameObject.SetActive(true);
            callback?.Invoke();
        }

        /// <summary>Shows the popup, on the popup stack when pushToStack; hideCallback runs when it is hidden next.</summary>
        public void Show(Action callback, bool pushToStack, Action hideCallback = null)
        {
            if (pushToStack) PopupManager.Instance.Push(this);
            onHidden = hideCallback;
            gameObject.SetActive(true);
            callback?.Invoke();
        }

        Action onHidden;

        public void Hide(Action callback = null)
        {
            PopupManager.Instance.Remove(this);
            gameObject.SetActive(false);
            Action hidden = onHidden;
            onHidden = null;
            hidden?.Invoke();
            callback?.Invoke();
        }
    }
}
