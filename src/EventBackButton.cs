using UnityEngine.SceneManagement;

/// <summary>
/// State of the device back button; endGameSuccess marks that the end-game screen has been reached.
/// </summary>
public class EventBackButton : Singleton<EventBackButton>
{
    public bool endGameSuccess;

    /// <summary>
    /// HOME while the Home scene is the active one, NONE anywhere else.
    /// </summary>
    public BACK_TYPE type
    {
        get { return SceneManager.GetActiveScene().name == "Home" ? BACK_TYPE.HOME : BACK_TYPE.NONE; }
    }
}
