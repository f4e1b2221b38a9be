/*
 * Base for every game test. Start runs a scene through Host.Run with the commands joined by
 * newlines, and Do sends further commands one by one; each returns only the console text written
 * since the call began. The constructor sets both PlayerPrefs keys to 1, registers the scenes and
 * sends Console output to one StringWriter per test object. Parallel runs are turned off because
 * the host, the prefs and the console are shared.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes through the stand-in's input commands, as the start does.</summary>
public abstract class Play {
	readonly StringWriter output = new StringWriter();

	protected Play() {
		PlayerPrefs.SetInt("SoundFxEnabled", 1);
		PlayerPrefs.SetInt("Quality_Shadows", 1);
		Scenes.Register();
		System.Console.SetOut(output);
	}

	/// <summary>A new start of the game: the scene, its first frame, then the commands; returns what it printed.</summary>
	protected string Start(string scene = "Game", params string[] commands) {
		// Clears the kept Google and ads instances and the sign-in flag, so a start does not see
		// what an earlier start left.
		GooglePlayGameServices.instance = null;
		GooglePlayGameServices.isLoginOk = false;
		UnityAdvertisement.instance = null;
		int from = output.GetStringBuilder().Length;
		Host.Run(scene, new StringReader(string.Join("\n", commands)));
		return output.ToString().Substring(from);
	}

	protected string Do(params string[] commands) {
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Host.Command(command);
		return output.ToString().Substring(from);
	}

	protected string Show() => Do("show");

	/// <summary>
	/// Gives an empty string when no 3d text line of that name is on screen.
	/// </summary>
	protected string Text(string name) => Regex.Match(Show(), "3d text " + name + " '(.*)'").Groups[1].Value;

	/// <summary>
	/// Goes through GameObject.Find, so only active objects are found by name.
	/// </summary>
	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	protected static GameManager Manager => Get<GameManager>("GameManager");

	protected static int Score => Manager.players[0].score.currentScore;

	protected static string[] Swipe(float endY) => new[] { "touch began 360 640", "touch ended 360 " + endY };

	/// <summary>
	/// A good swipe runs 260 pixels down (640 to 900), a weak one 40 (640 to 680). The swipes of
	/// all the kicks go in a single Do call.
	/// </summary>
	protected string Kicks(int count, bool good = true) =>
		Do(Enumerable.Repeat(Swipe(good ? 900 : 680), count).SelectMany(s => s).ToArray());

	protected string EndGame() {
		Kicks(1);
		return Do("collide BallAMATEUR Floor");
	}
}
