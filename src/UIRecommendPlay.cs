using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Recommends a mode the player has not tried yet (PvP, clan, world boss or event); Go takes the
/// player there.
/// </summary>
public class UIRecommendPlay : SingletonPopup<UIRecommendPlay>
{
    /// <summary>One panel per TypeRecommendPlay, in the order of its values.</summary>
    public GameObject[] panels;
    public Button btnGo;
    public Button btnClose;

    TypeRecommendPlay type;

    void Start()
    {
        btnGo.onClick.AddListener(ClickGo);
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(TypeRecommendPlay type)
    {
        this.type = type;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == (int)type);
        }
        Show(null, true);
    }

    public void ClickGo()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            switch (type)
            {
                case TypeRecommendPlay.Multi:
                    ItemManager.isHome = false;
                    WaitScene.Instance.LoadScene("EndLessChose");
                    break;
                case TypeRecommendPlay.Clan:
                    Singleton<HomeController>.Instance.ClickClan();
                    break;
                case TypeRecommendPlay.BossWorld:
                    ItemManager.isHome = false;
                    WaitScene.Instance.LoadScene("BossWorldLoopy");
                    break;
                case TypeRecommendPlay.Event:
                    ItemManager.isHome = false;
                    WaitScene.Instance.LoadScene("Event");
                    break;
            }
        });
    }
}
