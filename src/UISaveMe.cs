/*
 * Revive popup. OnEnable decides which revive buttons appear and at what price: a free revive on
 * early levels; otherwise a gold price chosen by game mode plus a video option; and on a second
 * death in the level, a crystal option with boss prices when dieByBossCampaign is set. The revive
 * buttons call UIGameplay handlers, and Skip goes to the endless result or an in-app popup.
 * OnDisable restores the time scale and hides the paid buttons before the next OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using Firebase.Analytics;
using Localization;

public class UISaveMe : MonoBehaviour
{
    public static UISaveMe instance;
    public CountDownNumber countDownNumber;
    public Button btnRelifeFree;
    public Button btnRelifeGold;
    public Button btnRelifeCrystal;
    public Button btnRelifeVideo;
    public Button btnSkip;
    public GameObject txtResurrect;
    public GameObject obCountSave;

    public Image imgAround;
    public Text txtCountdown;
    public Text txtCrystal;
    public Text txtGold;

    /// <summary>
    /// Countdown ring length in seconds; Update divides the remaining time by it.
    /// </summary>
    private int totalSecond = 5;
    private float timeRun;
    private bool isActiveAround;

    public int GoldCost;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The revive buttons delegate to UIGameplay.instance, so that instance must exist before
        // this Start runs.
        btnRelifeFree.onClick.AddListener(UIGameplay.instance.ClickRelifeFree);
        btnRelifeGold.onClick.AddListener(UIGameplay.instance.ClickRelifeGold);
        btnRelifeCrystal.onClick.AddListener(UIGameplay.instance.ClickRelifeCrystal);
        btnRelifeVideo.onClick.AddListener(UIGameplay.instance.ClickRelifeVideo);
        btnSkip.onClick.AddListener(ClickSkip);
    }

    private void OnEnable()
    {

        if (ItemManager.isSpecialSkin)
        {
            SpawnEnemyBomb.instance.StopAction();
        }
        Singleton<AnalysticManager>.Instance.ShowSaveMe();
        // Without a remote config the countdown is hidden and the resurrect text is shown, the
        // same as when offCountSaveMe is true.
        if (CrossAdsManager.Instance.Config != null)
        {
            if (CrossAdsManager.Instance.Config.offCountSaveMe)
            {
                txtResurrect.SetActive(true);
                obCountSave.gameObject.SetActive(false);
            }
            else
            {
                txtResurrect.SetActive(false);
                obCountSave.gameObject.SetActive(true);
            }
        }
        else
        {
            txtResurrect.SetActive(true);
            obCountSave.gameObject.SetActive(false);
        }
        if (!GameManager.relifeInlevel)
        {
            // relifeInlevel false means the first revive in this level. Stored levels up to 2 get
            // only the free button, and no price is computed.
            if (DecodeData.Get(GAMESTATE.LEVEL, 0) <= 2)
            {
                btnRelifeFree.gameObject.SetActive(true);
            }
            else
            {
                ReviveGold _revive = new ReviveGold();
                if (GameManager.Instance.endless)
                {
                    if (GameManager.Instance.GetGameMode() == GamePlayMode.Tournament)
                        GoldCost = TSingleton<TournamentHandler>.Instance.RequireGoldOrCrystal;
                    else
                    {
                        int saveMile = EndlessLevelGenerator.GetSaveMileStone;
                        GoldCost = _revive.EndlessReviveGold(saveMile);  
                    }
                        
                }
                else
                if (GameManager.Instance.isEvent)
                {
                    GoldCost = _revive.EventReviveGold(GameManager.levelScene);
                }
                else
                {
                    // A boss campaign uses difficultLevelBoss - 1 as the mode id; a normal
                    // campaign uses its difficulty directly.
                    int modeId = (GameManager.Instance.bossCampaign == false) ? GameManager.difficultLevelCampaign : GameManager.difficultLevelBoss - 1;
                    GoldCost = _revive.CampainReviveGold(GameManager.levelScene, modeId);
                }
                // "n0" adds group separators and no decimals, e.g. 12500 shows as "12,500" in an
                // English culture.
                txtGold.text = GoldCost.ToString("n0");
                int chance = UnityEngine.Random.Range(0, 100);
                // Range(0,100) yields 0 to 99, so this gated path runs showLogicReviveGold percent
                // of the time. Even then, gold is shown whenever no reward video is loaded.
                if (chance < ItemManager.showLogicReviveGold && GameManager.Instance.isCampaign)
                {
                    if (!AdmobManager.Instance.IsRewardVideoAvailable)
                    {
                        btnRelifeGold.gameObject.SetActive(true);
                    }
                    else
                    {
                        // Worked example: wave 6 with 250000 gold gives offset 2, so get_persen =
                        // 100 - (6 - 3) * 2 = 94, and randPersen 0 to 99 shows gold at 94 or
                        // below, 95 of 100 values. Waves under 4 keep 100, which always shows it.
                        int get_persen = 100;
                    
                        if (SingletonGame<LevelManager>.Instance.GetWave() >= 4)
                        {
                            get_persen = 100 - (SingletonGame<LevelManager>.Instance.GetWave() - 3) * GetOffsetReduce();
                        }
                        int randPersen = Random.Range(0, 100);
                        if (randPersen <= get_persen)
                        {
                            btnRelifeGold.gameObject.SetActive(true);
                        }
                        else
                        {
                            btnRelifeGold.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    btnRelifeGold.gameObject.SetActive(true);
                }
                btnRelifeVideo.gameObject.SetActive(true);
                if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 3 || GameManager.difficultLevelCampaign != 0)
                {
                    Singleton<AnalysticManager>.Instance.VideoPopupShow("Relife");
                }
            }
           
        }
        else
        {
            // On a second death the free option is removed. A boss-campaign death uses
            // dieByBossCampaign as a 1-based index into the boss price tables, e.g. 1 reads
            // element 0.
            btnRelifeFree.gameObject.SetActive(false);
            if (GameManager.Instance.dieByBossCampaign != 0)
            {
                txtResurrect.GetComponent<Text>().text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_saveme_boss_campaign);
                btnRelifeCrystal.gameObject.SetActive(true);
                btnRelifeGold.gameObject.SetActive(true);
                Debug.Log("DieByBossCampaign:" + GameManager.Instance.dieByBossCampaign);
                txtCrystal.text = UIGameplay.reviveCrystalBoss[GameManager.Instance.dieByBossCampaign - 1].ToString();
                txtGold.text = UIGameplay.reviveGoldBoss[GameManager.Instance.dieByBossCampaign - 1].ToString("n0");
            }
            else
            {
                btnRelifeCrystal.gameObject.SetActive(true);
                txtCrystal.text = UIGameplay.instance.GetCrystalRelife().ToString();
                int chance = UnityEngine.Random.Range(0, 100);
                // The video option returns only by chance, in campaign, from level 3 up, and while
                // countRelife is 0.
                if (chance < ItemManager.showVideoTurn2Rivive && GameManager.Instance.isCampaign && GameManager.levelScene >= 3 && UIGameplay.instance.countRelife == 0)
                {
                    btnRelifeVideo.gameObject.SetActive(true);
                }
            }
        }
        
    }
    /// <summary>
    /// Maps stored gold to a step from 0 to 10, e.g. under 100000 gives 0, 750000 gives 5, 2600000
    /// gives 9 and 3000000 or more gives 10. The brackets do not overlap, so at most one assignment
    /// applies.
    /// </summary>
    int GetOffsetReduce()
    {
        int offset = 0;
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 100000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 200000)
        {
            offset = 1;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 200000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 300000)
        {
            offset = 2;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 300000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 400000)
        {
            offset = 3;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 400000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 500000)
        {
            offset = 4;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 500000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 1000000)
        {
            offset = 5;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 1000000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 1500000)
        {
            offset = 6;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 1500000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 2000000)
        {
            offset = 7;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 2000000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 2500000)
        {
            offset = 8;
        }
        if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 2500000 && DecodeData.Get(GAMESTATE.GOLD, 0) < 3000000)
        {
            offset = 9;
        }
        else if (DecodeData.Get(GAMESTATE.GOLD, 0) >= 3000000)
        {
            offset = 10;
        }
        return offset;
    }
    /// <summary>
    /// Waits one second of scaled time, then freezes the game.
    /// </summary>
    IEnumerator WaitPause()
    {
        yield return new WaitForSeconds(1);
        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        // Restores normal time, stops the countdown and refills the ring. It hides the gold, video
        // and crystal buttons but leaves the free button and the resurrect text as they are.
        Time.timeScale = 1;
        countDownNumber.StopCount();
        imgAround.fillAmount = 1;
        isActiveAround = false;
        btnRelifeGold.gameObject.SetActive(false);
        btnRelifeVideo.gameObject.SetActive(false);
        btnRelifeCrystal.gameObject.SetActive(false);
    }

    public void StopCountDown()
    {
        countDownNumber.StopCount();
        isActiveAround = false;
    }

    public void ResumeCountDown()
    {
        countDownNumber.ResumeCount();
        isActiveAround = true;
    }

    public void ClickSkip()
    {
        Time.timeScale = 1f;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        gameObject.SetActive(false);
        // Deactivating the object above also runs OnDisable. Endless runs go to the endless
        // result; other modes open the in-app popup with argument 0.
        if (GameManager.Instance.endless)
        {
            GameManager.Instance.ShowEndLess();
        }
        else {
            MGDebug.Log(DevId.Quarelix, "CallShowInapp");
            UIGameplay.instance.ShowInappPopup(0);
        }
    }
    void Update()
    {
        // The ring drains only while isActiveAround, e.g. timeRun 2.5 with totalSecond 5 gives
        // fillAmount 0.5. StopCountDown and ResumeCountDown toggle this flag together with
        // countDownNumber.
        if (isActiveAround)
        {
            timeRun -= Time.deltaTime;
            imgAround.fillAmount = timeRun / totalSecond;
        }
    }
}
