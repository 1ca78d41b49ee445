/*
 * Shows in-game titles: a wave counter and a level and mode banner, each hidden two seconds after
 * it appears, plus a loading label. Awake makes the newest instance the static Instance. Start
 * picks what the banner shows from the game mode: campaign levels outside the tutorial, the
 * endless milestone, the boss number for boss campaigns, or the event level. ShowLevelMode turns
 * the mode, level and difficulty into localized text and starts the hide timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class WaveDisplay : MonoBehaviour {

    static WaveDisplay mInstance;
    public static WaveDisplay Instance
    {
        get
        {
            return mInstance;
        }
    }
    /// <summary>
    /// roundText is optional; Start fills it with the localized wave caption only when it is
    /// assigned.
    /// </summary>
    public TextMesh roundText;
    public TextMesh waveText;
    public GameObject titleWave;
    public TextMesh loadStatusText;
    public TextMesh txtLevel;
    public TextMesh txtMode;
    public GameObject titleLevel;
    /// <summary>
    /// Boss display names, indexed by boss number minus one in ShowLevelMode.
    /// </summary>
    string[] nameBoss = {	"Culicidae", "Diptera", "Dermestidae", "Coccinellidae", "Odonata", 
                            "Deroplatyinae", "Mantodea", "Twins Culi", "Dragonfly", "Meloidae", 
                            "Termite", "Scarabaeinae", "Dytiscidae", "Noctuoidea", "Frenatae", 
                            "Eriocrania", "Blaberidae", "Death Pong", "Kolipel", "Heterkap", 
                            "OP Machine 69", "Kratacean", "Muriskull", "Insectera", "Chiropka", 
                            "Celarosh", "Dragin", "Electro", "Flyros King", "Dynastinae", 
                            "Metal Assassin", "Spider Lord", "Angry Red", "Apache", "Devastator", 
                            "Megazort", "Bello", "Metrorust", "No Dangerous", "Zambario" };

    void Awake()
    {
        // A previous instance is destroyed along with its game object, so only one display stays
        // live.
        if (mInstance != null)
            Destroy(mInstance.gameObject);
        mInstance = this;
    }

    // Use this for initialization
    void Start () {
        if (roundText != null)
        {
            roundText.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wave);
        }

        switch (GameManager.Instance.GetGameMode())
        {
            case GamePlayMode.Campaign:
                if (!GameContext.Instance.isTutorial)
                {
                    // The && binds first, so special mode shows the banner on its own, while
                    // normal campaign play needs both a nonzero levelScene and isCampaign.
                    if (GameManager.levelScene != 0 && GameManager.Instance.isCampaign || ItemManager.isSpecialMode)
                    {
                        MGDebug.Log(DevId.Quarelix, "GameManager.difficultLevelCampaign:" + GameManager.difficultLevelCampaign);
                        ShowLevelMode(GamePlayMode.Campaign, GameManager.levelScene, GameManager.difficultLevelCampaign);
                    }
                }
                break;
            case GamePlayMode.Endless:
                // Endless has no difficulty, so 0 is passed and ignored, and the saved milestone
                // is shown as the stage number.
                ShowLevelMode(GamePlayMode.Endless, EndlessLevelGenerator.GetSaveMileStone, 0);
                break;
            case GamePlayMode.BossCampaign:
                // Four scenes per boss: levelScene 9 gives boss 2 by integer division, which
                // ShowLevelMode maps to nameBoss[1].
                ShowLevelMode(GamePlayMode.BossCampaign, GameManager.levelScene / 4, GameManager.difficultLevelBoss);
                break;
            case GamePlayMode.Event:
                ShowLevelMode(GamePlayMode.Event, GameManager.levelScene, 0);
                break;
        }
    }

    public void ShowWave(bool endless, int waveIndex, int waveLength)
    {
        // waveIndex is zero-based: index 2 of 5 waves reads "3/5", and in endless play just "3".
        if (endless)
            waveText.text = (waveIndex + 1) + string.Empty;
        else
            waveText.text = (waveIndex + 1) + "/" + waveLength;
        titleWave.SetActive(true);
        StartCoroutine(IDelayHide(2));
    }

    public void ShowLevelMode(GamePlayMode gameMode, int level = 0 , int mode = 0)
    {
        switch (gameMode)
        {
            case GamePlayMode.Campaign:
                // Special mode overrides the level and mode arguments: drone levels get a "D"
                // prefix and a difficulty from the stored pass value, special skins get "SS", and
                // other specials get "S" with a ready label.
                if (ItemManager.isSpecialMode)
                {
                    if (ItemManager.isSpecialDrone)
                    {
                        txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "D" + ItemManager.levelDroneSpecial);
                        // Pass values other than 0, 1 or 2 leave the mode text unchanged.
                        switch (ItemManager.Instance.GetPassDroneSpecial(ItemManager.levelDroneSpecial))
                        {
                            case 0:
                                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_medium);
                                break;
                            case 1:
                                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_hard);
                                break;
                            case 2:
                                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_crazy_mode);
                                break;
                        }
                    }
                    else
                    {
                        if (ItemManager.isSpecialSkin)
                        {
                            txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "SS" + ItemManager.levelSpecial);
                        }
                        else
                        {
                            txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_mission, "S" + ItemManager.levelSpecial);
                        }
                        // This key is looked up by a plain string rather than through
                        // LocalizationKey.
                        txtMode.text = LocalizationManager.Instance.GetLocalizedValue("txt_ready");
                    }
                }
                else
                {
                    txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_level_with_value, level);
                    // mode is the difficulty: 0 medium, 1 hard, 2 crazy; any other value keeps the
                    // previous text.
                    if (mode == 0)
                    {
                        txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_medium);
                    }
                    else if (mode == 1)
                    {
                        txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_hard);
                    }
                    else if (mode == 2)
                    {
                        txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_crazy_mode);
                    }
                }
                break;
            case GamePlayMode.Endless:
                // For Endless the label is fixed and level carries the milestone number.
                txtLevel.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_stage);
                txtMode.text = level.ToString();
                break;
            case GamePlayMode.BossCampaign:
                if (mode == 1)
                {
                    txtLevel.text = nameBoss[level - 1] + " - I";
                    txtMode.text = string.Empty;
                }
                else if (mode == 2)
                {
                    txtLevel.text = nameBoss[level - 1] + " - II";
                    txtMode.text = string.Empty;
                }
                else if (mode == 3)
                {
                    txtLevel.text = nameBoss[level - 1] + " - III";
                    txtMode.text = string.Empty;
                }
                break;
            case GamePlayMode.Event:
                txtLevel.text = LocalizationManager.Instance.GetLocalizedValue("txt_event");
                // Event banners show a fixed event label with the level number beneath it in the
                // mode text.
                txtMode.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_level_with_value, level);

                break;
        }
        titleLevel.SetActive(true);
        StartCoroutine(IDelayHideMode(2));

    }

    public void ShowLoading()
    {
        loadStatusText.text = LocalizationManager.Instance.GetLocalizedValue("title_loading");
        loadStatusText.gameObject.SetActive(true);
        // Showing the loading label also hides the wave counter.
        titleWave.SetActive(false);
    }

    public void HideLoading()
    {
        loadStatusText.gameObject.SetActive(false);
    }

    IEnumerator IDelayHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        titleWave.SetActive(false);
    }

    IEnumerator IDelayHideMode(float delay)
    {
        yield return new WaitForSeconds(delay);
        titleLevel.SetActive(false);
    }

}
