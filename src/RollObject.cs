/*
 * Spins the object about its local z axis at speedRoll degrees per second, starting from its
 * rotation when enabled and never stopping while active.
 */
using UnityEngine;

public class RollObject : MonoBehaviour 
{
    bool roll = false;
    Vector3 tmp;
    Transform mTransform;
    public float speedRoll;

    void Awake()
    {
        mTransform = transform;
    }

    void OnEnable()
    {
        roll = true;
        tmp = transform.localRotation.eulerAngles;
    }

    void Update()
    {
        if (roll)
        {
            tmp.z += Time.deltaTime * speedRoll;
            mTransform.localRotation = Quaternion.Euler(tmp);
        }
    }
}
