/// <summary>
/// A message to the player from the game's server, shown from the home screen's mail button.
/// </summary>
public class MessageInfo
{
    public string Content;
}
