using UnityEngine;

/// <summary>
/// Holds the skins of one ship model and shows one of them at a time.
/// </summary>
public class MGShipSkinController : MonoBehaviour
{
    public GameObject[] skins;

    public void ChangeSkin(int index)
    {
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == index);
        }
    }
}
