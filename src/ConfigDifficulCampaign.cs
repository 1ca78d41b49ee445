/*
 * Difficulty picker for a campaign level. The index runs from 0 to 2 and is stepped by the next
 * and back buttons. Each change updates ImageChange, GameManager.difficultLevelCampaign, the gold
 * reward text and the star requirement. On enable the index starts from the level's stored pass
 * value, capped at 2, and starting the game checks pass and star requirements before loading
 * "Loading".
 */
using UnityEngine;
using ABIPlugins;
using System;

public class ConfigDifficulCampaign : MonoBehaviour
{

		public EventClickButton next;
		public EventClickButton back;
		public EventClickButton startGame;
		public TextMesh awardGold;
		public TextMesh starRequire;
	
		private int index;
		private int coutStar;

		void Start ()
		{
				next.OnClickButton += ClickNext;
				back.OnClickButton += ClickBack;
				startGame.OnClickButton += ClickStartGame;
				coutStar = 0;
				// Each level from 1 to the stored LEVEL adds its stored pass value, defaulting to
				// 1. This total is computed only once, in Start.
				for (int i=1; i<=DecodeData.Get(GAMESTATE.LEVEL,1); i++) {
						coutStar += DecodeData.Get (GAMESTATE.PASS_CAMPAIGN + i, 1);
				}
		}

		void OnEnable ()
		{
				int levelS = GameManager.levelScene;
				int tempIndex = DecodeData.Get (GAMESTATE.PASS_CAMPAIGN + levelS.ToString (), 1); 
				index = tempIndex;
				// The stored pass value can exceed the highest difficulty index, so it is capped
				// at 2.
				if (index > 2)
						index = 2;
				UpdateUI ();
		}

		private void ClickStartGame ()
		{
		int levelS = GameManager.levelScene;
		int coutLevel = DecodeData.Get (GAMESTATE.LEVEL, 0);
		int indexMedium = DecodeData.Get (GAMESTATE.PASS_CAMPAIGN + levelS.ToString (), 1);
		// Hard needs a stored pass value of at least 2 for this level, and medium needs at least
		// 1.
		if (index == 2 && indexMedium < 2) {
				SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue (LocalizationKey.msg_pass_hard_mode_first), null, null, String.Empty);
		} else if( index == 1 && indexMedium < 1) {
				SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("msg_pass_medium"), null, null, String.Empty);
				} else {
						// Integer division applies. Level 10 on medium gives (10/6 + 1 + 0) * 10 =
						// 20, and on hard (10/4 + 1 + 1) * 10 = 40. Easy never checks stars.
						int cStar = (levelS / (8 - (2 * index)) + 1 + index / 2) * 10;
						if (coutStar < cStar && index != 0) {
								SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue (LocalizationKey.msg_not_enough_star), null, null, String.Empty);
						} else {
								DialogItemManager.check = true;
								Singleton<WaitScene>.Instance.LoadScene ("Loading");
						}
				}
		}
	
		private void ClickBack ()
		{
				index--;
				UpdateUI ();
		}

		private void ClickNext ()
		{
				index++;
				UpdateUI ();
		}

		private void UpdateUI ()
		{
				next.gameObject.SetActive (true);
				back.gameObject.SetActive (true);
				if (index == 0) {
						back.gameObject.SetActive (false);
				} else if (index == 2) {
						next.gameObject.SetActive (false);
				}
				GetComponent<ImageChange> ().ChangeImage (index);
				GameManager.difficultLevelCampaign = index;
				int levelS = GameManager.levelScene;
				int coutLevel = DecodeData.Get (GAMESTATE.LEVEL, 0);
				int indexMedium = DecodeData.Get (GAMESTATE.PASS_CAMPAIGN + levelS.ToString (), 1);
				
				// Level 5 gives 1400, which hard multiplies by 1.5 to 2100. If this difficulty is
				// already below the stored pass value, the reward drops to 210.
				int gold = 1000 + 100 * (levelS - 1);
				gold = (int)(gold * (1 + index * 0.25));
				if (indexMedium > index) {
						gold = gold / 10;
				}
				awardGold.text = gold.ToString () + string.Empty;
				int cStar = (levelS / (8 - (2 * index)) + 1 + index / 2) * 10;
				if (coutStar < cStar && index != 0) {
						starRequire.gameObject.SetActive (true);
						starRequire.text = cStar.ToString () + string.Empty;
				} else {
						starRequire.gameObject.SetActive (false);
				}
		}
}
