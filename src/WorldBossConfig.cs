/// <summary>
/// The world boss on now: its id and kind (BossWorldType), its HP, whether it is dead and how many
/// players are fighting it.
/// </summary>
public class WorldBossConfig
{
    public int id { get; set; }
    public int bossType { get; set; }
    public long startHp { get; set; }
    public long currHp { get; set; }
    public bool dead { get; set; }
    public int userCount { get; set; }
}
