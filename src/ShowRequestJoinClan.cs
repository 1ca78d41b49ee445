/*
 * Shows one pending clan join request and lets the viewer accept or reject it. ShowInfor stores
 * the request and fills name, cp and avatar; Accept and Reject both send mApproveJoinClan with the
 * stored reqId and a true or false decision, log the choice to analytics, and show a waiting
 * popup. The bool callback removes the row only on success, while the string callback removes it
 * and shows the returned message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRequestJoinClan : MonoBehaviour {
    [Header("Infor")]
    public Text name;
    public Text cp;
    public Image avatar;

    public Button btnAccept;
    public Button btnReject;

    private Clan.JoinClanReq req;

    // Use this for initialization
    void Start () {
        btnAccept.onClick.AddListener(Accept);
        btnReject.onClick.AddListener(Reject);
    }

    /// <summary>
    /// Must run before a button is pressed, because Accept and Reject read req.
    /// </summary>
    public void ShowInfor(Clan.JoinClanReq joinClanReq)
    {
        req = joinClanReq;
        name.text = joinClanReq.name;
        cp.text = joinClanReq.cp.ToString();
        Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(avatar, joinClanReq.userId);
    }

    void Reject()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        // The analytics event is logged after the request is sent, regardless of its outcome.
        DungRequestBehaviour.mApproveJoinClan.Request(req.reqId, false, callback, callback);
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(false);
    }

    void Accept()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mApproveJoinClan.Request(req.reqId, true, callback, callback);
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(true);
    }

    void callback(bool result)
    {
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
            this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Overload chosen by parameter type when passed to Request; unlike the bool version it always
    /// hides the row.
    /// </summary>
    void callback(string result)
    {
        this.gameObject.SetActive(false);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }
}
