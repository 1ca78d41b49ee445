/*
 * Keeps a level or wave label up to date during play. Start hides the label when no level scene is
 * set, tints it red in special mode, and then refreshes it once a second. UpdateText picks the
 * number to show, and UpdateLevelText picks the localized template.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class LevelChontroller : MonoBehaviour
{
    private void Start()
    {
        if (GameManager.levelScene == 0)
        {
            base.gameObject.SetActive(false);
            return;
        }
        if (ItemManager.isSpecialMode)
        {
            this.mesh.color = Color.red;
        }
        base.InvokeRepeating("UpdateText", 0f, 1f);
    }

    private void UpdateText()
    {
        if (this.endless || ItemManager.isSpecialMode)
        {
            if (SingletonGame<LevelManager>.Instance.GetWave() < 10)
            {
                // Waves below 10 are zero-padded as text, so wave 7 shows as 07.
                this.UpdateLevelText(string.Format("0{0}", SingletonGame<LevelManager>.Instance.GetWave().ToString()));
            }
            else
            {
                this.UpdateLevelText(SingletonGame<LevelManager>.Instance.GetWave());
            }
        }
        else if (GameManager.Instance != null && GameManager.Instance.bossCampaign)
        {
            // Integer division, so levelScene 12 and 14 both show 3.
            int value = GameManager.levelScene / 4;
            this.UpdateLevelText(value);
        }
        else
        {
            this.UpdateLevelText(GameManager.levelScene);
        }
    }

    private void UpdateLevelText(object value)
    {
        if (this.mesh != null)
        {
            // Chooses the template from UIGameplay's endless flag, not from this component's own
            // endless field.
            if (UIGameplay.instance.endless || ItemManager.isSpecialMode)
            {
                this.mesh.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_wave_x", value, null);
            }
            else
            {
                this.mesh.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue("txt_level_x", value, null);
            }
        }
    }

    public Text mesh;

    private float time;

    private int fps;

    private int lfps;

    public bool endless;
}
