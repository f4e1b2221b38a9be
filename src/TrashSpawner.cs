/*
 * Spawns one trash instance at each of the trashPoints and gives each a random impulse. ThrowTrash
 * starts a coroutine that spawns one instance per frame.
 */
using UnityEngine;
using System.Collections;

public class TrashSpawner : MonoBehaviour {
	
	public Transform trashPrefab;
	public Transform[] trashPoints;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ThrowTrash()
	{
		StartCoroutine(ThrowTrashCoroutine());
	}
	
	public IEnumerator ThrowTrashCoroutine(){
		for (int i = 0; i < trashPoints.Length; i++){
			
			Transform trash = Instantiate(trashPrefab, trashPoints[i].position, Quaternion.identity) as Transform;
			
			// Integer Random.Range excludes its max, so x runs from -2 to 1 and y from 0 to 9. The
			// vector is then scaled by a float from 0.2 to 1.
			Vector3 impulse = new Vector3(Random.Range(-2,2), Random.Range(0,10), Random.Range(-5,-20)) * Random.Range(0.2f, 1);
			
			trash.rigidbody.AddRelativeForce(impulse, ForceMode.Impulse);
			
			// The same impulse is applied again at a point up to half a unit above or below the
			// center, which also sets the piece spinning.
			trash.rigidbody.AddForceAtPosition(impulse, trash.transform.position + Vector3.up * Random.Range(-0.5f, 0.5f), ForceMode.Impulse);
			// Waits one frame before moving to the next point.
			yield return null;
		}
	}
	
}
