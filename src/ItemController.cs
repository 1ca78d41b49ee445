/*
 * Runs a gold shop for five consumable items and six spaceships, showing how many of each the
 * player owns. Start wires each button to its handler and fills the labels once. Each handler asks
 * GoldInapp whether the price can be paid; if so, it spends the gold, adds one to the owned count
 * and redraws every label. Consumable counts are static fields on ItemManager, and ItemManager is
 * told of each change. Spaceship counts live only in PlayerPrefs.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {
	public TextMesh power, super, heath, boom, shied;
	public TextMesh spaceShip2, spaceShip3, spaceShip4, spaceShip5, spaceShip6, spaceShip7;
	public EventClickButton btnPower, btnSuper, btnHeath, btnBoom, btnShied;
	public EventClickButton btnSpaceship2, btnSpaceship3, btnSpaceship4, btnSpaceship5, btnSpaceship6, btnSpaceship7;

	/// <summary>
	/// Prices in gold. They are static, so every ItemController shares them, and each is passed
	/// negated to UpdateGold when its purchase goes through.
	/// </summary>
	private static int goldPower = 1000;
	private static int goldSuper = 2000;
	private static int goldHeath = 5000;
	private static int goldBoom = 4000;
	private static int goldShied = 3000;

	/// <summary>
	/// Spaceship prices, rising from 500 for ship 2 to 4000 for ship 7.
	/// </summary>
	private static int goldSpaceship2 = 500;
	private static int goldSpaceship3 = 1000;
	private static int goldSpaceship4 = 1500;
	private static int goldSpaceship5 = 2000;
	private static int goldSpaceship6 = 3000;
	private static int goldSpaceship7 = 4000;

	/// <summary>
	/// Subscribes each button before the first label refresh, so the counts show even if the player
	/// buys nothing.
	/// </summary>
	void Start() {
		btnPower.OnClickButton += HandClickPower;
		btnSuper.OnClickButton += HandClickSuper;
		btnHeath.OnClickButton += HandClickHeath;
		btnBoom.OnClickButton += HandClickBoom;
		btnShied.OnClickButton += HandClickShied;

		btnSpaceship2.OnClickButton += HandClickSpaceship2;
		btnSpaceship3.OnClickButton += HandClickSpaceship3;
		btnSpaceship4.OnClickButton += HandClickSpaceship4;
		btnSpaceship5.OnClickButton += HandClickSpaceship5;
		btnSpaceship6.OnClickButton += HandClickSpaceship6;
		btnSpaceship7.OnClickButton += HandClickSpaceship7;

		UpdateTextItem();
	}

	/// <summary>
	/// Rebuilds every label from the current counts, so a count of 3 reads "X3". The heath label
	/// shows ItemManager.numLife, and spaceship keys that were never written read as 0.
	/// </summary>
	void UpdateTextItem() {
		power.text = "X" + ItemManager.numPower;
		super.text = "X" + ItemManager.numSuper;
		heath.text = "X" + ItemManager.numLife;
		boom.text = "X" + ItemManager.numBoom;
		shied.text = "X" + ItemManager.numShield;

		spaceShip2.text = "X" + PlayerPrefs.GetInt("NumSpaceship2", 0);
		spaceShip3.text = "X" + PlayerPrefs.GetInt("NumSpaceship3", 0);
		spaceShip4.text = "X" + PlayerPrefs.GetInt("NumSpaceship4", 0);
		spaceShip5.text = "X" + PlayerPrefs.GetInt("NumSpaceship5", 0);
		spaceShip6.text = "X" + PlayerPrefs.GetInt("NumSpaceship6", 0);
		spaceShip7.text = "X" + PlayerPrefs.GetInt("NumSpaceship7", 0);
	}

	/// <summary>
	/// Consumable pattern shared by the next four handlers. Gold is checked, then spent, then the
	/// ItemManager static count goes up by one, the matching UpdateNum method is called with false,
	/// and the labels refresh. If CheckGold fails, nothing changes.
	/// </summary>
	void HandClickPower() {
		if (GoldInapp.Instance.CheckGold(goldPower)) {
			GoldInapp.Instance.UpdateGold(-goldPower, SpendGold.ItemInGame);
			ItemManager.numPower += 1;
			ItemManager.Instance.UpdateNumPower(false);
			UpdateTextItem();
		}

	}

	void HandClickSuper() {
		if (GoldInapp.Instance.CheckGold(goldSuper)) {
			GoldInapp.Instance.UpdateGold(-goldSuper, SpendGold.ItemInGame);
			ItemManager.numSuper += 1;
			ItemManager.Instance.UpdateNumSuper(false);
			UpdateTextItem();
		}
	}

	void HandClickHeath() {
		if (GoldInapp.Instance.CheckGold(goldHeath)) {
			GoldInapp.Instance.UpdateGold(-goldHeath, SpendGold.ItemInGame);
			ItemManager.numLife += 1;
			ItemManager.Instance.UpdateNumLife(false);
			UpdateTextItem();
		}
	}

	void HandClickBoom() {
		if (GoldInapp.Instance.CheckGold(goldBoom)) {
			GoldInapp.Instance.UpdateGold(-goldBoom, SpendGold.ItemInGame);
			ItemManager.numBoom += 1;
			ItemManager.Instance.UpdateNumBoom(false);
			UpdateTextItem();
		}
	}

	/// <summary>
	/// The shied button raises ItemManager.numShield.
	/// </summary>
	void HandClickShied() {
		if (GoldInapp.Instance.CheckGold(goldShied)) {
			GoldInapp.Instance.UpdateGold(-goldShied, SpendGold.ItemInGame);
			ItemManager.numShield += 1;
			ItemManager.Instance.UpdateNumShield(false);
			UpdateTextItem();
		}
	}

	/// <summary>
	/// Spaceship pattern shared by the next five handlers. The count is read, incremented and
	/// written back to PlayerPrefs under NumSpaceshipN. For example, the first purchase of ship 2
	/// costs 500, reads the missing key as 0 and stores 1.
	/// </summary>
	void HandClickSpaceship2() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship2)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship2, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship2",PlayerPrefs.GetInt("NumSpaceship2", 0) + 1);
			UpdateTextItem();
		}
	}

	void HandClickSpaceship3() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship3)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship3, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship3",PlayerPrefs.GetInt("NumSpaceship3", 0) + 1);
			UpdateTextItem();
		}
	}

	void HandClickSpaceship4() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship4)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship4, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship4",PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
			UpdateTextItem();
		}
	}

	void HandClickSpaceship5() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship5)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship5, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship5",PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
			UpdateTextItem();
		}
	}

	void HandClickSpaceship6() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship6)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship6, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship6",PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
			UpdateTextItem();
		}
	}

	void HandClickSpaceship7() {
		if (GoldInapp.Instance.CheckGold(goldSpaceship7)) {
			GoldInapp.Instance.UpdateGold(-goldSpaceship7, SpendGold.ItemInGame);
			PlayerPrefs.SetInt("NumSpaceship7",PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
			UpdateTextItem();
		}
	}

}
