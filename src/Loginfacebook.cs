/*
 * Tapping the object plays the click sound, if a SoundClick object exists, and starts Facebook
 * login. Every frame, check waits until both login and Firebase report success, then shows
 * manager, hides parent and opens the global tab, just once.
 */
using Facebook.Unity;
using UnityEngine;

public class Loginfacebook : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        this.check();
    }

    private void OnMouseDown()
    {
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
        SingletonGame<FBManager>.Instance.OnLoginClick(null);
    }

    private void check()
    {
        if (SingletonGame<FBManager>.Instance.isLogin && !this.checkFirst && TSingleton<FirebaseManager>.Instance.success)
        {
            this.manager.SetActive(true);
            this.parent.SetActive(false);
            this.checkFirst = true;
            Singleton<LeaderBoardManager>.Instance.ClickGlobal();
        }
    }

    public GameObject parent;

    public GameObject manager;

    private bool checkFirst;
}
