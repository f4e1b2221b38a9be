/*
 * Tests of scene pieces beside the main game rules: the flipping banner, the goal posts, thrown
 * trash, the ad object and the LevelTest scene with its scene-change buttons. They read positions
 * and rotations from Transforms found by name, or count lines in the log.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class SceneTests : Play {
	/// <summary>
	/// Rotates the up axis by the object's world rotation and keeps its height: 1 when upright, -1
	/// when upside down.
	/// </summary>
	static float Up(string name) => (Get<Transform>(name).rotation * Vector3.up).y;

	[Fact]
	public void TheBannerFlipsEveryTargetTime() {
		// The waits add up: the banner is upright at 3.9 s, flipped by 5.2 s, still flipped at 8.8
		// s and upright again by 10.3 s.
		Start("Game", "wait 3.9");
		Assert.Equal(1, Up("Banner"), 3);
		Do("wait 1.3");
		Assert.Equal(-1, Up("Banner"), 3);
		Do("wait 3.6");
		Assert.Equal(-1, Up("Banner"), 3);
		Do("wait 1.5");
		Assert.Equal(1, Up("Banner"), 3);
	}

	[Fact]
	public void APostShakesAndClangsWhenTheWideColliderHitsIt() {
		// The ball's own collider does not clang, only the wide one. The shaken post is back at
		// (-4, 3, 6) 0.35 s after the hit.
		Assert.DoesNotContain("post_clang", Start("Game", "click AMATEUR", "collide PostLeft BallAMATEUR"));
		Assert.Contains("sound post_clang (PostLeft)", Do("collide PostLeft BallAMATEURWide", "wait 0.05"));
		Transform post = Get<Transform>("PostLeft");
		Assert.NotEqual(new Vector3(-4, 3, 6), post.position);
		Do("wait 0.3");
		Assert.Equal(new Vector3(-4, 3, 6), post.position);
	}

	[Fact]
	public void ThrownTrashLastsFiveToNineSeconds() {
		Start("Game", "click AMATEUR");
		// Eleven weak kicks throw trash. Three clones are listed 4.9 s later, and none are by 9.2
		// s.
		Kicks(11, false);
		Do("wait 0.1");
		Assert.True(GameObject.Find("Trash(Clone)").GetComponent<Rigidbody>().velocity.magnitude > 0);
		Assert.Equal(3, Regex.Matches(Do("wait 4.8", "show"), "Trash\\(Clone\\) at").Count);
		Assert.DoesNotContain("Trash(Clone)", Do("wait 4.3", "show"));
	}

	[Fact]
	public void AnAdIsShownUntilItsResultArrives() {
		Start();
		UnityAdvertisement ads = UnityAdvertisement.instance;
		// The shown flag holds until the ad result, Finished, is logged within 0.05 s.
		ads.ShowAd();
		Assert.True(ads.isAdShown);
		Assert.Contains("Finished", Do("wait 0.05"));
		Assert.False(ads.isAdShown);
	}

	[Theory]
	[InlineData(4.9f, true)]
	[InlineData(5.1f, false)]
	public void AnAdWaitsForReadinessUpToItsTimeout(float readyAfter, bool shown) {
		// The scene holds only a disabled ad object. When readiness comes at 4.9 s the ad is still
		// shown; at 5.1 s it is dropped.
		Host.Register("Offline", () => new GameObject("UnityAdvertisement").AddComponent<UnityAdvertisement>().enabled = false);
		Start("Offline");
		UnityAdvertisement.instance.ShowAd();
		Do("wait " + readyAfter);
		Advertisement.Initialize("ready", false);
		Assert.Equal(shown, Do("wait 0.05").Contains("ads: showing"));
	}

	[Fact]
	public void TestUnityAdsShowsAnAdOnStart() {
		string said = Start("LevelTest", "wait 0.05");
		Assert.Contains("ads: showing", said);
		Assert.Contains("Finished", said);
	}

	[Fact]
	public void TestingLoadsLevelTestAndMain() {
		// ChangeSceneMain loads the Game scene without the TestUnityAds object. ChangeScene loads
		// LevelTest again, which shows a second ad.
		Start("LevelTest", "press ChangeSceneMain", "wait 0.05");
		Assert.Equal(GameManager.State.START, Manager.currentState);
		Assert.Null(GameObject.Find("TestUnityAds"));
		string said = Start("LevelTest", "press ChangeScene", "wait 0.05");
		Assert.Equal(2, Regex.Matches(said, "ads: showing").Count);
	}
}
