/*
 * Scene singleton that tells PvP peers the super wing was used. Instance returns the object set in
 * Awake, otherwise one found in the scene, otherwise a new "[SuperWingPVPHandler]" object.
 * SendPVPSuperWingEvent raises isSuperWingPVP on the shared player data and sends it. Half a
 * second later, ResetPVPSuperWingEvent clears the flag and sends again, so peers see a short
 * pulse.
 */
using UnityEngine;

public class SuperWingPVPHandler : MonoBehaviour
{

    public static SuperWingPVPHandler _instance;

    void Awake()
    {
        _instance = this;
    }
    public static SuperWingPVPHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SuperWingPVPHandler>();

                if (_instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "[" + typeof(SuperWingPVPHandler).Name + "]";
                    _instance = go.AddComponent<SuperWingPVPHandler>();
                }
            }

            return _instance;
        }
    }

    public void SendPVPSuperWingEvent()
    {
        // Acts only when the super wing value is 6 and the match is four-player or multiplayer.
        if (Singleton<ItemManager>.Instance.GetSuperWingUsing() == 6)
            if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer)
            {
                PvPGameManager.playerData.isSuperWingPVP = true;
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
                // Invoke finds the method by its name string, so renaming ResetPVPSuperWingEvent
                // stops the reset.
                Invoke("ResetPVPSuperWingEvent", 0.5f);
            }
    }

    public void ResetPVPSuperWingEvent()
    {
        PvPGameManager.playerData.isSuperWingPVP = false;
        TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
    }

}
