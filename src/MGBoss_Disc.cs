using UnityEngine;

/// <summary>
/// A boss's spinning disc: one full turn every rotDuration seconds (the boss shortens it when it
/// speeds up), clockwise unless clockwise is off.
/// </summary>
public class MGBoss_Disc : MonoBehaviour
{
    public float rotDuration = 4f;
    public bool clockwise = true;

    void Update()
    {
        if (rotDuration > 0f)
        {
            transform.Rotate(0f, 0f, (clockwise ? -360f : 360f) / rotDuration * Time.deltaTime);
        }
    }
}
