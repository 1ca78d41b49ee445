/// <summary>
/// One reward of a gift code to display: its id (1 gold ... 20 epic chest) and amount.
/// </summary>
public class Infor1
{
    public int id;
    public int data;
}
