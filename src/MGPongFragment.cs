/*
 * Keeps the ball's fragments list matched to the fragments that are enabled. It relies on
 * MGPongBall.instance existing whenever a fragment is enabled or disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGPongFragment : MonoBehaviour
{
    void OnEnable()
    {
        MGPongBall.instance.fragments.Add(this);
    }

    void OnDisable()
    {
        MGPongBall.instance.fragments.Remove(this);
    }
}
