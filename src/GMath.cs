/// <summary>
/// Small number helpers for rewards.
/// </summary>
public static class GMath
{
    /// <summary>
    /// Rounds an amount to the nearest hundred, halves up, e.g. 1249 gives 1200 and 1250 gives 1300.
    /// </summary>
    public static int Round(int value)
    {
        return (value + 50) / 100 * 100;
    }
}
