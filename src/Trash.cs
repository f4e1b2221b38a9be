/*
 * Destroys its own object a random 5 to 9 whole seconds after it starts.
 */
using UnityEngine;

public class Trash : MonoBehaviour {

	void Start () {
		Destroy(gameObject, Random.Range(5,10));
	}
	
	void Update () {
	
	}
}
