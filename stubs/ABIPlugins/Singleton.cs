// Stand-in for the ABIPlugins plugin's singleton bases: Instance finds the live component of its
// type (active or not) or creates one on a new GameObject.
using System.Linq;
using UnityEngine;

namespace ABIPlugins
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (T)Engine.FindObjects(typeof(T), true).FirstOrDefault();
                    if (instance == null) instance = Create();
                }
                return instance;
            }
        }

        internal static T Create()
        {
            var go = new GameObject(typeof(T).Name);
            if (typeof(IPopup).IsAssignableFrom(typeof(T))) go.SetActive(false);
            return go.AddComponent<T>();
        }
    }

    /// <summary>A popup that PopupManager stacks while it shows.</summary>
    public interface IPopup
    {
        void Hide(System.Action callback = null);
    }
}
