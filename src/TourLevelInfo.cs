/// <summary>
/// One generated tournament stage: the level file to play and the HP its enemies or its boss
/// get (the other value is 0).
/// </summary>
public class TourLevelInfo
{
    public string levelName;
    public float enemyHP;
    public float bossHP;

    public TourLevelInfo(string levelName, float enemyHP, float bossHP)
    {
        this.levelName = levelName;
        this.enemyHP = enemyHP;
        this.bossHP = bossHP;
    }
}
