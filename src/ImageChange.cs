using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one sprite of listSprite by index, on the SpriteRenderer or on the UI Image beside it.
/// </summary>
public class ImageChange : MonoBehaviour
{
    public Sprite[] listSprite;

    public void ChangeImage(int index)
    {
        GetComponent<SpriteRenderer>().sprite = listSprite[index];
    }

    public void ChangeImageUI(int index, bool nativeSize = true)
    {
        Image image = GetComponent<Image>();
        image.sprite = listSprite[index];
        if (nativeSize)
        {
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// Shows the skin equipped on the ship of this type (stored as "SkinActive" + type); listSprite
    /// holds the ship's skins by index.
    /// </summary>
    public void UpdateSkinSpaceship(int typeSpaceship)
    {
        int skin = PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0);
        if (GetComponent<Image>() != null)
        {
            ChangeImageUI(skin);
        }
        else
        {
            ChangeImage(skin);
        }
    }
}
