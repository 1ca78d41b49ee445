/// <summary>
/// The tabs of the clan shop; the int value indexes PopupShop.ListMarket.
/// </summary>
public enum TypeMarket
{
    Special,
    Skin,
    Card,
    Other,
}
