/*
 * Flicks shipAvatar through random ship images 1 to 10 every 0.1 s until StopRandomShip halts all
 * coroutines and shows the chosen ship. During a PvP replay no animation starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomShip : MonoBehaviour
{
    public ImageChange shipAvatar;
    
    public void RandomShipAnimate()
    {
        if (!ItemManager.isReplayPvP)
        {
            StartCoroutine(AnimateRandomShip());   
        }    
    }

    public IEnumerator AnimateRandomShip()
    {
        while (true)
        {
            shipAvatar.ChangeImageUI(Random.Range(1, 11), false);
            yield return new WaitForSeconds(0.1f);    
        }
         
    }

    public void StopRandomShip(int shipIndex)
    {
        this.StopAllCoroutines();
        // shipIndex is zero-based while image ids start at 1.
        shipAvatar.ChangeImageUI(shipIndex + 1, false);
    }
}
