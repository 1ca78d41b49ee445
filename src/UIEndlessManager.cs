/*
 * Refreshes the endless-mode progress panel: the fill bar, target milestone, stage or replay
 * button label, the reward for the current milestone and the total points. When every milestone
 * has been reached, it resets the milestone, wave index and highest wave and saves before reading
 * the milestone again. On enable it refreshes once. If the final-milestone reset flag is set, it
 * also repeats the refresh every 0.2 s until StopCheck cancels it after 3 s.
 */
using UnityEngine;
using Firebase.Analytics;
using Localization;
using DG.Tweening;

public class UIEndlessManager : MonoBehaviour
{
    public UnityEngine.UI.Image progress;
    public UnityEngine.UI.Text startPoint;
    public UnityEngine.UI.Text targetPoint;
    public UnityEngine.UI.Text endlessPoint;
    public UnityEngine.UI.Text stateButtonText;
    [Header("Order array by EndlessRewardType")]
    public GameObject[] groupReward;
    [Header("Order array by EndlessRewardType")]
    public UnityEngine.UI.Text[] rewardQualityTexts;
    public GameObject endlessComplete;

    private void OnEnable()
    {
        CheckProgress();
        if (EndlessLevelGenerator.IsResetFinalMilstone())
        {
            InvokeRepeating(nameof(CheckProgress), 0.1f, 0.2f);
            Invoke(nameof(StopCheck), 3f);
        }
    }

    void StopCheck()
    {
        CancelInvoke(nameof(CheckProgress));
    }
    void CheckProgress()
    {
        int milstone = EndlessLevelGenerator.GetSaveMileStone;
        var endlessGenerator = EndlessLevelGenerator.Instance;

        // Captured before the resets below run, and used to choose the replay label over the stage
        // label.
        var isReset = EndlessLevelGenerator.IsResetFinalMilstone();
        if (endlessGenerator.IsReachAllMileStone())
        {
            EndlessLevelGenerator.ResetFinalMileStone();
            EndlessLevelGenerator.ResetWaveIndex();
            EndlessLevelGenerator.ResetHighestWave();
            endlessGenerator.SaveEndless();
            // Re-read because the resets and save above can change the saved milestone.
            milstone = EndlessLevelGenerator.GetSaveMileStone;
        }

        endlessComplete.SetActive(false);
        var progressData = endlessGenerator.GetStageProgress(milstone);
        progress.fillAmount = endlessGenerator.GetStageProgress(milstone);
        startPoint.text = 0.ToString();
        targetPoint.text = endlessGenerator.GetTargetMileStone(milstone).ToString();

        if (!isReset)
            stateButtonText.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_stage) + " " + milstone;
        else
            stateButtonText.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("pvp_button_replay");

        // The lookup uses milstone - 1, so milestone 1 reads reward index 0.
        var rewardInfo = endlessGenerator.GetRewardInfo(milstone - 1);
        for (int i = 0; i < rewardQualityTexts.Length; i++)
        {
            // Every reward text and group is hidden first, so only the current reward type is left
            // visible.
            rewardQualityTexts[i].gameObject.SetActive(false);
            // Amounts below 1000 get an x prefix: 500 shows as x500, while 2500 shows as 2,500
            // with the culture's group separator.
            if (rewardInfo.quality < 1000)
                rewardQualityTexts[i].text = "x" + rewardInfo.quality.ToString("n0");
            else
                rewardQualityTexts[i].text = rewardInfo.quality.ToString("n0");
            groupReward[i].SetActive(false);
        }
        // The reward type's integer value indexes both arrays, so groupReward and
        // rewardQualityTexts must follow EndlessRewardType order.
        groupReward[(int)rewardInfo.type].SetActive(true);
        rewardQualityTexts[(int)rewardInfo.type].gameObject.SetActive(true);

        endlessPoint.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_endless_points) + ": " + endlessGenerator.GetTotalPoints(milstone);
    }
}
