/*
 * Builds each scene in code: Register maps scene names to builder methods, and the host's Load
 * calls the matching builder, which creates the objects and sets every field the scripts read.
 * Game first makes template objects (font, letter, trash) and passes them through Host.Asset so
 * they sit outside the scene. It then builds the camera, manager, goal, player, per-level scores
 * and balls, field pieces, trash spawner and sign-in UI, and wires them to one another. Object
 * names matter, because the host's commands find colliders and buttons by name. LevelTest makes a
 * small scene of services and two scene-change buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes that the Unity editor would hold, wiring every reference that the
/// scripts read, with blank placeholder art.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Game builds one Score and one Ball per entry, both with Select in this order, so
	/// player.scoresGameLevel[i] and gameManager.balls[i] belong to the same level.
	/// </summary>
	static readonly string[] levels = { "AMATEUR", "PROFESSIONAL", "INTERNATIONAL" };

	public static void Register() {
		// Layer 8 is where each ball's wide collider goes, so after this
		// LayerMask.NameToLayer("BallWideCollision") gives 8, and a mask of 1 << 8 (256) lets
		// Physics.Raycast see only those colliders.
		LayerMask.names[8] = "BallWideCollision";
		Host.Register("Game", Game);
		// Main builds the same scene as Game.
		Host.Register("Main", Game);
		Host.Register("LevelTest", LevelTest);
	}

	static GameObject Make(string name, Vector3 position = default, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

	/// <summary>
	/// Gives the eight corners of a box width by height by 0.1, centred on the origin; for a glyph,
	/// 0.5 by 0.6 gives x ±0.25, y ±0.3 and z ±0.05, so Mesh.bounds reports extents (0.25, 0.3,
	/// 0.05).
	/// </summary>
	static Mesh Box(string name, float width, float height) {
		float x = width / 2, y = height / 2, z = 0.05f;
		return new Mesh { name = name, vertices = new[] { -x, x }.SelectMany(a => new[] { -y, y }.SelectMany(b => new[] { new Vector3(a, b, -z), new Vector3(a, b, z) })).ToArray() };
	}

	static TextGenerator Text(GameObject go, string text, GameObject font, GameObject letter) {
		TextGenerator tg = go.AddComponent<TextGenerator>();
		tg.fontModel = font;
		tg.fontStyle = letter;
		tg.uString = new[] { text };
		tg.startDelay = 0;
		tg.newCharDelay = 0.02f;
		tg._centerAlign = true;
		return tg;
	}

	/// <summary>
	/// The lower-cased name becomes the sprite name that the host's show command prints (Login
	/// gives login), and the object name is what its press command looks up to fire onClick.
	/// </summary>
	static Button UIButton(string name, Transform parent, Action onClick) {
		GameObject go = Make(name, default, parent);
		Button button = go.AddComponent<Button>();
		button.image = go.AddComponent<Image>();
		button.image.sprite = new Sprite { name = name.ToLower() };
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The first object's name is fixed: GPGSUnityPlugin.BeginUserInitiatedSignIn finds
	/// GooglePlayGameServices by this name to send it OnSignInSucceeded.
	/// </summary>
	static void Services() {
		Make("GooglePlayGameServices").AddComponent<GooglePlayGameServices>();
		Make("UnityAdvertisement").AddComponent<UnityAdvertisement>();
	}

	static void Game() {
		// The font is an asset whose children are named uChar_ plus the character, and each
		// carries a box mesh named after that character.
		GameObject font = Host.Asset(Make("Font"));
		foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
			Make("uChar_" + c, default, font.transform).AddComponent<MeshFilter>().sharedMesh = Box(c.ToString(), 0.5f, 0.6f);
		GameObject letter = Host.Asset(Make("Letter"));
		letter.AddComponent<MeshFilter>();
		letter.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		letter.AddComponent<TextGeneratorAnimations>()._punchScale = new Vector3(0.5f, 0.5f, 0);

		GameObject camera = Make("Main Camera", new Vector3(0, 6, -10));
		// Camera.main returns only the Camera of an active object with this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject manager = Make("GameManager");
		manager.AddComponent<AudioSource>();
		GameManager gameManager = manager.AddComponent<GameManager>();
		gameManager.skin = new GUISkin();
		gameManager.guiTitle = Make("Title").AddComponent<GUITexture>();
		gameManager.whistles = Clips("whistle_start", "whistle_end_1", "whistle_end_2", "whistle_end_3");
		gameManager.texSoundFX_ON = new Texture { name = "sound_on" };
		gameManager.texSoundFX_OFF = new Texture { name = "sound_off" };
		TextGenerator gameOver = Text(Make("GameOver", new Vector3(0, 9, 0)), "GAME|OVER", font, letter);
		gameOver.removeOldString = true;
		gameOver._alignTime = 0.5f;
		gameOver.loopDelay = -1;
		gameManager.tgGameOver = gameOver;

		GameObject goalObject = Make("Goal", new Vector3(0, 6, 5));
		goalObject.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		Goal goal = goalObject.AddComponent<Goal>();
		goal.gameManager = gameManager;
		goal.lineRenderer = goalObject.AddComponent<LineRenderer>();

		GameObject playerObject = Make("Player");
		playerObject.AddComponent<AudioSource>();
		Player player = playerObject.AddComponent<Player>();
		player.gameManager = gameManager;
		player.booes = Clips("boo_1", "boo_2");
		player.cheers = Clips("cheers_1", "cheers_2");
		gameManager.players = new[] { player };

		player.scoresGameLevel = levels.Select((level, i) => {
			GameObject go = Make("Score" + level, new Vector3(0, 12, 0));
			go.AddComponent<AudioSource>();
			Score score = go.AddComponent<Score>();
			score.strGameLevel = level;
			score.gameManager = gameManager;
			score.soundGoodWork = new AudioClip { name = "good_work" };
			score.soundBadWork = new AudioClip { name = "bad_work" };
			score.textGenerator = Text(go, level + "|0000000", font, letter);
			score.textGenerator.enabled = false;
			return score;
		}).ToArray();
		// The player starts on the first level's score, AMATEUR.
		player.score = player.scoresGameLevel[0];

		gameManager.balls = levels.Select(level => {
			GameObject go = Make("Ball" + level, new Vector3(0, 6, 0));
			go.tag = "Ball";
			go.AddComponent<SphereCollider>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<AudioSource>();
			Ball ball = go.AddComponent<Ball>();
			ball.gameManager = gameManager;
			ball.player = player;
			ball.soundErrors = Clips("error");
			ball.soundBallKick = Clips("kick_1", "kick_2");
			ball.soundBallGround = Clips("ground");
			// The wide collider is a child at the ball's own position with radius 1.5, three times
			// the sphere's default of 0.5; its name, such as BallAMATEURWide, is what the host's
			// collide and trigger commands use to find it.
			GameObject wide = Make("Ball" + level + "Wide", go.transform.position, go.transform);
			wide.tag = "BallWideCollision";
			wide.layer = 8;
			ball.WideCollider = wide.AddComponent<SphereCollider>();
			ball.WideCollider.radius = 1.5f;
			return ball;
		}).ToArray();

		GameObject net = Make("Net", new Vector3(0, 3, 6));
		net.AddComponent<BoxCollider>().size = new Vector3(8, 4, 2);
		net.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		net.AddComponent<Net>();
		GameObject floor = Make("Floor");
		floor.tag = "Floor";
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 0.2f, 40);
		floor.AddComponent<Floor>().gameManager = gameManager;
		// The posts stand at x -4 and 4, at the net's height and depth, so they mark the ends of
		// the 8-wide net.
		foreach (var (name, x) in new[] { ("PostLeft", -4f), ("PostRight", 4f) }) {
			GameObject go = Make(name, new Vector3(x, 3, 6));
			go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 4, 0.2f);
			go.AddComponent<AudioSource>();
			Post post = go.AddComponent<Post>();
			post.gameManager = gameManager;
			post.hits = Clips("post_clang");
		}
		Banner banner = Make("Banner", new Vector3(0, 1, 10)).AddComponent<Banner>();
		banner.targetTime = 4;
		banner.rotationTime = 1;
		banner.easeType = iTween.EaseType.easeInOutSine;

		GameObject trash = Host.Asset(Make("Trash"));
		trash.AddComponent<Rigidbody>();
		trash.AddComponent<Trash>();
		TrashSpawner spawner = Make("TrashSpawner", new Vector3(0, 1, -8)).AddComponent<TrashSpawner>();
		spawner.trashPrefab = trash.transform;
		// Makes three spawn points at x -3, 0 and 3 as children of the spawner; the trash prefab
		// is handed over as its Transform.
		spawner.trashPoints = new[] { -3f, 0, 3 }.Select(x => Make("TrashPoint", new Vector3(x, 1, -8), spawner.transform).transform).ToArray();
		player.trashSpawner = spawner;

		GPGSCanvasUIManager ui = Make("GPGSCanvasUIManager").AddComponent<GPGSCanvasUIManager>();
		ui.login = UIButton("Login", ui.transform, ui.Login);
		ui.logout = UIButton("Logout", ui.transform, ui.Logout);
		ui.leaderboards = UIButton("Leaderboards", ui.transform, ui.ShowLeaderboards);
		ui.achievements = UIButton("Achievements", ui.transform, ui.ShowAchievements);
		ui.quality = UIButton("Quality", ui.transform, ui.ShadowsToggle);
		ui.shadowOnSprite = new Sprite { name = "shadows_on" };
		ui.shadowOffSprite = new Sprite { name = "shadows_off" };
		Services();
	}

	static void LevelTest() {
		Services();
		Make("TestUnityAds").AddComponent<TestUnityAds>();
		Testing testing = Make("Testing").AddComponent<Testing>();
		// Both buttons hang under Testing, so the host's "press ChangeScene" or "press
		// ChangeSceneMain" fires the matching Testing method.
		UIButton("ChangeScene", testing.transform, testing.ChangeScene);
		UIButton("ChangeSceneMain", testing.transform, testing.ChangeSceneMain);
	}
}
