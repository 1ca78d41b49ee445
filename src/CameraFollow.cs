using System.Collections;
using UnityEngine;

/// <summary>
/// The play camera: it leans a little toward the ship's side and shakes on bombs and blasts.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// How far the camera goes with the ship's x.
    /// </summary>
    public float followRate = 0.1f;
    public float shakeTime = 0.3f;
    public float shakePower = 0.15f;

    private Vector3 basePosition;
    private Vector3 shakeOffset;

    private void Awake()
    {
        basePosition = transform.position;
    }

    private void LateUpdate()
    {
        Vector3 pos = basePosition;
        if (target != null)
        {
            pos.x += target.position.x * followRate;
        }
        transform.position = pos + shakeOffset;
    }

    public void ShakeCamera()
    {
        StopAllCoroutines();
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        for (float t = 0f; t < shakeTime; t += Time.unscaledDeltaTime)
        {
            shakeOffset = new Vector3(Random.Range(-shakePower, shakePower), Random.Range(-shakePower, shakePower), 0f);
            yield return null;
        }
        shakeOffset = Vector3.zero;
    }
}
