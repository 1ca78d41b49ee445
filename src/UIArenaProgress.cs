/*
 * Drives the arena lobby panel. On Start it sets the PvP mode, shows total wins and one active
 * heart object per remaining heart, and wires the play button. Play checks the connection and
 * requests an arena match with the device id, wins, hearts and combat power. It then builds a
 * two-player config for the returned room filter and connects before quick play.
 */
using System;
using UnityEngine;
using BraroTo.Message.Impl;
using BraroTo;
using UnityEngine.UI;

public class UIArenaProgress : MonoBehaviour
{
	public Text win;
	public GameObject[] hearts;
	public Button playButton;
	public Button leaveButton;

	private PVPArenaControler mPVPArenaControler;

	private void Start()
	{
		playButton.onClick.AddListener(() => OnClickPlay());
		ItemManager.pvpMode = PvPMode.PVPArena;
		mPVPArenaControler = new PVPArenaControler();
		ShowTotalWin();
		ShowRemainHeart();
	}

	private void ShowRemainHeart()
	{
		int remainHeart = mPVPArenaControler.GetRemainHeart();

		// Example: with 2 remaining hearts and 3 heart objects, the first two are shown and the
		// third is hidden.
		for (int i = 0; i < hearts.Length; i++)
		{
			if (i < remainHeart)
			{
				hearts[i].SetActive(true);
			}
			else
			{
				hearts[i].SetActive(false);
			}
		}
	}

	void ShowTotalWin()
	{
		int totalWin = mPVPArenaControler.GetTotalWin();
		win.text = totalWin.ToString();
	}

	void OnClickPlay()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

		if (!RoomManager.CheckConnection())
		{
			return;
		}

		string id = string.Empty;
		FiBPvPLeaderBoard.GetOrRandomUserId(ref id);

		Singleton<WaitScene>.Instance.ShowLoading();

		Singleton<RequestMananger>.Instance.PvPArenaMatchingBehaviour.Request(
			id,
			mPVPArenaControler.GetTotalWin(),
			mPVPArenaControler.GetRemainHeart(),
			ItemManager.combatPower,
			(returnIndex) =>
			{
				PvPGameConfig config = PvPGameConfig.CreateGameConfig(maxPlayer: 2,
					bet: 0,
					betType: BetType.Crystal,
					password: String.Empty,
					pvpType: PVPType.PVPArena,
					matchMinutes: 3
				);

				// The index returned by the matching request becomes the only room filter.
				config.roomFilters = new int[] { returnIndex };

				ItemManager.pvpMode = PvPMode.PVPArena;

				TSingleton<PvPGameFlowHandler>.Instance.SetPhotoEventCallback(PVPMode.PVPSingle);

				TSingleton<PvPGameFlowHandler>.Instance.Connect((success) =>
				{
					// This callback hides the loading screen and starts QuickPlay whatever the
					// success flag says.
					Singleton<WaitScene>.Instance.HideLoading();
					TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
				},
				3);
			}
		);
	}
}
