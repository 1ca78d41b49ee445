/*
 * Each frame writes the damage total into txtTotalDame with thousands separators: the clan boss
 * controller's summed damage array, mgBossController's when world boss type is 1, otherwise
 * ItemManager.totalDameInTurn.
 */
using UnityEngine;
using UnityEngine.UI;

public class DameInTurn : MonoBehaviour {
	public MGBossController mgBossController;
	public Text txtTotalDame;
	public bool isClanBoss;
	private void Update()
	{
		if(isClanBoss){
			txtTotalDame.text = Singleton<DungRequestBehaviour>.Instance.SumLongArray(GameManager.Instance.clanBossController.Multi_GetDamageTaken()).ToString("N0");
		}else{
			if(GAMESTATE.bossWorld.bossType == 1)
				txtTotalDame.text = ((int)Singleton<DungRequestBehaviour>.Instance.SumLongArray(mgBossController.Multi_GetDamageTaken())).ToString("N0");
			else
				txtTotalDame.text = ((int)ItemManager.totalDameInTurn).ToString("N0");
		}
	}
}
