/*
 * Runs one timed rental at a time. Action_Rent stores the expiry and the pack as JSON in
 * PlayerPrefs and sets the pack's power keys, Update counts down against the TimeFromToGoogle
 * clock, and Out_date reverses it all. Start restores a rental marked IS_RENT 2 after a restart.
 * The two Handle methods flag an offer in GAMESTATE and keep the offered item.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
public class Rentmanager : MonoBehaviour
{
    public static Rentmanager instance;
    public Mini_RentPack _current_minirent = new Mini_RentPack();
    public LiveOps currentLiveOps = new LiveOps();
    /// <summary>
    /// Static, so the remaining time is shared by every instance and readable without one.
    /// </summary>
    public static TimeSpan _time_remaing;
    public DateTime _S_time_remaing;
    public static bool _is_count_time;
    public int remainingSeconds;
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    public void Start()
    {
        if (PlayerPrefs.GetInt("IS_RENT") == 2)
        {
            // With no stored expiry the default is now, so the remaining time is about zero and
            // the rental ends within a few frames.
            _S_time_remaing = ReadTimestamp("TimeForRent", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
            _time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();
            _current_minirent = JsonUtility.FromJson<Mini_RentPack>(PlayerPrefs.GetString("INFOR_RENT_PACK"));

            _is_count_time = true;
            
        }
    }

    void Update()
    {
        
        // Read before the recompute below, so it lags one frame.
        remainingSeconds = (int)_time_remaing.TotalSeconds;
        if (_is_count_time == true)
        {
            if (_time_remaing.TotalSeconds >= 0)
            {
                _time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();
            }
            else
            {
                // Out_date clears _is_count_time, so it runs once per expiry.
                Out_date();
            }
            
        }
    }

    public void Handle_MiniRentPack(Mini_RentPack _minirentpack)
    {
        // No offer is made when the reference is empty or that pack is already marked rented (1).
        if (_minirentpack._reference == string.Empty || PlayerPrefs.GetInt(_minirentpack._reference) == 1)
        {

        }
        else
        {
            GAMESTATE._has_rentpack = 1;
            _current_minirent = _minirentpack;
        }
    }
    public void Action_Rent(int TimeForRent)
    {
        Debug.Log("rent");
        _S_time_remaing = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(TimeForRent);
        WriteTimestamp("TimeForRent", _S_time_remaing);
        _time_remaing = _S_time_remaing - Singleton<TimeFromToGoogle>.Instance.Now();

        string SAVE = JsonUtility.ToJson(_current_minirent);
        PlayerPrefs.SetString("INFOR_RENT_PACK", SAVE);
        PlayerPrefs.SetInt("IS_RENT", 2);
        // Marks this pack rented so Handle_MiniRentPack stops offering it until Out_date sets it
        // back to 0.
        PlayerPrefs.SetInt(_current_minirent._reference, 1);

        DecodeData.Set(GAMESTATE.LIMIT_POWER + _current_minirent.index, 3);

        DecodeData.Set(GAMESTATE.POWER_UP_SHIP + _current_minirent.index, 7);
        _is_count_time = true;
        GAMESTATE._has_rentpack = 0;
    }

    public void Out_date()
    {
        Debug.Log("Out_Date");
        PlayerPrefs.SetInt(_current_minirent._reference, 0);
        DecodeData.Set(GAMESTATE.LIMIT_POWER + _current_minirent.index, 0);

        DecodeData.Set(GAMESTATE.POWER_UP_SHIP + _current_minirent.index, 0);
        _is_count_time = false;
        PlayerPrefs.SetInt("IS_RENT", 0);
        _current_minirent = null;
        if (ItemManager.isInUpgrade == true)
        {
            Singleton<IconPickUpgrade>.Instance.uiRentGun.SetActive(false);
        }
        
    }
    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // The expiry is kept as DateTime.ToBinary text; a stored string that is not a number makes
        // Convert.ToInt64 throw.
        long timeLong = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (timeLong == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(timeLong);
    }
    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
    public void HandleLiveOps(LiveOps liveops)
    {
        // An unset key reads 0, so an offer needs the ship key set nonzero and the pack key not
        // yet 1.
        if (PlayerPrefs.GetInt(liveops.referenceShip) == 0 || PlayerPrefs.GetInt(liveops.reference) == 1)
        {

        }
        else
        {
            GAMESTATE.hasLiveOps = 1;
            currentLiveOps = liveops;
        }
    }
}
