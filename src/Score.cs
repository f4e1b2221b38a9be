/*
 * Keeps the level's running score and shows it in the TextGenerator's first string as
 * "level|score". Init resets the state, score and text and hides the text. AddPoints and SubPoints
 * then change the score and refresh the text, and PlaySoundFinish picks a good or bad clip.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	
	public enum State { START, PLAYING, PAUSED, WIN, LOSE, GAMEOVER }
	public State currentState, oldState;
	public int currentScore;
	public string strGameLevel;
	public TextGenerator textGenerator;

	public GameManager gameManager;

	public AudioClip soundGoodWork;
	public AudioClip soundBadWork;

	internal void AddPoints(int points)
	{
		currentScore += points;
		// The score is zero-padded to seven digits, so 42 shows as "0000042".
		textGenerator.ChangeText(strGameLevel + "|" + currentScore.ToString("0000000"), 0, 0f);
		AchievementsManager.DoAchievements(currentScore);
	}

	internal void Init ()
	{
		currentState = State.START;
		oldState = State.START;
		currentScore = 0;
		textGenerator.uString[0] = strGameLevel +  "|" + currentScore.ToString("0000000");
		textGenerator.enabled = false;
	}

	public void PlaySound_GoodWork()
	{
		PlaySound (soundGoodWork);
	}
	
	public void PlaySound_BadWork()
	{
		PlaySound (soundBadWork);
	}
	
	private void PlaySound(AudioClip clip)
	{
		// A clip that is still playing is not interrupted, so the new request is dropped.
		if (gameManager.SoundFxEnabled && !audio.isPlaying)
		{
			audio.clip = clip;
			audio.Play();
		}
	}

	internal void PlaySoundFinish()
	{
		// Only a score strictly above 100 counts as good; exactly 100 plays the bad clip.
		if (currentScore > 100)
		{
			PlaySound_GoodWork();
		}
		else
		{
			PlaySound_BadWork();
		}
	}

		

	internal void SubPoints(int points)
	{
		currentScore -= points;
		// The score is clamped so it never drops below zero.
		if (currentScore < 0) currentScore = 0;
		textGenerator.ChangeText(strGameLevel + "|" + currentScore.ToString("0000000"), 0, 0f);
	}
}
