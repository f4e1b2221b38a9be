/*
 * Turns a touch on a ball into a kick and tracks crowd reactions and score for one player. A touch
 * that begins on the BallWideCollision layer selects the ball. When the touch ends, the ball gets
 * an impulse from Goal.vDirection, and strong or weak kicks feed the cheer and boo counters.
 * GameManager selects the level's Score through PlayGameLevel.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour {
	public enum State {
		START, 			//Estado cuando es presentado
		PLAYING, 		//Estado al estar Jugando
		PAUSED, 		//Estado cuando se pausa
		WIN, 			//Estado cuando se gana 
		LOSE, 			//Estado cuando se pierde
		GAMEOVER 		//Estado cuando finaliza el juego
	};
	
	public Player.State currentState;
	public Player.State oldState;
	public GameManager gameManager;
	public Score[] scoresGameLevel;
	public Score score;
	public bool isTap = false;
	private Ball currentBall;
	private Vector3 touchBeing;
	int maskBall;
	int layerMask;
	
	//add behaviours
	public int booCount = 0;
	public int cheersCount = 0;
	public AudioClip[] booes;
	public AudioClip[] cheers;
	public TrashSpawner trashSpawner;

	// Use this for initialization
	void Start () {
		// A bit mask holding only the BallWideCollision layer, so the tap raycast ignores every
		// other layer.
		maskBall = 1 << LayerMask.NameToLayer("BallWideCollision");
		layerMask = maskBall;
		Init();
	}
	
	void Init() {
		currentState = State.START;
		oldState = State.START;
		isTap = false;
		score.Init();
	}

	// Update is called once per frame
	void Update () {
		switch (currentState)
		{
		case State.START:
			break;
		case State.PLAYING:
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// The ball and the point touched in the Began frame are the ones kicked on Ended.
			Ball currentBallBegin = currentBall;
			Touch[] myTouches = Input.touches;
			
			if (myTouches.Length > 0)
			{
				Touch touch = myTouches[0];
				switch (touch.phase) 
				{
					
				case TouchPhase.Began:
					if (Physics.Raycast(ray, out hit, 200,layerMask))
					{
						isTap = true;
						touchBeing = hit.point;
						// The Ball component is taken from the parent of the hit collider.
						currentBall = hit.collider.transform.parent.GetComponent<Ball>();
						
					}
					break;
				case TouchPhase.Stationary:
					break;
				case TouchPhase.Moved:
					break;
				case TouchPhase.Ended:
					if ((isTap)&&(currentBallBegin != null))
					{
						// Clearing both velocities makes each kick depend only on the new impulse,
						// which is twice the swipe vector applied at the touched point.
						currentBallBegin.rigidbody.velocity = Vector3.zero;
						currentBallBegin.rigidbody.angularVelocity = Vector3.zero;
						currentBallBegin.transform.Rotate(Vector3.up,2);
						currentBallBegin.rigidbody.AddForceAtPosition(Goal.vDirection * 2, touchBeing, ForceMode.Impulse);
						// A swipe longer than 1 counts as a kick, and the 21st kick in a row plays
						// cheers and resets both counters. A shorter swipe resets the cheer run,
						// and the 11th short one since the last reset plays boos, throws trash and
						// takes away 100 points.
						if (Goal.vDirection.magnitude > 1)
						{
							cheersCount++;
							if (cheersCount > 20)
							{
								booCount = 0;
								cheersCount = 0;
								PlayCheers();
							}
							currentBallBegin.player.AddScore(1);
							currentBallBegin.PlaySound_Kick();
						}
						else{
							cheersCount = 0;
							booCount++;
							if (booCount > 10) 
							{
								booCount = 0;
								PlayBoo();
								ThrowTrash();
								currentBallBegin.player.NegativeScore(100);
							}
							currentBallBegin.PlaySound_Error();
						}
						// Set after any kick, weak or strong, which lets GameManager.BallGround
						// end the round on floor contact.
						gameManager.firstKick = true;
					}
					isTap = false;
					break;
				case TouchPhase.Canceled:
					break;
				}
			}
			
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
	void ThrowTrash()
	{
		trashSpawner.ThrowTrash();
	}
	
	void PlayBoo()
	{
		PlaySound(booes);
	}
	
	void PlayCheers()
	{
		PlaySound(cheers);
	}
	
	void PlaySound(AudioClip[] clips)
	{
		// A clip that is already playing is never cut off; the new crowd sound is dropped instead.
		if (gameManager.SoundFxEnabled && !audio.isPlaying)
		{
			audio.clip = clips[(UnityEngine.Random.Range(0,clips.Length))];
			audio.Play();
		}
	}
	
	internal void AddScore(int points)
	{
		score.AddPoints(points);	
	}
	
	internal void NegativeScore(int points)
	{
		score.SubPoints(points);	
	}
	
	public void ChangeState(State newState, bool repeatState = false)
	{
		if ((currentState == newState) && (repeatState == false)) return;
		oldState = currentState; 
		currentState = newState;
		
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
	
	public void PlayGameLevel(GameManager.GameLevel gameLevel)
	{
		switch (gameLevel)
		{
		case GameManager.GameLevel.AMATEUR:
			// scoresGameLevel needs three entries, indexed like the level enum. The chosen Score
			// is reset and its text shown before the state change.
			score = scoresGameLevel[0];
			break;
		case GameManager.GameLevel.PROFESSIONAL:
			score = scoresGameLevel[1];
			break;
		case GameManager.GameLevel.INTERNATIONAL:
			score = scoresGameLevel[2];
			break;
		}
		score.Init();
		score.textGenerator.enabled = true;

		ChangeState(State.PLAYING);
	}
}
