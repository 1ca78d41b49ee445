/*
 * One row of the achievements list. SetUpData or SetUpFull fills in the title, progress bar,
 * counters, stars and dialog backgrounds, and ClickGetButton claims the crystal reward once
 * SetUpData has marked the row successful. A claim adds one to the tier count stored in
 * PlayerPrefs under the row's id, grants the crystals, and asks AchivementController and UIQuest
 * to refresh. SetUpData must therefore run before any click, because it sets idData and crystal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;
using Localization;

public class AchivementModel : MonoBehaviour
{
    public int index;
    public Text title;
    public Button btnGet;
    public GameObject imgDone;
    public Image percent;
    public Text txtCrystal;
    public int crystal;
    string idData;
    public Text txtMax;
    public Text txtCurrent;
    public GameObject[] listStar;
    bool success;
    public GameObject effectTake;

    public GameObject stampV6;
    public Image[] imgDialog;

    public Sprite sprDisable;

	// Use this for initialization
	void Start ()
    {
        btnGet.onClick.AddListener(ClickGetButton);
        // The VIP stamp appears only when VIP is above 5 and the claim button is hidden, which
        // SetUpFull does for fully completed rows.
        if (ItemManager.vip > 5 && !btnGet.gameObject.activeSelf)
        {
            stampV6.SetActive(true);
        }
        else
        {
            stampV6.SetActive(false);
        }
	}

    public void ClickGetButton()
    {
        // Clicks are ignored on rows that SetUpData did not mark successful, even when the button
        // is visible.
        if (!success)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK_GETCOINDAILY);
        Instantiate(effectTake, btnGet.transform.position, Quaternion.identity);
        btnGet.GetComponent<ImageChange>().ChangeImageUI(0);
        // Kills the pulsing scale tween started in SetUpData, completing it so the button is not
        // left part-way through a scale.
        btnGet.transform.DOKill(true);

        // The value under idData is the number of tiers claimed, so a claim moves the row on by
        // one tier, for example from 2 to 3.
        PlayerPrefs.SetInt(idData, PlayerPrefs.GetInt(idData, 0) + 1);
        int level = PlayerPrefs.GetInt(idData, 0);

        // VIP above 5 adds one crystal, so a 10-crystal row pays 11, and the crystal field keeps
        // the raised value.
        if (ItemManager.vip > 5)
        {
            crystal += 1;
        }
        Singleton<GoldInapp>.Instance.UpdateCrystal(crystal, CollectCrystal.Achievement);
        UIRewardAll.instance.ShowCrystal(crystal);
        // The reward is granted and the controllers refreshed before the analytics calls below, so
        // a failure in logging comes after the claim is done.
        Singleton<AchivementController>.Instance.UpdateData();

        UIQuest.instance.CheckNotiAchievement();

        var param = new Dictionary<string, object>();
        param[AppEventParameterName.Description] = title.text;
        // Analytics failures are only logged and do not stop the claim.
        try
        {
            SingletonGame<FBManager>.Instance.PutEventFB(AppEventName.AchievementUnlocked, 1, param);
            Singleton<AnalysticManager>.Instance.Achievement(idData, PlayerPrefs.GetInt(idData));
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    public string GetId()
    {
        return idData;
    }

    public string GetTitle()
    {
        return title.text;
    }

    /// <summary>
    /// Shows a row whose tiers are all claimed: empty crystal text, a full bar, max over max, the
    /// done marker, all six stars and the last dialog background, with the claim button hidden.
    /// </summary>
    public void SetUpFull(string title, int max)
    {
        txtCrystal.text = string.Empty;
        this.title.text = LocalizationManager.Instance.GetLocalizedValue(title, max);
        percent.fillAmount = 1;
        txtCurrent.text = "" + max.ToString("n0");
        txtMax.text = "/ " + max.ToString("n0");

        imgDone.SetActive(true);
        btnGet.gameObject.SetActive(false);

        for (int i = 0; i < 6; i++)
        {
            listStar[i].SetActive(true);
        }

        for (int i = 0; i < 3; i++)
        {
            imgDialog[i].sprite = Singleton<AchivementController>.Instance.sprBgDialog[5];
        }
    }

    /// <summary>
    /// Every row may receive this call, but only the row whose index equals indexAchieve applies
    /// it, so a caller can broadcast one achievement's data. coutStar is both the number of stars
    /// switched on and the index into sprBgDialog.
    /// </summary>
    public void SetUpData         (int indexAchieve, string id, int crystal, string title, int percentFinish, int max, int coutStar, bool success )
    {
        if (index == indexAchieve)
        {
            this.crystal = crystal;
            txtCrystal.text = crystal + "";
            this.title.text = LocalizationManager.Instance.GetLocalizedValue(title, "<Color=Yellow>" + max + "</Color>");
            idData = id;
            // Negative progress is shown as zero.
            if (percentFinish < 0)
            {
                percentFinish = 0;
            }
            // The fill is the share of max reached, for example 30 of 120 gives 0.25.
            percent.fillAmount = (percentFinish * 1f) / (max * 1f);

            // Rows 1 to 3 show a done-or-not counter of 0 / 1 instead of the real progress
            // numbers.
            if (index >= 1 && index <= 3)
            {
                txtCurrent.text = "0";
                txtMax.text = "/ 1";
            }
            else
            {
                // n0 adds group separators and drops decimals, for example 12500 becomes 12,500 in
                // an English culture.
                txtMax.text = "/ " + max.ToString("n0");
                txtCurrent.text = percentFinish.ToString("n0");
            }

            // Switches on the first coutStar stars, so coutStar must not exceed the length of
            // listStar.
            for (int i = 0; i < coutStar; i++)
            {
                listStar[i].SetActive(true);
            }

            for (int i = 0; i < 3; i++)
            {
               imgDialog[i].sprite = Singleton<AchivementController>.Instance.sprBgDialog[coutStar];
            }

            this.success = success;
            if (success)
            {
                Debug.Log("index:" + index);
                btnGet.GetComponent<ImageChange>().ChangeImageUI(1);

                // Scaling to 1.2 over 0.7 seconds in yoyo loops makes the button pulse until
                // ClickGetButton kills the tween.
                btnGet.transform.DOScale(1.2f, 0.7f).SetLoops(1000, LoopType.Yoyo);
                // A claimable row always shows a full bar and shows max as the current value,
                // whatever percentFinish was.
                percent.fillAmount = 1;
                if (index >= 1 && index <= 3)
                {
                    txtCurrent.text = "1";
                    txtMax.text = "/ 1";
                }
                else
                {
                    txtCurrent.text = max.ToString("n0");
                }
            }
            else
            {
                // When the target is not reached, the button is made non-interactable and given
                // the disabled sprite.
                btnGet.interactable = false;
                btnGet.GetComponent<Image>().sprite = sprDisable;
            }
        }
    }
}
