using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chest of a boss page in the boss campaign: it shows the boss's stars out of 3, and once the
/// boss has all 3 the chest can be claimed, once (kept under GAMESTATE.CLAIM_CHEST_BOSS + chest
/// index), for epicChests epic chests.
/// </summary>
public class UIRewardBoss : MonoBehaviour
{
    public const int STARS_TO_CLAIM = 3;

    public GameObject objReward;
    public Button btnClaim;
    public Text txtStars;
    public int epicChests = 1;

    int chestIndex;
    int stars;

    void Awake()
    {
        if (btnClaim != null)
        {
            btnClaim.onClick.AddListener(ClaimReward);
        }
    }

    /// <summary>
    /// Shows the chest of this chest index for a boss with these stars.
    /// </summary>
    public void CheckRewardBoss(int chestIndex, int stars)
    {
        this.chestIndex = chestIndex;
        this.stars = stars;

        if (txtStars != null)
        {
            txtStars.text = Mathf.Min(stars, STARS_TO_CLAIM) + "/" + STARS_TO_CLAIM;
        }

        if (btnClaim != null)
        {
            btnClaim.interactable = stars >= STARS_TO_CLAIM;
        }
    }

    public void ClaimReward()
    {
        string key = GAMESTATE.CLAIM_CHEST_BOSS + chestIndex;

        if (stars < STARS_TO_CLAIM || PlayerPrefs.GetInt(key, 0) != 0)
        {
            return;
        }

        PlayerPrefs.SetInt(key, 1);
        Singleton<ItemManager>.Instance.AddEpicChest(epicChests);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        objReward.SetActive(false);
    }
}
