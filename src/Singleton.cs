/// <summary>
/// The game's name for the plugin's singleton base: the same instance as ABIPlugins.Singleton.
/// </summary>
public class Singleton<T> : ABIPlugins.Singleton<T> where T : UnityEngine.MonoBehaviour
{
}
