/*
 * Lets the player pick a clan avatar from a basic set and a premium set, then hands the choice to
 * whichever of the create-clan or edit-clan popup is open. Show seeds the current avatar and set,
 * highlights it, rewires every avatar button to ActionChooseAvatar, and registers the popup
 * through PopupClan.Show. Next flips the visible page, ActionChooseAvatar records the tapped index
 * and set and moves the highlight, and Select passes idAvatar and typeChosen on before navigating
 * back. The visible page (typeAvatar) and the set the selection belongs to (typeChosen) are
 * tracked separately, so browsing the other page does not change the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupChooseAvatar : PopupClan
{
    public GameObject bgPremium;
    public GameObject basicAvatar;
    public GameObject premiumAvatar;
    public GameObject feeEditBasic;
    /// <summary>
    /// Both cost labels are hidden in Show when the saved VIP level is 10 or more; below that they
    /// keep whatever state they already have.
    /// </summary>
    public GameObject avatarCost, avatarCost2;
    public PopupCreatClan creatClan;
    public PopupEditClan editClan;
    /// <summary>
    /// Button lists are paired by index with the isChoose and isChoosePremium markers; Show wires
    /// both button lists using the basic count, so the premium button list needs at least that many
    /// entries.
    /// </summary>
    public List<Button> btnChooserAvatar = new List<Button>(); 
    public List<GameObject> isChoose = new List<GameObject>();
    public List<Button> btnChooserAvatarPremium = new List<Button>(); 
    public List<GameObject> isChoosePremium = new List<GameObject>();
    /// <summary>
    /// idAvatar is an index within one set, typeAvatar is the page shown (0 basic, 1 premium) and
    /// typeChosen is the set of the selected avatar.
    /// </summary>
    int idAvatar;
    int typeAvatar;
    int typeChosen;


    /// <summary>
    /// Switches pages only; the selected avatar and its marker are untouched, so returning to a
    /// page shows the same highlight.
    /// </summary>
    public void Next()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (typeAvatar == 0)
        {
            basicAvatar.SetActive(false);
            premiumAvatar.SetActive(true);
            bgPremium.SetActive(true);
            typeAvatar = 1;
        }
        else
        {
            basicAvatar.SetActive(true);
            premiumAvatar.SetActive(false);
            bgPremium.SetActive(false);
            typeAvatar = 0;
        }
    }

    /// <summary>
    /// currentType 0 opens the basic page and any other value the premium page, and currentAvatar
    /// is highlighted only among that page's markers. For example Show(2, 1) shows the premium page
    /// with isChoosePremium[2] on; an index outside the list leaves every marker off.
    /// </summary>
    public void Show(int currentAvatar,int currentType)
    {
        idAvatar = currentAvatar;
        typeAvatar = currentType;
        typeChosen = currentType;
        int basicCount = isChoose.Count;
        int premiumCount = isChoosePremium.Count;
        if (currentType == 0)
        {

            basicAvatar.SetActive(true);
            premiumAvatar.SetActive(false);
            for (int i = 0; i < basicCount; i++)
            {
                if (i == currentAvatar)
                {
                    isChoose[i].SetActive(true);
                }
                else
                {
                    isChoose[i].SetActive(false);
                }
            }
        }
        else
        {
            basicAvatar.SetActive(false);
            premiumAvatar.SetActive(true);
            for (int i = 0; i < premiumCount; i++)
            {
                if (i == currentAvatar)
                {
                    isChoosePremium[i].SetActive(true);
                }
                else
                {
                    isChoosePremium[i].SetActive(false);
                }
            }
        }

        // The fee indicator is hidden when there is no clan info or its clanId is 0, and shown
        // otherwise.
        if (GAMESTATE.clanInfo == null||GAMESTATE.clanInfo.clanId==0)
        {
            feeEditBasic.SetActive(false);
        }
        else
        {
            feeEditBasic.SetActive(true);
        }

        for (int i = 0; i < basicCount; i++)
        {           
            // Copying i into a local gives each lambda its own index; capturing the loop variable
            // directly would make every button report basicCount.
            int iChoose = i;
            // Clearing first drops handlers from earlier Show calls, so one tap triggers one
            // selection.
            btnChooserAvatar[i].onClick.RemoveAllListeners();
            btnChooserAvatar[i].onClick.AddListener(() =>
            {               
                ActionChooseAvatar(iChoose, 0);
            });
            btnChooserAvatarPremium[i].onClick.RemoveAllListeners();
            btnChooserAvatarPremium[i].onClick.AddListener(() =>
            {
                ActionChooseAvatar(iChoose, 1);
            });
        }

        if(DecodeData.Get(GAMESTATE.VIP, 0) >= 10)
        {
            avatarCost.SetActive(false);
            avatarCost2.SetActive(false);
        }

        // Registration with ClanHomeManager.popup happens last, after all selection state is set.
        base.Show();
    }

    /// <summary>
    /// The parameter typeAvatar shadows the field of the same name, so this updates only typeChosen
    /// and leaves the visible page alone. Only the markers of the tapped set are updated; markers
    /// in the other set keep their previous state.
    /// </summary>
    public void ActionChooseAvatar(int avatar,int typeAvatar)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        idAvatar = avatar;
        typeChosen = typeAvatar;
        Debug.Log(avatar);
        int basicCount = isChoose.Count;
        if (typeAvatar == 0)
        {
            for (int i = 0; i < basicCount; i++)
            {
                if (i == avatar)
                {
                    isChoose[i].SetActive(true);
                }
                else
                {
                    isChoose[i].SetActive(false);
                }
            }
        }
        else
        {
            // The premium markers are walked with the basic count, so isChoosePremium needs at
            // least as many entries as isChoose.
            for (int i = 0; i < basicCount; i++)
            {
                if (i == avatar)
                {
                    isChoosePremium[i].SetActive(true);
                }
                else
                {
                    isChoosePremium[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Delivers the choice to whichever of creatClan and editClan is active in the hierarchy and
    /// then calls BackAction; if neither is active, the choice stays here and nothing navigates.
    /// </summary>
    public void Select()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (this.creatClan.gameObject.activeInHierarchy)
        {
            this.creatClan.ChangeAvatar(this.idAvatar,typeChosen);
            Singleton<ClanHomeManager>.Instance.BackAction();
        }
        if (this.editClan.gameObject.activeInHierarchy)
        {
            this.editClan.ChangeAvatar(this.idAvatar, typeChosen);
            Singleton<ClanHomeManager>.Instance.BackAction();
        }
    }
}
