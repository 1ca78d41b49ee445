using System.Collections.Generic;
using ABI.CCLocalize;
using Clan;
using UnityEngine;
using UnityEngine.UI;
using SDK.Prime.SDK.Package;
using SkyGameKit;

/// <summary>
/// Fills the clan ranking list before the popup opens.
/// </summary>
public class PopupTopClan : PopupClan {
	public HandleListClanInfor listClan;

	public void Show(List<ClanInfo> listClanInfor){

		listClan.ShowList(listClanInfor);

		base.Show ();
	}
}
