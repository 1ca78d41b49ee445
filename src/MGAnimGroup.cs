using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one state on a group of animators in turn, delay seconds apart (scaled by
/// shotDelayMult, which the boss lowers as it speeds up). An animation event starts it.
/// </summary>
public class MGAnimGroup : MonoBehaviour
{
    public Animator[] anims = new Animator[0];
    public float delay = 0.1f;
    [HideInInspector]
    public float shotDelayMult = 1f;

    public void Play(string stateName)
    {
        StopAllCoroutines();
        StartCoroutine(PlayInTurn(stateName));
    }

    IEnumerator PlayInTurn(string stateName)
    {
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].Play(stateName);
            }

            if (i < anims.Length - 1)
            {
                yield return new WaitForSeconds(delay * shotDelayMult);
            }
        }
    }
}
