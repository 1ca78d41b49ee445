using System.Collections.Generic;
using Clan;
using UnityEngine;

/// <summary>
/// Fills the member rows, one ShowMemberInfor each, in the order given; members past the rows are
/// not shown.
/// </summary>
public class HandleListMemberInfor : MonoBehaviour
{
    public List<ShowMemberInfor> listMember = new List<ShowMemberInfor>();

    public void ShowList(List<MemberInfo> members)
    {
        for (int i = 0; i < listMember.Count; i++)
        {
            if (i < members.Count)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowUi(members[i], i);
            }
            else
            {
                listMember[i].gameObject.SetActive(false);
            }
        }
    }
}
