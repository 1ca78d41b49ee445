/*
 * Waypoint transforms whose positions EnemyAttackDesign copies into enemy fly paths.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyFlyPath : MonoBehaviour
{
    public List<Transform> listTrans;
}
