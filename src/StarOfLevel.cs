using UnityEngine;

/// <summary>
/// The stars under a level button: one a difficulty passed, up to three.
/// </summary>
public class StarOfLevel : MonoBehaviour
{
    public GameObject[] stars;

    public void Show(int star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }
    }
}
