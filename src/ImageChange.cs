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
}
