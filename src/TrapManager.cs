using System.Collections;
using UnityEngine;

/// <summary>
/// The traps of a level (event levels, drone missions and campaign levels from 149): one of them
/// goes off now and then while the game is playing. In PvP it also plays the opponent's ship skill
/// and super wing against the player.
/// </summary>
public class TrapManager : MonoBehaviour
{
    public GameObject[] traps;
    /// <summary>
    /// The trap of each ship's PvP skill, by ship number - 1.
    /// </summary>
    public GameObject[] skillShipTraps;
    public GameObject shieldTrap;
    public float timeBetweenTraps = 8f;
    public float trapDuration = 3f;
    public float skillDuration = 5f;

    private void OnEnable()
    {
        StartCoroutine(TrapLoop());
    }

    private IEnumerator TrapLoop()
    {
        while (traps != null && traps.Length > 0)
        {
            yield return new WaitForSeconds(timeBetweenTraps);
            if (GameManager.state != GameManager.State.Playing)
            {
                continue;
            }
            GameObject trap = traps[Random.Range(0, traps.Length)];
            trap.SetActive(true);
            yield return new WaitForSeconds(trapDuration);
            trap.SetActive(false);
        }
    }

    public void StopAll()
    {
        StopAllCoroutines();
        SetAll(traps, false);
        StopAllSkillShip();
    }

    public void ActiveSkillShip(int ship)
    {
        if (skillShipTraps == null || ship < 1 || ship > skillShipTraps.Length || skillShipTraps[ship - 1] == null)
        {
            return;
        }
        skillShipTraps[ship - 1].SetActive(true);
    }

    public void StopAllSkillShip()
    {
        SetAll(skillShipTraps, false);
        if (shieldTrap != null)
        {
            shieldTrap.SetActive(false);
        }
    }

    /// <summary>
    /// The opponent's super wing: a shield that blocks the player's bullets for a while.
    /// </summary>
    public void ActiveShield()
    {
        if (shieldTrap == null)
        {
            return;
        }
        shieldTrap.SetActive(true);
        StartCoroutine(HideLater(shieldTrap, skillDuration));
    }

    private IEnumerator HideLater(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    private static void SetAll(GameObject[] objs, bool active)
    {
        if (objs == null)
        {
            return;
        }
        foreach (GameObject obj in objs)
        {
            if (obj != null)
            {
                obj.SetActive(active);
            }
        }
    }
}
