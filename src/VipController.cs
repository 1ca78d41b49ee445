/*
 * Drives the VIP screen: it reads the stored VIP level and points, opens the page for the next
 * level, and lets the player page through levels 1 to 12 with the next and previous buttons. index
 * holds the viewed page, and Show and UpdateVip both compare it with vip + 1 so that lineVip
 * appears only on the next level's page. Update polls the stored points each frame and calls
 * UpdateVip on a change to redraw the progress text and bar. When the "CollectVip" flag for the
 * current level is 1, the screen shows that level's reward and paging is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Localization;

public class VipController : Singleton<VipController> {

    public static VipController instance;
    public GameObject fxClaim;
    public GameObject[] _contentVip;
    public Image titleVip;
    public Text txtVipNumber;
    public Sprite[] listSprVip;
    public Sprite[] sprClaim;
    public Button next;
    public Button previous;
    public Image progressVip;
    public Text requied;
    public Text txtProgress;
    public int vipPoint;
    /// <summary>
    /// Point goal per VIP level, indexed by the current level: at VIP 2 the goal is 6 points.
    /// UpdateVip reads only indices 0 to 11.
    /// </summary>
    public int[] _pointVipMax = {1, 3, 6, 11, 21, 51, 100, 200, 500, 1000, 1500, 2000};
    /// <summary>
    /// Page being viewed; it starts at vip + 1, and Show caps it at 12.
    /// </summary>
    public int index;
    public GameObject lineVip;
    public Button helpBtn;
    public GameObject[] listReward;
    public GameObject contentVip1;

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        if (ItemManager.on_off_Vip1_LastUpgrade == 0) {
            contentVip1.SetActive(false);
        }

        SoundManager.instance.PlayMenuMusicBg();
        ItemManager.isVipShow = true;
        ItemManager.vip = DecodeData.Get(GAMESTATE.VIP, 0);
        vipPoint = DecodeData.Get(GAMESTATE.VIP_POINT, 0);
        Debug.Log("vipPoint:" + vipPoint);

        // Below the top level the next level's page opens; at level 12 there is no next page, so
        // its own page is used.
        if (ItemManager.vip < 12) {
            titleVip.sprite = listSprVip[ItemManager.vip + 1];
            _contentVip[ItemManager.vip + 1].SetActive(true);
        } else {
            titleVip.sprite = listSprVip[ItemManager.vip];
            _contentVip[ItemManager.vip].SetActive(true);
        }

        txtVipNumber.text = "VIP " + ItemManager.vip.ToString();
        titleVip.SetNativeSize();
        next.onClick.AddListener(Next);
        previous.onClick.AddListener(Previous);
        helpBtn.onClick.AddListener(() => Help());
        index = ItemManager.vip + 1;
        Debug.Log("index:" + index);

        // When the current level's reward is flagged as collected, the reward at index - 1, which
        // equals the current level, is shown and both paging buttons are hidden.
        if (PlayerPrefs.GetInt("CollectVip" + ItemManager.vip, 0) == 1) {
            CheckCollectVip(index - 1);
            Debug.Log(PlayerPrefs.GetInt("CollectVip" + ItemManager.vip, 0));
            next.gameObject.SetActive(false);
            previous.gameObject.SetActive(false);
        } else {
            Show();
        }

        if (index == 1) {
            previous.transform.gameObject.SetActive(false);
        }

        // Level 12 gives index 13, which is pulled back to the last page, 12.
        if (index == 13 || index == 12) {
            index = 12;
            next.gameObject.SetActive(false);
        }

        UpdateVip();
    }

    private void OnDestroy() {
        ItemManager.isVipShow = false;
        Debug.Log(ItemManager.isVipShow);
    }

    public void ClickForDetail() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        DialogInapp.Instance.Show(3, true);
    }

    /// <summary>
    /// Hides every reward object, then shows only the one at indexVip.
    /// </summary>
    public void CheckCollectVip(int indexVip) {
        for (int i = 0; i < listReward.Length; i++) {
            listReward[i].SetActive(false);
        }

        listReward[indexVip].SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		// Polls the stored point value every frame so the bar follows changes made elsewhere.
		if (vipPoint != DecodeData.Get(GAMESTATE.VIP_POINT, 0)) {
            vipPoint = DecodeData.Get(GAMESTATE.VIP_POINT, 0);
            UpdateVip();
        }
	}

    public void UpdateVip() {
        if (ItemManager.vip < 12) {
            // Worked example: at VIP 2 with 4 points, 2 more are needed, the label reads "4 / 6"
            // and the bar fills to about 0.67. Points at or past the goal fill the bar completely.
            var pointRequied = _pointVipMax[ItemManager.vip] - vipPoint;
            requied.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_you_need_more_vip_point, pointRequied, ItemManager.vip + 1);
            txtProgress.text = vipPoint + " / " + _pointVipMax[ItemManager.vip];
            BPDebug.LogMessage("vipPoint=" + vipPoint);
            BPDebug.LogMessage("ItemManager.vip =" + ItemManager.vip);
            BPDebug.LogMessage("_pointVipMax[ItemManager.vip]=" + _pointVipMax[ItemManager.vip]);

            if (vipPoint >= _pointVipMax[ItemManager.vip]) {
                progressVip.fillAmount = 1;
            } else {
                progressVip.fillAmount = (float)vipPoint / _pointVipMax[ItemManager.vip];
            }
        } else {
            requied.text = string.Empty;
            progressVip.fillAmount = 1;
            txtProgress.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_max);
            helpBtn.gameObject.SetActive(false);
        }

        if (index != ItemManager.vip + 1) {
            lineVip.SetActive(false);
        } else {
            lineVip.SetActive(true);
        }
    }

    void Show() {
        if (index < 12) {
            next.gameObject.SetActive(true);
        }

        if (index > 1) {
            previous.gameObject.SetActive(true);
        }

        for (int i = 0; i < _contentVip.Length; i++) {
            _contentVip[i].SetActive(false);
        }

        // Caps the page at 12 before it indexes the sprite and content arrays.
        if (index > 12) {
            index = 12;
        }

        titleVip.sprite = listSprVip[index];
        titleVip.SetNativeSize();
        _contentVip[index].SetActive(true);
        CheckCollectVip(index);

        if (index != ItemManager.vip + 1) {
            lineVip.SetActive(false);
        } else {
            lineVip.SetActive(true);
        }
    }

    void Next() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        // While the current reward is flagged as collected, paging does nothing.
        if (PlayerPrefs.GetInt("CollectVip" + ItemManager.vip, 0) == 1) {
            return;
        }

        index += 1;
        Debug.Log("index " + index);
        previous.gameObject.SetActive(true);

        if (index >= 12) {
            next.gameObject.SetActive(false);
        }

        Show();
    }

    void Previous() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        if (PlayerPrefs.GetInt("CollectVip" + ItemManager.vip, 0) == 1) {
            return;
        }

        index -= 1;
        Debug.Log("index " + index);
        next.gameObject.SetActive(true);

        if (index <= 1) {
            previous.gameObject.SetActive(false);
        }

        Show();
    }

    void Help() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIDialogHelpVip.Instance.Show();
    }
}
