/*
 * Runs the in-game pause popup. PauseActive freezes time, sets the pause flag and mutes all audio
 * before showing the popup, and ClickResume undoes those three changes and hides it. ClickMenu
 * clears run-scoped ItemManager state, restores time and volume, reloads equipped skins, and
 * chooses the next destination only after the hide finishes. The sound, music and vibrate buttons
 * toggle stored 0/1 settings and swap each button's sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ABIPlugins;

public class UIPause : SingletonPopup<UIPause> {

	public bool endless;
	public bool bossLevel;
	public Button btnResume;
	public Button btnMenu;
	public Button btnSound;
	public Button btnMusic;
	public Button btnVibrate;
	public Sprite sprEnable;
	public Sprite sprDisable;

	private Image imgSound;
	private Image imgMusic;
	private Image imgVibrate;
	private int soundSetting;
	private int musicSetting;

	/// <summary>
	/// The sound and music values are read from SoundManager only here, so ClickSound and
	/// ClickMusic toggle this cached copy.
	/// </summary>
	void Start () {
		btnResume.onClick.AddListener(() => ClickResume());
		btnMenu.onClick.AddListener(() => ClickMenu());
		btnSound.onClick.AddListener(() => ClickSound());
		btnMusic.onClick.AddListener(() => ClickMusic());
		btnVibrate.onClick.AddListener(() => ClickVibrate());
		imgSound = btnSound.GetComponent<Image>();
		imgMusic = btnMusic.GetComponent<Image>();
		imgVibrate = btnVibrate.GetComponent<Image>();
		soundSetting = Singleton<SoundManager>.Instance.GetSoundPref();
		musicSetting = Singleton<SoundManager>.Instance.GetMusicPref();
		if (soundSetting == 0) {
			imgSound.sprite = sprDisable;
		} else {
			imgSound.sprite = sprEnable;
		}
		if (musicSetting == 0) {
			imgMusic.sprite = sprDisable;
		} else {
			imgMusic.sprite = sprEnable;
		}
		if (Singleton<ItemManager>.Instance.GetVibrate() == 0) {
			imgVibrate.sprite = sprDisable;
		} else {
			imgVibrate.sprite = sprEnable;
		}
	}
	
    public void Show()
    {
        Show(null, true);
    }
	public void PauseActive()
	{
        // Outside the Playing state this returns early, so the time scale, pause flag and volume
        // stay untouched.
        if(GameManager.state != GameManager.State.Playing)
        {
			return;
        }
        Time.timeScale = 0;
        ItemManager.isPause = true;
        // AudioListener.volume is global, so every source stays muted until ClickResume or
        // ClickMenu sets it back to SoundManager.MAX_VOLUME.
        AudioListener.volume = 0;
        Show();
	}
	
	public void ClickResume(){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		Time.timeScale = 1;
		ItemManager.isPause = false;
		AudioListener.volume = SoundManager.MAX_VOLUME;
		Hide();
	}
	
	void ClickMenu(){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// Bomb type 1 drops back to 0 when leaving level 0 while the stored ITEM_BOMB_THUNDER
		// value is 0.
		if (GameManager.levelScene == 0 && ItemManager.typeActiveBomb == 1 && DecodeData.Get(GAMESTATE.ITEM_BOMB_THUNDER,0) == 0) {
			ItemManager.typeActiveBomb = 0;
		}
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.isInvi = false;
		ItemManager.life = false;
		ItemManager.powerUp = false;
		ItemManager.superPower = false;
		ItemManager.shipTryNow = 0;
		ItemManager.skinTryNow = 0;
        ItemManager.miniShipTryNow = 0;
		AudioListener.volume = SoundManager.MAX_VOLUME;
		ItemManager.isPause = false;
		GameManager.difficultLevelCampaign = 0;
		Time.timeScale = 1f;
		// "SkinActive" + 1 concatenates to "SkinActive1", so ships 1 to 10 reload their saved skin
		// index, defaulting to 0.
		ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
		ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
		ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
		ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
		ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
		ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
		ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
		ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
		ItemManager.indexSkinSpaceship9 = PlayerPrefs.GetInt("SkinActive" + 9, 0);
		ItemManager.indexSkinSpaceship10 = PlayerPrefs.GetInt("SkinActive" + 10, 0);

		if (endless && bossLevel)
		{
            TSingleton<TournamentHandler>.Instance.UpdateOnlyTournamentDetail();
		}

		// The scene is chosen inside the Hide callback. The order is boss world first, then clan
		// boss, which calls InitClanBoss instead of loading a scene here, then event, then Home.
		Hide(() => {
            if (GameManager.Instance.isBossWorld)
			{
				SceneManager.LoadScene("BossWorldLoopy");
			}
            else if (GameManager.Instance.isClanBoss)
            {
                Singleton<DungRequestBehaviour>.Instance.InitClanBoss();
            }
            else if (GameManager.Instance.isEvent)
            {
                SceneManager.LoadScene("Event");
			}
			else
			{
				SceneManager.LoadScene("Home");
			}
		});

	}

	/// <summary>
	/// Flips 0 to 1 and any other value to 0. It stores the new value before playing the click.
	/// </summary>
	void ClickSound(){
		if (soundSetting == 0) {
			soundSetting = 1;
			imgSound.sprite = sprEnable;
		} else {
			soundSetting = 0;
			imgSound.sprite = sprDisable;
		}
        Singleton<SoundManager>.Instance.SetSoundPref(soundSetting);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
	}

	void ClickMusic(){
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// Only 0 and 1 flip; any other value leaves musicSetting and the sprite unchanged but is
		// still written back.
		if (musicSetting == 0) {
			musicSetting = 1;
			imgMusic.sprite = sprEnable;
		} else if (musicSetting == 1) {
			musicSetting = 0;
			imgMusic.sprite = sprDisable;
		}
        Singleton<SoundManager>.Instance.SetMusicPref(musicSetting);
	}

	void ClickVibrate(){
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (Singleton<ItemManager>.Instance.GetVibrate() == 1) {
			Singleton<ItemManager>.Instance.SetVibrate(0);
			imgVibrate.sprite = sprDisable;
		}else if (Singleton<ItemManager>.Instance.GetVibrate() == 0) {
			Singleton<ItemManager>.Instance.SetVibrate(1);
			imgVibrate.sprite = sprEnable;
			// Enabling vibration fires one vibration at once; disabling does not.
			UIRewardAll.instance.Vibrate(1);
		}
	}
	
	/// <summary>
	/// Clears a subset of the flags ClickMenu clears, also zeroes startShip, then exits the
	/// application.
	/// </summary>
	void ClickQuit(){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.life = false;
		ItemManager.startShip = 0;
		GameManager.difficultLevelCampaign = 0;
		Application.Quit ();
	}
}
