/*
 * Drives a ship-skin selection panel. It steps a shown index through one ship type's skins and,
 * for that index, updates the name, the preview and damage models, the button label and the price,
 * and picks a button action. OnEnable chooses the starting index (a pending try-now skin, else the
 * saved equipped one) and calls ShowSkin. Next and Back wrap the index and call ShowSkin again.
 * ShowSkin stores the action code in typeClick, and Feature reads it to buy with crystal, buy with
 * pieces, or equip. TryNow writes the shown skin to the per-type static in ItemManager and loads
 * another scene.
 */
using UnityEngine;
using ABIPlugins;
using UnityEngine.UI;
using DG.Tweening;
using Firebase;
using Firebase.Analytics;
using Localization;

public class SkinController : MonoBehaviour
{
    /// <summary>
    /// When assigned, this controller switches the preview models and the length of its skins array
    /// bounds the index; when null, the local skins array is used instead.
    /// </summary>
    public MGShipSkinController mgSkinCtrl;
    public Button next;
    public Button back;
    public Button btnBuy;
    public Text txtBuy;
    /// <summary>
    /// Preview objects indexed by skin index, toggled here only when mgSkinCtrl is null.
    /// </summary>
    public GameObject[] skins;
    public Text txtNameSkin;
    public string[] listNameSkin;
    /// <summary>
    /// One damage-model object per skin index; ShowSkin indexes it directly, so it needs an entry
    /// for every reachable index.
    /// </summary>
    public GameObject[] dmgSkin;
    public GameObject getInClan;
    /// <summary>
    /// The skin currently previewed; inActive holds the equipped index as last read from
    /// PlayerPrefs.
    /// </summary>
    int indexShow;
    int inActive;
    /// <summary>
    /// Skin index on sale for this ship; the value 3 also makes every nonzero unowned skin
    /// purchasable with pieces instead of crystal.
    /// </summary>
    public int sale;
    /// <summary>
    /// Cost charged for the sale skin, in crystal or in pieces depending on sale.
    /// </summary>
    public int priceSale;
    /// <summary>
    /// Button action chosen by ShowSkin and read by Feature: 0 none, 1 crystal purchase, 2 equip, 3
    /// piece purchase.
    /// </summary>
    int typeClick;
    public GameObject price;
    public Text txtPrice;
    public Image imgPrice;
    public Sprite sprCrystal;
    public Sprite sprPiece;
    public ImageChange currentSpaceship;
    /// <summary>
    /// Suffix of the "SkinActive" key, e.g. type 2 reads "SkinActive2"; it also selects the name
    /// list and the ItemManager static, which the code handles for types 1 to 10.
    /// </summary>
    public int typeSpaceship;

    public Button tryNow;
    /// <summary>
    /// Star count that enables skin index 1 of ship type 9.
    /// </summary>
    private int starRequireSkin91 = 200;
    public Text txtStarRequire;
    /// <summary>
    /// Star count that enables skin index 1 of ship type 10.
    /// </summary>
    private int starRequireSkin101 = 300;
    public Text txtRequireVip;
    public GameObject unlockRequire;
    void Start()
    {
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so each enable leaves exactly one listener on
        // next and back.
        next.onClick.AddListener(Next);
        back.onClick.AddListener(Back);
        // A nonzero skinTryNow is set by TryNow and consumed once here; a tried skin at index 0
        // cannot be told apart from none, so the saved skin is shown instead.
        if (ItemManager.skinTryNow != 0)
        {
            indexShow = inActive = ItemManager.skinTryNow;
            ItemManager.skinTryNow = 0;
        }
        else
        {
            inActive = PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0);
            indexShow = inActive;
        }
        // Buy and try buttons are cleared here rather than in OnDisable, so repeated enables still
        // leave one listener each.
        btnBuy.onClick.RemoveAllListeners();
        tryNow.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(Feature);
        tryNow.onClick.AddListener(TryNow);
        // Kept hidden until ShowSkin decides whether this skin gets a button.
        btnBuy.gameObject.SetActive(false);
        Debug.Log("inActive:" + inActive);
        ShowSkin(inActive);
    }
    void OnDisable()
    {
        next.onClick.RemoveAllListeners();
        back.onClick.RemoveAllListeners();
    }
    void Next()
    {
        indexShow += 1;
        // && binds tighter than ||, so the bound is mgSkinCtrl.skins when that controller is set
        // and skins otherwise; with 4 skins, index 3 steps to 4 and wraps to 0.
        if (mgSkinCtrl != null && indexShow >= mgSkinCtrl.skins.Length || (mgSkinCtrl == null && indexShow >= skins.Length))
        {
            indexShow = 0;
        }
        ShowSkin(indexShow);
        Debug.Log(indexShow);
    }
    void Back()
    {
        indexShow -= 1;
        // Wraps to the last skin of whichever array bounds the index, e.g. 0 steps to -1 and
        // becomes 3 with 4 skins.
        if (indexShow < 0)
        {
            if (mgSkinCtrl != null)
                indexShow = mgSkinCtrl.skins.Length - 1;
            else
                indexShow = skins.Length - 1;
        }
        ShowSkin(indexShow);
        Debug.Log(indexShow);

    }
    /// <summary>
    /// Acts on typeClick; the value 0 and any other unhandled value match no case, so the click
    /// does nothing.
    /// </summary>
    void Feature()
    {
        if(IsEmptySkin(indexShow))
        {
            return;
        }

        switch (typeClick)
        {
            case 1:
                // 1, show confirm dialog, buy with crystal
                if (Singleton<GoldInapp>.Instance.CheckCrystal(priceSale))
                {
                    // Crystal is spent only inside the callback, which runs only if the player
                    // accepts the dialog.
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_do_you_buy_item), () =>
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(-priceSale, SpendCrystal.SpaceSkin);
                        // Marks the skin owned under a key built from ship type and skin index;
                        // ShowSkin reads the same key to choose between buy and equip.
                        DecodeData.Set(GAMESTATE.SKIN + typeSpaceship + indexShow, 1);
                        AchivermentManager.ownSkinSpaceship++;
                        Singleton<AchivermentManager>.Instance.UpdateData();
                        Singleton<ItemManager>.Instance.UpdateCP();
                        DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_congratulation));
                        txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip"); ;
                        // Setting 2 and then calling Feature again makes the purchase equip the
                        // skin at once through case 2.
                        typeClick = 2;
                        price.SetActive(false);
                        AnalysticManager.Instance.BuySkin((ShipType)typeSpaceship, indexShow);
                        Feature();
                    }, null);
                }
                else
                {
                    // show Dialog cant buy, open Tab Crystal
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () =>
                    {
                        DialogInapp.Instance.Show(3);
                    }, null);
                }
                break;
            //case 2, click equip, change current skin

            case 2:
                // Saves the equipped index, then reads it back so inActive matches the stored
                // value.
                PlayerPrefs.SetInt("SkinActive" + typeSpaceship, indexShow);
                inActive = PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0);
                // Only types 1 to 10 update an ItemManager static; any other type is saved to
                // PlayerPrefs only.
                if (typeSpaceship == 1)
                {
                    ItemManager.indexSkinSpaceship1 = inActive;
                }
                if (typeSpaceship == 2)
                {
                    ItemManager.indexSkinSpaceship2 = inActive;
                }
                if (typeSpaceship == 3)
                {
                    ItemManager.indexSkinSpaceship3 = inActive;
                }
                if (typeSpaceship == 4)
                {
                    ItemManager.indexSkinSpaceship4 = inActive;
                }
                if (typeSpaceship == 5)
                {
                    ItemManager.indexSkinSpaceship5 = inActive;
                }
                if (typeSpaceship == 6)
                {
                    ItemManager.indexSkinSpaceship6 = inActive;
                }
                if (typeSpaceship == 7)
                {
                    ItemManager.indexSkinSpaceship7 = inActive;
                }
                if (typeSpaceship == 8)
                {
                    ItemManager.indexSkinSpaceship8 = inActive;
                }
                if (typeSpaceship == 9)
                {
                    ItemManager.indexSkinSpaceship9 = inActive;
                }
                if(typeSpaceship == 10)
                {
                    ItemManager.indexSkinSpaceship10 = inActive;
                }
                Debug.Log("type======" + typeSpaceship);
                txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_inuse"); ;
                // With 0, further clicks do nothing until ShowSkin runs for another index.
                typeClick = 0;
                //show current Skin
                if(currentSpaceship != null)
                    currentSpaceship.UpdateSkinSpaceship(typeSpaceship);
                break;

            //case 3, click unlock, check have enought pieces
            //have  -> reduce pieces, show success dialog, close, keyText equip
            case 3:


                // With fewer pieces than priceSale, no dialog is shown and the click does nothing.
                if (Singleton<ItemManager>.Instance.GetPiece() >= priceSale)
                {
                    DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_do_you_buy_item), () =>
                    {
                        Singleton<ItemManager>.Instance.AddPiece(-priceSale);
                        DecodeData.Set(GAMESTATE.SKIN + typeSpaceship + indexShow, 1);
                        // Refreshes the piece counters on the upgrade screen after the pieces are
                        // spent.
                        UIUpgradeShip.instance.txtPieceLock.text = Singleton<ItemManager>.Instance.GetPiece().ToString() + "/" + SyncDataUtil.PIECE_UNLOCK_GUN10.ToString();
                        UIUpgradeShip.instance.txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
                        AchivermentManager.ownSkinSpaceship++;
                        Singleton<AchivermentManager>.Instance.UpdateData();
                        Singleton<ItemManager>.Instance.UpdateCP();
                        DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_congratulation));
                        txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip"); ;
                        typeClick = 2;
                        price.SetActive(false);
                        AnalysticManager.Instance.BuySkin((ShipType)typeSpaceship, indexShow);
                        // As in the crystal path, typeClick 2 plus this call equips the new skin
                        // immediately.
                        Feature();
                    });
                }
                break;
        }
    }
    /// <summary>
    /// Rebuilds the panel for one skin index; the index must be valid for dmgSkin, the preview
    /// array and the per-type name list, since each is indexed without a bounds check.
    /// </summary>
    void ShowSkin(int index)
    {
        // At index 3 on any type but 1, skill info is filled in; the panel is switched on only for
        // types 2, 3 and 7, and for other types at index 3 it keeps its previous state.
        if (index == 3 && typeSpaceship != 1)
        {
            UIUpgradeShip.instance.SetInfoSkillShip(typeSpaceship);
            if (typeSpaceship == 2 || typeSpaceship == 3 || typeSpaceship == 7)
            {
                UIUpgradeShip.instance.skillShip.SetActive(true);
            }
        }
        else
        {
            UIUpgradeShip.instance.skillShip.SetActive(false);
        }
        // A type outside 1 to 10 leaves the previous name text in place.
        switch (typeSpaceship)
        {
            case 1:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip1[index]);
                break;
            case 2:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip2[index]);
                break;
            case 3:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip3[index]);
                break;
            case 4:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip4[index]);
                break;
            case 5:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip5[index]);
                break;
            case 6:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip6[index]);
                break;
            case 7:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip7[index]);
                break;
            case 8:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip8[index]);
                break;
            case 9:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip9[index]);
                break;
            case 10:
                txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(IconPickUpgrade.instance.nameShip10[index]);
                break;
        }
        // A name that resolves to the literal "Coming soon" is replaced by the localized
        // coming-soon message.
        if (txtNameSkin.text == "Coming soon")
        {
            txtNameSkin.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_coming_soon);
        }

        //ACTIVE PLANE DMG
        for (int i = 0; i < dmgSkin.Length; i++)
        {
            dmgSkin[i].SetActive(false);
        }
        // All damage models are hidden first so exactly one stays active.
        dmgSkin[index].SetActive(true);

        if (mgSkinCtrl != null)
        {
            mgSkinCtrl.ChangeSkin(index);
        }
        else
        {
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].SetActive(false);
            }
        }
        // Shown by default; the branches below may hide it again.
        btnBuy.gameObject.SetActive(true);
        
        if (mgSkinCtrl == null)
        {
            skins[index].SetActive(true);
        }
        // Price display starts hidden and is shown only for the purchasable cases below.
        price.SetActive(false);
        // change text for btnBuy
        // typeClick: 0 in use, 1 buy with crystal, 2 equip, 3 unlock with pieces
        //get value, equiped skin
        if (index == PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0))
        {
            txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_inuse"); ;
            typeClick = 0;
        }
        else
        {
            if (DecodeData.Get(GAMESTATE.SKIN + typeSpaceship + index, 0) == 0)
            {
                if (sale == index || sale == 3)
                {
                    // Index 0 is equippable without purchase even when unowned.
                    if (index == 0)
                    {
                        txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip"); ;
                        typeClick = 2;
                    }
                    else
                    {
                        txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_get"); ;
                        price.SetActive(true);
                        if (sale == 3)
                        {
                            typeClick = 3;
                            imgPrice.sprite = sprPiece;
                            // Shows pieces held against the price, e.g. 12 pieces with priceSale
                            // 30 reads "12/30".
                            txtPrice.text = Singleton<ItemManager>.Instance.GetPiece().ToString() + "/" + priceSale.ToString();
                        }
                        else
                        {
                            typeClick = 1;
                            imgPrice.sprite = sprCrystal;
                            txtPrice.text = priceSale.ToString();
                        }
                    }

                }
                else
                {
                    //Skin VIP
                    if (index != 0)
                    {
                        // An unowned skin that is neither index 0 nor on sale gets no button.
                        txtBuy.text = string.Empty;
                        typeClick = 0;
                        btnBuy.gameObject.SetActive(false);
                    }
                    else
                    {
                        txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip"); ;
                        typeClick = 2;
                    }
                }
            }
            else
            {
                // Owned skins and the default index 0 both offer equip.
                if (DecodeData.Get(GAMESTATE.SKIN + typeSpaceship + index, 0) == 1 || index == 0)
                {
                    txtBuy.text = LocalizationManager.Instance.GetLocalizedValue("title_equip"); ;
                    typeClick = 2;
                }
            }
        }
        // Types 9 and 10 gate index 1 on VIP level or stars instead of the per-ship check used for
        // other types.
        if (typeSpaceship == 9)
        {
            // E.g. 150 stars reads "150/200"; these texts are only ever set to yellow here, never
            // reset.
            txtStarRequire.text = Singleton<ItemManager>.Instance.GetUserStar() + "/" + starRequireSkin91.ToString();
            if (Singleton<ItemManager>.Instance.GetUserStar() >= starRequireSkin91)
            {
                txtStarRequire.color = Color.yellow;
            }
            if (DecodeData.Get(GAMESTATE.VIP, 0) >= 1)
            {
                txtRequireVip.color = Color.yellow;
            }
            unlockRequire.SetActive(false);
            // Index 1 of type 9 always shows the button and the requirement panel, interactable
            // with VIP 1 or at least 200 stars.
            if (index == 1)
            {
                unlockRequire.SetActive(true);
                btnBuy.gameObject.SetActive(true);
                if (DecodeData.Get(GAMESTATE.VIP, 0) >= 1 || Singleton<ItemManager>.Instance.GetUserStar() >= starRequireSkin91)
                {
                    btnBuy.interactable = true;
                }
                else
                {
                    btnBuy.interactable = false;
                }
            }
            else if (index == 2)
            {
                unlockRequire.SetActive(false);
                // The button for index 2 appears only when the value stored under GAMESTATE.SKIN +
                // 92 is nonzero.
                if (DecodeData.Get(GAMESTATE.SKIN + 92, 0) == 0)
                {
                    btnBuy.gameObject.SetActive(false);
                }
                else
                {
                    btnBuy.gameObject.SetActive(true);
                }
            }


        }
        else if (typeSpaceship == 10)
        {
            txtStarRequire.text = Singleton<ItemManager>.Instance.GetUserStar() + "/" + starRequireSkin101.ToString();
            if (Singleton<ItemManager>.Instance.GetUserStar() >= starRequireSkin101)
            {
                txtStarRequire.color = Color.yellow;
            }
            if (PlayerPrefs.GetInt("Vip", 0) >= 4)
            {
                txtRequireVip.color = Color.yellow;
            }
            // For types 9 and 10 only index 1 sets interactable; other indices keep the value left
            // by the previous ShowSkin call.
            if (index == 1)
            {
                if (DecodeData.Get(GAMESTATE.VIP, 0) >= 4 || Singleton<ItemManager>.Instance.GetUserStar() >= starRequireSkin101)
                {
                    btnBuy.interactable = true;
                }
                else
                {
                    btnBuy.interactable = false;
                }
            }
        }
        else
        {
            // For other types the button is usable only when the value stored under
            // UpgradeWP.GetSpaceShipPrefsNew(typeSpaceship) is nonzero, whatever the skin index.
            if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(typeSpaceship), 0) == 0)
            {
                btnBuy.interactable = false;
            }
            else
            {
                btnBuy.interactable = true;
            }
        }
        if (getInClan != null)
        {
            // The clan prompt is hidden for index 0 and for index 3 of types 2, 3 and 7, the same
            // cases in which the skill panel is switched on.
            if (index == 0 || (typeSpaceship == 2 && index == 3) || (typeSpaceship == 3 && index == 3) || (typeSpaceship == 7 && index == 3))
            {
                getInClan.SetActive(false);
            }
            else
            {
                getInClan.SetActive(true);
            }
        }

        tryNow.gameObject.SetActive(!IsEmptySkin(indexShow));
    }
    public void GoVip()
    {
        // Plays the click sound before loading the scene named "Vip".
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<WaitScene>.Instance.LoadScene("Vip");
    }

    private void TryNow()
    {
        if(IsEmptySkin(indexShow))
        {
            return;
        }

        // Puts the shown skin into the ItemManager static for this type without saving it to
        // PlayerPrefs, then loads "Loading"; skinTryNow and shipTryNow let OnEnable return to this
        // skin on the next enable.
        GameManager.levelScene = 0;
        // startShip is zero-based, so type 1 becomes 0.
        ItemManager.startShip = typeSpaceship - 1;
        if (typeSpaceship == 1)
        {
            ItemManager.indexSkinSpaceship1 = indexShow;
        }
        if (typeSpaceship == 2)
        {
            ItemManager.indexSkinSpaceship2 = indexShow;
        }
        if (typeSpaceship == 3)
        {
            ItemManager.indexSkinSpaceship3 = indexShow;
        }
        if (typeSpaceship == 4)
        {
            ItemManager.indexSkinSpaceship4 = indexShow;
        }
        if (typeSpaceship == 5)
        {
            ItemManager.indexSkinSpaceship5 = indexShow;
        }
        if (typeSpaceship == 6)
        {
            ItemManager.indexSkinSpaceship6 = indexShow;
        }
        if (typeSpaceship == 7)
        {
            ItemManager.indexSkinSpaceship7 = indexShow;
        }
        if (typeSpaceship == 8)
        {
            ItemManager.indexSkinSpaceship8 = indexShow;
        }
        if (typeSpaceship == 9)
        {
            ItemManager.indexSkinSpaceship9 = indexShow;
        }
        if (typeSpaceship == 10)
        {
            ItemManager.indexSkinSpaceship10 = indexShow;
        }
        DialogItemManager.check = true;
        ItemManager.skinTryNow = indexShow;
        ItemManager.shipTryNow = typeSpaceship;
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }

    private bool IsEmptySkin(int skinIndex)
    {
        return false;
    }
}
