/*
 * Plain data holder for a friend's profile and game stats, filled in a single call by SetData.
 */
using UnityEngine;

public class Friends {
    public Friends()
    {

    }

    public string id;
    public string name;

    public int score;
    public int level;
    public int bestSpaceship;

    public int limit;
    public int power;
    public int highWaveEndless;
    public int combatPower;
    /// <summary>
    /// Copies each argument to its field; note that highWave is stored in highWaveEndless.
    /// </summary>
    public void SetData(string id,string name,int score,int level,int bestSpaceship,int limit ,int power,int highWave ,int combatPower)
    {
        this.id = id;
        this.name = name;
        this.score = score;
        this.level = level;
        this.bestSpaceship = bestSpaceship;
        this.limit = limit;
        this.power = power;
        this.highWaveEndless = highWave;
        this.combatPower = combatPower;
    }
}
