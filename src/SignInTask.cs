using System;
using UnityEngine;

/// <summary>
/// Base of a sign-in service (Facebook, Game Center). It remembers the signed-in account of its
/// kind in PlayerPrefs, so a login outlives a restart, and reports each login, failed login and
/// logout to its listeners.
/// </summary>
public class SignInTask : MonoBehaviour
{
    public AccountType accountType;

    /// <summary>
    /// Raised with the task, the account id and the player's name when a login succeeds.
    /// </summary>
    public event Action<SignInTask, string, string> LoggedIn;

    public event Action<SignInTask> LoginFailed;

    /// <summary>
    /// Raised with the task and forceResync when the account logs out.
    /// </summary>
    public event Action<SignInTask, bool> LoggedOut;

    /// <summary>
    /// True from LogIn until the platform answers.
    /// </summary>
    public bool IsLoggingIn { get; private set; }

    private string AccountId
    {
        get { return PlayerPrefs.GetString(IdKey, string.Empty); }
    }

    public virtual void LogIn()
    {
        IsLoggingIn = true;
    }

    /// <summary>
    /// Forgets the account. forceResync asks the listeners to take the cloud save afresh at the
    /// next login.
    /// </summary>
    public virtual void Logout(bool forceResync = true)
    {
        PlayerPrefs.DeleteKey(IdKey);
        if (LoggedOut != null)
        {
            LoggedOut(this, forceResync);
        }
    }

    public virtual bool IsLoggedIn()
    {
        return !string.IsNullOrEmpty(AccountId);
    }

    /// <summary>
    /// Called when the platform has logged the player in; an answer without an id counts as a
    /// failed login.
    /// </summary>
    public void OnLoggedInSuccess(string id, string name)
    {
        if (string.IsNullOrEmpty(id))
        {
            OnLoginFaild();
            return;
        }
        IsLoggingIn = false;
        PlayerPrefs.SetString(IdKey, id);
        if (LoggedIn != null)
        {
            LoggedIn(this, id, name);
        }
    }

    public void OnLoginFaild()
    {
        IsLoggingIn = false;
        if (LoginFailed != null)
        {
            LoginFailed(this);
        }
    }

    private string IdKey
    {
        get { return "SignIn" + accountType + "Id"; }
    }
}
