/*
 * Drives the boss selection carousel. ChangeBossView moves indexBossView, slides the boss previews
 * in or out, and updates the level label, arrows, stars, chest reward and crystal counts. Empty
 * slots in bossListView belong to asset bundles: the user is asked to download them,
 * AssignBundledPrefabs fills the slots from the bundle prefab and calls ChangeBossView again, and
 * FallbackToSafeIndex handles a decline or failure. The checkClick flag blocks new navigation
 * until a transition or prompt releases it. The Easy, Medium and Hard handlers check unlock and
 * star requirements before loading the boss scene.
 */
using ABIPlugins;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OnlyBossTypeManager : MonoBehaviour
{
    public static OnlyBossTypeManager instance;
    public UIRewardBoss uiRewardBoss;
    public Text txtLevelBoss;
    public GameObject[] stars;
    public Button next, back;
    public CheckBoss[] bossListView;
    public Text[] txtCurrentCrystal;
    public int indexBossView;
    /// <summary>
    /// This flag is the navigation lock. It is released by UpdateListBoss on start, by the
    /// EndMoveBoss callbacks, or before a bundle prompt.
    /// </summary>
    private bool checkClick = false;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        next.onClick.AddListener(HandleEventManagerOnClickNext);
        back.onClick.AddListener(HandleEventManagerOnClickBack);
        ChangeBossView(0, true, true);
    }

    public void ChangeBossView(int change, bool isNext = true, bool isStart = false)
    {
        if (checkClick)
        {
            return;
        }

        checkClick = true;

        if (isStart) {
            for(int i=0; i<bossListView.Length; i++){
                if( bossListView[i] != null ){
                    bossListView[i].gameObject.SetActive(false);
                }
            }

            // The starting boss comes from the furthest boss level seen, at four levels per boss.
            // lvBossSee 12 gives index 2, and 3 gives -1, which is raised to 0.
            indexBossView = (ItemManager.lvBossSee / 4) - 1;
            if (indexBossView < 0) indexBossView = 0;
        }

        int bundleIndex = MGLoadBundle.GetBundleIndexByBoss (indexBossView+change);
        Debug.Log ("Calc bundleIndex: " + bundleIndex + "; bossIndex: " + (indexBossView + change));

        // Prompts only when the target slot is empty and belongs to a bundle. A filled slot takes
        // the normal path even if a bundle index is found.
        if (bundleIndex > -1 && bossListView [indexBossView + change] == null) {
            // The lock is released here because the prompt callback re-enters ChangeBossView
            // through AssignBundledPrefabs or FallbackToSafeIndex.
            checkClick = false;
            bool t_showDialog = MGLoadBundle.instance.ShowPopUpQuestion (
                (success) => {
                    if (success) {
                        AssignBundledPrefabs (change, bundleIndex);
                    }
                    else
                        FallbackToSafeIndex ();
                },
                "pack" + bundleIndex
            );

            // When no dialog is needed, the bundle loads right away. Otherwise the method returns
            // and the callback continues the work.
            if (!t_showDialog) {
                AssignBundledPrefabs (change, bundleIndex);
                return;
            }
        } else {
            indexBossView += change;

            txtLevelBoss.text = (indexBossView + 1).ToString();
            if (indexBossView > bossListView.Length - 1) indexBossView = bossListView.Length - 1;

            back.gameObject.SetActive(true);
            next.gameObject.SetActive(true);
            if (indexBossView == 0) back.gameObject.SetActive(false);
            // Each arrow is hidden at its end of the list, so both are hidden when there is only
            // one entry.
            if(indexBossView == bossListView.Length - 1)  next.gameObject.SetActive(false);

            UpdateListBoss(isStart, isNext);

            UpdateStar();

            for (int i = 0; i < 3; i++)
            {
                Debug.Log("Max Crystal" + SyncDataUtil.maxValueCr[indexBossView]);
                // The PlayerPrefs key joins the slot number and the boss level. Slot 1 of boss
                // level 8 reads CrystalDrop18, shown as the amount over the per-boss maximum.
                if (PlayerPrefs.GetInt("CrystalDrop" + (i + 1) + "" + bossListView[indexBossView].lvBoss, 0) > SyncDataUtil.maxValueCr[indexBossView])
                {
                    txtCurrentCrystal[i].text = PlayerPrefs.GetInt("CrystalDrop" + (i + 1) + "" + bossListView[indexBossView].lvBoss, 0) + "/" + SyncDataUtil.maxValueCr[indexBossView];
                }
                else
                {
                    txtCurrentCrystal[i].text = PlayerPrefs.GetInt("CrystalDrop" + (i + 1) + "" + bossListView[indexBossView].lvBoss, 0) + "/" + SyncDataUtil.maxValueCr[indexBossView];
                }
            }
        }

    }
    void UpdateListBoss(bool isStart,bool isNext)
    {
        // On the first view, the preview is placed at x 0 with no tween, and the lock is released
        // at once.
        if (isStart)
        {
            Vector3 localPos = bossListView[indexBossView].transform.localPosition;
            localPos.x = 0;
            bossListView[indexBossView].transform.localPosition = localPos;
            bossListView[indexBossView].gameObject.SetActive(true);
            checkClick = false;
        }
        else if (isNext)
        {
            Vector3 localPos = bossListView[indexBossView].transform.localPosition;
            // Moving forward, the new preview starts at x 4 and slides to 0 in half a second. This
            // path assumes the previous preview is at indexBossView - 1.
            localPos.x = 4;
            bossListView[indexBossView].transform.localPosition = localPos;
            bossListView[indexBossView].gameObject.SetActive(true);
            bossListView[indexBossView].transform.DOLocalMoveX(0, 0.5f);
            if (indexBossView > 0)
                bossListView[indexBossView - 1].transform.DOLocalMoveX(0, 0).OnComplete(EndMoveBoss);
            else
                checkClick = false;
        }
        else
        {
            Vector3 localPos = bossListView[indexBossView].transform.localPosition;
            // Moving back mirrors this from x -4, and hides the preview at indexBossView + 1
            // through EndMoveBoss2.
            localPos.x = -4;
            bossListView[indexBossView].transform.localPosition = localPos;
            bossListView[indexBossView].gameObject.SetActive(true);
            bossListView[indexBossView].transform.DOLocalMoveX(0, 0.5f);
            bossListView[indexBossView + 1].transform.DOLocalMoveX(0, 0).OnComplete(EndMoveBoss2);
        }
    }
    void EndMoveBoss()
    {
        bossListView[indexBossView - 1].gameObject.SetActive(false);
        checkClick = false;
    }
    void EndMoveBoss2()
    {
        bossListView[indexBossView + 1].gameObject.SetActive(false);
        checkClick = false;
    }

    void UpdateStar()
    {
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
            // Star data is keyed by boss level, which is four times the index plus one. Index 2
            // reads StarBoss12, and a count of 2 lights stars 0 and 1.
            int lv = 4 * (indexBossView + 1);
            string key = "StarBoss" + lv;
            int starCount = PlayerPrefs.GetInt(key, 0);
            if (starCount > i) stars[i].SetActive(true);
            int chestIndex = indexBossView;
            // Chest keys usually match the index. Level 72 uses 1000, and levels 76 to 120 shift
            // down by one, so index 18 (level 76) uses chest 17.
            if (lv > 72 && lv <= 120)
                chestIndex = indexBossView - 1;
            else if(lv == 72)
            {
                chestIndex = 1000;
            }
            Debug.Log("typeLOL" + chestIndex.ToString());
            // The reward panel shows only while the chest claim flag is still 0.
            if (PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + chestIndex.ToString(), 0) == 0)
            {
                uiRewardBoss.objReward.SetActive(true);
                Debug.Log("indexBossView" + chestIndex);
                uiRewardBoss.CheckRewardBoss(chestIndex,starCount);
            }
            else
            {
                uiRewardBoss.objReward.SetActive(false);
            }
        }
    }
    void HandleEventManagerOnClickNext()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ChangeBossView(1);
    }
    void HandleEventManagerOnClickBack()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ChangeBossView(-1,false);
    }
    public void HandleEventManagerOnClickEasy()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

        // Quest mode is marked available only when the quest object is active and its timer text
        // is empty.
        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
            ItemManager.isQuestAvaiable = true;
        else
            ItemManager.isQuestAvaiable = false;

        // Easy needs only that the boss level has been reached in lvBossSee.
        if (ItemManager.lvBossSee < bossListView[indexBossView].lvBoss)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_boss_not_discovered));
        }
        else
        {
            GameManager.levelScene = bossListView[indexBossView].lvBoss;
            Debug.Log("GameManager.levelScene: " + GameManager.levelScene);
            GameManager.difficultLevelBoss = 1;
           Singleton<AnalysticManager>.Instance.BossMode(TypeBossMode.Easy, GameManager.levelScene);
            
            Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
        }
    }
    public void HandleEventManagerOnClickMedium()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
            ItemManager.isQuestAvaiable = true;
        else
            ItemManager.isQuestAvaiable = false;

        Debug.Log(ItemManager.lvBoss + " " + bossListView[indexBossView].lvBoss + "===" + ItemManager.lvBossSee + PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss, 0));
        // Medium also needs at least one star on this boss.
        if (ItemManager.lvBossSee < bossListView[indexBossView].lvBoss || PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss,0) <= 0 )
        {
            SingletonPopup<DialogConfirm>.Instance.Show( Localization.LocalizationManager.Instance.
                GetLocalizedValue("title_pass_campaign_defeat_boss", bossListView[indexBossView].lvBoss));
            return;
        }
        GameManager.levelScene = bossListView[indexBossView].lvBoss;
       Singleton<AnalysticManager>.Instance.BossMode(TypeBossMode.Medium, GameManager.levelScene);
        
        GameManager.difficultLevelBoss = 2;
        Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
    }
    public void HandleEventManagerOnClickHard()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

        if (UIChooseLevel.instance.questObject.activeInHierarchy && UIChooseLevel.instance.txtTimeQuest.text == string.Empty)
            ItemManager.isQuestAvaiable = true;
        else
            ItemManager.isQuestAvaiable = false;

        // Hard needs two or more stars and does not check lvBossSee.
        if (PlayerPrefs.GetInt("StarBoss" + bossListView[indexBossView].lvBoss,0) <= 1)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_defeat_boss_medium));
        }
        else
        {
            GameManager.levelScene = bossListView[indexBossView].lvBoss;
            Singleton<AnalysticManager>.Instance.BossMode(TypeBossMode.Hard, GameManager.levelScene);
            
            GameManager.difficultLevelBoss = 3;
            Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
        }
    }

    private void AssignBundledPrefabs(int delta, int bundleIndex) {
        // The callback may run later. A null prefab falls back to a safe index instead of showing
        // anything.
        MGLoadBundle.instance.GetPrefab ("pack" + bundleIndex, "BundledBossPreview" + bundleIndex, (go) => {
            if (go != null) {
               GameObject objectPack = Instantiate(go);
               // The pack is parented next to the existing previews, so bossListView[0] must
               // already be set.
               objectPack.transform.SetParent(bossListView[0].transform.parent);
               objectPack.transform.ZeroToParent();
				
				// A bundle fills slots from its start up to the next bundle's start, or to the
				// list end for the last bundle. With starts {0,10,20} and bundle 1, slots 10 to 19
				// are filled from children Boss11 to Boss20.
				int maxLength = bundleIndex >= MGLoadBundle.bundleStartBoss.Length-1 ? bossListView.Length : MGLoadBundle.bundleStartBoss[bundleIndex+1];

				if(maxLength > bossListView.Length) maxLength = bossListView.Length;

				Debug.Log("MAX LENGTH: " + maxLength + "; bundleIndex: " + bundleIndex);
				for(int i=MGLoadBundle.bundleStartBoss[bundleIndex]; i<maxLength; i++){
					bossListView[i] = objectPack.transform.Find("Boss" + (i+1)).GetComponent<CheckBoss>();
				}

				// All previews are hidden so that only the target becomes visible when
				// ChangeBossView runs again. The target slot is now filled, so the normal path is
				// taken.
				foreach(CheckBoss t_boss in bossListView){
					if(t_boss != null)
						t_boss.gameObject.SetActive(false);
				}

                ChangeBossView (delta);
            } else {
                FallbackToSafeIndex ();
            }
        });
    }

    // when show popup notice download and popup canceled
    // use this method to prevent go to not prepare bundle index
    private void FallbackToSafeIndex() {
        // maxIndex ends as the last index of the leading run of filled slots. The seen-level index
        // is clamped to it, so lvBossSee 60 with 10 loaded slots gives 9.
        int maxIndex = 0;
        for(int i=0; i<bossListView.Length; i++){
            if (bossListView [i] == null) {
                break;
            }

            maxIndex = i;
        }
        indexBossView = Mathf.Clamp ((ItemManager.lvBossSee / 4) - 1, 0, maxIndex);
        ChangeBossView (0);
    }


}
