// Stand-in for the Unity player itself (UnityEngine): the scene registry, the frame loop and the input
// commands that play the part of the touch screen, the physics contacts and the display.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Host {
		internal const float dt = 1 / 60f;
		internal class Invoke { public MonoBehaviour owner; public string method; public double due; public float rate; public bool dead; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double wake; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
		static readonly List<(GameObject a, Collider b)> stays = new List<(GameObject, Collider)>();
		static readonly List<Action> contacts = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static double now, loadTime;
		internal static int frame;
		internal static string loading;
		internal static bool quit;

		internal static void Print(string line) => Console.WriteLine(line);
		public static void Register(string name, Action build) => scenes[name] = build;
		internal static void Later(Action action) => later.Add((frame, action));

		/// <summary>Takes the object and its children out of the scene, as a prefab or model asset is.</summary>
		public static GameObject Asset(GameObject go) {
			foreach (Transform child in go.transform.children) Asset(child.gameObject);
			objects.Remove(go);
			return go;
		}

		/// <summary>Loads the scene, runs its first frame, then one command a line until the input ends or the game quits.</summary>
		public static void Run(string scene, TextReader input) {
			foreach (GameObject go in objects.ToArray()) Remove(go);
			invokes.Clear(); routines.Clear(); later.Clear(); destroys.Clear(); stays.Clear(); contacts.Clear();
			now = frame = 0;
			quit = false;
			QualitySettings.level = null;
			Random.source = new System.Random(0);
			Advertisements.Advertisement.Reset();
			GPGSUnityPlugin.Reset();
			loading = scene;
			Load();
			Frame();
			for (string line; !quit && (line = input.ReadLine()) != null;) Command(line);
		}

		static void Load() {
			if (!scenes.TryGetValue(loading, out Action build)) Print("Scene '" + loading + "' couldn't be loaded: it is not registered.");
			else {
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) Remove(go);
				stays.Clear();
				loadTime = now;
				build();
			}
			loading = null;
		}

		internal static void Remove(Object obj) {
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
				go.transform.SetParent(null);
				objects.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
			} else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy;

		/// <summary>The scene's live scripts, each checked again just before its turn.</summary>
		static IEnumerable<MonoBehaviour> Scripts() =>
			objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).Where(Live);

		internal static void Step(Routine r) {
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			r.frame = frame + 1;
			// A WaitForSeconds resumes once now reaches its target, less 1e-6, so float drift in
			// the 1/60 steps can't cost an extra frame; any other yielded value resumes on the
			// next frame.
			r.wake = r.body.Current is WaitForSeconds w ? now + w.seconds - 1e-6 : 0;
			routines.Add(r);
		}

		internal static void Frame() {
			frame++;
			now += dt;
			// Awake waits for the next frame here, while Unity calls it as soon as an active
			// object's script is created.
			foreach (MonoBehaviour mb in Scripts().Where(mb => !mb.awoken)) {
				mb.awoken = true;
				mb.Call("Awake");
			}
			foreach (MonoBehaviour mb in Scripts().Where(mb => !mb.started))
				if (mb.enabled && !mb.dying && !mb.gameObject.dying) {
					mb.started = true;
					mb.Call("Start");
				}
			// OnTriggerStay repeats every frame for each pair entered by a trigger command until
			// its exit command, as long as both ends of the pair still exist.
			foreach (var (a, b) in stays.Where(s => s.a && s.b).ToArray()) a.SendMessage("OnTriggerStay", b);
			foreach (Action contact in contacts) contact();
			contacts.Clear();
			// Only Update and OnGUI run each frame; FixedUpdate and LateUpdate are never called,
			// unlike Unity.
			foreach (MonoBehaviour mb in Scripts().Where(mb => mb.started && mb.enabled)) mb.Call("Update");
			foreach (Invoke i in invokes.ToArray()) {
				if (i.dead || !Live(i.owner)) invokes.Remove(i);
				else if (i.due <= now + 1e-6) {
					if (i.rate > 0) i.due = Math.Max(i.due + i.rate, now + 1e-6);
					else invokes.Remove(i);
					i.owner.Call(i.method);
				}
			}
			invokes.RemoveAll(i => i.dead);
			foreach (Routine r in routines.ToArray())
				if (!Live(r.owner)) routines.Remove(r);
				else if (frame >= r.frame && now >= r.wake) Step(r);
			GUI.Clear();
			foreach (MonoBehaviour mb in Scripts().Where(mb => mb.started && mb.enabled)) mb.Call("OnGUI");
			GUI.click = null;
			// Actions queued with Later run in the frame after the one that queued them.
			foreach (var l in later.Where(l => l.frame < frame).ToArray()) {
				later.Remove(l);
				l.action();
			}
			foreach (var d in destroys.Where(d => d.time <= now + 1e-6).ToArray()) {
				destroys.Remove(d);
				Remove(d.obj);
			}
			if (loading != null) Load();
			Input.current = new Touch[0];
			Input.key = null;
		}

		/// <summary>One input command: it applies to the next frame, then runs it (wait runs many, show none).</summary>
		public static void Command(string line) {
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			string error = w[0] switch {
				"wait" when w.Length == 2 && float.TryParse(w[1], out float s) => Wait(s),
				"click" when w.Length > 1 => Click(string.Join(" ", w.Skip(1))),
				"press" when w.Length == 2 => Press(w[1]),
				"touch" when w.Length == 4 && Enum.TryParse(w[1], true, out TouchPhase p) && float.TryParse(w[2], out float x) && float.TryParse(w[3], out float y) => Touch(p, x, y),
				"key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode k) => Key(k),
				"collide" when w.Length == 3 => Contact(w[1], w[2], (a, b) => {
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
				}),
				"trigger" when w.Length == 4 && w[1] == "enter" => Contact(w[2], w[3], (a, b) => {
					a.gameObject.SendMessage("OnTriggerEnter", b);
					stays.Add((a.gameObject, b));
				}),
				"trigger" when w.Length == 4 && w[1] == "exit" => Contact(w[2], w[3], (a, b) => {
					stays.Remove((a.gameObject, b));
					a.gameObject.SendMessage("OnTriggerExit", b);
				}),
				"show" => Show(),
				_ => "unknown command",
			};
			if (error != null) Print("bad line '" + line + "': " + error);
		}

		static string Wait(float seconds) {
			for (int i = (int)Math.Round(seconds / dt); i > 0 && !quit; i--) Frame();
			return null;
		}

		static string Click(string text) {
			var button = GUI.drawn.FirstOrDefault(d => d.kind == "button" && d.text == text);
			if (button.text == null) return "no button '" + text + "' on screen";
			GUI.click = new Vector2(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
			return Wait(dt);
		}

		static string Press(string name) {
			Button button = GameObject.Find(name)?.GetComponent<Button>();
			if (button == null) return "no active button '" + name + "'";
			contacts.Add(button.onClick.Invoke);
			return Wait(dt);
		}

		static string Touch(TouchPhase phase, float x, float y) {
			Input.current = new[] { new Touch { phase = phase } };
			Input.mousePosition = new Vector3(x, y, 0);
			return Wait(dt);
		}

		static string Key(KeyCode key) {
			Input.key = key;
			return Wait(dt);
		}

		/// <summary>
		/// Collision and trigger messages come only from these commands, as no physics runs. The
		/// callback is queued, then sent early in the next frame, before Update, with the first
		/// Collider component of each named object.
		/// </summary>
		static string Contact(string first, string second, Action<Collider, Collider> send) {
			Collider a = GameObject.Find(first)?.GetComponent<Collider>(), b = GameObject.Find(second)?.GetComponent<Collider>();
			if (a == null || b == null) return "no active collider '" + (a == null ? first : second) + "'";
			contacts.Add(() => send(a, b));
			return Wait(dt);
		}

		static string Show() {
			foreach (var d in GUI.drawn) Print("gui " + d.kind + " '" + d.text + "' at " + d.rect);
			foreach (GameObject go in objects.Where(o => o.activeInHierarchy)) {
				foreach (Button b in go.components.OfType<Button>()) Print("ui button " + go.name + " sprite " + b.image?.sprite?.name);
				if (go.GetComponent<GUITexture>() is GUITexture t && t.enabled) Print("gui texture " + go.name);
				string text = Spell(go.transform);
				if (text != "") Print("3d text " + go.name + " '" + text + "'");
				if (go.transform.parent == null) Print(Describe(go));
			}
			if (QualitySettings.level != null) Print("quality level " + QualitySettings.level);
			return null;
		}

		static string Spell(Transform t) {
			string text = "";
			float? y = null;
			foreach (Transform c in t.children.Where(c => c.gameObject.activeSelf))
				if (c.GetComponent<MeshFilter>()?.sharedMesh?.name is string glyph && glyph != "") {
					if (y != null && Math.Abs(c.localPosition.y - y.Value) > 1e-3) text += "|";
					y = c.localPosition.y;
					text += glyph;
				}
			return text;
		}

		static string Describe(GameObject go) {
			string s = go.name + " at " + go.transform.position;
			if (!go.transform.rotation.q.IsIdentity) s += " rotation " + go.transform.rotation;
			foreach (Component c in go.components)
				s += c switch {
					Rigidbody r => " velocity " + r.velocity,
					LineRenderer l => " line " + l.points[0] + " to " + l.points[1] + " colours " + l.start + " " + l.end + " width " + l.width.ToString("0.##"),
					Renderer r when r.sharedMaterial != null => " colour " + r.sharedMaterial.color,
					MeshFilter f when f.sharedMesh != null => " mesh of " + f.sharedMesh.vertices.Length + " vertices",
					_ => "",
				};
			return s;
		}
	}
}
