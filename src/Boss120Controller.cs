/*
 * Sets the boss to 0.8 scale at start; once health falls to half of maxHp it switches the animator
 * to speed mode and, a second later, grows the boss to 0.9 scale.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Boss120Controller : MonoBehaviour
{
    public Enemy enemy;
    public Transform bossTrans;
    public Animator animBoss;

    private bool isChangeState;
    private Vector3 scaleBoss;

    private void Start ()
    {
        scaleBoss.Set(0.8f, 0.8f, 1f);
        bossTrans.localScale = scaleBoss;
    }
	
	private void Update ()
    {
        // isChangeState makes this fire only once.
        if (enemy.health <= enemy.maxHp / 2f && !isChangeState)
        {
            StartCoroutine(WaitScale());
            animBoss.SetBool("IsSpeed", true);
            isChangeState = true;
        }
	}

    private IEnumerator WaitScale()
    {
        yield return new WaitForSeconds(1f);
        bossTrans.DOScale(.9f, 0.3f);
    }
}
