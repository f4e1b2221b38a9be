/*
 * Loads the scene "LevelTest" or "Main" by name, one from each public method.
 */
using UnityEngine;

public class Testing : MonoBehaviour {
	public void ChangeScene()
	{
		Application.LoadLevel("LevelTest");
	}
	
	public void ChangeSceneMain()
	{
		Application.LoadLevel("Main");
	}
}
