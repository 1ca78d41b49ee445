/*
 * Signs in through the Facebook SDK on top of SignInTask. LogIn sends a read-permission request,
 * and AuthCallback turns a live session into a Graph API profile query. GetInfoCallback parses the
 * reply and reports id and name through OnLoggedInSuccess. A missing session or a Graph error goes
 * to OnLoginFaild instead.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookSinginTask : SignInTask
{
    /// <summary>
    /// Awake starts FB.Init. A saved login with no live session on the
    /// platform is logged out on each start.
    /// </summary>
    public FacebookSinginTask() {
        accountType = AccountType.Facebook;
    }

    void Awake()
    {
        FB.Init(OnInitComplete);
        accountType = AccountType.Facebook;
        if (IsLoggedIn())
        {
            if (!FB.IsLoggedIn)
                base.Logout(true);
        }
    }

    /// <summary>
    /// Repeats the Awake check once the SDK calls back from FB.Init.
    /// </summary>
    void OnInitComplete()
    {
        if (IsLoggedIn())
        {
            if (!FB.IsLoggedIn)
                base.Logout(true);
        }
    }

    public override void LogIn()
    {
        List<string> permissions= new List<string>();
        permissions.Add("public_profile");
        permissions.Add("user_friends");

        // The result comes later through AuthCallback; base.LogIn runs straight after the request
        // is sent.
        FB.LogInWithReadPermissions(permissions,AuthCallback);
        base.LogIn();
    }

    public override void Logout(bool forceResync = true)
    {
        if(IsLoggedIn())
        {
            // Clears the base state before ending the SDK session; with no stored login neither
            // happens.
            base.Logout(forceResync);
            FB.LogOut();

        }
        
    }

    public override bool IsLoggedIn()
    {
        return base.IsLoggedIn();
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details

            AccessToken aToken = AccessToken.CurrentAccessToken;
            // Only id and name from this reply are read in GetInfoCallback.
            string queryString = "me?fields=id, name, email, friends.limit(100)";
            FB.API(queryString, HttpMethod.GET, GetInfoCallback);
        }
        else
        {
            OnLoginFaild();
        }
    }

    public void GetInfoCallback(IGraphResult result){
        // A failed response is reported as a failed login.
        if (!string.IsNullOrEmpty(result.Error))
        {
            OnLoginFaild();
            return;
        }
        var dict = SimpleJSON.JSON.Parse(result.RawResult);

        string id = dict["id"];
        string name = dict["name"];
                   
       OnLoggedInSuccess(id, name);
    }
}
