/*
 * Base for clan popups: Show registers the popup's GameObject in ClanHomeManager.popup, and Hide
 * either sets the Animator's state parameter to 1 or, with no Animator, deactivates the object at
 * once.
 */
using UnityEngine;

public class PopupClan : MonoBehaviour {

    private Animator anim;

    // Use this for initialization
    public virtual void Start () {
       // anim is only set here, so a subclass overriding Start must call base.Start, and Hide
       // before Start has run falls back to SetActive(false).
       anim = gameObject.GetComponent<Animator>();
    }

    public void EndAnimation()
    {
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        ClanHomeManager.popup.Add(this.gameObject);
    }

    public virtual void Hide()
    {
        if (anim != null)
        {
            anim.SetInteger("state", 1);           
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
