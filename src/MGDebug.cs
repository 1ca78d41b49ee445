/*
 * Colors log lines and switches them on or off per DevId, with settings read once from PlayerPrefs
 * and held in static dictionaries. Log loads the settings lazily on each call, then wraps the text
 * in a Unity rich-text color tag if that id is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MGDebug 
{
	public static Dictionary <DevId,bool> logEnabledDevs;
	public static Dictionary <DevId,Color> logColors;
	public static Dictionary <DevId,string> logHexColors;
	public static bool settingsLoaded = false;
    #region Debugging
    /// <summary>
    /// Unless useDefault is true, this returns at once after the first load. With useDefault true
    /// it ignores stored prefs, rebuilds from the built-in colors and enables every id.
    /// </summary>
    public static void LoadSettings(bool useDefault=false)
    {
        if (!useDefault && settingsLoaded)
        {
            return;
        }
		logHexColors=new Dictionary<DevId, string>();
		#region <loading colors>
		logColors=new Dictionary<DevId, Color>();
		logEnabledDevs=new Dictionary<DevId, bool>();
		foreach(var val in Enum.GetValues(typeof(DevId)))
		{
			//load prefs color
			DevId id=(DevId)val;
			string keyName="LogColor_"+val.ToString();
			if(!useDefault && PlayerPrefs.HasKey(keyName))
			{
				logHexColors[id]=PlayerPrefs.GetString(keyName);
			}else
			{
				switch(id)
				{
					case DevId.NONE:
						logHexColors[id]="CCCCCC";
						break;
					case DevId.Truong:
						logHexColors[id]="FF004F";
						break;
					case DevId.Hiep:
						logHexColors[id]="FFAE00";
						break;
					case DevId.Dung:
						logHexColors[id]="77F80D";
						break;
					case DevId.Tan:
						logHexColors[id]="FF00AE";
						break;
					case DevId.Thanh:
						logHexColors[id]="00ABFF";
						break;
				}
			}
			logColors[id]=logHexColors[id].ToColor();
			//load Enable/Disable
			string keyEnableName="LogEnabled_"+val.ToString();
			if(!useDefault && PlayerPrefs.HasKey(keyEnableName))
			{
				// Any stored value above 0 counts as enabled; ids with no stored key default to
				// enabled.
				logEnabledDevs[id]=PlayerPrefs.GetInt(keyEnableName)>0?true:false;
			}else
			{
				logEnabledDevs[id]=true;
			}
		}
		#endregion
        settingsLoaded = true;
    }

	public static void Log(DevId dev,string str)
    {
        LoadSettings();
        if (logEnabledDevs[dev])
			Debug.Log("<color=#"+logHexColors[dev]+">"+str +"</color>");
    }


	#endregion
}
