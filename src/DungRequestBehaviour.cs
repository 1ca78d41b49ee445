using BraroTo;
using BraroTo.Data;
using Clan;
using Localization;
using UnityEngine;

/// <summary>
/// The game's client of the game and clan servers: one persistent object that holds a request
/// behaviour for each server call (the static m… members), opens the clan and clan boss screens
/// once their data is read, and sends the clan points the player earns.
/// </summary>
public class DungRequestBehaviour : Singleton<DungRequestBehaviour>
{
    /// <summary>
    /// The most clan points a member can give from each ClanPointSupply, as the clan home shows
    /// them.
    /// </summary>
    private static readonly int[] clanPointCaps = { 600, 4400, 600, 1000, 4000 };

    public static ProfileBehaviour mProfileBehaviour { get { return Get<ProfileBehaviour>(); } }
    public static ReadDataBossWorld mReadDataBossWorld { get { return Get<ReadDataBossWorld>(); } }
    public static JoinBossWorld mJoinBossWorld { get { return Get<JoinBossWorld>(); } }
    public static ReadTopBossWorld mReadTopBossWorld { get { return Get<ReadTopBossWorld>(); } }
    public static PushDameUser mPushDameUser { get { return Get<PushDameUser>(); } }
    public static DameClanBosss mDameClanBosss { get { return Get<DameClanBosss>(); } }
    public static GetInforEvent mGetInforEvent { get { return Get<GetInforEvent>(); } }
    public static GetAwardEvent mGetAwardEvent { get { return Get<GetAwardEvent>(); } }
    public static PushEvent mPushEvent { get { return Get<PushEvent>(); } }
    public static GetTopEvent mGetTopEvent { get { return Get<GetTopEvent>(); } }
    public static CheckVersionUpdate mCheckVersionUpdate { get { return Get<CheckVersionUpdate>(); } }
    public static TranferAcount mTranferAcount { get { return Get<TranferAcount>(); } }
    public static PushUserPvPHistory mPushUserPvPHistory { get { return Get<PushUserPvPHistory>(); } }
    private static ReadMemberInfo mReadMemberInfo { get { return Get<ReadMemberInfo>(); } }
    public static CreatClan mCreatClan { get { return Get<CreatClan>(); } }
    public static EditClan mEditClan { get { return Get<EditClan>(); } }
    public static SearchClan mSearchClan { get { return Get<SearchClan>(); } }
    public static ReadTopClan mReadTopClan { get { return Get<ReadTopClan>(); } }
    public static FetchRandomClan mFetchRandomClan { get { return Get<FetchRandomClan>(); } }
    public static AskJoinClan mAskJoinCLan { get { return Get<AskJoinClan>(); } }
    public static FetchJoinClan mFetchJoinClan { get { return Get<FetchJoinClan>(); } }
    public static FethSentJoinClan mFethSentJoinClan { get { return Get<FethSentJoinClan>(); } }
    public static ApproveJoinClan mApproveJoinClan { get { return Get<ApproveJoinClan>(); } }
    public static DonateClan mDonateClan { get { return Get<DonateClan>(); } }
    public static CheckDonateClan mCheckDonateClan { get { return Get<CheckDonateClan>(); } }
    public static LeaveClan mLeaveClan { get { return Get<LeaveClan>(); } }
    public static DeleteClan mDeleteClan { get { return Get<DeleteClan>(); } }
    public static KichMember mKichMember { get { return Get<KichMember>(); } }
    public static RelinquishLeader mRelinquishLeader { get { return Get<RelinquishLeader>(); } }
    public static ReadTopMember mReadTopMember { get { return Get<ReadTopMember>(); } }
    public static ReadHistoryTopMember mReadHistoryTopMember { get { return Get<ReadHistoryTopMember>(); } }
    public static CheckAttend mCheckAttend { get { return Get<CheckAttend>(); } }
    public static AttendClan mAttendClan { get { return Get<AttendClan>(); } }
    public static CheckClaimAccum mCheckClaimAccum { get { return Get<CheckClaimAccum>(); } }
    public static GetInforMarket mGetInforMarket { get { return Get<GetInforMarket>(); } }
    public static ConsumeClanGold mConsumeClanGold { get { return Get<ConsumeClanGold>(); } }
    private static PushClanPoint mPushClanPoint { get { return Get<PushClanPoint>(); } }
    private static VipBenefit mVipBenefit { get { return Get<VipBenefit>(); } }
    public static FetchSentClanPvP mFetchSentClanPvP { get { return Get<FetchSentClanPvP>(); } }
    public static FetchReceivedClanPvP mFetchReceivedClanPvP { get { return Get<FetchReceivedClanPvP>(); } }
    public static CancelSentClanPvP mCancelSentClanPvP { get { return Get<CancelSentClanPvP>(); } }
    public static StoreClanPvPHistory mStoreClanPvPHistory { get { return Get<StoreClanPvPHistory>(); } }
    public static ReadClanTourConfig mReadClanTourConfig { get { return Get<ReadClanTourConfig>(); } }
    public static BeginClanTour mBeginClanTour { get { return Get<BeginClanTour>(); } }
    public static PushClanTourResult mPushClanTourResult { get { return Get<PushClanTourResult>(); } }
    private static ReadConfigBoss mReadConfigBoss { get { return Get<ReadConfigBoss>(); } }

    /// <summary>
    /// The request behaviour of type T on the client's object, added the first time it is asked
    /// for.
    /// </summary>
    private static T Get<T>() where T : Component
    {
        T behaviour = Instance.GetComponent<T>();
        if (behaviour == null)
        {
            behaviour = Instance.gameObject.AddComponent<T>();
        }
        return behaviour;
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // The event button of the home screen runs on the event times, and its recommendations on
        // the world boss, so both are read at start.
        mGetInforEvent.RequestEventInfoRequest(delegate (bool ok) { });
        mReadDataBossWorld.RequestDataBoss(delegate (bool ok) { }, delegate (string error) { });
    }

    /// <summary>
    /// Reads the player's clan data, then opens the clan home; a failed read only shows the error.
    /// </summary>
    public void InitClan()
    {
        SingletonPopup<UIWating>.Instance.Show();
        mReadMemberInfo.Request(delegate (bool ok)
        {
            if (ok)
            {
                SingletonPopup<UIWating>.Instance.Hide();
                Singleton<WaitScene>.Instance.LoadScene("ClanHome");
            }
        }, delegate (string error)
        {
            SingletonPopup<UIWating>.Instance.Hide(error);
        });
    }

    /// <summary>
    /// Reads the clan boss, the free turns and the player's score, then opens the clan boss screen;
    /// a failed read only shows the error.
    /// </summary>
    public void InitClanBoss()
    {
        SingletonPopup<UIWating>.Instance.Show();
        mReadConfigBoss.Request(delegate (bool ok)
        {
            if (ok)
            {
                SingletonPopup<UIWating>.Instance.Hide();
                Singleton<WaitScene>.Instance.LoadScene("ClanBoss");
            }
        }, delegate (string error)
        {
            SingletonPopup<UIWating>.Instance.Hide(error);
        });
    }

    /// <summary>
    /// The sum of the values, 0 for none; the boss parts' damage and HP come as one value a part.
    /// </summary>
    public long SumLongArray(long[] values)
    {
        long sum = 0;
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                sum += values[i];
            }
        }
        return sum;
    }

    public User ConvertToUser(UserScore user)
    {
        return new User(user.name, user.score, user.wave, user.level, user.star, user.id, user.cp, user.limit, user.power, user.ship,
            user.winRate, user.country, user.timeSpan, user.pvpPoint, user.listSpaceShip, user.listCard, user.listMiniShip, user.vip,
            user.clanName, user.clanAvatar, user.clanAvatarVip);
    }

    /// <summary>
    /// The text shown for a clan server status.
    /// </summary>
    public string ConvertClanSttToString(ClanStt status)
    {
        switch (status)
        {
            case ClanStt.NOT_ENOUGH_GOLD:
                return LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_gold");
            default:
                return LocalizationManager.Instance.GetLocalizedValue("res_stt02");
        }
    }

    /// <summary>
    /// Gives the player's clan the points earned, up to what is left under the cap of their
    /// supply; nothing is sent outside a clan or once the cap is reached.
    /// </summary>
    public void ContributeClanPoint(ClanPointSupply supply, int point)
    {
        if (GAMESTATE.memberInfo == null || GAMESTATE.memberInfo.clanId == 0)
        {
            return;
        }
        int index = (int)supply;
        point = Mathf.Min(point, clanPointCaps[index] - GAMESTATE.contributeClanPoint[index]);
        if (point <= 0)
        {
            return;
        }
        GAMESTATE.contributeClanPoint[index] += point;
        GAMESTATE.memberInfo.point += point;
        GAMESTATE.clanInfo.clanPoint += point;
        mPushClanPoint.Request(supply, point);
    }

    /// <summary>
    /// Sends the VIP level of a player who has a clan and an id.
    /// </summary>
    public void VipBenefitClan(int vip)
    {
        if (string.IsNullOrEmpty(GAMESTATE.user_id) || GAMESTATE.memberInfo == null || GAMESTATE.memberInfo.clanId == 0)
        {
            return;
        }
        mVipBenefit.Request(vip);
    }
}
