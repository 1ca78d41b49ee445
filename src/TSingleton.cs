/*
 * Lazy singleton for MonoBehaviour types. Instance returns the cached object if there is one,
 * otherwise the first T found in the scene. Failing both, it creates a "[T]" GameObject kept
 * across scene loads and adds T to it.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
		private static T _instance;
		public static T Instance {
			get {
				// Unity reports a destroyed object as equal to null, so a destroyed instance
				// triggers a fresh lookup.
				if (_instance == null) {
					_instance = FindObjectOfType<T> ();
					if (_instance == null) {
						GameObject obj = new GameObject ();
						obj.name = "[" + typeof(T).Name + "]";
						DontDestroyOnLoad (obj);
						_instance = obj.AddComponent<T> ();
					}
				}
				return _instance;
			}
		}
}
