/*
 * Fills a player profile card from PvPPlayerData: name, combat power, win rate, points, country
 * flag, VIP, avatar, rank frame, stars and medal, plus arena and clan details where the UI has
 * them. Awake resets the card to placeholders and starts a coroutine that cycles the avatar
 * sprites, or the flag sprites in arena mode, every 0.1 seconds. SetData later stops both cycles
 * so the real images stay. Rank frame, medal and stars all derive from the level that
 * PVPPointCalculator gives for the player's points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPPlayerProfile : MonoBehaviour
{
    public ImageChange rankLayout;
    public ImageChange medal;
    public ImageChange[] stars;
    public ImageChange avata;
    public ImageChange flag;
    public Image flagCountry;
    public Text nickname;
    public Text cp;
    public Text win;
    public Text pvpPoint;
    public Text vip;

    public Text arenaWin;
    public Text arenaRemainHeart;

    public Text txtClanName;
    public Image imgClanAvatar;

    bool mAvatarAnimateEnable = false;
    bool mFlagAnimateEnable = false;
    Coroutine mIChangeAvatar = null;
    Coroutine mIChangeFlag = null;
    void Awake()
    {
        ClearData();
    }

    public virtual void SetData(PvPPlayerData playerData)
    {
        nickname.text = playerData.name;
        cp.text = playerData.cp.ToString("n0");
        win.text = playerData.winPercent.ToString() + "%";
        pvpPoint.text = playerData.pvpPoint.ToString("n0");

        flagCountry.sprite = FlagManager.Instance.GetCountryFlag(playerData.countryCode);

        // In arena mode the VIP label is left as it is here.
        if (ItemManager.pvpMode != PvPMode.PVPArena)
        {
            if (playerData.vip == 0)
            {
                vip.gameObject.SetActive(false);
            }
            else
            {
                vip.gameObject.SetActive(true);
                vip.text = "VIP " + playerData.vip.ToString();
            }
        }

        // In random-ship matches the real ship is hidden behind avatar 0 unless this is a replay
        // or showing random ships is enabled. The cycle is stopped first so it cannot overwrite
        // that avatar.
        if (ItemManager.IsPVPRandomShip())
        {
            if (!ItemManager.isReplayPvP && ItemManager.enableShowRandomShip == false)
            {
                StopAnimateAvatar();
                ChangeAvatar(0);
            }
            else
            {
                ChangeAvatar(playerData.ownedShip);
            }
        }
        else
        {
            ChangeAvatar(playerData.ownedShip);
        }

        // This must come after ChangeAvatar, which also resets the rank frame to image 0.
        ChangeRankLayout(playerData.pvpPoint);
        SetActiveStar(playerData.pvpPoint);
        UpdateMedal(playerData.pvpPoint);

        // Stops the placeholder cycles started by ClearData; without this the coroutines would
        // keep replacing the avatar or flag sprite.
        StopAnimateAvatar();
        StopAnimateFlag();

        CheckShowArenaInfo(playerData);

        if (txtClanName != null)
        {
            txtClanName.text = playerData.clanName;
        }

        if (imgClanAvatar != null)
        {
            imgClanAvatar.sprite = GAMESTATE.Instance.GetAvatarClan(playerData.clanAvatar, playerData.clanAvatarVip);
        }
    }

    private void CheckShowArenaInfo(PvPPlayerData playerData)
    {
        if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            // When the player data has no heart count (-1 or 0), made-up values are shown.
            // Example: 5 local hearts give minWin 3 and maxWin 7, so minmax is 3 to 6, since
            // integer Random.Range excludes the upper bound. The wins shown are then 0 to minmax -
            // 1, and the hearts shown are 1 to 3.
            if (playerData.arenaRemainHeart == -1 || playerData.arenaRemainHeart == 0)
            {
                var arenaControler = new PVPArenaControler();
                int remainHeart = arenaControler.GetRemainHeart();
                int minWin = Mathf.Max(0, remainHeart - 2);
                int maxWin = Mathf.Clamp(minWin + 4, 0, 12);
                int minmax = Random.Range(minWin, maxWin);
                arenaWin.text = Random.Range(0, minmax).ToString();
                arenaRemainHeart.text = Random.Range(1, 4).ToString();
            }
            else
            {
                arenaWin.text = playerData.arenaWin.ToString();
                arenaRemainHeart.text = playerData.arenaRemainHeart.ToString();
            }
        }
    }

    /// <summary>
    /// Keeps at most the first 10 characters; name must not be null, since its Length is read
    /// directly.
    /// </summary>
    public static string SubStringName(string name)
    {
        if (name.Length > 10)
        {
            name = name.Substring(0, 10);
        }
        return name;
    }

    /// <summary>
    /// nickname, cp, win, pvpPoint and vip are used without null checks, so they must be assigned;
    /// the arena texts are optional.
    /// </summary>
    public void ClearData()
    {
        nickname.text = "...";
        cp.text = "...";
        win.text = "...";
        pvpPoint.text = "...";
        vip.text = "...";
        if (arenaWin != null)
        {
            arenaWin.text = "...";
        }

        if (arenaRemainHeart != null)
        {
            arenaRemainHeart.text = "...";
        }

        ChangeAvatar(0);
        ChangeRankLayout(-1);
        SetActiveStar(0);
        UpdateMedal(0);
        if (ItemManager.pvpMode == PvPMode.PVPArena)
        {
            StartAnimateFlag();
        }
        else
        {
            StartAnimateAvatar();
        }
        flagCountry.sprite = FlagManager.Instance.GetCountryFlag("unknown");
    }

    public void StopAnimateAvatar()
    {
        mAvatarAnimateEnable = false;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
    }
    public void StopAnimateFlag()
    {
        mFlagAnimateEnable = false;
        if (mIChangeFlag != null)
        {
            StopCoroutine(mIChangeFlag);
        }
    }

    public void StartAnimateAvatar()
    {
        mAvatarAnimateEnable = true;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
        mIChangeAvatar = StartCoroutine(IChangeAvatar(0.1f));
    }
    public void StartAnimateFlag()
    {
        mFlagAnimateEnable = true;
        if (mIChangeFlag != null)
        {
            StopCoroutine(mIChangeFlag);
        }
        mIChangeFlag = StartCoroutine(IChangeFlag(0.1f));
    }

    private void UpdateMedal(int pvpPoint)
    {
        int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
        // There are three levels per medal: levels 1 to 3 give medal 0, and level 7 gives medal 2.
        int medalIndex = (level - 1) / 3;
        medal.ChangeImageUI(medalIndex);
    }

    IEnumerator IChangeAvatar(float speed)
    {
        int index = 0;
        // The flag is checked only after each wait, which is why StopAnimateAvatar also stops the
        // coroutine directly.
        while (mAvatarAnimateEnable)
        {
            yield return new WaitForSeconds(speed);
            avata.ChangeImageUI(index, false);
            index++;
            if (index == avata.listSprite.Length)
            {
                index = 0;
            }
        }
    }
    IEnumerator IChangeFlag(float speed)
    {
        int index = 0;
        while (mFlagAnimateEnable)
        {
            yield return new WaitForSeconds(speed);
            flag.ChangeImageUI(index, false);
            index++;
            if (index == flag.listSprite.Length)
            {
                index = 0;
            }
        }
    }

    void SetActiveStar(int pvpPoint)
    {
        int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
        // Shows 1 to 3 stars within each group of three levels: level 7 gives 1 star and level 9
        // gives 3.
        int amountStar = (level - 1) % 3 + 1;
        for (int i = 0; i < 3; i++)
        {
            if (i < amountStar)
            {
                stars[i].ChangeImageUI(0);
            }
            else
            {
                stars[i].ChangeImageUI(1);
            }
        }
    }

    void ChangeRankLayout(int pvpPoint)
    {
        // -1 marks the cleared card and selects frame 0 without asking PVPPointCalculator.
        if (pvpPoint == -1)
        {
            rankLayout.ChangeImageUI(0);
        }
        else
        {
            int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
            int rank = (level - 1) / 3;
            rankLayout.ChangeImageUI(rank);
        }
    }

    private void ChangeAvatar(int shipIndex)
    {
        int rank = 0;
        avata.ChangeImageUI(shipIndex, false);
        rankLayout.ChangeImageUI(rank, false);
    }
}
