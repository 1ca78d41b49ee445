using UnityEngine;

/// <summary>
/// A wave that LevelManager starts: the spawner of enemies (SpawnEnemy) or of rocks (SpawnRock).
/// </summary>
public abstract class BaseSpawner : MonoBehaviour
{
    /// <summary>
    /// Starts the wave; the spawner removes itself once the wave is cleared.
    /// </summary>
    public abstract void StartSpawn();
}
