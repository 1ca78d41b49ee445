/*
 * Runs two in-match boosters, a bomb and a shield, along with the on-screen buttons that fire
 * them. BoomClick spends the bomb, makes the player invulnerable, and schedules staggered
 * explosions and heavy damage to every Enemy and Stone present; two seconds later EndBoom restores
 * state. InviClick shows the shield, and StartInvi ends it after a timed span. Both share the
 * static ItemManager.isInvi flag and, through checkShow, decide whether to set Time.timeScale to
 * ItemManager.rate_Slow_Motion when they finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemInGamePlay : Singleton<ItemInGamePlay> {
	public GameObject objBoom;
	public Image imgBomb;
	public Sprite[] sprBomb;
	public GameObject objInvisiable;
	public GameObject objShied;
	private bool checkClick = false;
	bool checkShow = false;

	void Start() {
		ShowItem();
	}
	public void BoomClick() {
		Debug.Log("Bomb");

		DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 28);
		PlayerController.Instance.psEBomb.Stop(true);

		ItemManager.activeBoom = false;
		AchivermentManager.coutBoosterUse++;
		AchivermentManager.Instance.UpdateData();

		// The player stays invulnerable during the two-second blast; EndBoom clears the flag unless
		// the shield is still up.
		ItemManager.isInvi = true;
		SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);

		UIGameplay.instance.mCamera.ShakeCamera();
		UIRewardAll.instance.Vibrate(1);
		// Thirty explosion effects, each delayed by 0 to 1.5 seconds, so the blast spreads over
		// time instead of landing in one frame.
		for (int index = 0; index < 30; index++) {
			StartCoroutine(CreateBoom(UnityEngine.Random.Range(0, 1.5f)));
		}

		// Targets are gathered once, at this moment; anything that spawns later in the blast is
		// not hit.
		Enemy[] bosses = FindObjectsOfType<Enemy>();
		Stone[] stones = FindObjectsOfType<Stone>();
		for (int index = 0; index < bosses.Length; index++) {
			StartCoroutine(DestroyEnemy(UnityEngine.Random.Range(0, 1f), bosses[index]));
		}
		for (int index = 0; index < stones.Length; index++) {
			StartCoroutine(DestroyStone(UnityEngine.Random.Range(0, 1f), stones[index]));
		}
		// HiddenItem clears checkShow, so it is set again right after, which lets EndBoom restore
		// the time scale.
		HiddenItem();
		checkShow = true;
		StartCoroutine(EndBoom());
	}

	IEnumerator DestroyEnemy(float delayTime, Enemy ene) {
		yield return new WaitForSeconds(delayTime);
		// The damage percent starts at 5 and grows by 1 plus the card count; for example, 2 cards
		// give 5 + 3 = 8.
		float bossDamagePercent = 5f;
		int cardOwned = DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0);
		if (cardOwned != 0) {
			bossDamagePercent += 1 + cardOwned;
		}

		ene.TakeDamageByLazer(1000, bossDamagePercent);
	}

	IEnumerator DestroyStone(float delayTime, Stone ene) {
		yield return new WaitForSeconds(delayTime);
		ene.TakeDamageByLaser(1000);
	}

	IEnumerator CreateBoom(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		PoolUtils.Spawn("Explosion", new Vector3(UnityEngine.Random.Range(-3.4f, 3.4f),  UnityEngine.Random.Range(-4f, 6f), 0), Quaternion.identity);
	}

	IEnumerator EndBoom() {
		yield return new WaitForSeconds(2);
		if(checkShow) {
			Time.timeScale = ItemManager.rate_Slow_Motion;
		}
		// Leaves the player invulnerable if a shield is still up.
		if (!objShied.activeSelf)
			ItemManager.isInvi = false;
		ShowItem();
	}

	public void InviClick() {
		Debug.Log("Shield");

		DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 28);

		ItemManager.activeInvi = false;
		AchivermentManager.coutBoosterUse++;
		AchivermentManager.Instance.UpdateData();

		objShied.SetActive(true);ItemManager.isInvi = true;
		StartCoroutine(StartInvi());

	}
	public void ShowItem() {
		checkShow = true;
		if (ItemManager.isInvi)
			return;
		// Buttons appear only while time runs at other than normal speed and no invulnerability is
		// active.
		if(Time.timeScale == 1)
			return;
		
		int number = 0;

		if(ItemManager.activeBoom) {
			objBoom.SetActive(true);
			imgBomb.sprite = sprBomb[ItemManager.typeActiveBomb];
			number++;
		}
		if(ItemManager.activeInvi) {
			objInvisiable.SetActive(true);
			number++;
		}
		if (number == 0)
			return;
		// A single button sits centred. Two buttons sit 150 units either side, but one moves to
		// the centre when the parent is near an edge: the bomb when x is at most -2.1, the shield
		// when x is at least 2.1.
		if (number == 1) {
			objBoom.transform.localPosition = new Vector3(0, 150, 0);
			objInvisiable.transform.localPosition = new Vector3(0, 150, 0);
		} else {
			objBoom.transform.localPosition = new Vector3(-150, 150, 0);
			objInvisiable.transform.localPosition = new Vector3(150, 150, 0);
			Vector3 poss = transform.parent.position;
			if (poss.x <= -2.1f)
				objBoom.transform.localPosition = new Vector3(0, 150, 0);
			if (transform.parent.position.x >= 2.1f)
				objInvisiable.transform.localPosition = new Vector3(0, 150, 0);
		}

	}

	public void HiddenItem() {
		checkShow = false;
		objBoom.SetActive(false);
		objInvisiable.SetActive(false);
	}

	IEnumerator StartInvi() {
		// The shield lasts 10 seconds plus 2 per card, so 3 cards give 16. A child DownTimeShield
		// is given the same span when one is found.
		float invisibleTime = 10f;
		int cardOwned = DecodeData.Get(GAMESTATE.CARD_SHEILD_TIME, 0);
		if (cardOwned != 0) {
			invisibleTime += (cardOwned * 2);
			DownTimeShield shield = gameObject.GetComponentInChildren<DownTimeShield> ();
			if (shield != null) {
				shield.timeShield = invisibleTime;
			}
		}

		yield return new WaitForSeconds(invisibleTime);
		ItemManager.isInvi = false;
		objShied.SetActive(false);
		if (checkShow) {
			Time.timeScale = ItemManager.rate_Slow_Motion;
		}
	}

	/// <summary>
	/// isInvi is static and would otherwise stay set after this object is disabled.
	/// </summary>
	void OnDisable() {
		if (ItemManager.isInvi)
			ItemManager.isInvi = false;
	}
}
