using System;
using UnityEngine;
/// <summary>
/// One ball per difficulty level; the game manager picks which one is live and reacts to its floor
/// contacts.
/// </summary>
public class Ball : MonoBehaviour {
	public enum State {
		START, 			//Estado cuando es presentado
		PLAYING, 		//Estado al estar Jugando
		PAUSED, 		//Estado cuando se pausa
		WIN, 			//Estado cuando se gana 
		LOSE, 			//Estado cuando se pierde
		GAMEOVER 		//Estado cuando finaliza el juego
	};
	public Ball.State currentState;
	public Ball.State oldState;
	public GameManager gameManager;

	public Player player;
	public SphereCollider WideCollider;
	public AudioClip[] soundErrors;
	public AudioClip[] soundBallKick;
	public AudioClip[] soundBallGround;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		switch (currentState)
		{
		case Ball.State.START:
			break;
		case Ball.State.PLAYING:
			break;
		case Ball.State.PAUSED:
			break;
		case Ball.State.WIN:
			break;
		case Ball.State.LOSE:
			break;
		case Ball.State.GAMEOVER:
			break;
		}
	}
	
	public void PlaySound_Error()
	{
		PlaySound(soundErrors);
	}

	public void PlaySound_Kick()
	{
		PlaySound(soundBallKick);	
	}

	public void PlaySound_Ground()
	{
		PlaySound(soundBallGround);
	}
	
	private void PlaySound(AudioClip[] clips)
	{
		if (gameManager.SoundFxEnabled)
		{
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Length-1 can be picked; an empty array throws here.
			audio.clip = clips[(UnityEngine.Random.Range(0,clips.Length))];
			audio.Play();
		}
	}

	void OnCollisionEnter (Collision collision){
		if (collision.collider.tag == "Floor")
		{
			PlaySound_Ground();
			// Once the ball is in GAMEOVER, further bounces on the floor still play a sound but no
			// longer report to the game manager.
			if (currentState != State.GAMEOVER)
				gameManager.BallGround(this);
		}
	}
}
