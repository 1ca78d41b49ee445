/// <summary>
/// The developers MGDebug logs for, each with its colour.
/// </summary>
public enum DevId
{
    NONE,
    Truong,
    Hiep,
    Dung,
    Tan,
    Thanh,
    Quarelix = Truong,
    Syvaza = Hiep,
}
