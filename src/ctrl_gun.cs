/*
 * Swaps a boss's weapon sets by health. Each frame, at or below half of the health read at Start,
 * the Gun50 objects are enabled and the Gun100 ones disabled; above half, the reverse.
 */
using UnityEngine;

public class ctrl_gun : MonoBehaviour {
    public Enemy currentBoss;
    float hp;
    float maxhp;
    public GameObject[] Gun50;
    public GameObject[] Gun100;

	// Use this for initialization
	void Start () {
        maxhp = currentBoss.health;
	}
	
	// Update is called once per frame
	void Update () {
        hp = currentBoss.health;


        // With maxhp 1000, hp 500 gives 1000 <= 1000, so the half-health set is shown.
        if (hp*2 <= maxhp)
        {
            for (int i=0; i < Gun100.Length; i++)
            {
                Gun100[i].SetActive(false);
            }
            for (int i=0; i < Gun50.Length; i++)
            {
                Gun50[i].SetActive(true);
            }
        }
        else
        {
            for (int i=0; i < Gun100.Length; i++)
            {
                Gun100[i].SetActive(true);
            }
            for (int i=0; i < Gun50.Length; i++)
            {
                Gun50[i].SetActive(false);
            }
        }
	}
}
