/*
 * The help button opens the GAMESTATE.videoClan URL, while ClickHelp instead plays the help
 * animation for 24 seconds, with isShowHelp blocking a restart meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINoClan : MonoBehaviour {
	public static UINoClan instance;
	public Button btnCreate;
	public Button btnJoin;
	public Button btnHelp;
	public Animator animHelp;
	public bool isShowHelp;

	void Awake(){
		instance = this;
	}

	void Start () {
		btnHelp.onClick.AddListener (ClickHlepNew);
	}

	IEnumerator WaitStopHelp(){
		// After 24 seconds the flag and the animator bool are cleared together, so ClickHelp can
		// start the animation again.
		yield return new WaitForSeconds (24);
		isShowHelp = false;
		animHelp.SetBool ("isShow", false);
	}

	public void ClickHelp(){
		Debug.Log ("Help");
		if (!isShowHelp) {
			animHelp.SetBool ("isShow", true);
			StartCoroutine (WaitStopHelp ());
			isShowHelp = true;
		}
	}

	void ClickHlepNew(){
		Application.OpenURL (GAMESTATE.videoClan);
	}
}
