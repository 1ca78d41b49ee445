/*
 * Clickable crystal exchange. Hovering enlarges it by 10%, and a click spends `index` crystals
 * when enough are stored. If the stored unlock flag for ship 8 is not 1, a confirmation dialog
 * must be accepted before spending. With too few crystals, accepting the dialog opens the purchase
 * dialog. The shown "x" count is refreshed on enable and after each spend.
 */
using UnityEngine;
using ABIPlugins;
using System;

public class ConvertCrystal : MonoBehaviour {

		public SoundFollow sound;
		public int index;
		public TextMesh txtCoutCrystal;

		private Transform mTransform;

		void Awake ()
		{
				mTransform = this.transform;
		}

		void OnEnable ()
		{
				txtCoutCrystal.text = "x" + DecodeData.Get (GAMESTATE.CRYSTAl, 0);
		}

		public void OnMouseEnter ()
		{
				mTransform.localScale = Vector3.one + new Vector3 (0.1f, 0.1f, 0.1f);
		}

		public void OnMouseExit ()
		{
				mTransform.localScale = Vector3.one;
		}

		private static Action cpw;
		public void OnMouseUpAsButton ()
		{
				if (sound != null)
						sound.PlaySound ();
				mTransform.localScale = Vector3.one;
				// `index` is the crystal cost of this exchange.
				if (DecodeData.Get (GAMESTATE.CRYSTAl, 0) >= index) {
						if(DecodeData.Get (UpgradeWP.GetSpaceShipPrefsNew (8), 0) == 1) {
								DecodeData.Set (GAMESTATE.CRYSTAl, DecodeData.Get (GAMESTATE.CRYSTAl, 0) - index);
						txtCoutCrystal.text = "x" + DecodeData.Get (GAMESTATE.CRYSTAl, 0);
						}else
						{
								SingletonPopup<DialogConfirm>.Instance.Show ("Warning: Pirate King is not unlocked! Exchange?", delegate {
									// The count is re-read when the dialog is confirmed, not when
									// it was opened.
									DecodeData.Set (GAMESTATE.CRYSTAl, DecodeData.Get (GAMESTATE.CRYSTAl, 0) - index);
								txtCoutCrystal.text = "x" + DecodeData.Get (GAMESTATE.CRYSTAl, 0);
								}, null,string.Empty);
						}
				} else {
					SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue ("msg_not_enough_crystal"), delegate {
						SingletonPopup<DialogInapp>.Instance.Show (3, true);
					}, null,string.Empty);
				}
		}
}
