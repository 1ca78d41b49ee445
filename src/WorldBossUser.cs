/// <summary>
/// A player's damage to a world boss: the last turn's damage and the total so far.
/// </summary>
public class WorldBossUser
{
    public WorldBossUser()
    {
    }

    public WorldBossUser(string id, string name, int bossId, long damage, long total)
    {
        this.id = id;
        this.name = name;
        this.bossId = bossId;
        this.damage = damage;
        this.total = total;
    }

    public string id { get; set; }
    public string name { get; set; }
    public int bossId { get; set; }
    public long damage { get; set; }
    public long total { get; set; }
}
