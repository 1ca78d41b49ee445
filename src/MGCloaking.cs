using UnityEngine;

/// <summary>
/// Cloaks a boss (from its animation events): its sprites fade to cloakedAlpha and it cannot be
/// damaged until it uncloaks.
/// </summary>
public class MGCloaking : MonoBehaviour
{
    public MGBossController owner;
    public SpriteRenderer[] renderers = new SpriteRenderer[0];
    public float cloakedAlpha = 0.15f;
    public bool isCloaked;

    void Awake()
    {
        if (owner == null)
        {
            owner = GetComponentInParent<MGBossController>();
        }
    }

    public void Cloak(bool cloaked)
    {
        isCloaked = cloaked;

        foreach (SpriteRenderer sr in renderers)
        {
            if (sr != null)
            {
                Color c = sr.color;
                c.a = cloaked ? cloakedAlpha : 1f;
                sr.color = c;
            }
        }

        if (owner != null)
        {
            owner.canTakeDamage = !cloaked;
        }
    }
}
