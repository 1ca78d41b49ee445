/// <summary>
/// The game's name for the plugin's popup base: the same instance as ABIPlugins.SingletonPopup.
/// </summary>
public class SingletonPopup<T> : ABIPlugins.SingletonPopup<T> where T : UnityEngine.MonoBehaviour
{
}
