/*
 * Result screen after a clan boss fight. Start shows the summed damage and time, opens the panel
 * after 0.4 seconds and sends the controller's damage array to the server. ClickHome reaches
 * InitClanBoss through CheckShowAdClickHome, whose two ad branches both call it, and then calls it
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiLoseClanBoss : MonoBehaviour
{
    public Text txtTime;
    public Text txtTotalDame;
    public GameObject Ui;
    public Button Home;
    public TimeController time;

    private void Awake()
    {
        Home.onClick.AddListener(() => ClickHome());
    }

    // Use this for initialization
    private void Start()
    {
        ShowTotalDame();
        ShowTotalTime();
        StartCoroutine(WaitShowUi());
        // The raw per-entry damage array is sent, while the screen shows only its sum.
        DungRequestBehaviour.mDameClanBosss.Request(GameManager.Instance.clanBossController.Multi_GetDamageTaken());
    }


    public void CheckShowAdClickHome()
    {
        var showAction = AdmobManager.Instance.handler.GetNextAdShowAction();

        if (showAction == AdShowAction.AdmobShow)
        {
            DungRequestBehaviour.Instance.InitClanBoss();   
        }
        else
        {
            DungRequestBehaviour.Instance.InitClanBoss();
        }
    }

    void ShowTotalDame()
    {
        txtTotalDame.text = DungRequestBehaviour.Instance.SumLongArray(GameManager.Instance.clanBossController.Multi_GetDamageTaken()).ToString("N0");
    }

    void ShowTotalTime()
    {
        txtTime.text = time.timebonus.ToString();
    }

    IEnumerator WaitShowUi()
    {
        yield return new WaitForSeconds(0.4f);
        Ui.SetActive(true);
    }

    void ClickHome()
    {
        CheckShowAdClickHome();
        DungRequestBehaviour.Instance.InitClanBoss();
    }
}
