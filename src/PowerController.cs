/*
 * Shows the player's bullet power level as UI indicator objects and a text label. Start refreshes
 * the display every 0.1 seconds for the first 2 seconds and then stops, so later changes appear
 * only when UpdateText or GetPower is called again.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;


public class PowerController : SingletonGame<PowerController>
{
    public UnityEngine.UI.Text mesh;
    PlayerController playerCtrl;
    public int levelPower;
    public GameObject[] powerIndex;
    public GameObject superObj;
    /// <summary>
    /// Finds the PlayerController once; GetPower reads its bullet level and super flag.
    /// </summary>
    void Awake()
    {
        playerCtrl = FindObjectOfType<PlayerController>();
    }
    void Start()
    {
        UpdateLevelText(GetPower());
        // Repeats from time 0; CancelUpdateText stops it after 2 seconds.
        InvokeRepeating("UpdateText", 0, 0.1f);
        Invoke("CancelUpdateText", 2);
    }

    public void CancelUpdateText()
    {
        CancelInvoke("UpdateText");
    }

    public void UpdateText()
    {
        UpdateLevelText(GetPower());
    }
    /// <summary>
    /// Lights indicators 0 through levelBull inclusive, so powerIndex needs more entries than the
    /// highest level. Returns "S" while super, "M" at the maximum, otherwise the 1-based level,
    /// e.g. levelBull 4 gives "5".
    /// </summary>
    public string GetPower()
    {
        levelPower = playerCtrl.levelBull;

        for (int i = 0; i < powerIndex.Length; i++)
        {
            powerIndex[i].SetActive(false);
        }

        for (int i = 0; i <= levelPower; i++)
        {
            powerIndex[i].SetActive(true);
        }

        if (playerCtrl.super)
        {
            superObj.SetActive(true);
            for (int i = 0; i < powerIndex.Length; i++)
            {
                powerIndex[i].SetActive(true);
            }

            return "S";
        }
        else if (playerCtrl.levelBull == 9 + DecodeData.Get(GAMESTATE.LIMIT_POWER + (Player.Instance.GetTypeShip() + 1).ToString(), 0)
            || (ItemManager.isPvpFullSkill && playerCtrl.levelBull == 13))
        {
            superObj.SetActive(false);
            return "M";

        }
        else
        {
            superObj.SetActive(false);
            return (playerCtrl.levelBull + 1).ToString();
        }
    }
    void UpdateLevelText(System.Object value)
    {
        if (mesh != null)
        {
            mesh.text = value.ToString();
        }
    }
}
