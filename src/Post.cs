/*
 * Shakes this post and, if sound effects are on, plays a random hit clip when a
 * BallWideCollision-tagged collider strikes it.
 */
using System;
using UnityEngine;
public class Post : MonoBehaviour {
	public GameManager gameManager;
	public AudioClip[] hits;

	void OnCollisionEnter (Collision collision){
		if (collision.collider.tag == "BallWideCollision")
		{
			iTween.ShakePosition(gameObject, Vector3.one * 0.05f, 0.2f);
			if (gameManager.SoundFxEnabled)
			{
				audio.clip = hits[(UnityEngine.Random.Range(0,hits.Length))];
				audio.Play();
			}
		}
	}
}
