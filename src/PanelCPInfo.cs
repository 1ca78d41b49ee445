using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help panel of combat power: the player's power and the power each PvP league starts at, with
/// the player's league marked.
/// </summary>
public class PanelCPInfo : SingletonPopup<PanelCPInfo>
{
    public Text txtCombatPower;
    /// <summary>Power where leagues 2 to 5 start.</summary>
    public Text[] txtLeagueStart;
    /// <summary>Marker of each league, 1 to 5.</summary>
    public GameObject[] currentLeague;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
    }

    public void Show()
    {
        CombatPowerManager cpManager = new CombatPowerManager();
        float[] ranges = cpManager.combatPowerPvPRanges;
        if (ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config != null && ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config.combatPowerPvPRanges != null)
        {
            ranges = ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config.combatPowerPvPRanges;
        }
        txtCombatPower.text = ItemManager.combatPower.ToString("n0");
        for (int i = 0; i < txtLeagueStart.Length && i < ranges.Length; i++)
        {
            txtLeagueStart[i].text = ranges[i].ToString("n0");
        }
        int league = cpManager.GetPvPRangeByCombat(ItemManager.combatPower, ranges);
        for (int i = 0; i < currentLeague.Length; i++)
        {
            currentLeague[i].SetActive(i == league - 1);
        }
        Show(null);
    }

    void ClickClose()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
}
