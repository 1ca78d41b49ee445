/*
 * Connects the game to Facebook and AppsFlyer, and moves player data between them and the game's
 * global state. Start can initialize the SDK and resume an existing session. OnLoginClick and
 * AuthCallback both lead to getinfo, and GetInfoCallback fills GAMESTATE, saves the player id,
 * asks for an account transfer when the id changed, and then fires the stored callbacks. EndCode
 * packs player progress into a 32-bit binary string with Convert10to2 and Convert2to10, and
 * GetScoreCallback unpacks the same layout from leaderboard scores. The isLogin flag is shared by
 * the login, logout and callback methods, and it stops the login path from running twice.
 */
using BraroTo.Message.Impl;
using ABIPlugins;
using Facebook.MiniJSON;
using Facebook.Unity;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FBManager : SingletonGame<FBManager>
{
    /// <summary>
    /// Incremented by Logout each time it gets past the connection check; no shown code reads it.
    /// </summary>
    private int isLogOutClickCount = 0;
    /// <summary>
    /// thuc hien init facebook khi start game
    /// </summary>
    public bool InitFacebook = false;
    /// <summary>
    /// When true, Start sets the AppsFlyer key and app id, turns IMEI collection off, initializes
    /// the SDK and records an app launch.
    /// </summary>
    public bool InitAdFlyer = false;
    public string googleProject = "";
    public RenderTexture sceneShot;

    [Header("AdFlyer Settings")]
    public string adFlyerKey;

    /// <summary>
    /// Number of friend entries that DeserializeJSONFriends returned for the last profile response.
    /// </summary>
    public int countFriend;

    /// <summary>
    /// Set to true once a login path has requested the profile, and OnLoginClick returns early
    /// while it is true. Logout clears it, and so does an AuthCallback without a session.
    /// </summary>
    public bool isLogin = false;

    /// <summary>
    /// Binary string built by the last EndCode call: 32 characters, because every field is cut or
    /// padded to its fixed width.
    /// </summary>
    public string bitData = "";
    /// <summary>
    /// Becomes true the first time GetScoreCallback gets a non-empty score list; it is not read
    /// anywhere else here.
    /// </summary>
    bool checkGet = false;

    /// <summary>
    /// Created in Start; GetInfoCallback uses it to query the friend leaderboard, so Start must run
    /// before a profile response arrives.
    /// </summary>
    QueryLeaderBoardFriendBehaviour dataLeaderboardFriend;

    void Start()
    {
        // The friend-leaderboard component lives on a new child object, so it is parented under
        // this manager.
        GameObject queryLeaderBoard = new GameObject();
        queryLeaderBoard.transform.SetParent(gameObject.transform);
        dataLeaderboardFriend = queryLeaderBoard.AddComponent<QueryLeaderBoardFriendBehaviour>();

        if (InitFacebook)
        {
            // If the SDK is already initialized, the activation event and session resume run at
            // once; otherwise they run inside the FB.Init callback. Passing null to OnLoginClick
            // resumes an existing session without a UI callback.
            if (FB.IsInitialized)
            {
                FB.LogAppEvent("fb_mobile_activate_app");
                FB.ActivateApp();
                if (FB.IsLoggedIn)
                {
                    OnLoginClick(null);
                }
            }
            else
            {
                FB.Init(() =>
                {
                    FB.LogAppEvent("fb_mobile_activate_app");
                    FB.ActivateApp();
                    if (FB.IsLoggedIn)
                    {
                        OnLoginClick(null);
                    }
                });
            }
        }


        if (InitAdFlyer)
        {
            AppsFlyer.setAppsFlyerKey(adFlyerKey);
            AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
            AppsFlyer.setCollectIMEI(false);
            AppsFlyer.init(adFlyerKey);
            AppsFlyer.trackAppLaunch();
        }
    }

    /// <summary>
    /// Every event is sent with the same fixed af_quantity of "1", whatever its name.
    /// </summary>
    public void AppsFlyerTrackEvent(string name)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent(name, eventValues);
    }

    public void PutEventFB(string appevent, float value = 0, Dictionary<string, object> des = null)
    {
    }

    public void PushPurchaseEventFB(float price, string currencyCode, string sku, string des)
    {
    }

    public static bool HavePublishActions
    {
        get
        {
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        }
        private set { }
    }

    private void addfriend(Friends fa)
    {
    }

    /// <summary>
    /// Packs six fields, highest first: ship 4 bits, power 3, limit 2, level 7, endless wave 8,
    /// combat power in hundreds 8, for 32 in all. The active ship starts at 3 and becomes the last
    /// index from 1 to 10 whose flag equals 1. Example: ship 5, power 2, limit 1, level 10, wave 20
    /// and combat 1234 (1234/100 = 12) give "0101", "010", "01", "0001010", "00010100" and
    /// "00001100". A value too wide for its field keeps only its low bits, so level 130 gives 2.
    /// </summary>
    public int EndCode()
    {
        int active = 3;
        for (int i = 1; i <= 10; i++)
        {
            if (DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(i), 0) == 1)
                active = i;
        }
        bitData = "";
        bitData += Convert10to2(active, 4);
        bitData += Convert10to2(DecodeData.Get(GAMESTATE.POWER_UP_SHIP + active, 0), 3);
        bitData += Convert10to2(DecodeData.Get(GAMESTATE.LIMIT_POWER + active, 0), 2);
        bitData += Convert10to2(DecodeData.Get(GAMESTATE.LEVEL, 1), 7);
        bitData += Convert10to2(AchivermentManager.maxStagePassEndless, 8);
        bitData += Convert10to2(PlayerPrefs.GetInt("CombatPower", 0) / 100, 8);


        return Convert2to10(bitData);
    }

    /// <summary>
    /// Stored by OnLoginClick and called with true at the end of GetInfoCallback; it is null when
    /// the login was resumed from Start.
    /// </summary>
    Action<bool> actionOnClick;
    //Dang nhap  facebook
    public void OnLoginClick(Action<bool> actionOnClick)
    {
        Debug.Log("vai ca null");
        // The callback is stored before the isLogin check, so a click while already logged in
        // replaces it, but nothing calls it until another profile response arrives.
        this.actionOnClick = actionOnClick;
        if (isLogin) return;
        Debug.Log("OnLoginClick" + HavePublishActions);
        // With a live session the profile is fetched directly; otherwise login() asks for
        // permissions and AuthCallback carries on.
        if (FB.IsLoggedIn)
        {
            Debug.Log("IsLoginDoneWithPublishAction");
            getinfo((callback) => { if (callback) { } });
            int encodedScore = EndCode();
            isLogin = true;

        }
        else
        {
            login();
        }
    }

    /// <summary>
    /// Without a connection nothing changes. Otherwise the sync manager's Facebook logout runs and
    /// isLogin is cleared, so the next OnLoginClick goes through the full login again.
    /// </summary>
    public void Logout()
    {
        if (!RoomManager.CheckConnection())
            return;

        isLogOutClickCount++;
        Singleton<SyncGameManager>.Instance.facebook.Logout(true);
        isLogin = false;
    }

    /// <summary>
    /// Asks for public_profile and user_friends only. The analytics login event is recorded as soon
    /// as the dialog is requested, before the result is known.
    /// </summary>
    public void login()
    {
        if (!RoomManager.CheckConnection())
            return;

        List<string> permission = new List<string>();
        permission.Add("public_profile");
        permission.Add("user_friends");
        FB.LogInWithReadPermissions(permission, AuthCallback);
        Singleton<AnalysticManager>.Instance.FacebookLogin();
    }

    /// <summary>
    /// Reads x as base 2 with the first character the most significant, adding 2^(Length-1-i) for
    /// each nonzero digit: "0101" gives 4 + 1 = 5. An empty string gives 0, and any nonzero digit
    /// counts as 1.
    /// </summary>
    public int Convert2to10(string x)
    {
        int res = 0;
        for (int i = 0; i <= x.Length - 1; i++)
        {
            char c = x[i];
            int digit = int.Parse(c.ToString());
            if (digit != 0)
            {
                res += (int)Mathf.Pow(2, x.Length - 1 - i);
            }
        }
        return res;
    }

    /// <summary>
    /// Writes x in binary, left-padded with '0' to length characters. Example: (5, 4) gives "0101".
    /// Zero gives all zeros, because the do-while always emits at least one digit.
    /// </summary>
    public string Convert10to2(int x, int length)
    {
        // t collects the remainders with the least significant first, so it is reversed below: for
        // x = 6 the remainders 0, 1, 1 give t "011", reversed to "110".
        char[] digits = new char[length];
        int m;
        string t = string.Empty;
        do
        {
            m = x % 2;
            x = x / 2;
            t += m;
        }
        while (x > 0);
        char[] arrayT = t.ToCharArray();
        int k = arrayT.Length;
        Array.Reverse(arrayT);
        // For x = 6 and length 4, k is 3: index 0 gets '0' and indexes 1 to 3 take arrayT[0..2],
        // giving "0110".
        for (int i = 0; i < length; i++)
        {
            // When the value needs more than length digits, length - k is negative and the low
            // digits are dropped. Only the trailing length digits are kept.
            if (i < length - k)
            {
                digits[i] = '0';
            }
            else
            {
                digits[i] = arrayT[i - ((length - k))];
            }
        }
        string result = string.Empty;
        result = new string(digits);
        return result;
    }

    /// <summary>
    /// Stored by LoginPushlishAction and called by FBLoginRs with whether publish_actions was
    /// granted.
    /// </summary>
    Action<bool> pushlishAction;
    /// <summary>
    /// Asks only for publish_actions and sends the result to FBLoginRs, which must find
    /// pushlishAction already set.
    /// </summary>
    public void LoginPushlishAction(Action<bool> pushlishAction)
    {
        this.pushlishAction = pushlishAction;
        List<string> permission = new List<string>();
        permission.Add("publish_actions");
        FB.LogInWithPublishPermissions(permission, FBLoginRs);
    }

    /// <summary>
    /// On success it logs each granted permission, requests the profile, gives the login gold
    /// reward when GoldInapp exists and sets isLogin. Otherwise it clears isLogin, and
    /// actionOnClick is not called.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken accessToken = AccessToken.CurrentAccessToken;
            foreach (string perm in accessToken.Permissions)
            {
                Debug.Log(perm);
            }
            getinfo((callback) => { if (callback) { } });
            int encodedScore = EndCode();
            if (GoldInapp.Instance != null)
            {
                Debug.Log("++++++++==========++++++++++");
                GoldInapp.Instance.ReceiveGoldLogin();
            }
            isLogin = true;
        }
        else
        {
            Debug.Log("User cancelled login");
            isLogin = false;
        }
    }

    /// <summary>
    /// Passes true only when a session exists and its token lists publish_actions; every other
    /// outcome passes false.
    /// </summary>
    public void FBLoginRs(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            if (HavePublishActions)
            {
                pushlishAction(true);
            }
            else
            {
                pushlishAction(false);
            }
        }
        else
        {
            pushlishAction(false);
        }
    }

    /// <summary>
    /// Does nothing, and does not call the callback, unless success is true. If the player chooses
    /// restore, it reports true, reloads item and achievement data, and shows a restart dialog
    /// whose confirm swaps the ship prefs and quits. Declining reports false.
    /// </summary>
    public void OnCheckSyncCallback(SyncData data, bool success, System.Action<bool> callback)
    {
        if (success)
        {
            SavedGamePopup.Instance.Show();
            SavedGamePopup.Instance.SetData(data, (restore) =>
            {
                // if user agree restore
                if (restore)
                {
                    if (callback != null) callback(true);
                    //apply save data
                    Singleton<ItemManager>.Instance.UpdateData();
                    Singleton<AchivermentManager>.Instance.LoadData();
                    var msg = Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_restart_game_update);
                    DialogConfirm.Instance.Show(msg, null, () =>
                    {
                        var random = new SwipPrefShip();
                        random.CheckSwipShip();
                        Application.Quit();

                    }, string.Empty);
                    // This delayed quit runs whether or not the dialog is confirmed, so the app
                    // closes within 5 seconds of a restore.
                    StartCoroutine(Util.IDelayForSecond(5.0f, () =>
                    {
                        Application.Quit();
                    }));

                }
                else
                {
                    //void process when user select dont restore
                    if (callback != null) callback(false);
                }
            });

        }
    }

    Action<bool> actionTest;
    /// <summary>
    /// Requests id, name, email and up to 100 friends. The handler is kept in actionTest, which
    /// GetInfoCallback calls with true.
    /// </summary>
    public void getinfo(Action<bool> actionTest)
    {
        string queryString = "me?fields=id,name,email,friends.limit(100)";
        FB.API(queryString, HttpMethod.GET, GetInfoCallback);
        this.actionTest = actionTest;
    }

    public void GetInfoCallback(IGraphResult result)
    {
        Debug.Log(result.RawResult);

        // Each field is read from the raw response with SimpleJSON, and the id is copied to
        // analytics and chat.
        JSONNode N = JSON.Parse(result.RawResult);
        GAMESTATE.user_id = N["id"];
        Singleton<AnalysticManager>.Instance.SetFacebookIdProperties(GAMESTATE.user_id);
        ChatHandler.Instance.facebookId = GAMESTATE.user_id;
        GAMESTATE.name = N["name"];
        // Rank fields are updated only when the profile service returns a user; its failure
        // handler does nothing.
        DungRequestBehaviour.mProfileBehaviour.RequestData(GAMESTATE.user_id, (callBack) =>
        {
            if (callBack.user != null)
            {
                GAMESTATE.rankGlobal = callBack.rankGlobal;
                GAMESTATE.rankCountry = callBack.rankCountry;
            }
        }, (callback) => { });

        GAMESTATE.user_email = N["email"];
        Texture2D avatar = Singleton<getimagebyurl>.Instance.getimageid(N["id"]);
        GAMESTATE.avatar = avatar;
        // Friend ids are appended to GAMESTATE.ListIdFriend without clearing it first, and the
        // friend leaderboard query follows.
        var arr = DeserializeJSONFriends(result.RawResult);
        countFriend = arr.Count;
        foreach (var item in arr)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)item;
            GAMESTATE.ListIdFriend.Add(dict["id"].ToString());
        }
        dataLeaderboardFriend.QueryLeaderBoardFriendFacebook();

        string playerName = GAMESTATE.name;

        // A transfer is requested only when an id is already stored and differs from the new one.
        // A stored "A" and a new "B" transfer A to B; a first login with nothing stored transfers
        // nothing.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("currentID", string.Empty)) && !string.IsNullOrEmpty(GAMESTATE.user_id))
        {
            if(!string.Equals(PlayerPrefs.GetString("currentID", string.Empty),GAMESTATE.user_id))
            {
                DungRequestBehaviour.mTranferAcount.Request(PlayerPrefs.GetString("currentID", string.Empty), GAMESTATE.user_id, playerName);
            }
        }

        // The name and id are saved only when an id came back, so the next comparison above has a
        // stored id to use.
        if (!string.IsNullOrEmpty(GAMESTATE.user_id))
        {
            PlayerPrefs.SetString("NameUser", playerName);
            PlayerPrefs.SetString("currentID", GAMESTATE.user_id);
        }
        TournamentHandler.Instance.UpdateMyInfo(playerName);
        // actionTest is called before the sync manager is told, and actionOnClick is called last.
        actionTest(true);
        if (ItemManager.isLoginFBInvite)
            UILoginFBReward.Instance.CheckFriendReward();

        Singleton<SyncGameManager>.Instance.facebook.OnLoggedInSuccess(GAMESTATE.user_id, GAMESTATE.name);
        if (actionOnClick != null) actionOnClick(true);
    }

    /// <summary>
    /// Joins the "data" arrays under invitable_friends and friends into one list, and returns an
    /// empty list when neither key is present. The response must parse to a JSON object.
    /// </summary>
    public static List<object> DeserializeJSONFriends(string response)
    {
        Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;

        object entriesObj;
        var list = new List<object>();

        if (dict.TryGetValue("invitable_friends", out entriesObj))
        {
            list = ((Dictionary<string, object>)entriesObj)["data"] as List<object>;
        }
        if (dict.TryGetValue("friends", out entriesObj))
        {
            list.AddRange(((Dictionary<string, object>)entriesObj)["data"] as List<object>);
        }

        return list;
    }



    /// <summary>
    /// Posts the score to /me/scores and only logs the result; the Firebase check adds just a log
    /// line.
    /// </summary>
    public void Postscore(int score, Action callback = null)
    {
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = score.ToString();
        FB.API("/me/scores", HttpMethod.POST, delegate (IGraphResult result)
        {
            Debug.Log("PostScore Result: " + result.RawResult);
        }, scoreData);
        Debug.Log("Postscore FB ===============");
        if (FirebaseManager.Instance.success)
        {
            Debug.Log("Postscore FireBase ===============");
        }
    }
    /// <summary>
    /// Reads the "score" entry of a leaderboard record as an Int32.
    /// </summary>
    public int convertObj(Dictionary<string, object> obj)
    {
        var entry = obj;
        return System.Convert.ToInt32(entry["score"]);
    }



    /// <summary>
    /// Sends a DELETE for the app's scores and logs the raw result and the error.
    /// </summary>
    public void DELscore()
    {
        FB.API(
                "/app/scores?fields=score,user.limit(100)",
                HttpMethod.DELETE,
                delegate (IGraphResult result)
                {
                    Debug.Log(result.RawResult);
                    Debug.Log(result.Error);

                }
            );
    }
    public string getmyid()
    {
        return GAMESTATE.user_id;
    }


    /// <summary>
    /// Opens the Android share sheet with a plain-text invitation, so it works only on Android. A
    /// coin value of 11 shows a fixed 5 crystals; any other value shows coin * 1000 gold, so 3
    /// gives "Gold 3000".
    /// </summary>
    public void shareMessage(int ids, int coin)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Invitation received");

        string message = string.Empty;
        if (coin == 11)
        {
            message = "Room info: Code " + ids + ", Crystal x" + 5 + ". \nUrl: https://share.example/pvp\nSending PvP invitation in Galaxy Attack: Alien Shooter.";
        }
        else
        {
            message = "Room info: Code " + ids + ", Gold " + (coin * 1000) + ". \nUrl: https://share.example/pvp\nSending PvP invitation in Galaxy Attack: Alien Shooter.";
        }

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Sends an app request with the description as the message and the fixed game name as the
    /// title. The recipient list, filters, excluded ids and recipient limit are left null, and the
    /// data string is empty.
    /// </summary>
    public void Invitefriend()
    {
        List<string> payload = null;
        string description;
        string message;
        message = "Galaxy Attack: Alien Shooter";
        description = "This game is awesome, join me. now.";

        string m = description;
        List<string> t = payload;
        int? q = null;
        string n = message;
        string v = "";
        FB.AppRequest(
            m,
            t,
            null,
            null,
            q,
            v,
            n,
            AppRequestCallback);
    }


    /// <summary>
    /// Returns after logging an error. A "cancelled" key is only logged, while a "request" key
    /// advances the social daily quest and the friend-invite achievement counter, then saves
    /// achievements.
    /// </summary>
    private static void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("AppRequestCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);
        object obj;
        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {
            Debug.Log("Request cancelled");
        }
        else if (result.ResultDictionary.TryGetValue("request", out obj))
        {
            DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 36);
            Debug.Log("Request sent");
            AchivermentManager.getFBFriend++;
            Singleton<AchivermentManager>.Instance.UpdateData();
        }
    }

    /// <summary>
    /// Fetches the app's scores, with score and user fields, for up to 100 entries;
    /// GetScoreCallback handles the result.
    /// </summary>
    public void getscore()
    {
        FB.API(
            "/app/scores?fields=score,user.limit(100)",
            HttpMethod.GET,
            GetScoreCallback
        );
    }

    /// <summary>
    /// Adds each entry's user id to ListIdFriend. A positive score is unpacked with the EndCode
    /// layout by cutting its 32-bit string at 4, 7, 9, 16 and 24, so bits beginning "0101" give
    /// best ship 5. A score of zero or less only sets level to 0.
    /// </summary>
    public void GetScoreCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        List<object> entriesList = new List<object>();
        object entriesObj;
        if (result.ResultDictionary.TryGetValue("data", out entriesObj))
        {
            entriesList = (List<object>)entriesObj;
        }

        foreach (object entries in entriesList)
        {
            Dictionary<string, object> entry = (Dictionary<string, object>)entries;
            Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];
            string id = user["id"].ToString();
            GAMESTATE.ListIdFriend.Add(id);
            int score = System.Convert.ToInt32(entry["score"]);
            string name = user["name"].ToString();
            Friends newdata = new Friends();
            newdata.name = name;
            newdata.id = id;

            if (score > 0)
            {
                string scoreBits = Convert10to2(score, 32);
                newdata.bestSpaceship = Convert2to10(scoreBits.Substring(0, 4));
                newdata.power = Convert2to10(scoreBits.Substring(4, 3));
                newdata.limit = Convert2to10(scoreBits.Substring(7, 2));
                newdata.level = Convert2to10(scoreBits.Substring(9, 7));
                newdata.highWaveEndless = Convert2to10(scoreBits.Substring(16, 8));
                newdata.combatPower = Convert2to10(scoreBits.Substring(24, 8));
            }
            else
            {
                newdata.level = 0;
            }
            newdata.score = score;
        }
        if (entriesList.Count > 0 && !checkGet)
        {
            checkGet = true;
        }
    }

    /// <summary>
    /// Copies the given render texture into a fixed 720x1280 RGB texture, and leaves
    /// RenderTexture.active set to rTex.
    /// </summary>
    private Texture2D toTexture2D(RenderTexture rTex)
    {
        Texture2D tex = new Texture2D(720, 1280, TextureFormat.RGB24, false);
        RenderTexture.active = rTex;
        tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// Must be started as a coroutine. It waits for the end of the frame so that ReadPixels sees
    /// the finished frame, then uploads the PNG to me/photos. The daily quest advances right away,
    /// without waiting for the upload result.
    /// </summary>
    public IEnumerator ShareScreenShot(string description)
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] encodedScreenShot = tex.EncodeToPNG();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", encodedScreenShot, "ScreenShot.png");
        FB.API("me/photos", HttpMethod.POST, ShareScreenShotCallback, wwwForm);
        DailyQuestManager.UpdateData(1, TypeDailyQuest.SOCIAL, 40);
    }

    /// <summary>
    /// Shows the success dialog whatever the result holds.
    /// </summary>
    private void ShareScreenShotCallback(IResult result)
    {
        DialogConfirm.Instance.Show("Share your profile successful!", null, null);
    }
}
