/*
 * Animates a Text label counting from begin to end, or on enable shows the saved high score or
 * highest wave. UpdateHighScore blinks the child objects through Fade and Fade2 calling each other
 * by Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollNumber : MonoBehaviour {

	public int begin;
	float tmp;
	public int end;

	float speed;
	private int fadeCout = 5;

	public bool hightScore= false;
	public bool highWave= false;
	public Text mesh;

	float sec = 0;
	float timeRoll = 1;
	/// <summary>
	/// True means the count has finished and Update does nothing.
	/// </summary>
	bool roll = false;

	Transform mTransform;

	void Awake () {
		mTransform = transform;
	}

	void OnEnable()
	{
		speed = end - begin;
		tmp = begin;
		if (hightScore == true) {
			roll = false;
			mesh.text = PlayerPrefs.GetInt ("HighScore" + GameManager.levelScene,0) + string.Empty;
		}
		if (highWave == true) {
			roll = false;
			mesh.text = EndlessLevelGenerator.GetHighestWave().ToString();
		}
	}

	public void SetRoll()
	{
		roll = false;
		begin = 0;
		tmp = begin;
	}

	void Update()
	{
		if (true == roll) {
			return;
		}
		
		sec += Time.deltaTime;
		if ((int)tmp != end) {
			// tmp moves by end - begin per second, so a count takes one second unless timeRoll
			// cuts it short. Roll(0, 500, 0.5) reaches about 250 at 0.5 s, then snaps to 500.
			tmp += Time.deltaTime * speed;
			if (sec >= timeRoll || tmp <= 0) {
				tmp = end;
				begin = end;
				roll = true;
			}
			mesh.text = (int)tmp + string.Empty;
		}
	}

	public void Roll(int start,int finish, float time = 1)
	{
		sec = 0;
		roll = false;
		begin = start;
		end = finish;
		speed = end - begin;
		tmp = begin;
		timeRoll = time;
	}

	public void UpdateHighScore()
	{
		mesh.text = PlayerPrefs.GetInt ("HighScore" + GameManager.levelScene,0) + string.Empty;

		Fade ();
	}

	public void UpdateHighWave()
	{
		
	}

	private void Fade()
	{
		for (int i = 0; i < mTransform.childCount; i++) {
			mTransform.GetChild (i).gameObject.SetActive (false);
		}

		// Children hide for 0.15 s and show for 0.15 s; Fade2 ends the cycle when fadeCout reaches
		// 0, five blinks from its start value.
		Invoke ("Fade2",0.15f);
	}

	private void Fade2()
	{
		fadeCout--;
		for (int i = 0; i < mTransform.childCount; i++) {
			mTransform.GetChild (i).gameObject.SetActive (true);
		}

		if (fadeCout == 0) {
			return;
		}

		Invoke ("Fade",0.15f);
	}
}
