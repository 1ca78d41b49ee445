/*
 * Runs the in-game HUD and the end-of-match screens as a Unity MonoBehaviour. Start wires each
 * assigned button to a handler, and Update and OnApplicationPause route the back key and app
 * suspension into pausing or resuming. Most exits to Home, Replay, Next or Tournament pass through
 * one interstitial gate: a remote-config check that runs the same continuation either right after
 * an ad or at once, then loads a scene through WaitScene. Revive handlers spend gold or crystal,
 * or play a video, then hide the save-me dialog and open DialogPauseAds. PvP exits leave the room
 * before LoadPvPHome picks the hub scene. CheckShowInapp steps a shared offer state in ItemManager
 * before handing control to CheckShowPopupAfterSale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using BraroTo;
using DG.Tweening;
using Firebase.Analytics;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at whichever UIGameplay woke most recently; other code such as
	/// UISaveMe flows reaches this object through it.
	/// </summary>
	public static UIGameplay instance;
	public GameObject bgVideo;
	public GameObject bgGame;
	public Button btnPause;
	public GameObject fxWin;
	public GameObject fxLose;
	public GameObject dialogWin;
	public GameObject dialogLose;
	public GameObject dialogOutOfTime;
	public GameObject dialogEndless;
	public GameObject dialogSaveMe;
	public GameObject dialogSpecialResult;
	public GameObject dialogSpecialDroneResult;
	public Score scoreController;
	public GameObject BotContent;
	public GameObject bgDark;
	public UIRecommendInGame uiRecommend;
	public UIDoubleGold uiDoubleGold;
	public UIQuestProgress uiQuest;
	public bool isShowReviveBoss;

	/// <summary>
	/// Starts true and is flipped by BoxEnable, which copies it onto the player's BoxCollider2D.
	/// </summary>
	private bool isEnable = true;

	[Header("Win")]
	public Button btnHomeWin;

	public Button btnHome;

	public Button btnReplayWin;

	public Button btnNext;

	[Header("Lose")]
	public Button btnUpgrade;

	public Button btnHomeLose;

	public Button btnHomeTournament;

	public Button btnReplayLose;

	public Button btnHelp;

	[Header("PVP")]
	public Button btnReplayPVPWin;

	public Button btnRefindWin;

	public Button btnReplayPVPLose;

	public Button btnRefindLose;
	/// <summary>
	/// Gold revive price used when GameManager.dieByBossCampaign is non-zero, indexed by
	/// dieByBossCampaign - 1, so values 1 to 40 are valid; for example 3 reads index 2, which is
	/// 10000.
	/// </summary>
	public static int[] reviveGoldBoss = new int[]
	{
		5000,
		5000,
		10000,
		10000,
		10000,
		20000,
		20000,
		20000,
		20000,
		30000,
		30000,
		30000,
		30000,
		30000,
		40000,
		40000,
		40000,
		40000,
		40000,
		40000,
		50000,
		50000,
		50000,
		50000,
		50000,
		50000,
		50000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000,
		60000,
		70000,
		70000,
		70000,
		70000,
		70000
	};

	/// <summary>
	/// Crystal revive price with the same indexing, overriding whatever GetCrystalRelife computed;
	/// for example dieByBossCampaign 6 reads index 5, which is 2.
	/// </summary>
	public static int[] reviveCrystalBoss = new int[]
	{
		1,
		1,
		1,
		1,
		1,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		8,
		8,
		8,
		8,
		8
	};

	/// <summary>
	/// Cost label on the save-me dialog, refreshed by ShowSaveMe from countRelife.
	/// </summary>
	public Text txtRelifeCrystal;

	public bool isEvent;

	public bool endless;

	public bool bossLevel;

	/// <summary>
	/// Forwarded to DialogInapp when a gold revive is short of funds, and compared to 81 in
	/// ClickHelp to choose the help entry.
	/// </summary>
	public int indexShow;

	/// <summary>
	/// Number of crystal revives bought in this scene; raised only after a successful
	/// ClickRelifeCrystal and read by GetCrystalRelife and ShowSaveMe.
	/// </summary>
	public int countRelife;

	/// <summary>
	/// Set by both replay handlers; nothing in this class clears it.
	/// </summary>
	public bool isClickReplay;

	[Header("BossWord")]
	public Text userActive;

	public bool isBossWorld;

	[Header("ClanBoss")]
	public bool isClanBoss;

	public CameraFollow mCamera;

	public int countBgMusic;

	/// <summary>
	/// Overwritten with a fresh random value on every PlayMusicBackground call before the track is
	/// chosen.
	/// </summary>
	private int lastBgMusic;

	private void Awake()
	{
		UIGameplay.instance = this;
		// Loads the quest card drop rate from stored game state, defaulting to 0 when nothing is
		// saved.
		ItemManager.dropRateQuest = DecodeData.Get(GAMESTATE.CARD_QUEST_DROP, 0);
	}

	private void Start()
	{
		// Cleared at every gameplay scene start so a bonus counter cannot carry over from the
		// previous match.
		ItemManager.checkWatchVideoBonus = 0;
		bool bossCampaign = GameManager.Instance.bossCampaign;
		// Every button is optional; an unassigned one is simply not wired, so layouts that lack
		// some buttons still start cleanly.
		if (this.btnPause != null)
		{
			this.btnPause.onClick.AddListener(delegate()
			{
				this.ClickPause();
			});
		}
		this.PlayMusicBackground();
		if (this.btnHomeWin != null)
		{
			this.btnHomeWin.onClick.AddListener(delegate()
			{
				this.ClickHomeWin();
			});
		}
		if (this.btnHome != null)
		{
			this.btnHome.onClick.AddListener(delegate()
			{
				this.ClickHome();
			});
		}
		if (this.btnReplayWin != null)
		{
			this.btnReplayWin.onClick.AddListener(delegate()
			{
				this.ClickReplayWin();
			});
		}
		if (this.btnNext != null)
		{
			this.btnNext.onClick.AddListener(delegate()
			{
				this.ClickNextLevel();
			});
		}
		if (this.btnUpgrade != null)
		{
			this.btnUpgrade.onClick.AddListener(delegate()
			{
				this.ClickUpgrade();
			});
		}
		if (this.btnHomeLose != null)
		{
			this.btnHomeLose.onClick.AddListener(delegate()
			{
				this.ClickHomeLose();
			});
		}
		if (this.btnHomeTournament != null)
		{
			this.btnHomeTournament.onClick.AddListener(delegate()
			{
				this.ClickHomeTournament();
			});
		}
		if (this.btnReplayLose != null)
		{
			this.btnReplayLose.onClick.AddListener(delegate()
			{
				this.ClickReplayLose();
			});
		}
		if (this.btnReplayPVPWin != null)
		{
			this.btnReplayPVPWin.onClick.AddListener(delegate()
			{
				this.ClickReplay();
			});
		}
		if (this.btnRefindWin != null)
		{
			this.btnRefindWin.onClick.AddListener(delegate()
			{
				this.ClickRefind();
			});
		}
		if (this.btnReplayPVPLose != null)
		{
			this.btnReplayPVPLose.onClick.AddListener(delegate()
			{
				this.ClickReplay();
			});
		}
		// Relies on UnityEngine.Object's bool conversion, which is also false for a destroyed
		// button, not only for null.
		if (this.btnRefindLose)
		{
			this.btnRefindLose.onClick.AddListener(delegate()
			{
				this.ClickRefind();
			});
		}
		if (this.btnHelp)
		{
			this.btnHelp.onClick.AddListener(delegate()
			{
				this.ClickHelp();
			});
		}
		if (TSingleton<GameContext>.Instance.isTutorial)
		{
			this.btnPause.gameObject.SetActive(false);
		}
		// The quest widget appears only after stored level 10, when a quest is available and the
		// widget is assigned.
		if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 10 && ItemManager.isQuestAvaiable && this.uiQuest != null)
		{
			this.uiQuest.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Swaps the video and static backgrounds; if neither is active in the hierarchy, nothing
	/// changes.
	/// </summary>
	public void ClickChangeBG()
	{
		if (this.bgVideo.activeInHierarchy)
		{
			this.bgVideo.SetActive(false);
			this.bgGame.SetActive(true);
		}
		else if (this.bgGame.activeInHierarchy)
		{
			this.bgVideo.SetActive(true);
			this.bgGame.SetActive(false);
		}
	}

	/// <summary>
	/// Boss-world matches always use the boss track. Otherwise a track index in 0..3 is drawn (the
	/// int Range max is exclusive) and redrawn until it differs from lastBgMusic; with lastBgMusic
	/// 2, only 0, 1 or 3 can play.
	/// </summary>
	public void PlayMusicBackground()
	{
		if (GameManager.Instance.isBossWorld)
		{
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_BOSS_WORLD, true);
			return;
		}
		this.lastBgMusic = UnityEngine.Random.Range(0, 4);
		int track = UnityEngine.Random.Range(0, 4);
		while (track == this.lastBgMusic)
		{
			track = UnityEngine.Random.Range(0, 4);
		}
		switch (track)
		{
		case 0:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY1, true);
			break;
		case 1:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY2, true);
			break;
		case 2:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY3, true);
			break;
		case 3:
			Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_GAMEPLAY4, true);
			break;
		}
	}

	/// <summary>
	/// Hides the bottom bar and pause button; ShowUiObj reverses it.
	/// </summary>
	public void HideUiObj()
	{
		this.BotContent.SetActive(false);
		if (this.btnPause != null)
		{
			this.btnPause.gameObject.SetActive(false);
		}
	}

	public void ShowUiObj()
	{
		this.BotContent.SetActive(true);
		if (this.btnPause != null)
		{
			this.btnPause.gameObject.SetActive(true);
		}
	}

	private void ClickPause()
	{
		// Pausing is refused before the second move, while waiting for the win result, and during
		// the tutorial.
		if (GameManager.Instance.countMove < 2 || GameManager.state == GameManager.State.WaitWin || TSingleton<GameContext>.Instance.isTutorial)
		{
			return;
		}
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		// Endless progress is saved before the pause popup opens, so quitting from pause keeps the
		// run.
		GameManager.Instance.SaveEndless();
		SingletonPopup<UIPause>.Instance.PauseActive();
	}

	/// <summary>
	/// Handles the back key. The checks run in priority order: rate prompt, tutorial and both PvP
	/// modes ignore it; an open save-me dialog consumes it; then the endless dialog; and only in
	/// live single-player play does it toggle pause.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (ItemManager.isShowRate)
			{
				return;
			}
			if (TSingleton<GameContext>.Instance.isTutorial)
			{
				return;
			}
			if (GameManager.Instance.multiPlayer)
			{
				return;
			}
			if (GameManager.Instance.fourPvP)
			{
				return;
			}
			if (this.dialogSaveMe != null && this.dialogSaveMe.activeInHierarchy)
			{
				// With save-me showing, the key first closes the topmost stacked popup, and only
				// with an empty stack does it skip the revive offer.
				if (PopupManager.Instance.popupStacks.Count > 0)
				{
					PopupManager.Instance.popupStacks.Peek().Hide();
					return;
				}
				UISaveMe.instance.ClickSkip();
				return;
			}
			else
			{
				if (this.dialogEndless != null && this.dialogEndless.activeInHierarchy)
				{
					this.dialogEndless.SetActive(false);
					return;
				}
				// Any result state, whether waiting, won or lost in single or multi play, makes
				// the back key do nothing.
				if (GameManager.state == GameManager.State.WaitWin)
				{
					return;
				}
				if (GameManager.state == GameManager.State.Win)
				{
					return;
				}
				if (GameManager.state == GameManager.State.Lose)
				{
					return;
				}
				if (GameManager.state == GameManager.State.WinMulti)
				{
					return;
				}
				if (GameManager.state == GameManager.State.LoseMulti)
				{
					return;
				}
				if (GAMESTATE.isPauseAds)
				{
					return;
				}
				// A zero time scale counts as paused, so the key resumes. Otherwise it opens pause
				// under the same guard as ClickPause, but without the click sound or SaveEndless.
				// The DialogPauseAds branch is reached only when no UIPause instance exists.
				if (Time.timeScale == 0f)
				{
					if (SingletonPopup<UIPause>.Instance != null)
					{
						SingletonPopup<UIPause>.Instance.ClickResume();
					}
				}
				else if (SingletonPopup<UIPause>.Instance != null)
				{
					if (GameManager.Instance.countMove < 2 || GameManager.state == GameManager.State.WaitWin || TSingleton<GameContext>.Instance.isTutorial)
					{
						return;
					}
					SingletonPopup<UIPause>.Instance.PauseActive();
				}
				else if (SingletonPopup<DialogPauseAds>.Instance != null)
				{
					SingletonPopup<DialogPauseAds>.Instance.ClickResume();
				}
			}
		}
	}

	/// <summary>
	/// Applies the same interstitial gate as CheckShowAd, always ending in the Tournament scene.
	/// </summary>
	private void ClickHomeTournament()
	{
		if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
		{
			if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
			{
				Singleton<AnalysticManager>.Instance.LoadInter(1);
				TSingleton<AdmobManager>.Instance.ShowInterstitial(delegate
				{
					Singleton<WaitScene>.Instance.LoadScene("Tournament");
				});
				return;
			}
			Singleton<AnalysticManager>.Instance.LoadInter(0);
			Singleton<WaitScene>.Instance.LoadScene("Tournament");
			return;
		}
		else
		{
			Singleton<WaitScene>.Instance.LoadScene("Tournament");
		}
	}

	/// <summary>
	/// Leaves the win screen. Tutorial players are marked as past the first tutorial and sent to
	/// level select. On the first game after level 4 or 8, an unrated, non-event player sees the
	/// rate dialog, which then continues to LoadHomeOrEvent; everyone else goes through the ad
	/// gate.
	/// </summary>
	private void ClickHomeWin()
	{
        ItemManager.isReplayPvP = false;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ItemManager.CheckResetPVPRandomShip();
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
		if (TSingleton<GameContext>.Instance.isTutorial)
		{
			Player.PassFirstToutorial();
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			return;
		}
		if (this.isEvent)
		{
			Singleton<WaitScene>.Instance.LoadScene("Event");
		}
		if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8))
		{
			if (PlayerPrefs.GetInt("RateGame", 0) == 0 && !GameManager.Instance.isEvent)
			{
				SingletonPopup<DialogRateGame>.Instance.Show(delegate
				{
					this.LoadHomeOrEvent();
				});
				return;
			}
		}
		this.CheckShowAdClickHome();
	}

	/// <summary>
	/// Clears PvP and per-match power-up flags and restores volume before leaving. Single-player
	/// goes through CheckShowAd to Home.
	/// </summary>
	public void ClickHome()
	{
        ItemManager.isReplayPvP = false;
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ItemManager.CheckResetPVPRandomShip();
		ItemManager.isPause = false;
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.life = false;
		ItemManager.powerUp = false;
		ItemManager.superPower = false;
		AudioListener.volume = SoundManager.MAX_VOLUME;
		if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
			Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				// The PvP sale popup shows at most once per session flag: only in 1v1 multiplayer,
				// with three or more straight wins, when in-app popups are allowed and no x2 match
				// is left; closing it continues to the PvP hub.
				if (Singleton<ItemManager>.Instance.CheckShowPopupInapp() && GameManager.Instance.multiPlayer && ItemManager.pvpWinConsecutive >= 3 && !ItemManager.isShowX2InappPVP && Singleton<ItemManager>.Instance.GetPVPMatchX2() <= 0)
				{
					SingletonPopup<UIPVPSale>.Instance.Show(delegate
					{
						UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
					});
					ItemManager.isShowX2InappPVP = true;
					return;
				}
				UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
			});
			return;
		}
		this.CheckShowAd(delegate
		{
			Singleton<WaitScene>.Instance.LoadScene("Home");
			if (this.uiDoubleGold != null)
			{
				this.uiDoubleGold.CheckTurnDontWatchVideo();
			}
		});
	}

	/// <summary>
	/// Shared interstitial gate. Only when CheckSpamInter passes and remote config
	/// is_accept_spam_show_inter equals 1 is an ad tried; LoadInter logs 1 when one is available
	/// and 0 when not. In every branch the callback is the continuation, so callers put their scene
	/// change there.
	/// </summary>
	private void CheckShowAd(Action callback)
	{
		if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
		{
			if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
			{
				Singleton<AnalysticManager>.Instance.LoadInter(1);
				TSingleton<AdmobManager>.Instance.ShowInterstitial(callback);
				return;
			}
			Singleton<AnalysticManager>.Instance.LoadInter(0);
			callback();
			return;
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Like ClickHome, but the PvP path goes straight to LoadHomeOrEvent after leaving the room,
	/// and single-player uses CheckShowAdClickHome.
	/// </summary>
	private void ClickHomeLose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.isPvpFullSkill = false;
		ItemManager.EnableSkinSuperLeague();
		ItemManager.CheckResetPVPRandomShip();
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
		ItemManager.isPause = false;
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		ItemManager.life = false;
		ItemManager.powerUp = false;
		ItemManager.superPower = false;
		ItemManager.isReplayPvP = false;
		if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
			Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				this.LoadHomeOrEvent();
			});
			return;
		}
		this.CheckShowAdClickHome();
	}

	/// <summary>
	/// The same gate as CheckShowAd with LoadHomeOrEvent fixed as the continuation.
	/// </summary>
	public void CheckShowAdClickHome()
	{
		Debug.Log("Log show inter ");
		if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
		{
			if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
			{
				Singleton<AnalysticManager>.Instance.LoadInter(1);
				TSingleton<AdmobManager>.Instance.ShowInterstitial(new Action(this.LoadHomeOrEvent));
				return;
			}
			Singleton<AnalysticManager>.Instance.LoadInter(0);
			this.LoadHomeOrEvent();
			return;
		}
		else
		{
			this.LoadHomeOrEvent();
		}
	}

	private void CallbackShowInterClickHome()
	{
		this.LoadHomeOrEvent();
	}

	/// <summary>
	/// Chooses between a sales offer and the plain result screen; typePopupShow uses
	/// CheckShowPopupAfterSale's codes. Offers are possible only when the ad handler's next action
	/// is Ad: a roll in 0..99 below rateInappPopupEndgame goes to CheckShowInapp, so a rate of 30
	/// gives offers on rolls 0 to 29.
	/// </summary>
	public void ShowInappPopup(int typePopupShow)
	{
		AdShowAction nextAdShowAction = TSingleton<AdmobManager>.Instance.handler.GetNextAdShowAction();
		MGDebug.Log(DevId.Quarelix, nextAdShowAction.ToString());
		if (nextAdShowAction == AdShowAction.Ad)
		{
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < ItemManager.rateInappPopupEndgame)
			{
				this.CheckShowInapp(typePopupShow);
				return;
			}
			this.CheckShowPopupAfterSale(typePopupShow);
			return;
		}
		else
		{
			this.CheckShowPopupAfterSale(typePopupShow);
		}
	}

	/// <summary>
	/// Destination order is Event, then PvP, then Home. Event mode wins even during PvP.
	/// </summary>
	private void LoadHomeOrEvent()
	{
		if (GameManager.Instance.isEvent)
		{
			Singleton<WaitScene>.Instance.LoadScene("Event");
			return;
		}
		if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
		{
			Singleton<CrossAdsManager>.Instance.HideFloatAds();
			TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
			{
				// After leaving the room, a live PvP config picks the hub, a clan-tour match goes
				// to ClanFightHome, and anything else goes to EndLessChose.
				if (TSingleton<PvPGameFlowHandler>.Instance.Config != null)
				{
					UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
					return;
				}
				if (GameManager.Instance.multiClanTour)
				{
					Singleton<WaitScene>.Instance.LoadScene("ClanFightHome");
					return;
				}
				Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
			});
			return;
		}
		Singleton<WaitScene>.Instance.LoadScene("Home");
		if (this.uiDoubleGold != null)
		{
			this.uiDoubleGold.CheckTurnDontWatchVideo();
		}
	}

	/// <summary>
	/// Replays after a win. Boss campaign reloads LoadingBoss and level 0 goes to Upgrade. The
	/// first game at level 4 or 8 without a rating shows the rate dialog, which then closes the win
	/// dialog. Every other case ends in UICustomItem.Show(false), after an ad when the gate allows
	/// one.
	/// </summary>
	private void ClickReplayWin()
	{
        this.isClickReplay = true;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (GameManager.Instance.bossCampaign)
		{
			Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
			return;
		}
		if (GameManager.levelScene == 0)
		{
			Singleton<WaitScene>.Instance.LoadScene("Upgrade");
			return;
		}
		if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8) && PlayerPrefs.GetInt("RateGame", 0) == 0)
		{
			SingletonPopup<DialogRateGame>.Instance.Show(delegate
			{
				this.dialogWin.SetActive(false);
				SingletonPopup<UICustomItem>.Instance.Show(false);
			});
		}
		else if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
		{
			if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
			{
				Singleton<AnalysticManager>.Instance.LoadInter(1);
				TSingleton<AdmobManager>.Instance.ShowInterstitial(delegate
				{
					SingletonPopup<UICustomItem>.Instance.Show(false);
				});
				return;
			}
			Singleton<AnalysticManager>.Instance.LoadInter(0);
			SingletonPopup<UICustomItem>.Instance.Show(false);
			return;
		}
		else
		{
			SingletonPopup<UICustomItem>.Instance.Show(false);
		}
	}

	private void CallBackShowInterReplayWin()
	{
		SingletonPopup<UICustomItem>.Instance.Show(false);
	}

	/// <summary>
	/// Clears the bomb and invisibility flags before the gated EndReplay, so a retry starts without
	/// them.
	/// </summary>
	public void ClickReplayLose()
	{
		this.isClickReplay = true;
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ItemManager.activeBoom = false;
		ItemManager.activeInvi = false;
		if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
		{
			if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
			{
				Singleton<AnalysticManager>.Instance.LoadInter(1);
				TSingleton<AdmobManager>.Instance.ShowInterstitial(delegate
				{
					this.EndReplay();
				});
				return;
			}
			Singleton<AnalysticManager>.Instance.LoadInter(0);
			this.EndReplay();
			return;
		}
		else
		{
			this.EndReplay();
		}
	}

	private void CallBackShowInterReplayLose()
	{
		this.EndReplay();
	}

	private void ClickReplay()
	{
		this.CheckGoldOrCrystal(true);
	}

	/// <summary>
	/// Validates the current PvP bet before replaying or re-finding. The balance is checked in the
	/// bet's own currency. A password-protected 2-player room is first confirmed with the server. A
	/// failed check leaves the room and returns to the hub of the config captured on entry.
	/// </summary>
	private void CheckGoldOrCrystal(bool replay)
	{
		PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
		if ((config.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(config.bet)) || (config.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(config.bet)))
		{
			if (!string.IsNullOrEmpty(config.password) && config.maxPlayer == 2)
			{
				RequestMananger.ValidateBeforePlay(delegate(bool ok)
				{
					if (ok)
					{
						this.QuickPlay(replay);
						return;
					}
					TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
					{
						if (config != null)
						{
							UIGameplay.LoadPvPHome(config);
							return;
						}
						Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
					});
				});
				return;
			}
			this.QuickPlay(replay);
			return;
		}
		else
		{
			// Chooses the crystal or gold localization key for the message; the leave-room action
			// is passed as the confirm dialog's second callback.
			string language = (config.betType != BetType.Gold) ? "msg_not_enough_crystal_1" : "msg_not_enough_gold_1";
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(language, string.Empty, null), null, delegate
			{
				TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
				{
					if (TSingleton<PvPGameFlowHandler>.Instance.Config != null)
					{
						UIGameplay.LoadPvPHome(TSingleton<PvPGameFlowHandler>.Instance.Config);
						return;
					}
					Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
				});
			}, string.Empty);
			return;
		}
	}

	/// <summary>
	/// true repeats the match with the same opponent setup; false asks the flow handler for another
	/// quick match.
	/// </summary>
	private void QuickPlay(bool replay)
	{
		if (replay)
		{
			TSingleton<PvPGameFlowHandler>.Instance.Replay();
			return;
		}
		TSingleton<PvPGameFlowHandler>.Instance.QuickPlayOther();
	}

	private void ClickRefind()
	{
		ItemManager.isReplayPvP = false;
		PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;
		// Gets a room filter based on combat power asynchronously; only once it arrives is the
		// random PvP config re-parsed and the balance check run in non-replay mode.
		UIQuickPlay1vs1.GetQuickRoomFilter(config, ItemManager.combatPower, delegate(int[] roomFilter)
		{
			config.roomFilters = roomFilter;
			ItemManager.ParsePvPRandomConfig(ref config);
			this.CheckGoldOrCrystal(false);
		});
	}

	/// <summary>
	/// Restarts after a loss or revive refusal, clearing relifeInlevel on every path. Boss campaign
	/// reloads LoadingBoss; endless reopens the item picker in endless mode; special modes reopen
	/// their level popup, where the drone popup takes levelDroneSpecial - 1; the normal case
	/// reopens UICustomItem.
	/// </summary>
	private void EndReplay()
	{
		if (this.uiDoubleGold != null)
		{
			this.uiDoubleGold.CheckTurnDontWatchVideo();
		}
		if (GameManager.Instance.bossCampaign)
		{
			GameManager.relifeInlevel = false;
			Singleton<WaitScene>.Instance.LoadScene("LoadingBoss");
			return;
		}
		GameManager.relifeInlevel = false;
		if (this.endless)
		{
			this.dialogEndless.SetActive(false);
			SingletonPopup<UICustomItem>.Instance.Show(true);
			return;
		}
		if (ItemManager.isSpecialMode)
		{
			if (ItemManager.isSpecialDrone)
			{
				this.dialogSpecialDroneResult.SetActive(false);
				SingletonPopup<UIPopupSpecialDrone>.Instance.Show(ItemManager.levelDroneSpecial - 1);
				return;
			}
			this.dialogSpecialResult.SetActive(false);
			SingletonPopup<UILevelSpecial>.Instance.Show(ItemManager.levelSpecial);
			return;
		}
		else
		{
			this.dialogLose.SetActive(false);
			SingletonPopup<UICustomItem>.Instance.Show(false);
		}
	}

	/// <summary>
	/// Moves past a won level. Special mode clears power-up flags first. Boss campaign returns to
	/// level select with isBackBoss set. Otherwise the campaign difficulty is reset to 0 and
	/// levelScene is incremented before level select loads.
	/// </summary>
	public void ClickNextLevel()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (ItemManager.isSpecialMode)
		{
			ItemManager.isPause = false;
			ItemManager.activeBoom = false;
			ItemManager.activeInvi = false;
			ItemManager.life = false;
			ItemManager.powerUp = false;
			ItemManager.superPower = false;
			AudioListener.volume = SoundManager.MAX_VOLUME;
		}
		if (GameManager.Instance.bossCampaign)
		{
			ItemManager.isBackBoss = true;
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			return;
		}
		GameManager.difficultLevelCampaign = 0;
		// At or beyond MAX_LEVEL the flags are reset and Home loads through SceneManager directly,
		// bypassing WaitScene and the ad gate; an endless boss level also refreshes tournament
		// detail first.
		if (GameManager.levelScene >= SyncDataUtil.MAX_LEVEL)
		{
			ItemManager.activeBoom = false;
			ItemManager.activeInvi = false;
			ItemManager.life = false;
			ItemManager.powerUp = false;
			ItemManager.superPower = false;
			AudioListener.volume = SoundManager.MAX_VOLUME;
			ItemManager.isPause = false;
			GameManager.difficultLevelCampaign = 0;
			if (this.endless && this.bossLevel)
			{
				TSingleton<TournamentHandler>.Instance.UpdateOnlyTournamentDetail();
			}
			SceneManager.LoadScene("Home");
			return;
		}
		if (ItemManager.statusFirstGame && (GameManager.levelScene == 4 || GameManager.levelScene == 8) && PlayerPrefs.GetInt("RateGame", 0) == 0)
		{
			// In the rate-dialog path the level increments only when the dialog's callback runs;
			// for example, from level 4 the next level becomes 5 after the dialog closes.
			SingletonPopup<DialogRateGame>.Instance.Show(delegate
			{
				GameManager.levelScene++;
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				if (this.uiDoubleGold != null)
				{
					this.uiDoubleGold.CheckTurnDontWatchVideo();
				}
			});
		}
		else
		{
			// Here the increment happens before any ad, so the ad callback and the no-ad branches
			// all load level select with the new level.
			GameManager.levelScene++;
			if (Singleton<ItemManager>.Instance.CheckSpamInter() && TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.is_accept_spam_show_inter) == 1)
			{
				if (TSingleton<AdmobManager>.Instance.IsInterAvailable)
				{
					Singleton<AnalysticManager>.Instance.LoadInter(1);
					TSingleton<AdmobManager>.Instance.ShowInterstitial(delegate
					{
						Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
						if (this.uiDoubleGold != null)
						{
							this.uiDoubleGold.CheckTurnDontWatchVideo();
						}
					});
					return;
				}
				Singleton<AnalysticManager>.Instance.LoadInter(0);
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				if (this.uiDoubleGold != null)
				{
					this.uiDoubleGold.CheckTurnDontWatchVideo();
				}
			}
			else
			{
				Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
				if (this.uiDoubleGold != null)
				{
					this.uiDoubleGold.CheckTurnDontWatchVideo();
				}
			}
		}
	}

	private void CallBackShowInterNextLevel()
	{
		Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
		if (this.uiDoubleGold != null)
		{
			this.uiDoubleGold.CheckTurnDontWatchVideo();
		}
	}

	/// <summary>
	/// The free revive has no cost check: it clears endGameSuccess, hides save-me and hands
	/// resumption to DialogPauseAds.
	/// </summary>
	public void ClickRelifeFree()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
        Singleton<AnalysticManager>.Instance.ClickSaveMe();
        Singleton<EventBackButton>.Instance.endGameSuccess = false;
        this.dialogSaveMe.SetActive(false);
		SingletonPopup<DialogPauseAds>.Instance.Show();
	}

	public void ClickRelifeGold()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
        Singleton<AnalysticManager>.Instance.ClickSaveMe();
        // Takes the price UISaveMe shows, replaced by the boss table when the death came from a
        // boss campaign; for example dieByBossCampaign 3 charges 10000.
        int goldCost = UISaveMe.instance.GoldCost;
		if (GameManager.Instance.dieByBossCampaign != 0)
		{
			goldCost = UIGameplay.reviveGoldBoss[GameManager.Instance.dieByBossCampaign - 1];
		}
		if (Singleton<GoldInapp>.Instance.CheckGold(goldCost))
		{
            Singleton<GoldInapp>.Instance.UpdateGold(-goldCost, SpendGold.Relife);
			Singleton<EventBackButton>.Instance.endGameSuccess = false;
			if (this.endless && !GameManager.Instance.isTournament)
			{
				// Marks a non-tournament endless run as saved after a paid revive.
				PlayerPrefs.SetInt("SaveGameNew", 1);
			}
			this.dialogSaveMe.SetActive(false);
			SingletonPopup<DialogPauseAds>.Instance.Show();
			Dictionary<string, object> eventParams = new Dictionary<string, object>();
			eventParams["fb_content_id"] = "Relife";
			SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", (float)goldCost, eventParams);
		}
		else
		{
			// When gold is short the save-me countdown is frozen. One confirm callback opens the
			// shop at indexShow; the other resumes the countdown.
			UISaveMe.instance.StopCountDown();
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold, string.Empty, null), delegate
			{
				SingletonPopup<DialogInapp>.Instance.Show(this.indexShow, true);
			}, delegate
			{
				UISaveMe.instance.ResumeCountDown();
			}, string.Empty);
		}
	}

	/// <summary>
	/// Crystal revive price. The first revive costs 1 up to levelScene 100 and 2 above it. Later
	/// revives cost 2 then 4 at VIP 12 or more, 2 at VIP 5 to 11, and stay 1 below VIP 5. For
	/// example VIP 12 with countRelife 1 costs 2. A boss-campaign death overrides all of this with
	/// reviveCrystalBoss.
	/// </summary>
	public int GetCrystalRelife()
	{
		int crystalCost = 1;
		if (this.countRelife != 0)
		{
			if (ItemManager.vip >= 12)
			{
				if (this.countRelife == 1)
				{
					crystalCost = 2;
				}
				else
				{
					crystalCost = 4;
				}
			}
			else if (ItemManager.vip >= 5 && ItemManager.vip < 12)
			{
				crystalCost = 2;
			}
		}
		else if (GameManager.levelScene <= 100)
		{
			crystalCost = 1;
		}
		else
		{
			crystalCost = 2;
		}
		if (GameManager.Instance.dieByBossCampaign != 0)
		{
			crystalCost = UIGameplay.reviveCrystalBoss[GameManager.Instance.dieByBossCampaign - 1];
		}
		return crystalCost;
	}

	public void ClickRelifeCrystal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
        Singleton<AnalysticManager>.Instance.ClickSaveMe();
		if (Singleton<GoldInapp>.Instance.CheckCrystal(this.GetCrystalRelife()))
		{
            // The price is recomputed for the check, the charge and the event; countRelife rises
            // only after the event, so all three use the same value.
            Singleton<GoldInapp>.Instance.UpdateCrystal(-this.GetCrystalRelife(), SpendCrystal.Relife);
			Singleton<EventBackButton>.Instance.endGameSuccess = false;
			if (this.endless && !GameManager.Instance.isTournament)
			{
				PlayerPrefs.SetInt("SaveGameNew", 1);
			}
			this.dialogSaveMe.SetActive(false);
			SingletonPopup<DialogPauseAds>.Instance.Show();
			Dictionary<string, object> eventParams = new Dictionary<string, object>();
			eventParams["fb_content_id"] = "Relife";
			SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_spent_credits", (float)this.GetCrystalRelife(), eventParams);
			this.countRelife++;
		}
		else
		{
			UISaveMe.instance.StopCountDown();
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal, string.Empty, null), delegate
			{
				// A crystal shortfall opens the shop at fixed index 3 rather than indexShow.
				SingletonPopup<DialogInapp>.Instance.Show(3, true);
			}, delegate
			{
				UISaveMe.instance.ResumeCountDown();
			}, string.Empty);
		}
	}

	public void ClickRelifeVideo()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Singleton<CrossAdsManager>.Instance.HideFloatAds();
        Singleton<AnalysticManager>.Instance.ClickSaveMe();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        // Only from stored level 3, or with a non-zero campaign difficulty, is a real video shown
        // and logged; earlier players get the revive at once through the same coroutine.
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 3 || GameManager.difficultLevelCampaign != 0)
		{
			Singleton<AnalysticManager>.Instance.VideoPopupClick("Relife");
			TSingleton<AdmobManager>.Instance.ShowVideo(RelifeDone());
		}
		else
		{
			base.StartCoroutine(RelifeDone());
		}
	}

	/// <summary>
	/// Completes a video revive. It waits at least one frame, records the daily video, restores
	/// time scale 1, then resumes like the paid paths. A failure in the event call is swallowed so
	/// it cannot stop the coroutine.
	/// </summary>
	private IEnumerator RelifeDone()
	{
		yield return new WaitForSeconds(0f);
        Singleton<ItemManager>.Instance.SetDailyVideoWatched(1);
		Time.timeScale = 1f;
		if (DecodeData.Get(GAMESTATE.LEVEL, 0) >= 3 || GameManager.difficultLevelCampaign != 0)
		{
			Singleton<AnalysticManager>.Instance.VideoWatched("Relife");
		}
		Singleton<EventBackButton>.Instance.endGameSuccess = false;
		if (this.endless && !GameManager.Instance.isTournament)
		{
			PlayerPrefs.SetInt("SaveGameNew", 1);
		}
		this.dialogSaveMe.SetActive(false);
		SingletonPopup<DialogPauseAds>.Instance.Show();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = "Relife";
		try
		{
			SingletonGame<FBManager>.Instance.PutEventFB("TimesShowVideo", 1f, parameters);
		}
		catch (Exception)
		{
		}
		yield break;
	}

	private void ClickHelp()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		// The help entry comes from GAMESTATE.Url at levelScene - 1, so level 5 reads Url[4];
		// indexShow 81 forces entry 80, and an empty entry opens nothing.
		string helpUrl = GAMESTATE.Url[GameManager.levelScene - 1];
		if (this.indexShow == 81)
		{
			helpUrl = GAMESTATE.Url[80];
		}
		if (helpUrl == string.Empty)
		{
			return;
		}
		Application.OpenURL(helpUrl);
	}

	/// <summary>
	/// The label follows GetCrystalRelife's VIP 12+ progression, x1, x2 and x4, for countRelife 0,
	/// 1 and 2; any higher count leaves the previous text.
	/// </summary>
	public void ShowSaveMe()
	{
		if (this.dialogSaveMe != null)
		{
			if (this.txtRelifeCrystal != null)
			{
				if (this.countRelife == 0)
				{
					this.txtRelifeCrystal.text = "x1";
				}
				else if (this.countRelife == 1)
				{
					this.txtRelifeCrystal.text = "x2";
				}
				else if (this.countRelife == 2)
				{
					this.txtRelifeCrystal.text = "x4";
				}
			}
			this.dialogSaveMe.SetActive(true);
		}
	}

	public void HideSaveMe()
	{
		if (this.dialogSaveMe != null)
		{
			this.dialogSaveMe.SetActive(false);
		}
	}

	private void ClickUpgrade()
	{
        Singleton<CrossAdsManager>.Instance.HideFloatAds();
		ItemManager.shipRecommend = 0;
		// Records the first upgrade click only, never lowering it once set.
		if (ItemManager.clickUpgradeGame == 0)
		{
			ItemManager.clickUpgradeGame = 1;
		}
		Singleton<WaitScene>.Instance.LoadScene("Upgrade");
		if (this.uiDoubleGold != null)
		{
			this.uiDoubleGold.CheckTurnDontWatchVideo();
		}
	}

	private void OnApplicationPause(bool isPause)
	{
		// Suspending the app auto-pauses only a live single-player match, and ClickPause still
		// applies its own move and tutorial guard.
		if (isPause && !GameManager.Instance.fourPvP && !GameManager.Instance.multiPlayer && GameManager.state == GameManager.State.Playing)
		{
			this.ClickPause();
		}
	}

	/// <summary>
	/// Chooses which offer to show from the shared typeInappShow state, then continues to the
	/// result screen. State 0 becomes 2 when the starter pack was bought or total play days exceed
	/// day_starterpack * 4, and otherwise 1 or 2 by coin flip. States 1 and 2 become 3 the first
	/// time, unless the subscription was already shown or shown 5 or more times, in which case they
	/// become 4. State 3 becomes 4, and 4 stays 4. A run can be 0, 1, 3, 4, 4.
	/// </summary>
	public void CheckShowInapp(int uiAfterShowSale)
	{
        if (!Singleton<ItemManager>.Instance.CheckShowPopupInapp())
		{
			this.CheckShowPopupAfterSale(uiAfterShowSale);
			return;
		}
		// Copied into a local so every popup's close callback reports the same result-screen code.
		int uiClick = uiAfterShowSale;
		if (ItemManager.typeInappShow == 0)
		{
			if (PlayerPrefs.GetInt(GAMESTATE.STARTER_PACK_BUYED) == 1 || Singleton<ItemManager>.Instance.GetDayTotalPlay() > ItemManager.day_starterpack * 4)
			{
				ItemManager.typeInappShow = 2;
			}
			else
			{
				int coinFlip = UnityEngine.Random.Range(0, 2);
				if (coinFlip == 1)
				{
					ItemManager.typeInappShow = 1;
				}
				else
				{
					ItemManager.typeInappShow = 2;
				}
			}
		}
		else if (ItemManager.typeInappShow == 2 || ItemManager.typeInappShow == 1)
		{
            if (ItemManager.isShowedSub)
            {
                ItemManager.typeInappShow = 4;
            }
            else if (Singleton<ItemManager>.Instance.GetCountShowSub((int)ClientSubscriptionManager.showSubscription) >= 5)
            {
                ItemManager.typeInappShow = 4;
            }
            else
            {
                ItemManager.typeInappShow = 3;
                ItemManager.isShowedSub = true;
            }
        }
        else if (ItemManager.typeInappShow == 3)
        {
            ItemManager.typeInappShow = 4;
        }

        switch (ItemManager.typeInappShow)
		{
		case 1:
			SingletonPopup<UIRecommendStartpack>.Instance.Show(Singleton<ItemManager>.Instance.GetStarterPackOnDay(), delegate
			{
				this.CheckShowPopupAfterSale(uiClick);
			});
			break;
		case 2:
			// Best sale replaces the item sale only when the feature flag is on, play days exceed
			// 3 and a pack is set.
			if (GAMESTATE.isBestSale && Singleton<ItemManager>.Instance.GetDayTotalPlay() > 3 && ItemManager.packBestSaling != 0)
			{
				SingletonPopup<UIBestSale>.Instance.Show(ItemManager.packBestSaling, delegate
				{
					this.CheckShowPopupAfterSale(uiClick);
				});
				return;
			}
			else
			{
				SingletonPopup<DialogSaleItem>.Instance.Show(PlayerPrefs.GetInt("ItemSale", 0), true, delegate
				{
					this.CheckShowPopupAfterSale(uiClick);
				});
				return;
			}
		case 3:
			// The subscription popup shows only when a subscription state exists; otherwise state
			// 3 skips straight to the result screen.
			if (ClientSubscriptionManager.showSubscription != SubscriptionState.Nothing)
			{
				Singleton<CrossAdsManager>.Instance.HideFloatAds();
				SingletonPopup<UiSubscription>.Instance.Show(delegate
				{
					this.CheckShowPopupAfterSale(uiClick);
				});
				return;
			}
			this.CheckShowPopupAfterSale(uiClick);
			break;
		case 4:
			ItemManager.showedPack = Singleton<ItemManager>.Instance.GetSalePackRandom();
			// After 3 showings of the same random pack, nothing is shown and the follow-up screen
			// is called directly.
			if (Singleton<ItemManager>.Instance.GetCountNotSaleShow((int)ItemManager.showedPack) < 3)
			{
				SingletonPopup<DialogSaleItem>.Instance.ShowRandom(delegate
				{
					this.CheckShowPopupAfterSale(uiClick);
				}, false);
				Singleton<ItemManager>.Instance.SetCountNotSaleShow((int)ItemManager.showedPack, false);
				return;
			}
			this.CheckShowPopupAfterSale(uiClick);
			break;
		}
	}

	/// <summary>
	/// Maps a close code to the next screen: 1 win replay, 2 EndReplay, 3 level select, 4
	/// LoadHomeOrEvent, 5 BossWorldLoopy; other codes do nothing.
	/// </summary>
	private void CheckClickClose(int typeClick)
	{
		switch (typeClick)
		{
		case 1:
			this.dialogWin.SetActive(false);
			SingletonPopup<UICustomItem>.Instance.Show(false);
			break;
		case 2:
			this.EndReplay();
			break;
		case 3:
			Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
			break;
		case 4:
			this.LoadHomeOrEvent();
			break;
		case 5:
			Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
			break;
		}
	}

	/// <summary>
	/// Result-screen codes shared with ShowInappPopup and CheckShowInapp: 0 lose, 1 win, 2 endless;
	/// any other value shows nothing.
	/// </summary>
	private void CheckShowPopupAfterSale(int typePopup)
	{
		switch (typePopup)
		{
		case 0:
			GameManager.Instance.ShowLose();
			break;
		case 1:
			GameManager.Instance.ShowWin();
			break;
		case 2:
			GameManager.Instance.ShowEndLess();
			break;
		}
	}

	private void ShowMoreRelifeBoss()
	{
	}

	/// <summary>
	/// Forces the three-day flag, zeroes the subscription show count, then steps the offer state
	/// machine 100 times with the endless result code.
	/// </summary>
	public void TestInapp()
	{
		PlayerPrefs.SetInt("Pass3Days", 1);
		Singleton<ItemManager>.Instance.SetCountShowSub((int)ClientSubscriptionManager.showSubscription, 0);
		for (int i = 0; i < 100; i++)
		{
			this.CheckShowInapp(2);
		}
	}

	/// <summary>
	/// Flips isEnable and applies it to the BoxCollider2D of the first object tagged Player.
	/// </summary>
	public void BoxEnable()
	{
		if (this.isEnable)
		{
			this.isEnable = false;
		}
		else if (!this.isEnable)
		{
			this.isEnable = true;
		}
		GameObject playerObject = GameObject.FindWithTag("Player");
		playerObject.GetComponent<BoxCollider2D>().enabled = this.isEnable;
	}

	/// <summary>
	/// Picks the PvP hub from the config type: Arena, clan tournament, or EndLessChose for every
	/// other type.
	/// </summary>
	public static void LoadPvPHome(PvPGameConfig config)
	{
		if (config.pvpType == PVPType.PVPArena)
		{
			Singleton<WaitScene>.Instance.LoadScene("ArenaHome");
			return;
		}
		if (config.pvpType == PVPType.PVP1vs1ClanTour)
		{
			Singleton<WaitScene>.Instance.LoadScene("ClanTour");
			return;
		}
		Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
	}
}
