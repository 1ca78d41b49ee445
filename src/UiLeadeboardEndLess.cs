using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world boss ranking popup: fills its rows from the ranking last read by
/// DungRequestBehaviour.mReadTopBossWorld each time it opens; players past the rows are not shown.
/// </summary>
public class UiLeadeboardEndLess : SingletonPopup<UiLeadeboardEndLess>
{
    public List<GameObject> rows = new List<GameObject>();
    public List<Text> txtNames = new List<Text>();
    public List<Text> txtScores = new List<Text>();
    public Text txtMyRank;
    public Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(() => Hide());
    }

    private void OnEnable()
    {
        ReadTopBossWorld top = DungRequestBehaviour.mReadTopBossWorld;
        for (int i = 0; i < rows.Count; i++)
        {
            if (i < top.records.Count)
            {
                rows[i].SetActive(true);
                txtNames[i].text = top.records[i].name;
                txtScores[i].text = top.records[i].total.ToString("N0");
            }
            else
            {
                rows[i].SetActive(false);
            }
        }
        txtMyRank.text = string.IsNullOrEmpty(top.rank) ? "--" : top.rank;
    }
}
