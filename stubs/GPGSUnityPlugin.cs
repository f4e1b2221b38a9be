// Stand-in for the Google Play Games plug-in (GPGSUnityPlugin): no Google service, it prints each call and
// keeps the signed-in state, the best score per leaderboard and the unlocked achievements.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GPGSUnityPlugin {
	static bool signedIn;
	static readonly Dictionary<string, long> best = new Dictionary<string, long>();
	static readonly SortedSet<string> unlocked = new SortedSet<string>();

	static void Print(string line) => Host.Print("google play: " + line);
	internal static void Reset() {
		signedIn = false;
		best.Clear();
		unlocked.Clear();
	}

	public static void EnableDebugLog(bool enable) => Print("debug log " + (enable ? "on" : "off"));
	public static void StartPlay(bool enable) => Print("start play");
	public static void StartConnections() => Print("start connections");
	public static void StopPlay() => Print("stop play");

	public static void BeginUserInitiatedSignIn() {
		Print("sign in");
		signedIn = true;
		GameObject.Find("GooglePlayGameServices")?.SendMessage("OnSignInSucceeded", "signed in");
	}
	public static void SignOut() {
		Print("sign out");
		signedIn = false;
	}
	public static void SubmitScore(string leaderboardId, long score) {
		Print("submit score " + score + " to " + leaderboardId + (signedIn ? "" : " refused: not signed in"));
		if (signedIn && (!best.TryGetValue(leaderboardId, out long old) || score > old)) best[leaderboardId] = score;
	}
	public static void UnlockAchievement(string achievementId) {
		Print("unlock " + achievementId + (signedIn ? "" : " refused: not signed in"));
		if (signedIn) unlocked.Add(achievementId);
	}
	public static void ShowLeaderboards() => Print("leaderboards: " + string.Join(", ", best.Select(b => b.Key + " " + b.Value)));
	public static void ShowAchievements() => Print("achievements: " + string.Join(", ", unlocked));
}
