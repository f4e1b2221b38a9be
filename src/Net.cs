/*
 * Fades the net to 20% alpha while something is inside its trigger. It adds one point to a ball's
 * player on every physics step that the ball stays inside.
 */
using UnityEngine;
public class Net : MonoBehaviour {
	public Ball ball;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter () {
		Color c = renderer.material.color;
		renderer.material.color = new Color(c.r, c.g, c.b, 0.2f);
	}
	
	void OnTriggerStay (Collider other)  {
		if (other.tag == "Ball")
		{
			Ball ball = other.GetComponent<Ball>();
			ball.player.AddScore(1);
		}
	}
	
	void OnTriggerExit () {
		Color c = renderer.material.color;
		renderer.material.color = new Color(c.r, c.g, c.b, 1);
	}
}
