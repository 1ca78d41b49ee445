/*
 * Plays the effect spawned by MGEBull. It optionally advances a rotation shared by every explosion
 * with the same explosionId, fires its bullet pattern, and plays sound and particles. It then
 * deactivates itself at once or after disableDelay. When only shot is assigned, owner must be set
 * before Explode, because owner's speedMult scales the bullet speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGEBullExplosion : MonoBehaviour
{
    [Tooltip("Rotation degrees to add after each shot.")]
    public float explosionRotateStep;

    [Tooltip("Must not be null or empty for rotation step to work.")]
    public string explosionId;

    public ParticleSystem ps;
    public AudioSource aSrc;
    public UbhShotCtrl ctrl;
    public UbhBaseShot shot;

    public float disableDelay;

    public MGEBull owner;

    float shotOriSpeed;

    public static Dictionary<string, float> currentRotation = new Dictionary<string, float>();

    IEnumerator DelayDisable()
    {
        yield return new WaitForSeconds(disableDelay);
        gameObject.SetActive(false);
    }

    public void Explode()
    {
        if (explosionRotateStep != 0 &&
            !string.IsNullOrEmpty(explosionId))
        {
            // The first explosion for an id uses 0 degrees and each later one adds the step, so a
            // step of 15 gives 0, 15, 30; the static dictionary keeps these angles across scenes.
            float rot = 0f;
            if (currentRotation.ContainsKey(explosionId))
            {
                rot = currentRotation[explosionId];
                rot += explosionRotateStep;
            }
            currentRotation.AddOrSet(explosionId, rot);
            transform.rotation = Quaternion.Euler(0f, 0f, rot);
        }

        if (ctrl != null)
        {
            ctrl.StartShotRoutine();
        }
        else if (shot != null)
        {
            // The shot's starting speed is cached once, so repeated multiplications do not
            // compound; a starting speed of 0 is re-read every time.
            if (shotOriSpeed == 0f)
            {
                shotOriSpeed = shot._BulletSpeed;
            }

            shot._BulletSpeed = shotOriSpeed * owner.speedMult;
            shot.Shot();
        }

        if (aSrc != null)
        {
            aSrc.Play();
        }

        if (ps != null)
        {
            ps.Play(true);
        }

        if (disableDelay > 0)
        {
            StartCoroutine(DelayDisable());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
