/// <summary>
/// State of the device back button; endGameSuccess marks that the end-game screen has been reached.
/// </summary>
public class EventBackButton : Singleton<EventBackButton>
{
    public bool endGameSuccess;
}
