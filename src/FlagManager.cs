/*
 * Resolves the player's country and maps country codes to flag sprites and names. On its first
 * run, LoadData builds cachedData by matching sprite names from the flags prefab against codes in
 * the dataFlag JSON resource. A coroutine then takes the country code from PlayerPrefs, or, if
 * none is saved and the network is reachable, from a lookup request, and saves it for later
 * sessions. Once the coroutine ends, isReady turns true and the GetMy getters return the resolved
 * values. Until then they return the values set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System;

/// <summary>
/// Flag entry, stored in cachedData under its countryCode.
/// </summary>
public class DataFlag
{
    public string countryCode;
    public string countryName;
    public Sprite flag;
}

/// <summary>
/// One entry of the dataFlag JSON array: a display name, plus a code that is matched against sprite
/// names.
/// </summary>
public class CodeInfo
{
    public string name;
    public string code;
}

/// <summary>
/// Shape of the lookup response; only the country field is read.
/// </summary>
public class CountryInfo
{
    public string country;
}

public class FlagManager : TSingleton<FlagManager>
{
    Sprite[] sprites;

    DataFlag myInfo;

    Dictionary<string, DataFlag> cachedData = new Dictionary<string, DataFlag>();

    bool isReady;

    bool isLoading;
   
    /// <summary>
    /// Lookup endpoint; LoadData replaces it when given a non-empty URL.
    /// </summary>
    string url = "https://ipinfo.io/json";

    void Awake()
    {
        myInfo = new DataFlag();

        myInfo.countryCode = "unknown";
        myInfo.countryName = "unknown";
        myInfo.flag = null;
    }


    //Start Data
    public void LoadData(string url = "")
    {
        // Loading runs once after success; calls made before the coroutine finishes are
        // ignored.
        if (isReady || isLoading)
            return;
        isLoading = true;
        if (!string.IsNullOrEmpty(url))
            this.url = url;
        LoadResourceData();
        StartCoroutine(GetCountryCode(this.url));
    }

    public bool GetIsReady()
    {
        return isReady;
    }
    public string GetMyContryCode()
    {
        return myInfo.countryCode;
    }
    public Sprite GetMyContryFlag()
    {
        return myInfo.flag;
    }
    public string GetMyContryName()
    {
        return myInfo.countryName;
    }
    /// <summary>
    /// Returns null both for unknown codes, after logging an error, and for entries that have no
    /// flag.
    /// </summary>
    public Sprite GetCountryFlag(string countryCode = "unknown")
    {
        if (cachedData != null)
        {

            if (cachedData.ContainsKey(countryCode))
            {
                DataFlag df = cachedData[countryCode];
                if (df != null)
                    return df.flag;
                return null;
            }
            else
            {
                Debug.LogError("countryCode does not exit = " + countryCode);
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetCountryFlag, a missing code returns 'unknown' without logging.
    /// </summary>
    public string GetCountryNane(string countryCode)
    {
        if (cachedData != null)
        {
            DataFlag df;
            if (cachedData.TryGetValue(countryCode, out df) && df != null)
                return df.countryName;
            return "unknown";
        }

        return "unknown";
    }



    /// <summary>
    /// Pairs each sprite with the JSON entry whose code equals the sprite name exactly,
    /// case-sensitive; sprites with no matching entry are left out. Dictionary.Add throws if two
    /// sprites share a code.
    /// </summary>
    private void LoadResourceData()
    {
        LoadSpriteArray();

        TextAsset ta = Resources.Load<TextAsset>("dataFlag");
        CodeInfo[] countryCodes = JsonReader.Deserialize<CodeInfo[]>(ta.text);

        for (int i = 0; i < sprites.Length; i++)
        {
            for (int k = 0; k < countryCodes.Length; k++)
            {
                if (sprites[i].name.Equals(countryCodes[k].code))
                {
                    DataFlag data = new DataFlag();
                    data.countryCode = countryCodes[k].code;
                    data.countryName = countryCodes[k].name;
                    data.flag = sprites[i];
                    cachedData.Add(data.countryCode, data);
                    break;
                }
            }
        }
    }

    private void LoadSpriteArray()
    {
        // Instantiates the flags prefab into the scene so the sprite array can be read from its
        // Flags component.
        GameObject go = Instantiate((GameObject)Resources.Load("flags"));
        Flags f = go.GetComponent<Flags>();
        sprites = f.sprites;
    }
    private IEnumerator GetCountryCode(string url)
    {
        // If no code is saved and there is no network, countryCode stays empty. myInfo.countryCode
        // then becomes an empty string and the flag stays null.
        string countryCode = GetSaveCountryCode();
        if (countryCode.Equals(string.Empty) && IsNetworkAvailable)
        {
            WWW www = new WWW(url);
            yield return www;
            CountryInfo jo = JsonReader.Deserialize<CountryInfo>(www.text);
            if (jo != null && !string.IsNullOrEmpty(jo.country))
            {
                // The code is lowercased before lookup and saving; the cachedData lookup is
                // case-sensitive.
                countryCode = jo.country.ToLower();
            }
            else
                countryCode = "unknown";
            // The code is saved even when it is 'unknown', so later runs read it back as non-empty
            // and make no new request.
            SaveCountryCode(countryCode);
        }
        if (cachedData.ContainsKey(countryCode))
        {
            myInfo.flag = cachedData[countryCode].flag;
            myInfo.countryName = cachedData[countryCode].countryName;
        }
        myInfo.countryCode = countryCode;
        isReady = true;
    }

    private string GetSaveCountryCode()
    {
        return PlayerPrefs.GetString("countryCode", string.Empty);
    }

    private void SaveCountryCode(string countryCode)
    {
        PlayerPrefs.SetString("countryCode", countryCode);
    }

    public static bool IsNetworkAvailable
    {
        get { return (Application.internetReachability != NetworkReachability.NotReachable); }
    }


}
