using DG.Tweening;
using UnityEngine;

/// <summary>
/// The detail panel of a leaderboard row, first child of the "Show" panel: it holds what
/// ShowDetailUser fills in, and a tap on it slides the panel back to where it started.
/// </summary>
public class ButonClose : MonoBehaviour
{
    private void Start()
    {
        this.show = base.transform.parent;
        this.startY = this.show.position.y;
    }

    private void OnMouseDown()
    {
        this.show.DOMoveY(this.startY, 0.3f, false).SetEase(Ease.OutQuad);
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
    }

    private Transform show;

    private float startY;

    public TextMesh name;

    public TextMesh star;

    public TextMesh Endlesss;

    public TextMesh Level;

    public SpriteRenderer avatar;

    public TextMesh limit;

    public TextMesh power;

    public TextMesh Combat;

    /// <summary>
    /// The row's best ship.
    /// </summary>
    public int space;
}
