/*
 * Shows a boss title banner: Show sets the sprite visible, writes the name and type numeral, and
 * slides the text to x 0 over two seconds. Four seconds later, EndShow hides the sprite and puts
 * the text back at the position saved in Start. Start must therefore run before Show, since it
 * fetches the SpriteRenderer that Show enables.
 */
using DG.Tweening;
using UnityEngine;

public class NameBossView : Singleton<NameBossView>
{
    public TextMesh nameBoss;
    public string[] listName;
    private Vector3 savePos;
    public int typeBossNow;
    public int levelBossNow;
	private SpriteRenderer mSpriteRenderer;
	void Start()
	{
		savePos = nameBoss.transform.localPosition;

		mSpriteRenderer = GetComponent<SpriteRenderer>();
		mSpriteRenderer.enabled = false;
	}

    public void Show(int index, int type)
    {
        // In special mode nothing is shown, and typeBossNow and levelBossNow keep their old
        // values.
        if (ItemManager.isSpecialMode)
            return;
        typeBossNow = type;
        // The raw index is stored before the clamp below, so levelBossNow can hold 0 or a negative
        // number.
        levelBossNow = index;
        mSpriteRenderer.enabled = true;
        string s = string.Empty;
        if (type == 1)
        {
            s = "I";
        }
        else if (type == 2)
        {
            s = "II";
        }
        else
        {
            // Any type other than 1 or 2 shows III, so 0 or 5 both give III.
            s = "III";
        }
        // An index below 1 falls back to 1, which reads listName[0]. The index must not exceed
        // listName.Length.
        if(index-1 < 0)
        {
            index = 1;
        }
        if (GameContext.Instance.isTutorial)
        {
            nameBoss.text = "Soklo Guardian";
        }
        else
        {
            nameBoss.text = listName[index - 1] + " - " + s;
        }
        nameBoss.transform.DOLocalMoveX(0, 2);
        // A second Show within four seconds queues another EndShow. The first one then hides the
        // banner early.
        Invoke("EndShow", 4);
    }

	void EndShow(){
		mSpriteRenderer.enabled = false;
		nameBoss.transform.localPosition = savePos;
	}

}
