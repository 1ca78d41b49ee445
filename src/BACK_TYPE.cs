/// <summary>
/// Where the device back button currently is: on the Home screen or elsewhere.
/// </summary>
public enum BACK_TYPE
{
    NONE,
    HOME
}
