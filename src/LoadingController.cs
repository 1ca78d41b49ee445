/*
 * Starts the asynchronous load of one game scene and shows its progress on a UI image. Start
 * checks the mode flags in a fixed order, loads the scene of the first flag that is set and falls
 * back to the Level scene when none is. It also records in GAMESTATE.isPvP the flag that goes with
 * that scene. Update then copies the load progress into the image's fill amount every frame.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    /// <summary>
    /// Assigned on every branch of Start and read by Update every frame.
    /// </summary>
    private AsyncOperation checkLoad;
    private Image imageUi;
    public bool endless;
    public bool boss;
    public bool multi;
    public bool fourPlayer;
    public bool fourPlayerTeam;
    public bool tournament;
    public bool isEvent;
    public bool isArena;
    public bool isClan;
    public bool isPvPClan;
    public bool clanTour;

    // Use this for initialization
    void Start()
    {
        imageUi = GetComponent<Image>();
        // If several flags are set, the earliest one checked wins; fourPlayerTeam is checked after
        // isClan rather than in field order.
        if (endless)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("EndLess");
            GAMESTATE.isPvP = false;
        }
        else if (boss)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("BossCampaign");
            GAMESTATE.isPvP = false;
        }
        else if (multi)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("MultiPlayerGame");
            GAMESTATE.isPvP = true;
        }
        else if (fourPlayer)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("4PlayerGame");
            GAMESTATE.isPvP = true;
        }
        else if (tournament)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("GameTournament");
            GAMESTATE.isPvP = false;
        }
        else if (isEvent)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("LevelEvent");
            GAMESTATE.isPvP = false;            
        }
        else if (isArena)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("ArenaHome");
            GAMESTATE.isPvP = true;
        }
        else if (isClan)
        {
            
            checkLoad = SceneManager.LoadSceneAsync("ClanHome");
            GAMESTATE.isPvP = false;
        }
        else if (fourPlayerTeam)
        {
            checkLoad = SceneManager.LoadSceneAsync("4PlayerTeamGame");
            GAMESTATE.isPvP = true;
        }
        else if (isPvPClan)
        {
            checkLoad = SceneManager.LoadSceneAsync("ClanMultiPlayerGame");
            GAMESTATE.isPvP = true;
        }
        else if (clanTour)
        {
            checkLoad = SceneManager.LoadSceneAsync("MultiClanTour");
            GAMESTATE.isPvP = true;
        }
        else
        {
            
            checkLoad = SceneManager.LoadSceneAsync("Level");
            GAMESTATE.isPvP = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The fill follows the operation's progress until it reports done, and is then forced to
        // full.
        if (!checkLoad.isDone)
        {
            imageUi.fillAmount = checkLoad.progress;
        }
        else imageUi.fillAmount = 1;
    }
}
