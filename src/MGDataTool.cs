/*
 * Edits a player's saved game data on the backend from a form. A button press validates the inputs
 * and finds the account, either by a device-to-social link lookup or straight from the typed
 * social id. It then loads that account's versioned save, rewrites the chosen fields and saves it
 * back with the version the load returned. Each step starts the next from its callback, and
 * isProgressing blocks a second run until a failure or the save callback clears it. Values reach
 * SyncData by being written through DecodeData into PlayerPrefs and read back as strings.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using BraroTo.Data;
using BraroTo;
using JsonFx.Json;
using UnityEngine.SceneManagement;

public class MGDataTool : MonoBehaviour
{
	/// <summary>
	/// Form pages shown one at a time; pageIndex is the visible one and is clamped to 0..Length-1
	/// by the next/previous handlers.
	/// </summary>
	public GameObject[] pages;

	public GameObject nextButton;
	public GameObject prevButton;

	public GameObject statusObj;
	public Text status;
	public InputField ifDeviceID;
	public InputField ifFacebooID;

	public Dropdown dAccountType;

	public InputField ifGold;
	public InputField ifCrystal;
	public InputField ifLevelUnlock;
	public InputField ifStarHard;
	public InputField ifStarCrazy;
	public InputField ifGunUnlocks;
	public InputField ifDrones;
	public InputField ifVIP;
	public InputField ifSkin;

	public Dropdown CardTimeSuper;
	public Dropdown CardDamage;
	public Dropdown CardPower;
	public Dropdown CardSlowBullet;
	public Dropdown CardSlowEnemy;
	public Dropdown CardSheildTime;
	public Dropdown CardBombDamage;
	public Dropdown CardDroneTime;
	public Dropdown CardQuestDrop;
	public Dropdown CardLuckyShip;
	/// <summary>
	/// Account id that the load step used, kept so the save step writes to the same account.
	/// </summary>
	private string accountId;
	/// <summary>
	/// Every status line of the current run, joined with newlines; cleared at each change request.
	/// </summary>
	private string allMsg = string.Empty;
	private int pageIndex;
	private BraroTo.Data.DeviceType deviceType;
	private AccountType accountType;

	private LinkDeviceToSocialBehaviour mLinkDeviceToSocialBehaviour;
	private SaveGameVersionedBehaviour mSaveGameVersionedBehaviour;
	private LoadGameVersionedBehaviour mLoadGameVersionedBehaviour;
	/// <summary>
	/// True from a run's start until a failure path or the save callback; stops a second click from
	/// starting a parallel load and save.
	/// </summary>
	private bool isProgressing;

	/// <summary>
	/// The three backend behaviours are added to this same GameObject, so they exist before any
	/// button handler runs.
	/// </summary>
	void Awake() {
		mLinkDeviceToSocialBehaviour = this.gameObject.AddComponent<LinkDeviceToSocialBehaviour>();
		mSaveGameVersionedBehaviour = this.gameObject.AddComponent<SaveGameVersionedBehaviour>();
		mLoadGameVersionedBehaviour = this.gameObject.AddComponent<LoadGameVersionedBehaviour>();
	}

	public void OnClickChangeData(){

		// Local prefs are wiped first. The PlayerPrefs round-trips in UpdateNewData then start
		// from an empty store, and so does the fallback SyncData that is built from prefs when the
		// account has no saved data.
		PlayerPrefs.DeleteAll ();
		allMsg = string.Empty;
		if (string.IsNullOrEmpty(ifFacebooID.text) && string.IsNullOrEmpty(ifDeviceID.text)) {
			UpdateStutus ("DeviceID không được để trống");
			return;
		}

		if (dAccountType.value == 0) {
			UpdateStutus ("Chưa chọn AccountType");
			return;
		}

		// Non-numeric text in a checked field makes int.Parse throw inside the check, before
		// isProgressing is set.
		if (!CheckValideData ()) {
			return;
		}

		if (isProgressing)
			return;

		isProgressing = true;
		AccountType acType = AccountType.None;
		// Dropdown index 0 is the unselected entry rejected above; indices 1, 2 and 3 map to the
		// three account types.
		if (dAccountType.value == 1) {
			acType = AccountType.Facebook;
		} else
		if (dAccountType.value == 2) {
			acType = AccountType.Google;
		} else
		if (dAccountType.value == 3) {
			acType = AccountType.GameCenter;
		}

		StartProgess (ifDeviceID.text, acType);
	}

	/// <summary>
	/// Returns false and posts a status line at the first bad field; empty fields are skipped and
	/// left unchanged later.
	/// </summary>
	private bool CheckValideData()
	{
		if (!string.IsNullOrEmpty (ifLevelUnlock.text) && int.Parse (ifLevelUnlock.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Unlock bị vượt quá level max");
			return false;
		}
		if (!string.IsNullOrEmpty (ifStarCrazy.text) && int.Parse (ifStarCrazy.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Stars Crazy bị vượt quá level max");
			return false;
		}

		if (!string.IsNullOrEmpty (ifStarHard.text) && int.Parse (ifStarHard.text) > SyncDataUtil.MAX_LEVEL) {
			UpdateStutus ("Level Stars Hard bị vượt quá level max");
			return false;
		}

		// VIP must be 1..12 because UpdateNewData uses it as a 1-based index into a 12-entry
		// points table.
		if (!string.IsNullOrEmpty (ifVIP.text) && (int.Parse (ifVIP.text) > 12 || int.Parse (ifVIP.text) < 1)) {
			UpdateStutus ("VIP nhập sai");
			return false;
		}

		if (!string.IsNullOrEmpty (ifGunUnlocks.text)) {
			// Spaces are removed before splitting, so "1, 3,5" gives 1, 3 and 5.
			string[] spls = ifGunUnlocks.text.Replace(" ",string.Empty).Split (',');
			int[] datas = new int[spls.Length];
			for (int i = 0; i < spls.Length; i++) {
				datas [i] = int.Parse (spls [i]);
			}
			for (int i = 0; i < datas.Length; i++) {
				if (datas [i] > 10 || datas [i] < 1) {
					UpdateStutus ("SpaceShip Unlock không vượt quá khoảng 1-> 10. Giá trị sai : " + datas[i]);
					return false;
				}
			}
		}

		if (!string.IsNullOrEmpty (ifSkin.text)) {
			string[] spls = ifSkin.text.Replace(" ",string.Empty).Split (',');
			int[] datas = new int[spls.Length];
			for (int i = 0; i < spls.Length; i++) {
				datas [i] = int.Parse (spls [i]);
			}

			// Valid skin codes are a ship number 1..10 followed by a tier digit 1..3, e.g. 42 is
			// ship 4, tier 2.
			int[] skins = new int[] {
				11,12,13,
				21,22,23,
				31,32,33,
				41,42,43,
				51,52,53,
				61,62,63,
				71,72,73,
				81,82,83,
				91,92,93,
				101,102,103
			};
			for (int i = 0; i < datas.Length; i++) {
				bool isCorrectSkin = false;
				for (int j = 0; j < skins.Length; j++) {
					if (datas [i] == skins [j]) {
						isCorrectSkin = true;
					}
				}
				if (!isCorrectSkin) {
					UpdateStutus ("Skin sai : " + datas[i]);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Any exception thrown here, such as a parse error or a star count larger than PassCampaignDC,
	/// is caught by OnLoadDataComplete, which ends the run without saving.
	/// </summary>
	private void UpdateNewData(ref SyncData data)
	{
		Debug.LogError ("Change new data");
		UpdateStutus ("Change new data");
		if (!string.IsNullOrEmpty (ifGold.text)) {
			// The stored form of each value is the PlayerPrefs string read back under the same key
			// after DecodeData.Set, and that string is what goes into SyncData.
			DecodeData.Set (GAMESTATE.GOLD, int.Parse (ifGold.text));
			data.goldDC = PlayerPrefs.GetString (GAMESTATE.GOLD);
		}

		if (!string.IsNullOrEmpty (ifCrystal.text)) {
			DecodeData.Set (GAMESTATE.CRYSTAl, int.Parse (ifCrystal.text));
			data.CrystalDC = PlayerPrefs.GetString (GAMESTATE.CRYSTAl);

		}

		if (!string.IsNullOrEmpty (ifVIP.text)) {
			int vipLevel = int.Parse (ifVIP.text);
			int[] vipLevels = new int[]{
				1,2,5,10,20,50,100,200,500,1000,1500,2000
			};
			// Level to table index is level - 1, e.g. VIP 4 reads vipLevels[3] = 10 points; both
			// the points and the level are written.
			int vipPoints = vipLevels [vipLevel - 1];
			DecodeData.Set (GAMESTATE.VIP_POINT, vipPoints);
			data.vipPointDC = PlayerPrefs.GetString (GAMESTATE.VIP_POINT);

			DecodeData.Set (GAMESTATE.VIP, vipLevel);
			data.vipDC = PlayerPrefs.GetString (GAMESTATE.VIP);
		}

		if (!string.IsNullOrEmpty (ifLevelUnlock.text)) {
			DecodeData.Set (GAMESTATE.LEVEL, int.Parse (ifLevelUnlock.text));
			data.LevelDC = PlayerPrefs.GetString (GAMESTATE.LEVEL);
		}

		if (!string.IsNullOrEmpty (ifStarHard.text)) {
			int numberStars = int.Parse (ifStarHard.text);
			for (int i = 1; i <= numberStars; i++) {
				DecodeData.Set (GAMESTATE.PASS_CAMPAIGN + i, (int)CStarCountType.PASS_SILVER);
				data.PassCampaignDC [i - 1] = PlayerPrefs.GetString (GAMESTATE.PASS_CAMPAIGN + i);
			}
		}

		// This runs after the hard-star loop over the same keys, so overlapping levels end as
		// PASS_GOLD. With hard 5 and crazy 3, levels 1-3 are gold and 4-5 silver.
		if (!string.IsNullOrEmpty (ifStarCrazy.text)) {
			int numberStars = int.Parse (ifStarCrazy.text);
			for (int i = 1; i <= numberStars; i++) {
				DecodeData.Set (GAMESTATE.PASS_CAMPAIGN + i, (int)CStarCountType.PASS_GOLD);
				data.PassCampaignDC [i - 1] = PlayerPrefs.GetString (GAMESTATE.PASS_CAMPAIGN + i);
			}
		}

		if (!string.IsNullOrEmpty (ifGunUnlocks.text)) {
			string[] spls = ifGunUnlocks.text.Replace(" ",string.Empty).Split (',');
			foreach (var item in spls) {
				int gunId = int.Parse (item);
				for (int i = 0; i < 10; i++) {
					int currentID = i + 1;
					// Ship id n maps to slot n - 1, and only an empty slot is filled, so ships
					// already in the save keep their stored value.
					if (currentID == gunId && string.IsNullOrEmpty(data.spaceShipDC[i])) {
						DecodeData.Set (UpgradeWP.GetSpaceShipPrefsNew (currentID), 1);
						data.spaceShipDC [i] = PlayerPrefs.GetString (UpgradeWP.GetSpaceShipPrefsNew (currentID));
					}
				}
			}
		}

		if (!string.IsNullOrEmpty (ifDrones.text)) {
			string[] spls = ifDrones.text.Replace(" ",string.Empty).Split (',');
			foreach (var item in spls) {
				int droneId = int.Parse (item);
				for (int i = 1; i <= SyncDataUtil.MAX_DRONE; i++) {
					// Drone ids are not range-checked during validation; an id outside
					// 1..MAX_DRONE matches no slot and is ignored.
					if (i == droneId && string.IsNullOrEmpty(data.miniShipDC[i-1])) {
						DecodeData.Set (GAMESTATE.MINI_SHIP + i, 1);
						data.miniShipDC [i - 1] = PlayerPrefs.GetString (GAMESTATE.MINI_SHIP + i);
					}
				}
			}

		}

		if (!string.IsNullOrEmpty (ifSkin.text)) {
			string[] spls = ifSkin.text.Replace(" ",string.Empty).Split (',');
			// Each valid requested skin goes into its own slot, (ship - 1) * 3 + tier - 1, the
			// order SyncDataUtil reads and writes, and only when that slot is empty.
			for (int j = 0; j < data.skinDC.Length; j++) {
				if (string.IsNullOrEmpty (data.skinDC [j])) {
					for (int i = 0; i < spls.Length; i++) {
						string currentSkin = GAMESTATE.SKIN + spls [i];
						for (int spa = 1; spa <= 10; spa++) {
							for (int tier = 1; tier <= 3; tier++) {
								string skin = GAMESTATE.SKIN + spa + tier;
								// The concatenated key compares the full code, so "103" matches
								// only ship 10, tier 3. The break leaves only the tier loop.
								if (currentSkin.Equals (skin) && j == (spa - 1) * 3 + tier - 1) {
									DecodeData.Set (currentSkin, 1);
									data.skinDC [j] = PlayerPrefs.GetString (currentSkin);
									break;
								}
							}
						}
					}
				}
			}
		}

		// A card's dropdown index is itself the stored value; index 0 leaves the card unchanged.
		if (CardTimeSuper.value !=0) {
			DecodeData.Set (GAMESTATE.CARD_SUPER_TIME, CardTimeSuper.value);
			data.cardSuperTimeDC = PlayerPrefs.GetString (GAMESTATE.CARD_SUPER_TIME);
		}

		if (CardDamage.value !=0) {
			DecodeData.Set (GAMESTATE.CARD_DAMAGE, CardDamage.value);
			data.cardDamageDC = PlayerPrefs.GetString (GAMESTATE.CARD_DAMAGE);
		}

		if (CardPower.value !=0) {
			DecodeData.Set (GAMESTATE.CARD_POWER, CardPower.value);
			data.cardPowerDC = PlayerPrefs.GetString (GAMESTATE.CARD_POWER);
		}

		if (CardSlowBullet.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_SLOW_BULLET, CardSlowBullet.value);
			data.cardSlowBulletDC = PlayerPrefs.GetString (GAMESTATE.CARD_SLOW_BULLET);
		}

		if (CardSlowEnemy.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_SLOW_ENEMY, CardSlowEnemy.value);
			data.cardSlowEnemyDC = PlayerPrefs.GetString (GAMESTATE.CARD_SLOW_ENEMY);
		}

		if (CardSheildTime.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_SHEILD_TIME, CardSheildTime.value);
			data.cardSheildTimeDC = PlayerPrefs.GetString (GAMESTATE.CARD_SHEILD_TIME);
		}

		if (CardBombDamage.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_BOMB_DAME, CardBombDamage.value);
			data.cardBombDameDC = PlayerPrefs.GetString (GAMESTATE.CARD_BOMB_DAME);
		}

		if (CardDroneTime.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_DRONE_TIME, CardDroneTime.value);
			data.cardDroneTimeDC = PlayerPrefs.GetString (GAMESTATE.CARD_DRONE_TIME);
		}

		if (CardQuestDrop.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_QUEST_DROP, CardQuestDrop.value);
			data.cardQuesrDropDC = PlayerPrefs.GetString (GAMESTATE.CARD_QUEST_DROP);
		}

		if (CardLuckyShip.value != 0) {
			DecodeData.Set (GAMESTATE.CARD_LUCKY_SHIP, CardLuckyShip.value);
			data.cardLuckyShipDC = PlayerPrefs.GetString (GAMESTATE.CARD_LUCKY_SHIP);
		}


		Debug.LogError ("Change new data done!");
		UpdateStutus ("Change new data done!");
	}

	#region Process :Load data -> change data -> Save data
	/// <summary>
	/// Entry to the load, change and save chain; it returns right away and the rest runs from
	/// callbacks.
	/// </summary>
	public void StartProgess (string deviceID, AccountType accountType)
	{
		UpdateStutus ("Start progress...." + deviceID);
		Debug.LogError ("Start progress...." + deviceID);
		GetAccountID (deviceID, accountType);
	}

	//	[Step 1]
	public void GetAccountID (string userDevideId, AccountType accountType)
	{
		this.accountType = accountType;
		// A typed social id skips the device lookup and is used directly as the account id.
		if (string.IsNullOrEmpty(ifFacebooID.text))
		{
			Debug.Log ("Getting AccountID... ");
			UpdateStutus("Getting AccountID... ");
			mLinkDeviceToSocialBehaviour.LinkDevice (userDevideId, accountType, string.Empty, string.Empty, string.Empty, new System.Action<int, string> (OnGetAccountIDComplete));
		}
		else
		{
			LoadData (ifFacebooID.text, 0);
		}
	}

	/// <summary>
	/// An empty linked id means no account is tied to the device, which ends the run here.
	/// </summary>
	private void OnGetAccountIDComplete(int status, string linkedId)
	{
		if (!string.IsNullOrEmpty (linkedId)) {
			Debug.Log ("Found " + linkedId);
			UpdateStutus ("Found " + linkedId);

			LoadData (linkedId, 0);
		} else {
			isProgressing = false;
			Debug.LogError ("Can't found any account id for this device id");
			UpdateStutus ("Can't found any account id for this device id");
		}
	}

	//	[Step 2]
	public void LoadData (string id, int version)
	{
		accountId = id;
		Debug.Log ("Loading data for AccountID... " + id);
		UpdateStutus ("Loading data for AccountID... " + id);
		mLoadGameVersionedBehaviour.LoadGame (deviceType, id, version, new System.Action<bool, string, int> (OnLoadDataComplete));
	}

	private void OnLoadDataComplete(bool success, string newData, int newVersion)
	{
		if (success) {
			Debug.Log ("Load data success... ");
			UpdateStutus ("Load data success... ");
            // This default is built from the prefs cleared at the start of the run, and it is
            // replaced when the account already has JSON data.
            SyncData syncData = SyncDataUtil.GetAllPlayerPrefData();
            if (!string.IsNullOrEmpty(newData)) {
				syncData = JsonReader.Deserialize<SyncData> (newData);
			}else
            {
				Debug.Log ("User không có data gắn với tài khoản có id " + accountId + ". Nên tạo mới hoàn toàn data cho user");
                  UpdateStutus("User không có data gắn với tài khoản có id " + accountId + ". Nên tạo mới hoàn toàn data cho user");
			}
			try {
				UpdateNewData (ref syncData);
			} catch (Exception e) {
				isProgressing = false;
				Debug.LogError ("Change new data faild... " + e.Message);
				UpdateStutus ("Change new data faild... " + e.Message);
				return;
			}
			// The edited SyncData is serialized back to JSON for the save request.
			string newDataJson = JsonWriter.Serialize (syncData);

			//[Step 3]
			UpdateData(accountId, accountType, newDataJson, newVersion);
		} else {
			isProgressing = false;
			Debug.LogError ("Load data faild... ");
			UpdateStutus ("Load data faild... ");
		}
	}

	//	[Step 3]
	public void UpdateData (string id, AccountType accountType, string data, int version)
	{
		SavedDataVersioned versionedData = new SavedDataVersioned ();
		versionedData.data = data;
		versionedData.id = id;
		versionedData.version = version;
		Debug.LogError ("Updating data for User... ");
		UpdateStutus ("Updating data for User... ");
		mSaveGameVersionedBehaviour.SaveData (deviceType, versionedData, new SavegameVersionCompleteDelegage (OnUpdateDataComplete));
	}

	/// <summary>
	/// isProgressing is cleared on both outcomes, so another run can start after a failed save.
	/// </summary>
	private void OnUpdateDataComplete(bool success, bool accepted, string data, int newVersion)
	{
		isProgressing = false;
		if (success) {
			Debug.LogError ("Update data success");
			UpdateStutus ("Update data success");
		} else {
			Debug.LogError ("Update data error");
			UpdateStutus ("Update data error");
		}
	}
	#endregion
	public void UpdateStutus(string msg)
	{
		allMsg = allMsg + "\n"+msg;
		statusObj.SetActive (true);
		status.text = allMsg;
	}

	public void OnClickClose()
	{
		statusObj.SetActive (false);
	}

	public void OnclickNext()
	{
		prevButton.SetActive (true);
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (false);
		}
		pageIndex++;
		// Reaching the last page clamps the index there and hides next, e.g. with 3 pages, moving
		// from index 1 to 2 hides it.
		if (pageIndex >= pages.Length - 1) {
			pageIndex = pages.Length - 1;
			nextButton.SetActive(false);
		} else {
			nextButton.SetActive(true);
		}
		pages [pageIndex].SetActive (true);
	}

	public void OnclickPrev()
	{
		nextButton.SetActive (true);
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (false);
		}
		pageIndex--;
		// Mirrors OnclickNext: moving onto page 0 clamps there and hides the previous button.
		if (pageIndex <= 0) {
			prevButton.SetActive (false);
			pageIndex = 0;
		} else {
			prevButton.SetActive (true);
		}
		pages [pageIndex].SetActive (true);
	}

	public void OnClickClearData()
	{
		// Wipes local prefs and reloads the DataTool scene, which resets the form.
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene ("DataTool");
	}

	public void OnFacebookIDFill()
	{
		// The two id inputs exclude each other: typing into one hides the other until it is
		// emptied again.
		ifDeviceID.gameObject.SetActive (string.IsNullOrEmpty (ifFacebooID.text));
	}

	public void OnDeviceIDFill()
	{
		ifFacebooID.gameObject.SetActive (string.IsNullOrEmpty (ifDeviceID.text));
	}
}
