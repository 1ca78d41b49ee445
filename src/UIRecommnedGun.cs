using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After a level, recommends the ship ItemManager.shipRecommend to a player who does not own it;
/// Go opens the upgrade screen.
/// </summary>
public class UIRecommnedGun : SingletonPopup<UIRecommnedGun>
{
    /// <summary>The picture of each ship by its id (1..10); entry 0 is not used.</summary>
    public GameObject[] ships;
    public Button btnGo;
    public Button btnClose;

    void Start()
    {
        btnGo.onClick.AddListener(ClickGo);
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(TypeRecommend type)
    {
        for (int i = 0; i < ships.Length; i++)
        {
            ships[i].SetActive(type == TypeRecommend.SHIP && i == ItemManager.shipRecommend);
        }
        Show(null, true);
    }

    public void ClickGo()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide(() =>
        {
            ItemManager.isHome = false;
            WaitScene.Instance.LoadScene("Upgrade");
        });
    }
}
