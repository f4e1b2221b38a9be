using UnityEngine;
using UnityEngine.Advertisements;

public class TestUnityAds : MonoBehaviour {


private void Start() {
// Needs a UnityAdvertisement whose Awake already set instance; otherwise this throws.
UnityAdvertisement.instance.ShowAd();
}




	
	// Update is called once per frame
	void Update () {
		
	}
}
