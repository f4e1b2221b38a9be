/*
 * End-to-end tests of the Game scene. Each test starts it through Play.Start with a script of
 * input commands (click, touch, collide, trigger, wait, press, key, show), then checks the printed
 * log and the live objects, mainly the GameManager, its balls and the first player's score.
 * Several tests set the score just below a threshold so that one more kick, or the floor, crosses
 * it. Kicks and EndGame from Play supply the swipes: a good one runs from y 640 to 900, a weak one
 * only to 680.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : Play {
	[Fact]
	public void StartSignsInInitialisesAdsAndDrawsTheMenu() {
		// The first frame alone must sign in to Google Play and initialise ads. Menu buttons drawn
		// with the immediate GUI print as gui button lines, and scene buttons print as ui button
		// lines.
		string said = Start("Game", "show");
		Assert.Contains("google play: sign in", said);
		Assert.Contains("ads: initialise", said);
		foreach (string button in new[] { "AMATEUR", "PROFESSIONAL", "INTERNATIONAL", "EXIT", "sound_on" })
			Assert.Contains("gui button '" + button + "'", said);
		// The start signs the player in, so Login stays hidden while Logout and the two Google
		// buttons show.
		Assert.DoesNotContain("ui button Login ", said);
		Assert.Contains("ui button Logout", said);
		Assert.Contains("ui button Leaderboards", said);
		Assert.Contains("ui button Achievements", said);
	}

	[Theory]
	[InlineData(0, "AMATEUR")]
	[InlineData(1, "PROFESSIONAL")]
	[InlineData(2, "INTERNATIONAL")]
	public void ChoosingALevelPlaysItsBallAndScore(int index, string level) {
		// The level names are given in the order of Manager.balls, since balls[index] is expected
		// to become the current ball and to be the only one with its wide collider on.
		string said = Start("Game", "click " + level, "wait 0.5", "show");
		Ball[] balls = Manager.balls;
		Assert.Same(balls[index], Manager.currentBall);
		Assert.All(balls, b => Assert.Equal(b == balls[index], b.WideCollider.enabled));
		// The score text is the level name and a seven-digit, zero-filled score split by '|', e.g.
		// AMATEUR|0000000.
		Assert.Contains("'" + level + "|0000000'", said);
		Assert.Contains("sound whistle_start", said);
		Assert.False(Manager.guiTitle.enabled);
		// (?m) lets ^ match at every line start, so any ui button line still on screen during play
		// fails the test.
		Assert.DoesNotMatch("(?m)^ui button", said);
		// One good swipe scores 1, and the ball then landing on the floor submits that score to
		// the chosen level's leaderboard.
		said = Do("touch began 360 640", "touch ended 360 900", "collide Ball" + level + " Floor");
		Assert.Contains("submit score 1 to LEADERBOARD_ID_" + level, said);
	}

	[Fact]
	public void ASwipeKicksTheBallWithTwiceTheSwipe() {
		Start("Game", "click AMATEUR");
		string said = Kicks(1);
		Rigidbody ball = Manager.balls[0].rigidbody;
		// A 260-pixel swipe gives a direction longer than 1. The ball's velocity must be exactly
		// twice that direction, and its spin 1.5 times its speed, compared to three decimals.
		Assert.True(Goal.vDirection.magnitude > 1);
		Assert.Equal(Goal.vDirection * 2, ball.velocity);
		Assert.Equal(1.5f * ball.velocity.magnitude, ball.angularVelocity.magnitude, 3);
		Assert.Equal(1, Score);
		Assert.Contains("sound kick_", said);
		// The score text lags the score: the new digit only reads in full after half a second.
		Assert.Equal("AMATEUR|0000001", Do("wait 0.5") + Text("ScoreAMATEUR"));
		// A weak kick leaves the velocity and the score unchanged and plays the error sound.
		said = Kicks(1, false);
		Assert.Equal(Goal.vDirection * 2, ball.velocity);
		Assert.Equal(1, Score);
		Assert.Contains("sound error", said);
		// While a finger moves, the swipe line has width 1. 0.4 s later it is 0, and the $ anchor
		// keeps a value such as 0.5 from passing.
		Assert.Contains("width 1", Do("touch began 360 640", "touch moved 360 700", "show"));
		Assert.Matches("(?m)width 0$", Do("wait 0.4", "show"));
	}

	/// <summary>
	/// Every case swipes down from y 640, so the lengths are 40, 260, 360 and 560 pixels, and each
	/// checks the pair of colours the line is drawn with.
	/// </summary>
	[Theory]
	[InlineData(680, "RGBA(1, 1, 1, 1) RGBA(1, 1, 1, 1)")]
	[InlineData(900, "RGBA(0, 1, 1, 1) RGBA(0, 0, 1, 1)")]
	[InlineData(1000, "RGBA(1, 0.92, 0.016, 1) RGBA(1, 0, 0, 1)")]
	[InlineData(1200, "RGBA(1, 0, 0, 1) RGBA(1, 0, 1, 1)")]
	public void TheSwipeLineIsColouredByLength(float endY, string colours) {
		Start("Game", "click AMATEUR");
		Assert.Contains("colours " + colours, Do(Swipe(endY).Append("show").ToArray()));
	}

	[Fact]
	public void TheCrowdCheersTwentyOneGoodKicksAndBoosElevenWeakOnes() {
		// Twenty good kicks and then a weak one set up the count. The weak kick breaks the run, so
		// twenty more good kicks do not cheer, and the twenty-first does.
		Start("Game", "click AMATEUR");
		Kicks(20);
		Kicks(1, false);
		Assert.DoesNotContain("cheers", Kicks(20));
		Assert.Contains("sound cheers_", Kicks(1));
		// Likewise ten weak kicks in a row, even with a second's pause after them, do not boo, and
		// the eleventh does.
		Assert.DoesNotContain("boo", Kicks(10, false) + Do("wait 1"));
		Assert.Contains("sound boo_", Kicks(1, false));
		// The eleven weak kicks cost points: the score earned so far drops to 0, and a score of
		// 150 drops to 50.
		Assert.Equal(0, Score);
		Manager.players[0].score.currentScore = 150;
		Kicks(11, false);
		Assert.Equal(50, Score);
	}

	[Fact]
	public void TheBallInTheNetScoresEveryPhysicsStep() {
		// Only the wide collider entering the net fades it to alpha 0.2. The score then grows
		// while the ball itself is inside, from 0 to 3 within 0.05 s, and by one more after it
		// leaves, with the net back at full alpha.
		Start("Game", "click AMATEUR", "trigger enter Net BallAMATEURWide");
		Renderer net = Get<Renderer>("Net");
		Assert.Equal(0.2f, net.material.color.a);
		Do("wait 0.05", "trigger exit Net BallAMATEURWide", "trigger enter Net BallAMATEUR");
		Assert.Equal(0, Score);
		Do("wait 0.05");
		Assert.Equal(3, Score);
		Do("trigger exit Net BallAMATEUR", "wait 0.05");
		Assert.Equal(4, Score);
		Assert.Equal(1f, net.material.color.a);
	}

	[Fact]
	public void AchievementsUnlockAtTheirExactScores() {
		Start("Game", "click AMATEUR");
		// 99 plus one kick reaches exactly 100 and unlocks the 100-point achievement. The kick to
		// 101 unlocks nothing, and 9999 plus one unlocks the 10000 one.
		Manager.players[0].score.currentScore = 99;
		Assert.Contains("unlock ACHIEVEMENT_ID_00100", Kicks(1));
		Assert.DoesNotContain("unlock", Kicks(1));
		Manager.players[0].score.currentScore = 9999;
		Assert.Contains("unlock ACHIEVEMENT_ID_10000", Kicks(1));
	}

	[Fact]
	public void TheFloorAfterTheFirstKickEndsTheGame() {
		// The floor before any kick leaves the game playing. EndGame kicks once first, so its
		// floor contact loses with a score of 1.
		Start("Game", "click AMATEUR", "collide BallAMATEUR Floor");
		Assert.Equal(GameManager.State.PLAYING, Manager.currentState);
		string said = EndGame();
		Assert.Equal(GameManager.State.LOSE, Manager.currentState);
		Assert.Contains("google play: submit score 1 to LEADERBOARD_ID_AMATEUR", said);
		// The end whistle is one of three numbered sounds, and a score of 1 gets bad_work.
		Assert.Matches("sound whistle_end_[123]", said);
		Assert.Contains("sound bad_work", said);
		// The game-over screen comes 2 s after the loss. The ad follows only half a second later,
		// together with the play-again and exit buttons.
		said = Do("wait 2", "show");
		Assert.Contains("3d text GameOver 'GAME|OVER'", said);
		Assert.Contains("gui texture Title", said);
		Assert.Contains("ui button Logout", said);
		Assert.DoesNotContain("ads:", said);
		said = Do("wait 0.5", "show");
		Assert.Contains("ads: showing", said);
		Assert.Contains("gui button 'PLAY AGAIN'", said);
		Assert.Contains("gui button 'EXIT'", said);
	}

	[Theory]
	[InlineData(100, "sound bad_work")]
	[InlineData(101, "sound good_work")]
	public void OnlyAScoreOverOneHundredEarnsTheGoodWorkSound(int score, string sound) {
		Start("Game", "click AMATEUR");
		Kicks(1);
		Manager.players[0].score.currentScore = score;
		Assert.Contains(sound, Do("collide BallAMATEUR Floor"));
	}

	[Fact]
	public void PlayAgainReloadsTheGameKeepingOneGoogleAndAdsObject() {
		Start("Game", "click AMATEUR");
		GameManager first = Manager;
		GooglePlayGameServices google = GooglePlayGameServices.instance;
		EndGame();
		// After 2.5 s the play-again button is up, and clicking it builds a new GameManager in its
		// start state.
		string said = Do("wait 2.5", "click PLAY AGAIN", "wait 0.1", "show");
		Assert.NotSame(first, Manager);
		Assert.Equal(GameManager.State.START, Manager.currentState);
		// The Google and ads objects survive the reload as the same instances, and each is listed
		// once on screen, so the reload made no duplicate and did not start play again.
		Assert.True(google);
		Assert.Same(google, GooglePlayGameServices.instance);
		Assert.True(UnityAdvertisement.instance);
		Assert.Single(Regex.Matches(said, "^GooglePlayGameServices at", RegexOptions.Multiline));
		Assert.Single(Regex.Matches(said, "^UnityAdvertisement at", RegexOptions.Multiline));
		Assert.DoesNotContain("start play", said);
	}

	[Fact]
	public void ExitAndEscapeQuit() {
		// Three ways out are checked: EXIT on the menu, Escape (which also stops Google Play) and
		// EXIT on the game-over screen.
		Assert.Contains("Application.Quit", Start("Game", "click EXIT"));
		string said = Start("Game", "key Escape");
		Assert.Contains("google play: stop play", said);
		Assert.Contains("Application.Quit", said);
		Start("Game", "click AMATEUR");
		EndGame();
		Assert.Contains("Application.Quit", Do("wait 2.5", "click EXIT"));
	}

	[Fact]
	public void TheSoundButtonMutesAndUnmutesAcrossStarts() {
		// Clicking sound_on stores 0, and the next Start keeps it, since PlayerPrefs outlive a
		// start. Removing "sound_" from the log drops the button names, so any "sound " left would
		// be a played sound.
		Start("Game", "click sound_on");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundFxEnabled"));
		string said = Start("Game", "show", "click AMATEUR", "touch began 360 640", "touch ended 360 900");
		Assert.Contains("gui button 'sound_off'", said);
		Assert.DoesNotContain("sound ", said.Replace("sound_", ""));
		Do("click sound_off");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundFxEnabled"));
		Assert.Contains("sound kick_", Kicks(1));
	}

	[Fact]
	public void TheGoogleButtonsSignInAndOutAndShowWhatWasKept() {
		// With no arguments, Start runs only the Game scene's first frame.
		Start();
		Assert.True(GooglePlayGameServices.isLoginOk);
		string said = Do("press Logout", "show");
		Assert.Contains("google play: sign out", said);
		Assert.Contains("ui button Login ", said);
		Assert.DoesNotContain("ui button Logout", said);
		Assert.DoesNotContain("ui button Leaderboards", said);
		Assert.DoesNotContain("ui button Achievements", said);
		Assert.Contains("ui button Logout", Do("press Login", "show"));
		Assert.True(GooglePlayGameServices.isLoginOk);
		Do("click AMATEUR");
		Manager.players[0].score.currentScore = 99;
		EndGame();
		// The leaderboard shows 100, which is the 99 set above plus the kick inside EndGame, and
		// that score also unlocked the 100-point achievement.
		Assert.Contains("leaderboards: LEADERBOARD_ID_AMATEUR 100", Do("press Leaderboards"));
		Assert.Contains("achievements: ACHIEVEMENT_ID_00100", Do("press Achievements"));
	}

	[Fact]
	public void TheShadowsButtonSetsTheQualityAcrossStarts() {
		string said = Start("Game", "press Quality", "show");
		Assert.Contains("ui button Quality sprite shadows_off", said);
		Assert.Contains("quality level 0", said);
		Assert.Equal(0, PlayerPrefs.GetInt("Quality_Shadows"));
		Assert.Contains("ui button Quality sprite shadows_off", Start("Game", "show"));
		said = Do("press Quality", "show");
		Assert.Contains("ui button Quality sprite shadows_on", said);
		Assert.Contains("quality level 2", said);
		Assert.Equal(1, PlayerPrefs.GetInt("Quality_Shadows"));
	}

	[Fact]
	public void FloorLogsWhatEntersItsTrigger() {
		// The trigger logs the entering collider through Object.ToString, that is its name
		// followed by its full type name in brackets.
		Assert.Contains("BallAMATEUR (UnityEngine.SphereCollider)", Start("Game", "trigger enter Floor BallAMATEUR"));
	}
}
