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

        /// <summary>The plugin's show with or without its opening animation; no animation plays here.</summary>
        public void Show(Action callback, bool animate)
        {
            Show(callback);
        }

        public void Hide(Action callback = null)
        {
            PopupManager.Instance.Remove(this);
            gameObject.SetActive(false);
            callback?.Invoke();
            Action onHide = hideCallback;
            hideCallback = null;
            onHide?.Invoke();
        }

        Action hideCallback;

        /// <summary>Shows the popup, on the popup stack only when stacked; hideCallback runs once it hides.</summary>
        public void Show(Action callback, bool stacked, Action hideCallback)
        {
            this.hideCallback = hideCallback;
            if (stacked) PopupManager.Instance.Push(this);
            gameObject.SetActive(true);
            callback?.Invoke();
        }
    }
}
