/*
 * Opens a shared detail panel for one leaderboard row. On click it copies the row's values into
 * the ButonClose on the Show object's first child and slides Show to world y 0.
 */
using DG.Tweening;
using UnityEngine;

public class ShowDetailUser : MonoBehaviour
{
    private void Start()
    {
        this.show = GameObject.Find("Show");
        this.detail = this.show.transform.GetChild(0).GetComponent<ButonClose>();
    }

    private void OnMouseDown()
    {
        // Values are filled in before the 0.3 s tween starts. ava comes from the row's
        // asynchronous picture request and may still be unset.
        this.load();
        this.show.transform.DOMoveY(0f, 0.3f, false).SetEase(Ease.OutQuad);
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
    }

    private void load()
    {
        this.detail.name.text = this.infor.username;
        this.detail.star.text = this.infor.sumstart.ToString();
        this.detail.Endlesss.text = this.infor.highwave.ToString();
        this.detail.Level.text = this.infor.level.ToString();
        this.detail.avatar.sprite = this.infor.ava;
        this.detail.limit.text = this.infor.limit;
        this.detail.power.text = this.infor.power;
        this.detail.Combat.text = this.infor.powercombat;
        this.detail.space = this.infor.spaceship;
    }

    private GameObject show;

    public ButonClose detail;

    public leaderboad infor;
}
