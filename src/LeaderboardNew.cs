/*
 * Acts as a clickable world object: when a mouse press or tap is released on its collider, it
 * plays the click sound, then opens the NewLeaderBoard scene for players logged in to Facebook or
 * shows NewBotton otherwise.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ABIPlugins;

public class LeaderboardNew : MonoBehaviour
{
    public GameObject NewBotton;
    // Use this for initialization
    void Start()
    {
    }
    private void OnMouseUpAsButton()
    {

        if (GameObject.Find("SoundClick"))
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
        if (FB.IsLoggedIn)
        {


            WaitScene.Instance.LoadScene("NewLeaderBoard");
        }
        else
        {
            NewBotton.SetActive(true);
        }
    }
}
