/*
 * Spins this object by rotation through iTween each time targetTime seconds pass with no rotation
 * running.
 */
using UnityEngine;
public class Banner : MonoBehaviour {

	public float elapsedmilliseconds = 0;
	public float targetTime = 0;
	private bool isRotating = false;
	public float rotationTime = 0;
	public iTween.EaseType easeType;
	public Vector3 rotation = new Vector3 (180.0f, 0.0f, 0.0f);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		elapsedmilliseconds += Time.deltaTime;
		// The timer is held at zero during a turn, so the wait restarts after RotationEnd. With
		// targetTime 3 and rotationTime 1, turns start near 3 s and 7 s.
		if (isRotating)
			elapsedmilliseconds = 0.0f;
		if (elapsedmilliseconds >= targetTime)
		{
			isRotating = true;
			elapsedmilliseconds = 0;
			iTween.RotateAdd(gameObject, iTween.Hash("amount", rotation, "time", rotationTime , "easeType", easeType, "onComplete", "RotationEnd"));
		}

	}
	
	void RotationEnd ()
	{
		isRotating = false;
	}
}
