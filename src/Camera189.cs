/*
 * Enlarges the orthographic size on screens taller than 1.8:1 and shares the result through
 * ItemManager.sizeYCamera.
 */
using UnityEngine;

public class Camera189 : MonoBehaviour
{
    public Camera cameraGameplay;
    private void Awake()
    {
        float ratio = (float)Screen.height / Screen.width;
        if (ratio > 1.8f)
        {
            // Example: 1080x2400 gives 6.4*2400/1280 = 12, divided by 1080/720 = 1.5, so 8.
            cameraGameplay.orthographicSize = 6.4f * Screen.height / 1280 / (Screen.width / 720f);
        }
        ItemManager.sizeYCamera = cameraGameplay.orthographicSize;
    }
}
