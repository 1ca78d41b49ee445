/*
 * Shows one leaderboard row. Start saves the avatar sprite for ResetAvatar, shows id as the row
 * number, and hooks the avatar button. Clicking an avatar with a facebookId shows a wait popup and
 * asks the ProfileBehaviour on the same object for the user's score. On success the popup closes
 * and the friend profile opens with the global and country ranks, and on failure the popup only
 * closes.
 */
using BraroTo.Message.Impl;
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPlayerElement : MonoBehaviour
{
	public string facebookId { get; set; }
	public int id;
	public Text txtNumber;
	public Text txtName;
	public Text txtPointPVP;
	public Image imgAvatar;
	public Image imgRank;
	public List<Image> imgStar;

	private Sprite avatarTex;
	private BraroTo.ProfileBehaviour mProfileBehaviour;

	private void Start()
	{
		avatarTex = imgAvatar.sprite;

		if (txtNumber != null)
		{
			txtNumber.text = id.ToString();
		}

		imgAvatar.GetComponent<Button>().onClick.AddListener(() => OnAvatarClick());

		mProfileBehaviour = GetComponent<BraroTo.ProfileBehaviour>();
	}

	public void ResetAvatar()
	{
		imgAvatar.sprite = avatarTex;
	}

	public void OnAvatarClick()
	{
		Debug.Log("A");
		if (string.IsNullOrEmpty(facebookId))
		{
			return;
		}

		SingletonPopup<UIWating>.Instance.Show();
		// Overload resolution picks the response method for success and the bool method for
		// errors.
		mProfileBehaviour.RequestData(facebookId, CallbackClickAvatar, CallbackClickAvatar);
	}

	private void CallbackClickAvatar(GetUserScoreResponse result)
	{
		User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(result.user);
		SingletonPopup<UIWating>.Instance.Hide(()=>
		{
			SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, imgAvatar.sprite, false, result.rankGlobal, result.rankCountry);
		});
	}

    private void CallbackClickAvatar(bool result)
    {
		SingletonPopup<UIWating>.Instance.Hide();
	}
}
