using UnityEngine;

/// <summary>
/// Marks an enemy bullet (the autopilot looks for these in the bullet pool). A bullet that leaves
/// the screen by more than margin is put away for reuse.
/// </summary>
public class EBull : MonoBehaviour
{
    public float halfScreenWidth = 3.5f;
    public float halfScreenHeight = 6.25f;
    public float margin = 1f;

    void Update()
    {
        Vector3 pos = transform.position;

        if (Mathf.Abs(pos.x) > halfScreenWidth + margin || Mathf.Abs(pos.y) > halfScreenHeight + margin)
        {
            gameObject.SetActive(false);
        }
    }
}
