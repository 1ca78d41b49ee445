using UnityEngine;

/// <summary>
/// Spins a boss part about Z at degPerSec. It starts from, and returns to, its rest angle when
/// enabled or disabled, unless zeroOnEnable or zeroOnDisable is off (a stunned boss freezes its
/// spins in place that way).
/// </summary>
public class MGSpin : MonoBehaviour
{
    public float degPerSec = 90f;
    public bool zeroOnEnable = true;
    public bool zeroOnDisable = true;

    void OnEnable()
    {
        if (zeroOnEnable)
        {
            transform.localRotation = Quaternion.identity;
        }
    }

    void OnDisable()
    {
        if (zeroOnDisable)
        {
            transform.localRotation = Quaternion.identity;
        }
    }

    void Update()
    {
        transform.Rotate(0f, 0f, degPerSec * Time.deltaTime);
    }
}
