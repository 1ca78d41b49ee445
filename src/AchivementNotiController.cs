/*
 * Checks the achievements when the object starts and turns on the notification marker at the first
 * achievement that has a reached but unclaimed tier, then stops.
 */
using UnityEngine;

public class AchivementNotiController : Singleton<AchivementNotiController>
{
    public GameObject noti;

    public bool isActiveNoti;

    void Start ()
    {
        Singleton<AchivermentManager>.Instance.UpdateCampaignStar();

        object[] dataMax = Singleton<AchivermentManager>.Instance.GetNumMax().ToArray();
        int[] dataAchivement = Singleton<AchivermentManager>.Instance.DataPerform();
        object[] ids = Singleton<AchivermentManager>.Instance.GetIds().ToArray();

        for (int x = 0; x < SyncDataUtil.MAX_ACHIVEMENT; x++)
        {
            // Ids and targets are stored six per achievement. The claimed-tier count is read from
            // the first id of each group and picks the target at dataMax[x*6 + tier], so
            // achievement 2 at tier 3 reads entry 15.
            int indexData = PlayerPrefs.GetInt(ids[x * 6].ToString(), 0);

            // With six tiers claimed, the achievement is finished and skipped.
            if (indexData < 6)
            {
                int max = System.Convert.ToInt32(dataMax[x * 6 + indexData]);
                bool isDone = false;

                if (dataAchivement[x] >= max)
                {
                    isDone = true;
                }
                else if (dataAchivement[x] <= -1)
                {

                    // A negative progress value is a star requirement: -3 needs at least 3 stars
                    // saved under a StarBoss key built from max.
                    int currentStar = 0;

                    // Targets of 18 and above use (max+1)*4 for the key, so 18 reads StarBoss76,
                    // while 5 reads StarBoss20.
                    if (max >= 18)
                    {
                        currentStar = PlayerPrefs.GetInt("StarBoss" + ((max + 1) * 4), 0);
                    }
                    else
                    {
                        currentStar = PlayerPrefs.GetInt("StarBoss" + (max * 4), 0);
                    }

                    if (currentStar >= dataAchivement[x] * -1)
                    {
                        isDone = true;
                    }
                }

                if (isDone)
                {
                    noti.SetActive(true);
                    isActiveNoti = true;
                    // One reached achievement is enough, and this code only ever switches the
                    // marker on.
                    return;
                }
            }
        }
    }
}
