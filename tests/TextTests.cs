/*
 * Tests of TextGenerator, which draws strings such as the score and GAME|OVER with one child per
 * character. They cover how characters are written one by one, centred line by line, punched when
 * they change, rewritten after delays and merged into one mesh; '|' splits the lines.
 */
using UnityEngine;
using Xunit;

public class TextTests : Play {
	[Fact]
	public void TheScoreIsWrittenLetterByLetterInCentredLines() {
		// 0.1 s in, only a prefix of 1 to 10 characters is written; by 0.4 s the whole string is.
		Start("Game", "click AMATEUR", "wait 0.1");
		string partial = Text("ScoreAMATEUR");
		Assert.InRange(partial.Length, 1, 10);
		Assert.StartsWith(partial, "AMATEUR|0000000");
		Do("wait 0.3");
		Assert.Equal("AMATEUR|0000000", Text("ScoreAMATEUR"));
		Transform text = Get<Transform>("ScoreAMATEUR");
		// Children 0 to 6 hold AMATEUR and 8 to 14 the seven digits. So each line is centred on x
		// = 0, and the second line sits 0.3 below the first.
		Assert.Equal(text.GetChild(0).localPosition.x, -text.GetChild(6).localPosition.x, 3);
		Assert.Equal(text.GetChild(8).localPosition.x, -text.GetChild(14).localPosition.x, 3);
		Assert.Equal(text.GetChild(0).localPosition.y - 0.3f, text.GetChild(8).localPosition.y, 3);
	}

	[Fact]
	public void ChangeTextPunchesOnlyTheLettersThatChange() {
		Start("Game", "click AMATEUR", "wait 1.5");
		Transform text = Get<Transform>("ScoreAMATEUR");
		Kicks(1);
		bool punched = false;
		// Over the second after a kick, the last digit, which changes from 0 to 1, is punched at
		// some point. The unchanged digit before it keeps scale 1 throughout.
		for (int i = 0; i < 20; i++) {
			Do("wait 0.05");
			punched |= text.GetChild(14).localScale.x != 1;
			Assert.Equal(Vector3.one, text.GetChild(13).localScale);
		}
		Assert.True(punched);
		Do("wait 1");
		Assert.Equal(Vector3.one, text.GetChild(14).localScale);
		Assert.Equal("AMATEUR|0000001", Text("ScoreAMATEUR"));
	}

	[Fact]
	public void TheTextIsWrittenAgainAfterItsDelay() {
		Start("Game", "click AMATEUR", "wait 0.5");
		// Editing the stored string directly changes nothing until the next rewrite: the old text
		// still shows 5 s later, and the new one 10.5 s later.
		Get<TextGenerator>("ScoreAMATEUR").uString[0] = "AMATEUR|7654321";
		Do("wait 5");
		Assert.Equal("AMATEUR|0000000", Text("ScoreAMATEUR"));
		Do("wait 5.5");
		Assert.Equal("AMATEUR|7654321", Text("ScoreAMATEUR"));
	}

	[Fact]
	public void UpdateTextRemovesTheOldString() {
		Start("Game", "click AMATEUR", "wait 0.5");
		// UpdateText restarts the writing: half a second later GOAL|1 is only partly written, and
		// within 5 s more it is complete. It works the same on the game-over text once the game
		// has ended.
		Get<TextGenerator>("ScoreAMATEUR").UpdateText("GOAL|1");
		Do("wait 0.5");
		Assert.StartsWith("GOAL|1", Text("ScoreAMATEUR"));
		Assert.NotEqual("GOAL|1", Text("ScoreAMATEUR"));
		Do("wait 5");
		Assert.Equal("GOAL|1", Text("ScoreAMATEUR"));
		EndGame();
		Do("wait 1");
		Manager.tgGameOver.UpdateText("GOAL");
		Do("wait 1");
		Assert.Equal("GOAL", Text("GameOver"));
	}

	[Fact]
	public void GameOverLettersGlideIntoPlaceAndMerge() {
		Start("Game", "click AMATEUR");
		// With merging on, the GAME|OVER letters slide in, the first stopping at x 1.35, and 1.5 s
		// later they become one object of 64 vertices. The next UpdateText destroys that mesh,
		// which Object's implicit bool then reports as false. Shorter delays let the text be
		// written again within 3.5 s.
		Manager.tgGameOver._mergeMeshes = true;
		EndGame();
		Do("wait 0.1");
		Transform first = Get<Transform>("GameOver").GetChild(0);
		Assert.InRange(first.localPosition.x, 0.01f, 1.3f);
		Do("wait 0.6");
		Assert.Equal(1.35f, first.localPosition.x, 3);
		Assert.Equal("GAME|OVER", Text("GameOver"));
		Do("wait 1.5");
		string screen = Show();
		Assert.Contains("Text Generator [GAME|OVER... ] at (0, 0, 0) mesh of 64 vertices", screen);
		Assert.DoesNotContain("3d text GameOver", screen);
		Mesh merged = GameObject.Find("Text Generator [GAME|OVER... ]").GetComponent<MeshFilter>().sharedMesh;
		Manager.tgGameOver.UpdateText("GAME|OVER");
		Do("wait 2");
		Assert.False(merged);
		Manager.tgGameOver.newCharDelay = 0.1f;
		Manager.tgGameOver.nextStringDelay = 0.5f;
		Manager.tgGameOver.loopDelay = 0;
		Manager.tgGameOver.UpdateText("GAME|OVER");
		Do("wait 3.5");
		Assert.Equal("GAME|OVER", Text("GameOver"));
	}
}
