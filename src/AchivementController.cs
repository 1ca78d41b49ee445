using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement list: shows every achievement at the tier the player has reached, with its
/// progress and whether its reward can be claimed, and refreshes after each claim.
/// </summary>
public class AchivementController : Singleton<AchivementController>
{
    /// <summary>
    /// Dialog background by the tiers claimed, 0 to 5.
    /// </summary>
    public Sprite[] sprBgDialog;
    public List<AchivementModel> listAchivement;

    /// <summary>
    /// True when some achievement reached its target and waits to be claimed.
    /// </summary>
    public bool hasReward;

    void Start()
    {
        UpdateData();
        if (UIQuest.instance != null)
        {
            UIQuest.instance.CheckNotiAchievement();
        }
    }

    public void UpdateData()
    {
        AchivermentManager manager = Singleton<AchivermentManager>.Instance;
        manager.UpdateCampaignStar();
        object[] ids = manager.GetIds().ToArray();
        object[] titles = manager.GetTitles().ToArray();
        object[] dataMax = manager.GetNumMax().ToArray();
        object[] crystals = manager.GetCrystals().ToArray();
        int[] dataAchivement = manager.DataPerform();

        hasReward = false;
        for (int x = 0; x < SyncDataUtil.MAX_ACHIVEMENT; x++)
        {
            string id = ids[x * 6].ToString();
            int level = PlayerPrefs.GetInt(id, 0);
            if (level >= 6)
            {
                // Every tier claimed: the last tier is shown full.
                foreach (AchivementModel model in listAchivement)
                {
                    if (model.index == x)
                    {
                        model.SetUpFull(titles[x * 6 + 5].ToString(), Convert.ToInt32(dataMax[x * 6 + 5]));
                    }
                }
                continue;
            }

            int row = x * 6 + level;
            int max = Convert.ToInt32(dataMax[row]);
            bool success = IsDone(dataAchivement[x], max);
            if (success)
            {
                hasReward = true;
            }
            foreach (AchivementModel model in listAchivement)
            {
                model.SetUpData(x, id, Convert.ToInt32(crystals[row]), titles[row].ToString(), dataAchivement[x], max, level, success);
            }
        }
    }

    /// <summary>
    /// A counter is done at its target. A boss star achievement (negative progress) is done when
    /// that boss was beaten with at least as many stars; boss 18 and later skip level 72.
    /// </summary>
    bool IsDone(int progress, int max)
    {
        if (progress >= max)
        {
            return true;
        }
        if (progress <= -1)
        {
            int currentStar;
            if (max >= 18)
            {
                currentStar = PlayerPrefs.GetInt("StarBoss" + ((max + 1) * 4), 0);
            }
            else
            {
                currentStar = PlayerPrefs.GetInt("StarBoss" + (max * 4), 0);
            }
            return currentStar >= -progress;
        }
        return false;
    }
}
