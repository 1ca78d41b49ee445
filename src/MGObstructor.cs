/*
 * Removes player bullets that touch this collider while the game is in the Playing state. A boss
 * obstructor also spawns a hit effect a third of a unit above the bullet.
 */
using UnityEngine;

public class MGObstructor : MonoBehaviour
{
    public bool boss = true;
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("bull") && GameManager.state == GameManager.State.Playing)
        {
            BulletController script = c.gameObject.GetComponent<BulletController>();
            if (script != null)
            {
                // The EffHitBull8 effect is chosen when typeBull is 8, or when typeBull is 6 and
                // indexSkinSpaceship7 is 2. Every other case gets EffBossHit, and a non-boss
                // obstructor spawns no effect at all.
                if(boss){
                    if(PlayerController.Instance.typeBull == 8){
                        BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up/3, Quaternion.identity, ImpactType.BulletImpact);
                    }else if(PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 == 2){
                        BulletController.SpawnImpact("EffHitBull8", c.gameObject.transform.position + Vector3.up/3, Quaternion.identity, ImpactType.BulletImpact);
                    }else {
                        BulletController.SpawnImpact("EffBossHit", c.gameObject.transform.position + Vector3.up/3, Quaternion.identity, ImpactType.BulletImpact);
                    }
                }
                script.Destroy();
            }
        }
    }
}
