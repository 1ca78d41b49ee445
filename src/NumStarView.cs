/*
 * Writes the total current star count from ItemManager into the text once, when the component
 * starts. Later changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumStarView : MonoBehaviour {
	public Text txtStar;

	void Start () {
		txtStar.text = Singleton<ItemManager>.Instance.GetAllCurrentStar().ToString();
	}
}
