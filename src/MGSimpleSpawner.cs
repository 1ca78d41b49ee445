/// <summary>
/// The boss's main spawner, tied to one of its shots: spawnPhaseShot holds that shot's phase and
/// index, and the boss leaves the shot out while ships of the last wave are still alive.
/// </summary>
public class MGSimpleSpawner : MGSpawner
{
    public int[] spawnPhaseShot = new int[0];
}
