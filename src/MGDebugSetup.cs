/*
 * Lets a tester view and overwrite saved progress before the game starts. OnEnable fills each
 * input field from stored values, some through DecodeData and some as plain PlayerPrefs ints, and
 * sets the status text to SAVED. OnEdit changes the status to NOT SAVED on any non-empty edit, and
 * OnSave writes the non-empty fields back. The status text doubles as state: LoadNextScene shows
 * the warning instead of loading LoadStart unless the text reads SAVED or the caller skips the
 * check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MGDebugSetup : MonoBehaviour
{
    public InputField ifGold;
    public InputField ifCrystal;
    public InputField ifLevelUnlock;
    public InputField ifBossUnlock;
    public InputField ifGunUnlocks;
    public InputField ifEndlessWaveStage;
    public InputField ifPhotonVersion;
    public InputField ifCombatPower;
    public InputField ifDrones;
    public InputField ifEventLevel;
    public InputField ifPiece;
    
    public Toggle tServerTest;

    public GameObject warning;
    public Text txtOutput;
    public GameObject objLoading;

    void OnEnable()
    {
        if (PlayerPrefs.HasKey("GoldDC"))
            ifGold.text = DecodeData.Get("GoldDC", 0).ToString();

        if (PlayerPrefs.HasKey("TotalCrystalDC"))
            ifCrystal.text = DecodeData.Get("TotalCrystalDC", 0).ToString();

        if (PlayerPrefs.HasKey("LevelDC"))
            ifLevelUnlock.text = DecodeData.Get("LevelDC", 0).ToString();

        if (PlayerPrefs.HasKey("LevelBossSeeDC"))
            ifBossUnlock.text = DecodeData.Get("LevelBossSeeDC", 0).ToString();

        // Builds a comma list of ship numbers 1 to 10 whose stored value is above zero; ships 1
        // and 3 give "1,3".
        string ids = string.Empty;
        for (int i = 1; i <= 10; i++)
        {
            if (DecodeData.Get((UpgradeWP.GetSpaceShipPrefsNew(i)), 0) > 0)
            {
                ids += (ids.Length > 0 ? "," : string.Empty) + i;
            }
        }
        ifGunUnlocks.text = ids;
        
        if (PlayerPrefs.HasKey("mileStoneWave"))
        {
            ifEndlessWaveStage.text = PlayerPrefs.GetInt("mileStoneWave").ToString();
        }

        if (PlayerPrefs.HasKey("PhotonVersion"))
        {
            ifPhotonVersion.text = PlayerPrefs.GetInt("PhotonVersion").ToString();
        }

        if (PlayerPrefs.HasKey("CheatCP"))
        {
            ifCombatPower.text = PlayerPrefs.GetInt("CheatCP").ToString();
        }

        if (PlayerPrefs.HasKey("CheatDrones"))
        {
            ifDrones.text = PlayerPrefs.GetInt("CheatDrones").ToString();
        }

        string drones = string.Empty;
        for (int i = 1; i <= 10; i++)
        {
            if (DecodeData.Get("MiniShipDC" + i, 0) > 0)
            {
                drones += (drones.Length > 0 ? "," : string.Empty) + i;
            }
        }
        ifDrones.text = drones;

        if (PlayerPrefs.HasKey("Level" + GAMESTATE.nameEvent))
        {
            ifEventLevel.text = DecodeData.Get("Level" + GAMESTATE.nameEvent, 0).ToString();
        }

        if (PlayerPrefs.HasKey("ServerTest"))
        {
            tServerTest.isOn = PlayerPrefs.GetInt("ServerTest") == 1;
        }

        if (PlayerPrefs.HasKey("CheatPiece"))
        {
            ifPiece.text = PlayerPrefs.GetInt("CheatPiece").ToString();
        }

        txtOutput.text = "SAVED";
        txtOutput.color = Color.green;
    }

    /// <summary>
    /// Empty edits leave the status unchanged.
    /// </summary>
    public void OnEdit(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            txtOutput.text = "NOT SAVED";
            txtOutput.color = Color.red;
        }
    }

    public void OnSave()
    {
        // int.Parse throws on text that is not a whole number. That stops the save at that field,
        // leaves earlier fields already written and keeps the status at NOT SAVED.
        if (!string.IsNullOrEmpty(ifGold.text))
            DecodeData.Set("GoldDC", int.Parse(ifGold.text));

        if (!string.IsNullOrEmpty(ifCrystal.text))
            DecodeData.Set("TotalCrystalDC", int.Parse(ifCrystal.text));

        if (!string.IsNullOrEmpty(ifLevelUnlock.text))
        {
            DecodeData.Set("LevelDC", int.Parse(ifLevelUnlock.text));
            // Unlocking N levels also sets the boss value to N / 4 in integer division, so 10
            // gives 2, and stores 3 for each campaign level 1 to N; a filled boss field below
            // overrides the derived value.
            DecodeData.Set("LevelBossSeeDC", int.Parse(ifLevelUnlock.text) / 4);
            for (int i = 1; i <= int.Parse(ifLevelUnlock.text); i++)
            {
                DecodeData.Set("PassCampaignDC" + i, 3);
            }
        }

        if (!string.IsNullOrEmpty(ifBossUnlock.text))
            DecodeData.Set("LevelBossSeeDC", int.Parse(ifBossUnlock.text));

        if (!string.IsNullOrEmpty(ifGunUnlocks.text))
        {
            // Spaces are stripped before splitting, so "2, 5" yields 2 and 5. All ten ship keys
            // are zeroed first, so ships missing from the list end up at 0.
            var ids = ifGunUnlocks.text.Replace(" ", string.Empty).Split(',');
            int[] unlockedIds = new int[ids.Length];

            for (int i = 0; i < 10; i++)
            {
                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefsNew(i+1), 0);
            }

            for (int i = 0; i < ids.Length; i++)
            {
                DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(int.Parse(ids[i])), 1);
            }
        }
        
        if (!string.IsNullOrEmpty(ifEndlessWaveStage.text))
        {
            PlayerPrefs.SetInt("mileStoneWave", int.Parse(ifEndlessWaveStage.text));
        }

        if (!string.IsNullOrEmpty(ifPhotonVersion.text))
        {
            PlayerPrefs.SetInt("PhotonVersion", int.Parse(ifPhotonVersion.text));
        }

        if (!string.IsNullOrEmpty(ifCombatPower.text))
        {
            PlayerPrefs.SetInt("CheatCP", int.Parse(ifCombatPower.text));
        }

        if (!string.IsNullOrEmpty(ifDrones.text))
        {
            // Listed drones are set to 1; drones not listed keep their stored value.
            var ids = ifDrones.text.Replace(" ", string.Empty).Split(',');

            for (int i = 0; i < ids.Length; i++)
            {
                DecodeData.Set("MiniShipDC" + ids[i], 1);
            }
        }

        if (!string.IsNullOrEmpty(ifEventLevel.text))
        {
            DecodeData.Set("Level" + GAMESTATE.nameEvent, int.Parse(ifEventLevel.text));
        }

        // The server test flag is written on every save, whether or not it changed.
        PlayerPrefs.SetInt("ServerTest", !tServerTest.isOn ? 0 : 1);

        if (!string.IsNullOrEmpty(ifPiece.text))
        {
            // The amount is stored and also passed to AddPiece on each save where the field is
            // filled.
            var totalPiece = int.Parse(ifPiece.text);
            PlayerPrefs.SetInt("CheatPiece", totalPiece);
            Singleton<ItemManager>.Instance.AddPiece(totalPiece);
        }

        PlayerPrefs.Save();

        txtOutput.text = "SAVED";
        txtOutput.color = Color.green;
    }

    public void LoadNextScene(bool skipWarning)
    {
        if (!skipWarning && txtOutput.text != "SAVED")
        {
            warning.SetActive(true);
        }
        else
        {
            objLoading.SetActive(true);
            SceneManager.LoadScene("LoadStart");
        }
    }

    public void CloseWarning()
    {
        warning.SetActive(false);
    }
}
