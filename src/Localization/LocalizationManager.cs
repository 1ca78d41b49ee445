/*
 * Loads the translated strings for the chosen language and answers lookups by key. On first run
 * Start maps the device language to a LanguageSetting and stores it in PlayerPrefs. The enum's
 * name is then used as the name of a JSON text asset in Resources. That file is parsed into a
 * dictionary and OnLanguageSettingChangeEvent listeners are notified. ChangeLaguage stores a new
 * choice and repeats the load, and GetLocalizedValue reads from the dictionary, optionally
 * formatting the result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    public class LocalizationManager : TSingleton<LocalizationManager>
    {
        public const string PREFS_LANGUAGE_SETTING = "langSettings";

        public string[] languageName = new string[]
        {
            "English",
            "Bahasa Indonesia",
            "Português",
            "日本語",
            "中文",
            "Español",
            "Русский",
            "한국어",
            "Italiano",
            "Deutsch",
            "Français",
            "Tiếng Việt",
            "Thai",
            "Turkish",
        };
        public OnLanguageChangeDelegate OnLanguageSettingChangeEvent;

        /// <summary>
        /// Replaced with a new dictionary on each load, so a reload drops the previous language's
        /// strings.
        /// </summary>
        private Dictionary<string, string> localizedText;

        /// <summary>
        /// Returned for any missing key, after an error is logged.
        /// </summary>
        private string missingTextString = "Localized text not found";
        /// <summary>
        /// Set after every load attempt, including one with an empty file name.
        /// </summary>
        private bool isReady;

        // Use this for initialization
        void Start()
        {
            string language = LoadLanguageSetting();
            LoadLocalizedText(language);
        }
        /// <summary>
        /// The mapping runs only while no language is stored (GetLanguage returns -1), so a stored
        /// choice is kept. System languages not listed fall back to English.
        /// </summary>
        private void CheckDeviceSetting()
        {
            if (GetLanguage() == -1)
            {
                LanguageSetting newOption = LanguageSetting.English;
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Indonesian:
                        newOption = LanguageSetting.Indonesian;
                        break;
                    case SystemLanguage.Portuguese:
                        newOption = LanguageSetting.Portuguese;
                        break;
                    case SystemLanguage.Japanese:
                        newOption = LanguageSetting.Japanese;
                        break;
                    case SystemLanguage.Spanish:
                        newOption = LanguageSetting.Spanish;
                        break;
                    case SystemLanguage.Russian:
                        newOption = LanguageSetting.Russian;
                        break;
                    case SystemLanguage.Korean:
                        newOption = LanguageSetting.Korean;
                        break;
                    case SystemLanguage.Italian:
                        newOption = LanguageSetting.Italian;
                        break;
                    case SystemLanguage.Vietnamese:
                        newOption = LanguageSetting.Vietnamese;
                        break;
                    case SystemLanguage.Thai:
                        newOption = LanguageSetting.Thai;
                        break;
                    case SystemLanguage.Turkish:
                        newOption = LanguageSetting.Turkish;
                        break;
                    case SystemLanguage.German:
                        newOption = LanguageSetting.German;
                        break;
                    case SystemLanguage.French:
                        newOption = LanguageSetting.French;
                        break;
                    case SystemLanguage.Chinese:
                        newOption = LanguageSetting.Chinese;
                        break;
                    default:
                        newOption = LanguageSetting.English;
                        break;
                }
                SetLanguage((int)newOption);
            }
        }
        public string GetLocalizedValue(LocalizationKey key)
        {
            return GetLocalizedValue(key.ToString());
        }

        /// <summary>
        /// Calls with only a key bind to the overload without optional parameters, so plain lookups
        /// skip string.Format. Here the text may use {0} and {1}, and a null argument formats as an
        /// empty string.
        /// </summary>
        public string GetLocalizedValue(LocalizationKey key, object replaceValue = null, object replaceValue2 = null)
        {
            string localStr = GetLocalizedValue(key);
            localStr = string.Format(localStr, replaceValue, replaceValue2);
            return localStr;
        }

        /// <summary>
        /// Missing keys log an error and return missingTextString instead of throwing.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string result = missingTextString;
            if (localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }
            else
            {
                Debug.LogError("Can not find localized text with key: " + key);
            }

            return result;
        }

        public string GetLocalizedValue(string key, object replaceValue = null, object replaceValue2 = null)
        {
            string localStr = GetLocalizedValue(key);
            localStr = string.Format(localStr, replaceValue, replaceValue2);
            return localStr;
        }

        public void ReloadLanguageData()
        {
            string language = LoadLanguageSetting();
            LoadLocalizedText(language);
        }

        /// <summary>
        /// Writes the new index before reloading, since LoadLanguageSetting reads the language back
        /// from PlayerPrefs.
        /// </summary>
        public void ChangeLaguage(LanguageSetting lang)
        {
            SetLanguage((int)lang);
            ReloadLanguageData();
        }

        /// <summary>
        /// Returns the stored language's enum name, which LoadLocalizedText uses as the asset name;
        /// an index with no enum member turns into its number as text.
        /// </summary>
        public string LoadLanguageSetting()
        {
            CheckDeviceSetting();
            LanguageSetting setting = (LanguageSetting)GetLanguage();
            return setting.ToString();
        }

        public bool GetIsReady()
        {
            return isReady;
        }

        /// <summary>
        /// Keeps the first value when a file repeats a key. The change event fires only after a
        /// file was parsed, so listeners already see the new strings.
        /// </summary>
        void LoadLocalizedText(string jsonFileName)
        {
            localizedText = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(jsonFileName))
            { 
                TextAsset textAsset = Resources.Load<TextAsset>(jsonFileName);
                string dataAsJson = textAsset.text;

                LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

                for (int i = 0; i < loadedData.items.Length; i++)
                {
                    if (!localizedText.ContainsKey(loadedData.items[i].key.ToString()))
                    {
                        localizedText.Add(loadedData.items[i].key.ToString(), loadedData.items[i].value);
                    }
                }
                if (OnLanguageSettingChangeEvent != null)
                {
                    OnLanguageSettingChangeEvent();
                }
            }
            else
            {
                Debug.LogError("Can not find file!" + jsonFileName);
            }

            isReady = true;
        }

        /// <summary>
        /// Only stores the index; callers reload the text themselves, as ChangeLaguage does.
        /// </summary>
        public void SetLanguage(int index)
        {
            PlayerPrefs.SetInt("Language", index);
        }

        public int GetLanguage()
        {
            return PlayerPrefs.GetInt("Language", -1);
        }
    }
}
