/*
 * Shows one opponent's in-game status slot: wave and wave time, life icons, ship icon, and a
 * nickname that can switch to disconnected, defeated or replay text. SetData is called with fresh
 * player data and compares it with state kept from the previous call, so the opponent skin and
 * super-wing events are raised only on changes. GetShipIndex maps ship and skill to a sprite index
 * that both the ship icon and the skin check use.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPPlayerInGame : MonoBehaviour
{

    public GameObject notiSkill;	
    public ImageChange imgChange;	
    public Image shipIcon;
    public GameObject[] lifes;
    public Text wave;
    public Text waveTime;
    public GameObject watingText;
    public Text nickname;
    private int lastShipIndex = 0;
    public OpponentPVPSkinStartEvent OpponentPVPSkinStartEvent;
    public OpponentPVPSkinEndEvent OpponentPVPSkinEndEvent;
    public OpponentPVPSuperWingStartEvent OpponentPVPSuperWingStartEvent;
    private int localPlayerPositionIndex;
    private bool isSuperWingPVPEventFire = false;
    private Transform mTransform;
    private bool isUsingSkillPVP = false;
    /// <summary>
    /// Until the first SetData, the nickname shows the waiting text copied from watingText.
    /// </summary>
    void Awake()
    {
        mTransform = transform;
        if (watingText != null)
        {
            nickname.text = watingText.GetComponent<Text>().text;
        }
    }

    public void SetData(PvPPlayerData playerData, bool isGameStarted, int localPlayerPositionIndex)
    {
        this.localPlayerPositionIndex = localPlayerPositionIndex;
        // A null entry means there is no data for this slot. Once the game has started it is shown
        // as disconnected; before that the slot is left unchanged.
        if (playerData == null)
        {
            if (isGameStarted && nickname != null)
            {
                nickname.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_disconnected);
                nickname.color = Color.red;
            }
            return;
        }
        // Values below 10 get a leading zero, so wave 7 shows as "W: 07" and wave 12 as "W: 12".
        if (playerData.wave < 10)
        {
            wave.text = "W: " + string.Format("0{0}", playerData.wave.ToString());
        }
        else
        {
            wave.text = "W: " + playerData.wave.ToString();
        }
        if (playerData.waveTime < 10)
        {
            waveTime.text = "T: " + string.Format("0{0}", playerData.waveTime.ToString());
        }
        else
        {
            waveTime.text = "T: " + playerData.waveTime.ToString();
        }

        if (playerData.isDefeat)
        {
            nickname.color = Color.yellow;
            nickname.text = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_defeated);
        }
        else
        {
            nickname.color = Color.cyan;
            nickname.text = PvPPlayerProfile.SubStringName(playerData.name);
        }

        int shipIndex = GetShipIndex(playerData.ownedShip, playerData.shipSkill);
        if (isGameStarted)
        {
            CheckSkillPVPEvent(playerData, shipIndex);
        }

        // The super-wing event fires once per rising edge: the flag blocks repeats while
        // isSuperWingPVP stays true, and it is cleared as soon as isSuperWingPVP is false.
        if (isGameStarted && playerData.isSuperWingPVP && !isSuperWingPVPEventFire)
        {
            isSuperWingPVPEventFire = true;
            if (OpponentPVPSuperWingStartEvent != null)
            {
                OpponentPVPSuperWingStartEvent(localPlayerPositionIndex);
            }
        }

        if (playerData.isSuperWingPVP == false)
        {
            isSuperWingPVPEventFire = false;
        }

        shipIcon.sprite = imgChange.listSprite[shipIndex];
        // The loop starts at 1, so lifes[0] is never toggled here; with life 3, entries 1 and 2
        // are shown and entries 3 and above are hidden.
        for (int i = 1; i < lifes.Length; i++)
        {
            lifes[i].SetActive(i < playerData.life);
        }
        // Checked last so the replay label overrides the defeated or name text set above.
        if (playerData.isReplay)
        {
            this.nickname.color = Color.green;
            this.nickname.text = Localization.LocalizationManager.Instance.GetLocalizedValue("pvp_button_replay");
        }
    }

    /// <summary>
    /// Acts only when the ship index differs from the last one recorded, and the recorded index
    /// changes only when an event fires. Example: from index 0, ship 2 with skill 3 gives index 7,
    /// so the end event fires with ship 2 and then the start event fires. A later switch to ship 2
    /// with skill 1 (index 5) while the skill is in use fires only the end event.
    /// </summary>
    private void CheckSkillPVPEvent(PvPPlayerData playerData, int shipIndex)
    {
        bool isEventStart = false;
        bool isEventEnd = false;

        if (lastShipIndex != shipIndex)
        {
            // eventEnd
            if (isUsingSkillPVP)
            {
                // switch to other ship
                if (playerData.ownedShip < 2 || playerData.shipSkill != 3)
                {
                    Debug.LogError("aaaaaa");
                    lastShipIndex = shipIndex;
                    isEventEnd = true;
                }

            }
            // eventStart
            if (playerData.ownedShip >= 2 && playerData.shipSkill == 3)
            {
                Debug.LogError("bbbbb");
                lastShipIndex = shipIndex;
                isEventStart = true;
                isEventEnd = true;
            }
        }

        if (isEventEnd)
        {
            isUsingSkillPVP = false;

            if (OpponentPVPSkinEndEvent != null)
            {
                OpponentPVPSkinEndEvent(playerData.ownedShip);
            }
        }

        if (isEventStart)
        {
            isUsingSkillPVP = true;

            if (OpponentPVPSkinStartEvent != null)
            {
                OpponentPVPSkinStartEvent(localPlayerPositionIndex, playerData.ownedShip);
            }

        }

    }

    /// <summary>
    /// There are four sprites per ship, offset by skill. Both branches give (ownedShip - 1) * 4 +
    /// shipSkill, so ship 3 with skill 2 gives 10.
    /// </summary>
    public int GetShipIndex(int ownedShip, int shipSkill)
    {
        if (shipSkill == 0)
        {
            return (ownedShip - 1) * 4;
        }
        else
        {
            return (ownedShip - 1) * 4 + shipSkill;
        }
    }


    public Vector3 Position()
    {
        return mTransform.position;
    }
}
