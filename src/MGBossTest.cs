using UnityEngine;

/// <summary>
/// Marks the boss test scene: while it is there, GameManager loads no level, so the boss placed in
/// the scene is played alone.
/// </summary>
public class MGBossTest : MonoBehaviour
{
    public static MGBossTest instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
