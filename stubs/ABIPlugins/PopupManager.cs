// Stand-in for the ABIPlugins plugin's popup manager: the stack of popups on show.
using System.Collections.Generic;
using System.Linq;

namespace ABIPlugins
{
    public class PopupManager : Singleton<PopupManager>
    {
        public Stack<IPopup> popupStacks = new Stack<IPopup>();

        /// <summary>The plugin loads its popup prefabs here; prefabs are engine assets and none exist here.</summary>
        public void Preload() { }

        /// <summary>Hides the top popup; false when none is showing.</summary>
        public bool SequenceHidePopup()
        {
            if (popupStacks.Count == 0) return false;
            popupStacks.Peek().Hide();
            return true;
        }

        internal void Push(IPopup popup)
        {
            Remove(popup);
            popupStacks.Push(popup);
        }

        internal void Remove(IPopup popup)
        {
            if (!popupStacks.Contains(popup)) return;
            popupStacks = new Stack<IPopup>(popupStacks.Where(p => p != popup).Reverse());
        }
    }
}
