/*
 * Shows the clan boss result screen. On Start it writes the summed damage and the time bonus into
 * text fields, sends the damage list through a request, and reveals the result panel after a short
 * delay. The Home button leads back through the clan boss init path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiWinClanBoss : MonoBehaviour
{
    public Text txtTime;
    public Text txtTotalDame;
    public GameObject Ui;
    public Button Home;
    public TimeController time;

    private void Awake()
    {
        // Hooked up in Awake so the button responds from the first frame.
        Home.onClick.AddListener(() => ClickHome());
    }

    private void Start()
    {
        ShowTotalDame();
        ShowTotalTime();
        // WaitForSeconds uses scaled time, so the panel appears 0.4 seconds later and waits longer
        // if time scale is reduced.
        StartCoroutine(WaitShowUi());

        DungRequestBehaviour.mDameClanBosss.Request(GameManager.Instance.clanBossController.Multi_GetDamageTaken());
    }

    public void CheckShowAdClickHome()
    {
        AdShowAction adAction = TSingleton<AdmobManager>.Instance.handler.GetNextAdShowAction();

        if(adAction == AdShowAction.AdmobShow)
        {
            Singleton<DungRequestBehaviour>.Instance.InitClanBoss();
        }
        else
        {
            Singleton<DungRequestBehaviour>.Instance.InitClanBoss();
        }
    }

    void ShowTotalDame()
    {
        // N0 adds group separators and drops decimals, so a sum of 1234567 shows as "1,234,567"
        // under an English culture.
        txtTotalDame.text = Singleton<DungRequestBehaviour>.Instance.SumLongArray(GameManager.Instance.clanBossController.Multi_GetDamageTaken()).ToString("N0");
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
        Singleton<DungRequestBehaviour>.Instance.InitClanBoss();
    }
}
