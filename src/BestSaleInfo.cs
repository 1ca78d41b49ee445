/// <summary>
/// The best sale that is running: its type is the pack to offer (1..10).
/// </summary>
public class BestSaleInfo
{
    public int type;
}
