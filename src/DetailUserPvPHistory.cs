/*
 * Fills one row of a PvP match history and makes its avatar a button that opens that player's
 * profile. Show stores the player id, sets the win or lose art, cp, flag, best ship and name,
 * starts the avatar download and activates the row. Clicking the avatar later reuses the stored id
 * to request profile data behind a waiting popup. Either callback overload hides that popup, and
 * only the success overload then opens the profile.
 */
using System.Collections.Generic;
using BraroTo.Message.Impl;
using UnityEngine;
using UnityEngine.UI;

public class DetailUserPvPHistory : MonoBehaviour
{
	public Sprite sprWin;
	public Sprite sprLose;
	public Image bgResult;
	public Image avatar;
	public Text txtName;
	public GameObject obWin;
	public GameObject obLose;
	public Image bestSpaceShip;
	public List<Sprite> listBestSpaceShip = new List<Sprite>();
	public Image country;
	public Text cp;
	private string id;
	private void Start()
	{
		avatar.gameObject.GetComponent<Button>().onClick.AddListener(ClickAvatar);
	}
	public void Show(bool isWin, string id, string name, int cp, string country, int bestSpaceShip)
	{
		this.id = id;
		if(isWin){
			bgResult.sprite = sprWin;
			obWin.SetActive(true);
			obLose.SetActive(false);
		}else{
			bgResult.sprite = sprLose;
			obWin.SetActive(false);
			obLose.SetActive(true);
		}
		// A cp of zero or less leaves the label's previous text in place.
		if(cp > 0){
			this.cp.text = cp.ToString("N0");
		}
		if(!string.IsNullOrEmpty(country)){
			this.country.sprite = TSingleton<FlagManager>.Instance.GetCountryFlag(country);
		}
		if(bestSpaceShip > 0){
			// bestSpaceShip indexes the sprite list directly, so a positive value must be below
			// the list's count; zero or less keeps the current sprite.
			this.bestSpaceShip.sprite = listBestSpaceShip[bestSpaceShip];
		}
		Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(avatar, id);
		txtName.text = name;
		gameObject.SetActive(true);
	}
	void ClickAvatar(){
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
		DungRequestBehaviour.mProfileBehaviour.RequestData(id, CallbackClickAvatar, CallbackClickAvatar);
		}
	private void CallbackClickAvatar(GetUserScoreResponse result){
		User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(result.user);
		ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(()=>{
			ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, avatar.sprite, false, result.rankGlobal, result.rankCountry);
        }, string.Empty);
	}
	/// <summary>
	/// Failure overload: it only hides the waiting popup.
	/// </summary>
	private void CallbackClickAvatar(bool result){
		ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(null, string.Empty);
	}
}
