/*
 * Drives one button on the level-select map. Awake reads the stored GAMESTATE.LEVEL value and
 * wires the click. Start styles the button as locked or open, moves the shared selection effect
 * onto the current or recommended level, and adds a star display. Once Facebook friends are
 * available, Update places friend avatars above the button and fetches the first friend's picture
 * through the Graph API. A click may first wait for a level bundle download, then sets campaign
 * difficulty and, for unlocked levels, opens the UICustomItem popup.
 */
using System;
using System.Collections.Generic;
using ABIPlugins;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    private void Awake()
    {
        // ScrollItem treats levels above this stored value as locked.
        this.passlevel = DecodeData.Get(GAMESTATE.LEVEL, 1);
        this.mTransform = base.gameObject.transform;
        this.btnLevel.onClick.AddListener(delegate()
        {
            this.ClickLevel();
        });
    }

    /// <summary>
    /// Locked levels have their PASS_CAMPAIGN value zeroed. The current level, unless it is
    /// SyncDataUtil.MAX_LEVEL, is zeroed in both PlayerPrefs and DecodeData. While
    /// ItemManager.isBackSelectLV is set, the selection effect goes to
    /// ItemManager.levelShowRecommend instead of the current level.
    /// </summary>
    private void ScrollItem()
    {
        this.color = this.img.color;
        this.color.a = 0.3f;
        if (this.passlevel < this.level)
        {
            this.img.sprite = this.deActive;
            this.mesh.text = string.Empty;
            this.active = false;
            DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + this.level, 0);
        }
        else
        {
            this.img.sprite = this.activeSprite;
            this.mesh.text = this.level + string.Empty;
            this.mesh.color = Color.white;
        }
        if (ItemManager.isBackSelectLV)
        {
            if (this.level == ItemManager.levelShowRecommend)
            {
                this.color.a = 1f;
                this.SetFxSelect();
            }
        }
        else if (DecodeData.Get(GAMESTATE.LEVEL, 1) == this.level)
        {
            if (this.level != SyncDataUtil.MAX_LEVEL)
            {
                PlayerPrefs.SetInt("PassCampaign" + this.level, 0);
                DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + this.level, 0);
            }
            this.color.a = 1f;
            this.SetFxSelect();
        }
    }

    /// <summary>
    /// fxSelectLV is one transform shared by all items, so whichever item calls this last keeps it.
    /// Scale and local position are reset after reparenting.
    /// </summary>
    private void SetFxSelect()
    {
        UIChooseLevel.instance.fxSelectLV.SetParent(this.mTransform);
        UIChooseLevel.instance.fxSelectLV.localScale = Vector3.one;
        UIChooseLevel.instance.fxSelectLV.localPosition = UIChooseLevel.instance.posFxSelect;
    }

    private void Start()
    {
        // ScrollItem must run first, because the star display reads this level's PASS_CAMPAIGN
        // value, which ScrollItem may have just set to 0.
        this.ScrollItem();
        GameObject starObject = UnityEngine.Object.Instantiate<GameObject>(this.star, this.mTransform.position, Quaternion.identity);
        starObject.transform.SetParent(this.mTransform, false);
        starObject.transform.localPosition = new Vector3(0f, -15f, 0f);
        starObject.GetComponent<StarOfLevel>().Show(DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + this.level, 1));
    }

    private void ShowFriend()
    {
        // Does nothing while any popup is open.
        if (PopupManager.Instance.popupStacks.Count == 0)
        {
            SingletonPopup<UIFriendLeaderboard>.Instance.Show(this.friend[0], this.avatar, false, "--", "--");
        }
    }

    private void ShowListFriend()
    {
        if (PopupManager.Instance.popupStacks.Count == 0)
        {
            Singleton<GroupFriendsView>.Instance.Show(this.friend);
        }
    }

    private void Update()
    {
        // The lookup runs only once, because checkAvata is set even when no friend is at this
        // level. With several friends, clicking opens the group view, and a second, non-clickable
        // copy is stacked at a small offset with sortingOrder 1. With one friend, clicking opens
        // that friend's card. Only the first friend's picture is fetched.
        if (FB.IsLoggedIn && !this.checkAvata && GAMESTATE.friend.Count > 0 && this.obMove != null)
        {
            this.friend = Singleton<GAMESTATE>.Instance.GetFriendByLevel(this.level);
            if (this.friend != null)
            {
                this.avataFriend = UnityEngine.Object.Instantiate<GameObject>(this.obMove, this.mTransform.position, Quaternion.identity);
                this.Setimagewithid(this.friend[0].k);
                Transform avatarTransform = this.avataFriend.transform;
                avatarTransform.SetParent(this.mTransform, false);
                avatarTransform.localPosition = new Vector3(0f, 200f, 0f);
                if (this.friend.Count > 1)
                {
                    this.avataFriend.GetComponent<EventClickButton>().OnClickButton += this.ShowListFriend;
                    GameObject secondAvatar = UnityEngine.Object.Instantiate<GameObject>(this.obMove, this.mTransform.position, Quaternion.identity);
                    secondAvatar.GetComponent<Collider2D>().enabled = false;
                    Transform secondAvatarTransform = secondAvatar.transform;
                    secondAvatarTransform.SetParent(this.mTransform, false);
                    secondAvatarTransform.localPosition = new Vector3(8f, 208f, 0f);
                    secondAvatar.GetComponent<Canvas>().sortingOrder = 1;
                }
                else
                {
                    this.avataFriend.GetComponent<EventClickButton>().OnClickButton += this.ShowFriend;
                }
            }
            this.checkAvata = true;
        }
    }

    public void ClickLevel()
    {
        // When DownloadByLevel returns true, the click ends here, and the callback calls
        // ClickLevel again only after a successful download. Otherwise difficulty is the stored
        // star value capped at 2, so 3 stars gives 2.
        if (MGLoadBundle.DownloadByLevel(this.level, delegate (bool success)
        {
            if (success)
            {
                this.ClickLevel();
            }
        }))
        {
            return;
        }
        int stars = DecodeData.Get(GAMESTATE.PASS_CAMPAIGN + this.level, 1);
        GameManager.difficultLevelCampaign = stars;
        if (GameManager.difficultLevelCampaign > 2)
        {
            GameManager.difficultLevelCampaign = 2;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // The click sound has already played even for locked levels, which stop here.
        if (!this.active)
        {
            return;
        }
        this.GoPlayScene();
    }

    private void GoPlayScene()
    {
        GameManager.levelScene = this.level;
        if (GameManager.levelScene == 1)
        {
            // Choosing level 1 turns the tutorial flag off.
            TSingleton<GameContext>.Instance.isTutorial = false;
        }
        SingletonPopup<UICustomItem>.Instance.Show(false);
    }

    public void Setimagewithid(string id)
    {
        // Errors and missing textures are only logged. The sprite takes a 128 by 128 rect from the
        // texture's corner and goes onto the Image of avataFriend's first child; avatar keeps it
        // for ShowFriend.
        FB.API(LevelItem.Getpicture(id, new int?(128), new int?(128), null, false), HttpMethod.GET,(r) => {
            if (r.Error != null)
            {
                Debug.LogError(r.Error + ": for friend " + id);
                return;
            }
            if (r.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            if (r.Texture != null)
            {
                this.avatar = Sprite.Create(r.Texture, new Rect(0f, 0f, 128f, 128f), new Vector2(0.5f, 0.5f));
                this.avataFriend.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = this.avatar;
            }
        }, null);
    }

    /// <summary>
    /// Builds a Graph API picture path. For example, id 123 at 128 by 128 gives
    /// /123/picture?g&amp;width=128&amp;height=128, and with no options the result is just
    /// /123/picture.
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string path = string.Format("/{0}/picture", facebookID);
        string query = (width == null) ? string.Empty : ("&width=" + width.ToString());
        query += ((height == null) ? string.Empty : ("&height=" + height.ToString()));
        query += ((type == null) ? string.Empty : ("&type=" + type));
        if (onlyURL)
        {
            query += "&redirect=false";
        }
        if (query != string.Empty)
        {
            path = path + "?g" + query;
        }
        return path;
    }

    private bool active = true;

    private Color color;

    private int x = 1;

    public int level;

    public Image img;

    public GameObject obMove;

    public GameObject star;

    private AsyncOperation checkLoad;

    public Sprite deActive;

    public Sprite activeSprite;

    public Text mesh;

    private bool checkAvata;

    private List<User> friend;

    private GameObject avataFriend;

    private Sprite avatar;

    private Transform mTransform;

    public Button btnLevel;

    private int passlevel;
}
