/*
 * Hurts each enemy or stone standing in the laser at most once per tick, keeping the next allowed
 * hit time for each collider.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The laser of drone 8: whatever enemy or rock stands in it takes damage every tick.
/// </summary>
public class BulletDrone8 : MonoBehaviour
{
    public float damage;
    public float tick = 0.2f;

    private readonly Dictionary<Collider2D, float> nextHit = new Dictionary<Collider2D, float>();

    private void OnDisable()
    {
        // Cleared so a re-enabled laser hits at once.
        nextHit.Clear();
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        float due;
        // A collider seen for the first time is hit at once; one hit at 1.0 with tick 0.2 is next
        // hit at 1.2.
        if (nextHit.TryGetValue(col, out due) && Time.time < due)
        {
            return;
        }
        nextHit[col] = Time.time + tick;
        Enemy enemy = col.GetComponent<Enemy>();
        if (enemy != null)
        {
            // Checked before Stone, so a collider with both takes only enemy damage.
            enemy.TakeDamageByLazer(damage);
            return;
        }
        Stone stone = col.GetComponent<Stone>();
        if (stone != null)
        {
            stone.TakeDamageByLaser(damage);
        }
    }
}
