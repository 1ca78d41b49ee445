/// <summary>
/// What made an impact effect; every impact the game spawns is a bullet hit.
/// </summary>
public enum ImpactType
{
    BulletImpact
}
