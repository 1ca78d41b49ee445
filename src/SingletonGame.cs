/// <summary>
/// Singleton of a gameplay scene; it does not outlive the scene unless it keeps itself.
/// </summary>
public class SingletonGame<T> : ABIPlugins.Singleton<T> where T : UnityEngine.MonoBehaviour
{
}
