/// <summary>
/// One enemy entry of a wave's data file (Resources/DataEnemy), read by SpawnEnemy and handed to
/// Enemy.SetInfo.
/// </summary>
public class EnemyObject
{
    public int hp;
    public int pointForDie;
    public bool dropBonus;
    /// <summary>
    /// 0 drops the plain bonus, 1 a star, 2 and 3 a bomb.
    /// </summary>
    public int dropType;
    public int percentBonus;
    public bool isFire;
    public bool isLoop;
    public float timeLoop;
    public float delayStartFire;
    public float speedBullet;
    public bool isFrozenAttack;
    public bool isShield;
    public float timeDelayShield;
    public int typeEnemy;
    public bool isFireBomb;
}
