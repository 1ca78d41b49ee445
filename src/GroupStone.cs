/// <summary>
/// A wave of rocks as the editor export tools (CreateDataRock, CreateDataChicken) start it; the
/// exported entries go straight into the JSON array.
/// </summary>
public class GroupStone
{
}
