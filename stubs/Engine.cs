// Stand-in for Unity's engine services (UnityEngine): time, input, screen, GUI, audio, meshes, renderers,
// colliders and ray queries (no physics simulation), PlayerPrefs, Application, Debug and Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// Always 1/60 s in this stub, because the host steps a fixed frame, while Unity measures
		/// the real frame time.
		/// </summary>
		public static float deltaTime => Host.dt;
		public static float time => (float)Host.now;
		public static float timeSinceLevelLoad => (float)(Host.now - Host.loadTime);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug {
		public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, and seeded again by Host.Run, so every run draws the same numbers; Unity
		/// seeds its generator differently each run.
		/// </summary>
		internal static System.Random source = new System.Random(0);
		public static int Range(int min, int max) => min + (int)(source.NextDouble() * (max - min));
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
	}

	public static class Screen {
		public static int width => 720;
		public static int height => 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	/// <summary>
	/// Keeps only ints, as key=value lines in the text file at path. The file is read once on first
	/// use and rewritten whole on every SetInt, unlike Unity's platform storage.
	/// </summary>
	public static class PlayerPrefs {
		public static string path;
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (path != null && File.Exists(path))
					foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('=')))
						values[kv[0]] = int.Parse(kv[1]);
				return values;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) {
			Values[key] = value;
			if (path != null) File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class QualitySettings {
		internal static int? level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}

	public static class Application {
		public static void LoadLevel(string name) => Host.loading = name;
		public static void Quit() {
			Host.Print("Application.Quit");
			Host.quit = true;
		}
	}

	public struct LayerMask {
		public static readonly string[] names = new string[32];
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch[] current = new Touch[0];
		internal static KeyCode? key;
		public static Touch[] touches => current;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode code) => key == code;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public Ray ScreenPointToRay(Vector3 position) {
			float t = MathF.Tan(fieldOfView * MathF.PI / 360), h = Screen.height / 2f;
			Vector3 d = new Vector3((position.x - Screen.width / 2f) / h * t, (position.y - h) / h * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			float d = Distance(ray);
			hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return d >= 0 && d <= maxDistance;
		}
		internal virtual float Distance(Ray ray) => -1;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override float Distance(Ray ray) {
			N.Vector3 o = ray.origin - transform.position;
			float b = N.Vector3.Dot(o, ray.direction), c = o.LengthSquared() - radius * radius, disc = b * b - c;
			return disc < 0 || -b + MathF.Sqrt(disc) < 0 ? -1 : MathF.Max(0, -b - MathF.Sqrt(disc));
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Axis-aligned, from transform.position and size only: unlike Unity, rotation, scale and a
		/// centre offset are ignored.
		/// </summary>
		internal override float Distance(Ray ray) {
			N.Vector3 o = ray.origin, d = ray.direction, c = transform.position, h = (N.Vector3)size / 2;
			N.Vector3 t1 = (c - h - o) / d, t2 = (c + h - o) / d, lo = N.Vector3.Min(t1, t2), hi = N.Vector3.Max(t1, t2);
			float near = MathF.Max(lo.X, MathF.Max(lo.Y, lo.Z)), far = MathF.Min(hi.X, MathF.Min(hi.Y, hi.Z));
			return near > far || far < 0 ? -1 : MathF.Max(0, near);
		}
	}

	public class Collision {
		public Collider collider { get; internal set; }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = default;
			bool found = false;
			foreach (GameObject go in Host.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0))
				foreach (Collider c in go.components.OfType<Collider>())
					if (c.enabled && c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance)) {
						hitInfo = hit;
						found = true;
					}
			return found;
		}
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// No mass or force mode: each force is added straight to velocity, and nothing ever moves
		/// the object, since no physics runs.
		/// </summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force;
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
			velocity += force;
			angularVelocity += (Vector3)N.Vector3.Cross(position - transform.position, force);
		}
	}

	public class AudioClip : Object {
		/// <summary>
		/// Fixed at one second for every clip, so isPlaying stays true for one second after Play.
		/// </summary>
		public float length = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		double until;
		public bool isPlaying => Host.now < until;
		public void Play() {
			until = Host.now + clip.length;
			Host.Print("sound " + clip.name + " (" + name + ")");
		}
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class GUITexture : Behaviour { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds {
			get {
				if (vertices.Length == 0) return default;
				N.Vector3 lo = vertices[0], hi = lo;
				foreach (N.Vector3 v in vertices) { lo = N.Vector3.Min(lo, v); hi = N.Vector3.Max(hi, v); }
				return new Bounds { extents = (hi - lo) / 2 };
			}
		}
		public void CombineMeshes(CombineInstance[] combine) =>
			vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint)).ToArray();
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh ??= new Mesh { name = "" }; set => sharedMesh = value; }
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		public Material material { get => sharedMaterial ??= new Material(); set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		internal Color start = Color.white, end = Color.white;
		internal readonly Vector3[] points = new Vector3[2];
		internal float width = 1;
		public void SetColors(Color start, Color end) { this.start = start; this.end = end; }
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public void SetWidth(float start, float end) => width = start;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}

	public class GUIContent {
		internal readonly string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle {
		public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * 10 + 20, 30);
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle(), button = new GUIStyle();
	}

	public static class GUI {
		static GUISkin current;
		static readonly GUISkin standard = new GUISkin();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		internal static readonly List<(string kind, string text, Rect rect)> drawn = new List<(string, string, Rect)>();
		internal static Vector2? click;
		public static GUISkin skin { get => current ?? standard; set => current = value; }

		internal static void Clear() {
			drawn.Clear();
			groups.Clear();
			offset = default;
		}
		static Rect Place(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		public static bool Button(Rect position, string text) {
			Rect r = Place(position);
			drawn.Add(("button", text, r));
			return click is Vector2 p && r.Contains(p);
		}
		public static bool Button(Rect position, Texture image) => Button(position, image.name);
		public static void Label(Rect position, string text) => drawn.Add(("label", text, Place(position)));
		public static void BeginGroup(Rect position, string text) {
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}
		public static void EndGroup() => offset = groups.Pop();
	}
}
