/*
 * Shape that JsonUtility fills from a language file: an array of key and value pairs.
 */
using System;

namespace Localization
{
    [Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
