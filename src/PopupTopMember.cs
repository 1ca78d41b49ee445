using System.Collections.Generic;
using ABI.CCLocalize;
using Clan;
using UnityEngine;
using UnityEngine.UI;
using SDK.Prime.SDK.Package;
using SkyGameKit;

/// <summary>
/// Fills the member ranking list before the popup opens.
/// </summary>
public class PopupTopMember : PopupClan {
	public HandleListMemberInfor listMember;
	
	public void Show(List<MemberInfo> listMemberInfor){
		
		listMember.ShowList(listMemberInfor);
		
		base.Show ();
	}
}
