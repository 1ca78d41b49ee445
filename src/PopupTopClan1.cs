using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with no behaviour beyond PopupClan; it adds no members.
/// </summary>
public class PopupTopClan1 : PopupClan
{
	
}
