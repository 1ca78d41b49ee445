/*
 * Sets up three home-screen buttons: gift opens the Gift scene, message shows the stored message
 * text, and subscription opens the subscription popup. Init waits two seconds and asks
 * ClientSubscriptionManager to run its post-check. Then, for players past level 3, it shows the
 * message button if a message is pending, or else the subscription button with a sprite matching
 * the current state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ABIPlugins;
using System.Collections.Generic;

public class Giftcontrol : Singleton<Giftcontrol> {
    public Button btnMessage;
    public Button btnGift;
    public Button btnSubscription;
    public List<Sprite> listSubs = new List<Sprite>();
    void Start () {
        btnMessage.onClick.AddListener(()=> { ClickMessage(); });
        btnGift.onClick.AddListener(()=> {ClickGift(); });
        btnSubscription.onClick.AddListener(()=> {ClickSubs(); });
        StartCoroutine(Init());
    }
    IEnumerator Init()
    {
        yield return new WaitForSeconds(2f);
        Singleton<ClientSubscriptionManager>.Instance.AffterCheck();
        if (DecodeData.Get(GAMESTATE.LEVEL, 0) > 3)
        {
            if (GAMESTATE.IsMessage == 1)
            {
                btnMessage.gameObject.SetActive(true);
                // A pending message takes priority, and the subscription button is then not shown.
                yield break;
            }
            else if (ClientSubscriptionManager.showSubscription != SubscriptionState.Nothing)
            {
                // The sprite index is the state's enum value minus one, so a value of 1 picks
                // listSubs[0]. listSubs needs an entry for every state that can reach this line.
                btnSubscription.image.sprite = listSubs[(int)ClientSubscriptionManager.showSubscription -1];
                btnSubscription.image.SetNativeSize();
                btnSubscription.gameObject.SetActive(true);
            }
        }
    }
    public void ClickGift()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
 

        WaitScene.Instance.LoadScene("Gift");
    }
    public void ClickMessage()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIDialogMessage>.Instance.Show(GAMESTATE.Mes.Content);
    }
    public void ClickSubs()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UiSubscription>.Instance.Show();
    }
}
