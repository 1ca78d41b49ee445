/*
 * Holds the leaderboad row components of a leaderboard list.
 */
using UnityEngine;

public class ManagerLD : MonoBehaviour
{
    public void loadlistall()
    {
    }

    public void loadlistfre()
    {
    }

    public leaderboad[] listLD;
}
