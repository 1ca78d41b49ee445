/*
 * Shows a drone wing object that patrols left and right between x -2.2 and 2.2, counts down a
 * cooldown in whole seconds, and then closes and hides it. SetInfo restarts it: if the wings are
 * already showing, they are hidden with a hit effect and SetInfo runs again, which then takes the
 * show branch.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class DroneWings : MonoBehaviour
{
    private float sec = 1;
    public BoxCollider2D box;
    public Animator anim;

    private float randomX;
    public Transform mTrans;
    private Vector3 newPos;
    public float timeCooldown;
    private WaitForSeconds waitHide;
    private bool firstMove;

    public void SetInfo(float time)
    {
        firstMove = false;
        randomX = Random.Range(-2.2f, 2.2f);
        newPos.Set(randomX, -1.5f, 0f);
        timeCooldown = time;

        box.enabled = true;
        // Created here, so HideWings depends on SetInfo having run first.
        waitHide = new WaitForSeconds(1.2f);

        if(mTrans.gameObject.activeInHierarchy)
        {
            mTrans.gameObject.SetActive(false);
            PoolUtils.Spawn("EffHitBull8", mTrans.position, Quaternion.identity);
            SetInfo(time);
        }
        else
        {
            mTrans.gameObject.SetActive(true);
            mTrans.position = newPos;
            mTrans.DOMoveX(2.2f, 3f);
        }
    }

    private void Update()
    {
        if (mTrans.gameObject.activeInHierarchy)
        {
            // sec accumulates frame time so timeCooldown drops by one per elapsed second; e.g. a
            // time of 5 hides the wings about five seconds after they appear.
            sec -= Time.deltaTime;
            if (sec <= 0)
            {
                timeCooldown--;
                sec = 1f;
                if (timeCooldown <= 0f)
                {
                    StartCoroutine(HideWings());
                    timeCooldown = 20f;
                }
            }

            if (!firstMove)
            {
                mTrans.DOMoveX(2.21f, 3f);
                firstMove = true;
            }

            // At or past either bound, a tween toward the opposite bound starts, which gives the
            // back-and-forth patrol.
            if (firstMove)
            {
                if (mTrans.position.x <= -2.2f)
                {
                    mTrans.DOMoveX(2.2f, 3f);
                }
                else if (mTrans.position.x >= 2.2f)
                {
                    mTrans.DOMoveX(-2.2f, 3f);
                }
            }
        }
    }

    private IEnumerator HideWings()
    {
        box.enabled = false;
        anim.SetTrigger("WingClose");
        yield return waitHide;
        mTrans.gameObject.SetActive(false);
    }
}
