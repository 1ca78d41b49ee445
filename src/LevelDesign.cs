/*
 * Plain records filled from JSON by LoadLevelDesign: per-level fly timing, plus the per-wave fly
 * limits, group flag and path type that EnemyAttackDesign reads.
 */
using System.Collections.Generic;

public class LevelDesign
{
    public int level { get; set; }
    public float timeFly { get; set; }
    public float speedFlyBullet { get; set; }
    public float delayFlyBullet { get; set; }
    public List<WaveLevel> listWave = new List<WaveLevel>();
}

public class WaveLevel
{
    public int wave { get; set; }
    public int maxEnemyFly { get; set; }
    public int maxFlyAttack { get; set; }
    public int goGroup { get; set; }
    public int typeFlyPath { get; set; }
}
