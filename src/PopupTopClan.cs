/*
 * Shows a list of clans through HandleListClanInfor and then opens the popup.
 */
using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

public class PopupTopClan : PopupClan {
	public HandleListClanInfor listClan;

	public void Show(List<ClanInfo> listClanInfor){

		listClan.ShowList(listClanInfor);

		base.Show ();
	}
}
