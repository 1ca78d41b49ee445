using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a boss animator's object and takes that animator's events to the boss: the next shot,
/// beam start and end, the end of the die animation, and the states the parts' animators play.
/// When a part dies the boss excludes its shot states here, or switches its animator off.
/// </summary>
public class MGAnimEvent : MonoBehaviour
{
    [HideInInspector]
    public MGBossController owner;

    readonly Dictionary<Animator, List<string>> excludedStates = new Dictionary<Animator, List<string>>();

    /// <summary>
    /// The part animator no longer plays this state through PlayChildState.
    /// </summary>
    public void ExcludeChildAnimState(Animator childAnim, string stateName)
    {
        if (!excludedStates.TryGetValue(childAnim, out List<string> states))
        {
            states = new List<string>();
            excludedStates[childAnim] = states;
        }

        if (!states.Contains(stateName))
        {
            states.Add(stateName);
        }
    }

    /// <summary>
    /// Switches off the animator at this path under this object.
    /// </summary>
    public void OnDisableAnimator(string path)
    {
        Transform t = transform.Find(path);
        Animator childAnim = t != null ? t.GetComponent<Animator>() : null;

        if (childAnim != null)
        {
            childAnim.enabled = false;
        }
    }

    /// <summary>
    /// Animation event: every part animator under this object plays the state, except those that
    /// have it excluded or are switched off.
    /// </summary>
    public void PlayChildState(string stateName)
    {
        foreach (Animator childAnim in GetComponentsInChildren<Animator>())
        {
            if (childAnim.gameObject == gameObject || !childAnim.enabled)
            {
                continue;
            }

            if (excludedStates.TryGetValue(childAnim, out List<string> states) && states.Contains(stateName))
            {
                continue;
            }

            childAnim.Play(stateName);
        }
    }

    /// <summary>
    /// Animation event at the end of a shot: the boss goes on to its next shot.
    /// </summary>
    public void SwitchShotType()
    {
        owner.SwitchShotType();
    }

    public void StartBeam()
    {
        owner.isUsingBeam = true;
    }

    public void StopBeam()
    {
        owner.isUsingBeam = false;
    }

    /// <summary>
    /// Animation event at the end of the die animation: the boss is destroyed.
    /// </summary>
    public void OnDieAnimEnd()
    {
        owner.Die();
    }
}
