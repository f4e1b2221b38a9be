using UnityEngine;
public class Floor : MonoBehaviour {
	public GameManager gameManager;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter (Collider other) {
		Debug.Log(other);
	}
	
	/// <summary>
	/// Contacts with the wide ball collider are detected here but nothing is done with them.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
		if (collision.collider.tag == "BallWideCollision")
		{
		}
	}
}
