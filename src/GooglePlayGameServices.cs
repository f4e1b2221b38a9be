using System;
using UnityEngine;

public class GooglePlayGameServices : MonoBehaviour {
	public static GooglePlayGameServices instance = null;
	public const string leaderboardId = "";//YOUR LEADERBOARD ID HERE
	public static bool isLoginOk;

	/*Awake is called when the script instance is being loaded. */
	void Awake() {
		// The screen is kept awake while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// check if some other gameobjects have this script
		if (instance != null)
		{
			// A second copy, for example after a scene reload, is destroyed so only the first
			// instance and one plugin startup remain.
			DestroyObject(this.transform.gameObject);
		}
		else
		{
			instance = this;
			// and the rest of the time, this is THE instance of the script
			DontDestroyOnLoad(this.transform.gameObject);
			
			
			GPGSUnityPlugin.EnableDebugLog(true);
			
			/* To do anything that has anything to do with GooglePlayServices
			 * you must call startplay first after all startup stuff
			 * has been enabled. */

			GPGSUnityPlugin.StartPlay(true);

		}
	}

	/*This is where your startup calls go. It MUST happen after
	 * startplay*/
	void Start() {
		// Runs after Awake, so StartPlay has already been called before connections and sign-in
		// start.
		GPGSUnityPlugin.StartConnections();
		Login();
	}

	/*Update is called once per frame */
	void Update() {
		// The back key stops the plugin session before quitting.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GPGSUnityPlugin.StopPlay();
			Application.Quit();
		}
	}

	void OnSignInSucceeded(string message) {
		isLoginOk = true;
	}

	public static void Login() {
		GPGSUnityPlugin.BeginUserInitiatedSignIn();
	}

	public static void Logout() {
		isLoginOk = false;
		GPGSUnityPlugin.SignOut();
	}
	
	public static void ShowLeaderboards() {
		GPGSUnityPlugin.ShowLeaderboards();
	}
	
	public static void ShowAchievements() {
		GPGSUnityPlugin.ShowAchievements();
	}
	
	public static void SubmitScore(int score, string leaderId = "")
	{
		if (leaderId == string.Empty)
		{
			leaderId = leaderboardId;
		}
		long scoreLong = Convert.ToInt64(score);
		GPGSUnityPlugin.SubmitScore(leaderId, scoreLong);
	}
	
	public static void UnlockAchievement(string achievementId)
	{
		GPGSUnityPlugin.UnlockAchievement(achievementId);
	}
}
