/// <summary>
/// The starter pack offered, by play-day tier (ItemManager.GetStarterPackOnDay gives 1 to 4).
/// </summary>
public enum StarterPack
{
    Pack1 = 1,
    Pack2 = 2,
    Pack3 = 3,
    Pack4 = 4
}
