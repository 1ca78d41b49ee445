using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Measures the frame rate over updateInterval seconds of real time (and shows it when it has a
/// text); particle optimisers read it through instance.
/// </summary>
public class FPS_CSharp : MonoBehaviour
{
    public static FPS_CSharp instance;

    public float updateInterval = 0.5f;
    public float frameRate;
    public Text txtFps;

    int frames;
    float elapsed;

    void Awake()
    {
        instance = this;
        // Until the first measurement, the rate the game asks for.
        frameRate = Application.targetFrameRate;
    }

    void Update()
    {
        frames++;
        elapsed += Time.unscaledDeltaTime;

        if (elapsed >= updateInterval)
        {
            frameRate = frames / elapsed;
            frames = 0;
            elapsed = 0f;

            if (txtFps != null)
            {
                txtFps.text = Mathf.RoundToInt(frameRate) + " FPS";
            }
        }
    }
}
