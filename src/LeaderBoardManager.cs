/*
 * Runs a three-tab leaderboard screen. Each tab button turns on its own highlight sprite and snaps
 * the scroll content back to the position captured in Start. The friends and global tabs also call
 * loadfrface or loadlistall on a. While the friends tab is active, Update holds the content at the
 * clampy limit that setpoint computes.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardManager : Singleton<LeaderBoardManager>
{
    private void Start()
    {
        this.friends.OnClickButton += this.ClickFriends;
        this.global.OnClickButton += this.ClickGlobal;
        this.local.OnClickButton += this.ClickLocal;
        this.startpoint = this.scrollrect.content.anchoredPosition;
        this.setpoint();
    }

    /// <summary>
    /// Up to five friend entries, scrolling is off and clampy is -3179. Above five, each extra
    /// entry raises the limit by 180; for example, countfr 7 gives -3122 + 2 * 180 = -2762.
    /// </summary>
    private void setpoint()
    {
        if (this.countfr <= 5)
        {
            this.enable = false;
            this.clampy = -3179;
        }
        else if (this.countfr == 5)
        {
            this.clampy = -3121;
            this.enable = true;
        }
        else if (this.countfr > 5)
        {
            this.clampy = -3122 + (this.countfr - 5) * 180;
            this.enable = true;
        }
    }

    private void Update()
    {
        this.cu = this.scrollrect.content.anchoredPosition;
        // Once the content's y reaches clampy, inertia is stopped and the content is pinned at x
        // 0, so it can't move past the limit.
        if (this.frend && this.clampy <= this.cu.y)
        {
            this.scrollrect.StopMovement();
            this.scrollrect.content.anchoredPosition = new Vector2(0f, this.clampy);
        }
    }

    private void ClickFriends()
    {
        this.frend = true;
        this.scrollrect.enabled = this.enable;
        this.DeactiveAll();
        this.spriteFriends.enabled = true;
        this.a.loadfrface();
    }

    public void ClickGlobal()
    {
        this.frend = false;
        this.scrollrect.enabled = true;
        this.DeactiveAll();
        this.spriteGlobal.enabled = true;
        this.a.loadlistall();
    }

    /// <summary>
    /// Leaves frend and scrollrect.enabled as the previous tab set them.
    /// </summary>
    private void ClickLocal()
    {
        this.DeactiveAll();
        this.spriteLocal.enabled = true;
    }

    private void DeactiveAll()
    {
        this.spriteFriends.enabled = false;
        this.spriteGlobal.enabled = false;
        this.spriteLocal.enabled = false;
        this.scrollrect.content.anchoredPosition = this.startpoint;
    }

    public demo a;

    public EventClickButton friends;

    public EventClickButton global;

    public EventClickButton local;

    public SpriteRenderer spriteFriends;

    public SpriteRenderer spriteGlobal;

    public SpriteRenderer spriteLocal;

    private bool check;

    public ScrollRect scrollrect;

    public Vector2 startpoint;

    public Vector2 cu;

    private bool frend;

    private bool enable;

    private int countfr;

    public int clampy;
}
