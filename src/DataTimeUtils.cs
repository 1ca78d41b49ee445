/*
 * Saves a DateTime to PlayerPrefs as a 14-digit yyyyMMddHHmmss string in invariant culture, under
 * the key plus "date". It parses the value back with the same format, so sub-second parts are
 * dropped.
 */
using System;
using UnityEngine;

public static class DataTimeUtils
{
	public static void SetDate(string key, DateTime utcDate)
	{
		string utcDateInString = utcDate.ToString_yyyyMMddHHmmss();
		PlayerPrefs.SetString(key + "date", utcDateInString);
	}

	public static string ToString_yyyyMMddHHmmss(this DateTime date)
	{
		return date.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
	}

	public static DateTime GetDate(string key)
	{
		string keyType = key + "date";
		// A missing key yields the current local time.
		string utcDateString = PlayerPrefs.GetString(keyType, DateTime.Now.ToString_yyyyMMddHHmmss());
		
		var culture = System.Globalization.CultureInfo.InvariantCulture;
		string format = "yyyyMMddHHmmss";
		DateTime utcDate = System.DateTime.ParseExact(utcDateString, format, culture);
		return utcDate;
	}
}
