using UnityEngine;

/// <summary>
/// Ties this object's existence to its target's: once the target has been destroyed, this object
/// is destroyed too (for effects taken out of their owner's hierarchy).
/// </summary>
public class MGAttachExistance : MonoBehaviour
{
    public GameObject target;

    void Update()
    {
        // Unset is not the same as gone: only a target that was set and then destroyed counts.
        if (!ReferenceEquals(target, null) && target == null)
        {
            Destroy(gameObject);
        }
    }
}
