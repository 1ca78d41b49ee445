/*
 * Signs in to Game Center through Unity's Social API. An unauthenticated local user starts
 * Authenticate with ProcessAuthentication as the callback, and an authenticated one goes straight
 * to success with its id and userName.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterSinginTask : SignInTask
{
    public GameCenterSinginTask()
    {
        accountType = AccountType.GameCenter;
    }
    void Awake()
    {
        accountType = AccountType.GameCenter;
    }

    public override void LogIn()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(ProcessAuthentication);
            base.LogIn();
        }
        else
        {
            // This path skips base.LogIn and reports success at once.
            ProcessAuthentication(true);
        }
             
        
    }   

    public override void Logout(bool forceResync = true)
    {
        if(IsLoggedIn())
        {
            // Only the stored base state is cleared; the Social session is left as it is.
            base.Logout(forceResync);
        }
        
    }

    public override bool IsLoggedIn()
    {
        return base.IsLoggedIn();
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            OnLoggedInSuccess(Social.localUser.id, Social.localUser.userName);
        }
        else
        {
            OnLoginFaild();
        }
    }
}
