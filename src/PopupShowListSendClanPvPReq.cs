/*
 * Fills a fixed pool of request rows with sent clan PvP requests, showing an empty-state panel
 * when there are none.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Clan;

public class PopupShowListSendClanPvPReq : PopupClan
{
	public GameObject noReq;
	public GameObject hasReq;
	public List<ShowListSendClanPvPReq> listSend = new List<ShowListSendClanPvPReq>();
	public void Show(List<ClanPvPReq> data){
		
		Debug.Log("List Send - " + listSend.Count + data.Count);
		int index =  data.Count;
		if (data.Count <= 0)
		{
			noReq.SetActive(true);
			hasReq.SetActive(false);
		}
		else
		{
			// Rows come from listSend, so with 5 rows and 3 requests rows 0 to 2 are filled and
			// rows 3 and 4 hidden; requests beyond the row count are not shown.
			for (int i = 0; i < listSend.Count; i++)
			{
				if (i < index)
				{
					// A rejected request is cancelled on the server instead of shown, and either
					// reply closes this popup.
					if (data[i].status == JoinClanReqStatus.REJECTED)
					{
						DeleteReq(data[i].reqId);
                    }
                    else
                    {
                        listSend[i].gameObject.SetActive(true);
                        listSend[i].Show(data[i]);
                    }
				}
				else{
					listSend[i].gameObject.SetActive(false);
				}
			}
			
			
			noReq.SetActive(false);
			hasReq.SetActive(true);
		}
		
		base.Show();
	}
	
	void DeleteReq(string reqId)
	{
		DungRequestBehaviour.mCancelSentClanPvP.Request(reqId, CallBack, CallBack);
	}
	private void CallBack(bool result)
	{
		gameObject.SetActive(false);
	}
	
	private void CallBack(string result)
	{
		gameObject.SetActive(false);
	}
}
