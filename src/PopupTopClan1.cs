using ABI.CCLocalize;
using UnityEngine;
using UnityEngine.UI;
using SDK.Prime.SDK.Package;
using SkyGameKit;

/// <summary>
/// Adds no behaviour of its own over PopupClan.
/// </summary>
public class PopupTopClan1 : PopupClan
{
	
}
