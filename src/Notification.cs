/*
 * Resolves Firebase dependencies at startup, then subscribes to messaging events once the stored
 * level is at least 3. If the dependencies are missing, FixDependenciesAsync runs first and the
 * check repeats in its continuation. The handlers are empty virtual methods meant for subclasses
 * to override.
 */
using UnityEngine;
using Firebase;
using Firebase.Messaging;

public class Notification : Singleton<Notification> {
	public bool isInit;
	Firebase.DependencyStatus Depen = Firebase.DependencyStatus.UnavailableOther;


	// Use this for initialization
	void Start () {
		Depen = FirebaseApp.CheckDependencies();
		if (Depen != Firebase.DependencyStatus.Available)
		{
			FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				Depen = FirebaseApp.CheckDependencies();
				if (Depen == Firebase.DependencyStatus.Available) {
					isInit = true;
					ReciveMessage();
				} else {
					Debug.LogError("Could not resolve all Firebase dependencies: " + Depen);
				}
			});
		} else {
			isInit = true;
			ReciveMessage();
		}
	
	}

	/// <summary>
	/// Returns without subscribing below level 3. It is public so it can be called again later, but
	/// each call that passes the check adds another subscription.
	/// </summary>
	public void ReciveMessage(){
		if (isInit && DecodeData.Get(GAMESTATE.LEVEL,1) >= 3) {
			FirebaseMessaging.MessageReceived += OnMessageReceived;
			FirebaseMessaging.TokenReceived += OnTokenReceived;
		}
	}

	public virtual void NonAction(object sender, MessageReceivedEventArgs e){
	}

	public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
	{
	}

	public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
	{
	}
}
