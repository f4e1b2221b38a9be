/*
 * Keeps one ad controller alive across scenes: Awake destroys duplicates and stores the survivor
 * in instance. Start initializes Unity Ads when the platform supports it, and ShowAd shows an ad
 * from zoneId once it is ready. The screen is kept awake, and Escape quits the application.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdvertisement : MonoBehaviour
{
    
    private float _startTime;
    private float _deltaTime;
    public bool testMode = false;
    public string unityAdsID = "YOUR_UNITY_ADS_GAME_ID";
    public string zoneId = "defaultVideoAndPictureZone";
    public float timeOut = 5f;
	public bool isAdShown=false;

    public static UnityAdvertisement instance = null;
	
	void Awake ()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

    }

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.debugLevel = Advertisement.DebugLevel.Debug;
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(unityAdsID, testMode);
        }
        else
        {
            Debug.Log("Unity Advertisements Error: Platform not supported");
        }
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void ShowAd()
    {

        StartCoroutine("ShowAdCoroutine");

    }


    IEnumerator ShowAdCoroutine()
    {
        if (Advertisement.isSupported)
        {
            _startTime = Time.timeSinceLevelLoad;

            // Polls readiness once per frame and gives up silently after timeOut seconds, measured
            // from level-load time.
            while (!Advertisement.isReady(zoneId))
            {
                _deltaTime = Time.timeSinceLevelLoad - _startTime;

                if (_deltaTime >= timeOut)
                {
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }

            Advertisement.Show(zoneId, new ShowOptions
            {
                pause = false,
                resultCallback = result =>
                {
                    Debug.Log(result.ToString());
					isAdShown=false;
                }
            });
			// Set right after Show is requested; the result callback clears it when the ad ends.
			isAdShown=true;
        }
    }
}
