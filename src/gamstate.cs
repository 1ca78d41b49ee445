/*
 * Gathers the player's saved profile values from PlayerPrefs and DecodeData into properties so
 * they can be sent as one JSON string. getdata must run before GetJson; until then, strings are
 * null and numbers are 0.
 */
using System;
[Serializable]
public class gamstate
{
    /// <summary>
    /// Also writes Context.musicSetting as a side effect. HighWave is not read here and keeps
    /// whatever value was last assigned to it.
    /// </summary>
    public void getdata()
    {
        // Missing keys give NoName and empty for the two strings, and 0 for the PlayerPrefs.GetInt
        // calls that have no default.
        this.NameUser = UnityEngine.PlayerPrefs.GetString("NameUser", "NoName");
        this.currentID = UnityEngine.PlayerPrefs.GetString("currentID", "empty");
        this.CombatPower = UnityEngine.PlayerPrefs.GetInt("CombatPower");
        // Falls back to 1, the same default LevelItem uses for this key.
        this.Level = DecodeData.Get(GAMESTATE.LEVEL, 1);
        this.LoseMulti = UnityEngine.PlayerPrefs.GetInt("LoseMulti");
        this.Music = UnityEngine.PlayerPrefs.GetInt("Music");
        Context.musicSetting = this.Music;
        // Ship slots 4 to 10 come from DecodeData keys built by UpgradeWP.GetSpaceShipPrefsNew and
        // read 0 when absent.
        this.SpaceShip4 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(4), 0);
        this.SpaceShip5 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(5), 0);
        this.SpaceShip6 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(6), 0);
        this.SpaceShip7 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(7), 0);
        this.SpaceShip8 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(8), 0);
        this.SpaceShip9 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(9), 0);
        this.SpaceShip10 = DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(10), 0);
        this.WinMulti = UnityEngine.PlayerPrefs.GetInt("WinMulti");
        // LimitPower covers slots 3 to 10, as does PowerUpShip below, and absent values read 0.
        this.LimitPower3 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 3, 0);
        this.LimitPower4 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 4, 0);
        this.LimitPower5 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 5, 0);
        this.LimitPower6 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 6, 0);
        this.LimitPower7 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 7, 0);
        this.LimitPower8 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 8, 0);
        this.LimitPower9 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 9, 0);
        this.LimitPower10 = DecodeData.Get(GAMESTATE.LIMIT_POWER + 10, 0);
        this.PowerUpShip3 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 3, 0);
        this.PowerUpShip4 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 4, 0);
        this.PowerUpShip5 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 5, 0);
        this.PowerUpShip6 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 6, 0);
        this.PowerUpShip7 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 7, 0);
        this.PowerUpShip8 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 8, 0);
        this.PowerUpShip9 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 9, 0);
        this.PowerUpShip10 = DecodeData.Get(GAMESTATE.POWER_UP_SHIP + 10, 0);
    }

    /// <summary>
    /// Returns this object as JSON, one key per property in declaration order.
    /// </summary>
    public string GetJson()
    {
        // Serializes the properties as they currently stand; nothing here refreshes them from
        // storage.
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }

    public string NameUser { get; set; }

    public string currentID { get; set; }

    public int CombatPower { get; set; }

    public int HighWave { get; set; }

    public int Level { get; set; }

    public int LimitPower3 { get; set; }

    public int LimitPower4 { get; set; }

    public int LimitPower5 { get; set; }

    public int LimitPower6 { get; set; }

    public int LimitPower7 { get; set; }

    public int LimitPower8 { get; set; }

    public int LimitPower9 { get; set; }

    public int LimitPower10 { get; set; }

    public int LoseMulti { get; set; }

    public int Music { get; set; }

    public int PowerUpShip3 { get; set; }

    public int PowerUpShip4 { get; set; }

    public int PowerUpShip5 { get; set; }

    public int PowerUpShip6 { get; set; }

    public int PowerUpShip7 { get; set; }

    public int PowerUpShip8 { get; set; }

    public int PowerUpShip9 { get; set; }

    public int PowerUpShip10 { get; set; }

    public int SpaceShip4 { get; set; }

    public int SpaceShip5 { get; set; }

    public int SpaceShip6 { get; set; }

    public int SpaceShip7 { get; set; }

    public int SpaceShip8 { get; set; }

    public int SpaceShip9 { get; set; }

    public int SpaceShip10 { get; set; }

    public int WinMulti { get; set; }
}
