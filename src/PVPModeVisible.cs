/*
 * Locks or unlocks a PvP mode button at start from three gates checked in order: the 1v1-played
 * flag, total combat power, and player level. The first failing gate shows the lock visuals and
 * stops; only when all pass is the button made interactable and the default sprite restored.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

using UnityEngine.UI;

public class PVPModeVisible : MonoBehaviour
{
    public bool pvp1vs1Condition;
    public int cPCondition;
    public int levelCondition;
    public Image buttonImage;
    public Sprite buttonImageDisable;

    Sprite buttonImageDefault;

    public GameObject lockState;

    Button mButton;

    /// <summary>
    /// Caches the inspector sprite before Start can swap it, so DectiveLock has something to
    /// restore.
    /// </summary>
    void Awake()
    {
        
        mButton = GetComponent<Button>();
        if (buttonImage != null)
            buttonImageDefault = buttonImage.sprite;
    }
   
	// Use this for initialization
	void Start ()
    {
        // Only this gate also disables interaction; the CP and level gates change the visuals but
        // leave interactable as set in the inspector.
        if (pvp1vs1Condition && PlayerPrefs.GetInt("PvP1Played", 0) == 0) 
        {
            mButton.interactable = false;
            ActiveLock();
            return;
        }

        // A fresh manager is built just to compute total CP for the comparison.
        CombatPowerManager combatPower = new CombatPowerManager();
        if (combatPower.CalculateTotalCP() < cPCondition)
        {
            ActiveLock();
            return;
        }

        if (DecodeData.Get(GAMESTATE.LEVEL, 0) < levelCondition)
        {
            ActiveLock();
            return;
        }

        mButton.interactable = true;
        DectiveLock();
    }

    void DectiveLock()
    {
        if (buttonImage != null)
            buttonImage.sprite = buttonImageDefault;
        if (lockState != null)
            lockState.SetActive(false);
    }

    void ActiveLock()
    {
        if (buttonImage != null)
            buttonImage.sprite = buttonImageDisable;
        if (lockState != null)
            lockState.SetActive(true);
    }
}
