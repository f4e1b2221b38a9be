/*
 * Runs the match flow: a level menu in START, a round in PLAYING, and a loss that submits scores,
 * shows an ad and offers a replay in GAMEOVER. ChangeState runs the enter actions for PLAYING and
 * LOSE. ChooseGameLevel calls it from the menu, and BallGround calls it when a ball touches the
 * floor. The sound-effects flag kept here is read by the ball, player and post scripts; Awake
 * loads it from the SoundFxEnabled preference, and an on-screen button toggles it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// With this attribute, Update and OnGUI also run in the editor outside play mode.
/// </summary>
[ExecuteInEditMode]
public class GameManager : MonoBehaviour {
	public enum State {
		START, 			//Estado cuando es presentado
		PLAYING, 		//Estado al estar Jugando
		PAUSED, 		//Estado cuando se pausa
		WIN, 			//Estado cuando se gana 
		LOSE, 			//Estado cuando se pierde
		GAMEOVER 		//Estado cuando finaliza el juego
	};
	
	public enum GameLevel {
		AMATEUR,
		PROFESSIONAL,
		INTERNATIONAL
	};
	
	public GameManager.State currentState;
	public GameManager.State oldState;
	public GameManager.GameLevel currentGameLevel;
	
	public GUISkin skin;
	public GUITexture guiTitle;
	
	public TextGenerator tgGameOver;
	
	public Player[] players;
	public Ball[] balls;
	public Ball currentBall;
	
	public AudioClip[] whistles;
	public AudioClip[] cheers;
	public AudioClip[] booes;
	public bool firstKick = false;
	public Texture texSoundFX_ON;
	public Texture texSoundFX_OFF;
	
	public bool SoundFxEnabled = true;
	
	public Texture texSoundFX;
	
	void Awake () {
		int soundFxEnabled = PlayerPrefs.GetInt("SoundFxEnabled", 1); //0 false//1 true
		if (soundFxEnabled == 1)
			SoundFxEnabled = true;
		else
			SoundFxEnabled = false;
	}
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void Init() {
		currentState = State.START;
		oldState = State.START;
		tgGameOver.enabled = false;
		firstKick = false;
	}

	// Update is called once per frame
	void Update () {
		switch (currentState) 
		{
		case State.START:
			break;
		case State.PLAYING:
			break;
		case State.PAUSED:
			break;
		case State.WIN:
			break;
		case State.LOSE:
			break;
		case State.GAMEOVER:
			break;
		}
	}
	
	private void OnGUI(){
		GUI.skin = null;
		if (SoundFxEnabled)
		{
			texSoundFX = texSoundFX_ON;
		}
		else
		{
			texSoundFX = texSoundFX_OFF;
		}
		// The sound toggle uses the default skin, because GUI.skin was cleared above. It is drawn
		// in every state at 89% of screen width and 1% of screen height, 52 pixels square.
		if(GUI.Button(new Rect(Screen.width * 0.89f, Screen.height * 0.01f, 52, 52), texSoundFX))
		{
			if (SoundFxEnabled)
			{
				SoundFxEnabled = false;
				PlayerPrefs.SetInt("SoundFxEnabled", 0);
			}
			else
			{
				SoundFxEnabled = true;
				PlayerPrefs.SetInt("SoundFxEnabled", 1);
			}
		}
		GUI.skin = skin;
		switch (currentState)
		{
		case State.START:
			{
				Vector2 v2;
				string title = ":: CHOOSE GAME LEVEL ::";
				v2 = CalcSizeLabel(title);
				GUI.BeginGroup(new Rect(Screen.width * 0.5f - 150, Screen.height * 0.4f - 200, 300, 600), string.Empty);
				// Centres the title in the 300-pixel group: a label 120 pixels wide starts at x =
				// 150 - 60 = 90.
				GUI.Label(new Rect(150 - v2.x * 0.5f ,v2.y, 300, 40), title);
				string sButton;
				sButton = "AMATEUR";
				if(GUI.Button(new Rect(0, 50, 300, 40), sButton))
				{
					ChooseGameLevel(GameLevel.AMATEUR);
				}
				sButton = "PROFESSIONAL";
				if(GUI.Button(new Rect(0, 100, 300, 40), sButton))
				{
					ChooseGameLevel(GameLevel.PROFESSIONAL);
				}
				sButton = "INTERNATIONAL";
				if(GUI.Button(new Rect(0, 150, 300, 40), sButton))
				{
					ChooseGameLevel(GameLevel.INTERNATIONAL);
				}
				if(GUI.Button(new Rect(0, 540, 300, 40), "EXIT"))
				{
					GameExit();
				}
				GUI.EndGroup ();
			}
			break;
		case State.PLAYING:
			
			break;
		case State.PAUSED:
			
			break;
		case State.WIN:
			
			break;
		case State.LOSE:
			
			break;
		case State.GAMEOVER:
			Vector2 vButton;
			string nameButton;
			nameButton = "PLAY AGAIN";
			vButton = CalcSizeButton(nameButton);
			// The group is twice the measured button width and centred horizontally. It holds two
			// double-height buttons stacked at y 0 and y = 2 × button height.
			GUI.BeginGroup(new Rect(Screen.width * 0.5f - vButton.x, Screen.height * 0.6f, vButton.x * 2, vButton.y * 4), string.Empty);
			if(GUI.Button(new Rect(0, 0, vButton.x * 2, vButton.y * 2), nameButton))
			{
				Application.LoadLevel("Game");
			}
			if(GUI.Button(new Rect(0, vButton.y * 2, vButton.x * 2, vButton.y * 2), "EXIT"))
			{
				GameExit();
			}
			GUI.EndGroup ();
			break;
		}
	}

	void GameExit()
	{
		Application.Quit();
	}
	
	void ChooseGameLevel(GameLevel gameLevel)
	{
		currentGameLevel = gameLevel;
		switch (gameLevel)
		{
		case GameLevel.AMATEUR:
			// balls is indexed 0, 1 and 2 for AMATEUR, PROFESSIONAL and INTERNATIONAL and needs
			// all three entries. The two balls not chosen lose their wide colliders.
			currentBall = balls[0];
			balls[1].WideCollider.enabled = false;
			balls[2].WideCollider.enabled = false;
			break;
		case GameLevel.PROFESSIONAL:
			currentBall = balls[1];
			balls[0].WideCollider.enabled = false;
			balls[2].WideCollider.enabled = false;
			break;
		case GameLevel.INTERNATIONAL:
			currentBall = balls[2];
			balls[0].WideCollider.enabled = false;
			balls[1].WideCollider.enabled = false;
			break;
		}
		ChangeState(State.PLAYING, false);
	}
	
	Vector2 CalcSizeLabel(string theString) {
		return GUI.skin.label.CalcSize(new GUIContent(theString));
	}
	
	Vector2 CalcSizeButton(string theString) {
		return GUI.skin.button.CalcSize(new GUIContent(theString));
	}
	
	public void ChangeState(State newState, bool repeatState = false)
	{
		// Entering the current state again is ignored unless repeatState is true, so enter actions
		// run once per change. oldState keeps the state being left.
		if ((currentState == newState) && (repeatState == false)) return;
		oldState = currentState; 
		currentState = newState;
		switch (currentState)
		{
		case State.START:
			break;
		case State.PLAYING:
			OnStatePlaying();
			break;
		case State.PAUSED:
			break;
		case State.WIN:
			break;
		case State.LOSE:
			OnStateLose();
			break;
		case State.GAMEOVER:
			break;
		}
	}
	
	void OnStatePlaying()
	{
		// desabilitando botoes do google
		GameObject.Find("GPGSCanvasUIManager").GetComponent<GPGSCanvasUIManager>().DisableButtons();
		
		guiTitle.enabled = false;
		// The chosen ball is placed 6 units above its parent's origin before the players switch to
		// their level scores.
		currentBall.transform.localPosition = new Vector3(0,6.0f,0);
		foreach (Player player in players) 
		{
			player.PlayGameLevel(currentGameLevel);
		}
		if (SoundFxEnabled)
		{
			audio.clip = whistles[0];
			audio.Play();
		}
	}

	void OnStateLose()
	{
		// Habilitando botoes do google
		GameObject.Find("GPGSCanvasUIManager").GetComponent<GPGSCanvasUIManager>().EnableButtons();
		
		guiTitle.enabled = true;
		tgGameOver.enabled = true;
		foreach (Player player in players) 
		{
			// Each player's score goes to the leaderboard of the level being played.
			GooglePlayGameServices.SubmitScore(player.score.currentScore, GetLeaderboardCode());
		}
		if (SoundFxEnabled)
		{
			// Random.Range with ints excludes the upper bound, so one of whistles[1] to
			// whistles[3] plays; whistles[0] is the start whistle.
			audio.clip = whistles[UnityEngine.Random.Range(1, 4)];
			audio.Play();
		}
		foreach (Player player in players) 
		{
			player.score.PlaySoundFinish();
		}

		// ShowAds waits 2.5 seconds, shows an ad, then moves to GAMEOVER, which draws the PLAY
		// AGAIN and EXIT buttons.
		StartCoroutine(ShowAds());

	}
	
	IEnumerator ShowAds()
	{
		yield return new WaitForSeconds(2.5f);
		UnityAdvertisement.instance.ShowAd();
		ChangeState(State.GAMEOVER);
	}
	
	string GetLeaderboardCode() 
	{
		// The AMATEUR leaderboard is the starting value, kept if the level matches no case.
		string leaderboardCode = AchievementsManager.LBD_AMATEUR;
		switch (currentGameLevel)
		{
		case GameLevel.AMATEUR:
			leaderboardCode = AchievementsManager.LBD_AMATEUR;//AMATEUR	
			break;
		case GameLevel.PROFESSIONAL:
			leaderboardCode = AchievementsManager.LBD_PROFESSIONAL;//PROFESSIONAL	
			break;
		case GameLevel.INTERNATIONAL:
			leaderboardCode = AchievementsManager.LBD_INTERNATIONAL;//INTERNATIONAL	
			break;
		}
		return leaderboardCode;
	}
	
	string GetLevelName() 
	{
		string levelName = "Amateur";
		switch (currentGameLevel)
		{
		case GameLevel.AMATEUR:
			levelName = "Amateur";	
			break;
		case GameLevel.PROFESSIONAL:
			levelName = "Professional";	
			break;
		case GameLevel.INTERNATIONAL:
			levelName = "International";	
			break;
		
		}
		return levelName;
	}

	internal void BallGround(Ball ball)
	{
		// Floor contact ends the round only after the first kick, and only for the ball in play.
		// The ball dropped at the start of a round and the unused balls therefore cause no loss.
		// Ball stops reporting floor contact once it is marked GAMEOVER.
		if (firstKick && (currentBall == ball))
		{
			ball.currentState = Ball.State.GAMEOVER;
			ball.player.ChangeState(Player.State.GAMEOVER);
			ChangeState(GameManager.State.LOSE);
		}
	}
}
