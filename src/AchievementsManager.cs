/*
 * Maps score milestones to achievement IDs and holds the per-level leaderboard IDs. It unlocks
 * achievements through GooglePlayGameServices, and GameManager reads the leaderboard constants to
 * choose where scores are submitted.
 */
using UnityEngine;
public class AchievementsManager : MonoBehaviour {
	
	//CONQUISTAS
	public const string ACH_00100 = "ACHIEVEMENT_ID_00100";
	public const string ACH_00500 = "ACHIEVEMENT_ID_00500";
	public const string ACH_01000 = "ACHIEVEMENT_ID_01000";
	public const string ACH_02000 = "ACHIEVEMENT_ID_02000";
	public const string ACH_05000 = "ACHIEVEMENT_ID_05000";
	public const string ACH_10000 = "ACHIEVEMENT_ID_10000";
	
	//LEADERBOARDS
	public const string LBD_AMATEUR = "LEADERBOARD_ID_AMATEUR";
	public const string LBD_PROFESSIONAL = "LEADERBOARD_ID_PROFESSIONAL";
	public const string LBD_INTERNATIONAL = "LEADERBOARD_ID_INTERNATIONAL";
	
	public static void DoAchievements(int currentScore)
	{	
		// Matching is by exact equality, so an achievement unlocks only when the score passed in
		// equals one of the six thresholds. A score that goes from 499 straight to 501 never
		// unlocks ACH_00500.
		switch (currentScore)
		{
		case 100:
			GooglePlayGameServices.UnlockAchievement(ACH_00100);//ACH_00100
			break;
		case 500:
			GooglePlayGameServices.UnlockAchievement(ACH_00500);//ACH_00500
			break;
		case 1000:
			GooglePlayGameServices.UnlockAchievement(ACH_01000);//ACH_01000
			break;
		case 2000:
			GooglePlayGameServices.UnlockAchievement(ACH_02000);//ACH_02000
			break;
		case 5000:
			GooglePlayGameServices.UnlockAchievement(ACH_05000);//ACH_05000
			break;
		case 10000:
			GooglePlayGameServices.UnlockAchievement(ACH_10000);//ACH_10000
			break;	
		}
	}
}
