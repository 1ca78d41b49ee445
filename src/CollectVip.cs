/*
 * Drives one VIP reward button whose claim status is kept in PlayerPrefs under CollectVip plus
 * vipIndex. OnEnable reads that status to pick the button sprite, the shared claim effect and the
 * caption. ClickClaim pays out only when the status is 1: it moves the status to 2, lets
 * VipController react and shows the navigation buttons. It then grants the fixed reward for this
 * vipIndex and shows it in the reward panel. ClickGoCard is a separate path that records a
 * recommended card and loads the Card scene.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collect vip.
/// index: 0=> don't received, 1=> received, 2=> collected.
/// </summary>
public class CollectVip : MonoBehaviour 
{
    public Button btnClaim;

    public Text txtClaim;

    private Image imgClaim;

    /// <summary>
    /// VIP level of this button; it builds the PlayerPrefs key and picks the reward case, with
    /// rewards defined for 1 through 12.
    /// </summary>
    public int vipIndex;

    /// <summary>
    /// Caches the Image on this object, which ChangeStatusButton reskins, and wires the claim click
    /// once.
    /// </summary>
    private void Awake()
    {
        imgClaim = gameObject.GetComponent<Image>();

        btnClaim.onClick.AddListener(ClickClaim);
    }

    /// <summary>
    /// Refreshes from the saved status each time the object is enabled, so a status saved while it
    /// was hidden is reflected when it shows.
    /// </summary>
    void OnEnable()
    {
        ChangeStatusButton(PlayerPrefs.GetInt("CollectVip" + vipIndex, 0));
    }

    /// <summary>
    /// The status indexes VipController.sprClaim directly, so it must fall within that array. The
    /// claim effect lives on VipController and is shared, so whichever button refreshes last
    /// decides whether it shows. Status 0 and 1 show the claim caption; 2 shows done.
    /// </summary>
    void ChangeStatusButton(int index)
    {
        Debug.Log(index);
        imgClaim.sprite = VipController.instance.sprClaim[index];
        if (index == 1)
        {
            VipController.instance.fxClaim.SetActive(true);
        }
        else
        {
            VipController.instance.fxClaim.SetActive(false);
        }

        // txtClaim is optional; a button without a caption only changes sprite.
        if (txtClaim != null)
        {
            if (index < 2)
            {
                txtClaim.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_claim);
            }
            else
            {
                txtClaim.text= LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_done);
            }
        }
    }

    /// <summary>
    /// Sets static ItemManager fields, which outlive the scene change, then loads the Card scene.
    /// </summary>
    public void ClickGoCard(int indexCard)
    {
        ItemManager.isHome = false;

        ItemManager.cardRecommend = indexCard;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        WaitScene.Instance.LoadScene("Card");
    }

    /// <summary>
    /// Only status 1 pays out. Status 2 is written before any reward is given, so a repeat click
    /// fails the check and cannot pay twice.
    /// </summary>
    void ClickClaim()
    {
        MGDebug.Log(DevId.Quarelix, "ClickClaim");
        if (PlayerPrefs.GetInt("CollectVip" + vipIndex, 0) == 1)
        {
            MGDebug.Log(DevId.Quarelix, "ClickClaim2");

            PlayerPrefs.SetInt("CollectVip" + vipIndex, 2);
            ChangeStatusButton(2);
            VipController.instance.CheckCollectVip(vipIndex);
            // Next shows while VipController's index is under 12, previous while it is over 1.
            if (VipController.instance.index < 12)
            {
                VipController.instance.next.gameObject.SetActive(true);
            }
            if (VipController.instance.index > 1)
            {
                VipController.instance.previous.gameObject.SetActive(true);
            }
            AnalysticManager.Instance.VipGet(vipIndex);

            SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS, false);
            // Each case credits currency or items, then shows ids and amounts paired by position.
            // The entries with amount 0 accompany the card values raised in cases 1, 6, 9, 10, 11
            // and 12. Indexes outside 1 to 12 still mark the claim and log analytics but grant
            // nothing.
            switch (vipIndex)
            {
                case 1:
                    {
                        GoldInapp.Instance.UpdateGold(1000, CollectGold.VIPreward);
                        // Card values are only raised, never lowered: a value already at 1 or
                        // above is left as it is.
                        if (DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0) < 1)
                            DecodeData.Set(GAMESTATE.CARD_SHEILD_TIME, 1);

                        int[] items = { 1, 29 };
                        int[] amounts = { 1000, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 2:
                    {
                        GoldInapp.Instance.UpdateCrystal(2, CollectCrystal.VIPreward);
                        ItemManager.numPower += 2;
                        ItemManager.Instance.UpdateNumPower(false);

                        int[] items = { 2, 3 };
                        int[] amounts = { 2, 2 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 3:
                    {
                        GoldInapp.Instance.UpdateGold(4000, CollectGold.VIPreward);
                        ItemManager.numSuper += 2;
                        ItemManager.Instance.UpdateNumSuper(false);

                        int[] items = { 1, 4 };
                        int[] amounts = { 4000, 2 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 4:
                    {
                        GoldInapp.Instance.UpdateCrystal(5, CollectCrystal.VIPreward);
                        ItemManager.numLife += 5;
                        ItemManager.Instance.UpdateNumLife(false);

                        int[] items = { 2, 6 };
                        int[] amounts = { 5, 5 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 5:
                    {
                        GoldInapp.Instance.UpdateGold(10000, CollectGold.VIPreward);
                        GoldInapp.Instance.UpdateCrystal(10, CollectCrystal.VIPreward);

                        int[] items = { 1, 2 };
                        int[] amounts = { 10000, 10 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 6:
                    {
                        ItemManager.numShield += 5;
                        ItemManager.Instance.UpdateNumShield(false);

                        // Same raise-only rule: the slow bullet card value is set to 1 only when
                        // it is still 0 or below.
                        if (DecodeData.Get(GAMESTATE.CARD_SLOW_BULLET, 0) < 1)
                            DecodeData.Set(GAMESTATE.CARD_SLOW_BULLET, 1);

                        int[] items = { 5, 30 };
                        int[] amounts = { 5, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 7:
                    {
                        GoldInapp.Instance.UpdateCrystal(30, CollectCrystal.VIPreward);
                        ItemManager.numShield += 10;
                        ItemManager.Instance.UpdateNumShield(false);

                        int[] items = { 2, 5 };
                        int[] amounts = { 30, 10 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 8:
                    {
                        GoldInapp.Instance.UpdateGold(50000, CollectGold.VIPreward);
                        GoldInapp.Instance.UpdateCrystal(50, CollectCrystal.VIPreward);

                        int[] items = { 1, 2 };
                        int[] amounts = { 50000, 50 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 9:
                    {
                        GoldInapp.Instance.UpdateGold(100000, CollectGold.VIPreward);
                        // Raises the value to 4 only when it is lower, e.g. 2 becomes 4 but 5
                        // stays 5; cases 10 to 12 follow the same rule.
                        if (DecodeData.Get(GAMESTATE.CARD_SUPER_TIME, 0) < 4)
                            DecodeData.Set(GAMESTATE.CARD_SUPER_TIME, 4);

                        int[] items = { 1, 31 };
                        int[] amounts = { 100000, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 10:
                    {
                        GoldInapp.Instance.UpdateCrystal(100, CollectCrystal.VIPreward);
                        if (DecodeData.Get(GAMESTATE.CARD_POWER, 0) < 4)
                            DecodeData.Set(GAMESTATE.CARD_POWER, 4);

                        int[] items = { 2, 32 };
                        int[] amounts = { 100, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 11:
                    {
                        ItemManager.Instance.AddNormalChest(30);
                        if (DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0) < 4)
                            DecodeData.Set(GAMESTATE.CARD_QUEST_DROP, 4);

                        int[] items = { 24, 35 };
                        int[] amounts = { 30, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }
                case 12:
                    {
                        ItemManager.Instance.AddEpicChest(30);
                        if (DecodeData.Get(GAMESTATE.CARD_DRONE_TIME, 0) < 4)
                            DecodeData.Set(GAMESTATE.CARD_DRONE_TIME, 4);

                        int[] items = { 25, 36 };
                        int[] amounts = { 30, 0 };

                        UIRewardAll.instance.ShowItem(items, amounts, false, false);
                        break;
                    }

                default:
                    break;
            }
        }
    }
}
