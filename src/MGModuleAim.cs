/*
 * Turns this transform about Z each frame to face the player while aiming is on, then clamps its
 * local angle between minAngle and maxAngle. StartAim switches tracking on and cancels any running
 * return tween. StopAim switches it off and tweens the local rotation back to zero over
 * recoverTime. No turning happens while the game is not in the Playing state.
 */
using DG.Tweening;
using UnityEngine;

public class MGModuleAim : MonoBehaviour
{
    public bool aimOnStart;

    public float minAngle = -15;
    public float maxAngle = 60;

    public float trackSpeed = 180f;
    public float recoverTime = 1f;
    public float offset;
    float toAngle, curAngle, myAngle;
    bool isAiming;

    [HideInInspector]
    public float trackSpeedMult = 1;

    Tween twn;

    void Update()
    {
        if (isAiming)
        {
            if (GameManager.state != GameManager.State.Playing)
            {
                return;
            }
            // offset is added to the angle toward the player, which shifts the facing by a fixed
            // number of degrees.
            toAngle = UbhUtil.GetAngleFromTwoPosition(transform, PlayerController.Instance.transform, UbhUtil.AXIS.X_AND_Y) + offset;
            myAngle = transform.eulerAngles.z;
            // A trackSpeed of zero or less snaps straight to the target. Otherwise each frame
            // turns by at most trackSpeed × trackSpeedMult × deltaTime degrees, for example 180 ×
            // 1 / 60 = 3° per frame at 60 fps.
            if (trackSpeed > 0)
            {
                curAngle = Mathf.MoveTowardsAngle(myAngle, toAngle, Time.deltaTime * trackSpeed * trackSpeedMult);
            }
            else
            {
                curAngle = toAngle;
            }
            transform.SetEulerAnglesZ(curAngle);
            // A local Z from 0 to 180 is a positive turn capped by maxAngle. Above 180 it is a
            // negative turn, so minAngle -15 holds it at 345 or more. A limit of zero turns off
            // the clamp on its side.
            if (transform.localRotation.eulerAngles.z <= 180)
            {
                if (maxAngle != 0 && transform.localRotation.eulerAngles.z > maxAngle)
                {
                    transform.SetLocalEulerAnglesZ(maxAngle);
                }
            }
            else
            {
                if (minAngle != 0 && transform.localRotation.eulerAngles.z < 360 + minAngle)
                {
                    transform.SetLocalEulerAnglesZ(360 + minAngle);
                }
            }
        }
    }

    void Start()
    {
        if (aimOnStart)
        {
            StartAim();
        }
    }

    public void StartAim()
    {
        if (!enabled)
        {
            return;
        }
        if (twn != null && twn.IsPlaying())
        {
            twn.Kill();
        }
        this.isAiming = true;
    }

    public void StopAim()
    {
        this.isAiming = false;
        twn = transform.DOLocalRotate(Vector3.zero, recoverTime);
    }
}
