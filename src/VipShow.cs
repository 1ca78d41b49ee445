/*
 * Shows content that depends on the VIP level. With isLocalVip set, it shows the image for the
 * current level and, each frame, redraws it when the level differs from the one last shown in x.
 * Otherwise Start enables content once by level thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipShow : MonoBehaviour {

	public List<GameObject> contentV9 ;
	public GameObject contentV1;
	public GameObject contentV4;
    public ImageChange showVip;
    public bool isLocalVip;
    private int x;
   
	
	// Use this for initialization
	void Start () {
        if (isLocalVip)
        {
            showVip.ChangeImage(ItemManager.vip);
            x = ItemManager.vip;
        }
        else
        {
            if (ItemManager.vip > 0)
            {
                contentV1.SetActive(true);
            }
            if (ItemManager.vip > 3)
            {
                contentV4.SetActive(true);
            }
            if (ItemManager.vip > 8)
            {
                // Above level 8 the first seven entries of contentV9 are enabled, so the list
                // needs at least seven.
                for (var i = 0; i < 7; i++)
                {
                    contentV9[i].SetActive(true);
                }
            }

        }
		
	}
	
	// Update is called once per frame
	void Update () {
		if (x != ItemManager.vip && isLocalVip == true)
        {
            showVip.ChangeImage(ItemManager.vip);
            x = ItemManager.vip;
        }
	}
}
