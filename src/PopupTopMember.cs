/*
 * Shows a list of clan members through HandleListMemberInfor, then opens the popup itself.
 */
using System.Collections.Generic;
using Clan;
using UnityEngine;
using UnityEngine.UI;

public class PopupTopMember : PopupClan {
	public HandleListMemberInfor listMember;
	
	public void Show(List<MemberInfo> listMemberInfor){
		
		listMember.ShowList(listMemberInfor);
		
		base.Show ();
	}
}
