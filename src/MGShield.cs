using UnityEngine;

/// <summary>
/// A shield (a boss's, or the player's front shield in the pong fight): engaged, its object is
/// shown and its colliders stop what hits it; disengaged, it is hidden.
/// </summary>
public class MGShield : MonoBehaviour
{
    public ParticleSystem psEngage;

    public bool isEngaged
    {
        get { return gameObject.activeSelf; }
    }

    public void Engage(bool engaged)
    {
        gameObject.SetActive(engaged);

        if (engaged && psEngage != null)
        {
            psEngage.Play(true);
        }
    }
}
