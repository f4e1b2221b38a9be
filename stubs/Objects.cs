// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform, with Instantiate, Destroy, SendMessage, coroutines and invokes run by Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed, dying, keep;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			// Every clone is made active here, unlike Unity, where a clone keeps the active state
			// of its original, so an inactive original gives an inactive clone.
			copy.activeSelf = true;
			if (original is GameObject) return copy;
			return copy.components[go.components.IndexOf((Component)original)];
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = (copy as GameObject ?? ((Component)copy).gameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		public static void Destroy(Object obj, float t = 0) {
			if (obj == null) return;
			if (t <= 0) obj.dying = true;
			Host.destroys.Add((obj, Host.now + t));
		}
		public static void DestroyObject(Object obj) => Destroy(obj);
		public static void DestroyImmediate(Object obj) => Host.Remove(obj);
		public static void DontDestroyOnLoad(Object obj) => obj.keep = true;
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public int layer;
		public GameObject(string name = "New Game Object") {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}
		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Names match only as a whole here, unlike Unity, where a name containing '/' is followed
		/// as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public void SendMessage(string methodName, object value = null) {
			// A method that no component has is skipped silently here, unlike Unity, whose default
			// SendMessage logs an error when nothing receives the message.
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				mb.Call(methodName, value);
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { activeSelf = activeSelf, tag = tag, layer = layer };
			Transform t = copy.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			t.SetParent(parent);
			foreach (Component c in components.Skip(1)) copy.components.Add(c.Clone(copy));
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Copy(t);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : class {
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children)
				if (child.gameObject.activeSelf) Collect(child, found);
		}
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		internal Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour mb) mb.awoken = mb.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal void Call(string method, object value = null) {
			var m = GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			object result = m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			if (result is IEnumerator routine) StartCoroutine(routine);
		}
		public void StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			Host.Step(new Host.Routine { owner = this, body = routine });
		}
		public void StartCoroutine(string methodName) => Call(methodName);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.invokes.Add(new Host.Invoke { owner = this, method = methodName, due = Host.now + time, rate = repeatRate });
		public void CancelInvoke() {
			foreach (Host.Invoke i in Host.invokes) if (i.owner == this) i.dead = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => _parent;
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParent(Transform value) {
			_parent?.children.Remove(this);
			_parent = value;
			value?.children.Add(this);
		}
		internal Vector3 lossyScale {
			get {
				Vector3 p = _parent == null ? Vector3.one : _parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				if (_parent != null) local.m *= _parent.localToWorldMatrix.m;
				return local;
			}
		}
		public Vector3 position {
			get => _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint(localPosition);
			set {
				if (_parent == null) { localPosition = value; return; }
				System.Numerics.Matrix4x4.Invert(_parent.localToWorldMatrix.m, out var inverse);
				localPosition = System.Numerics.Vector3.Transform(value, inverse);
			}
		}
		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void Rotate(Vector3 axis, float angle) =>
			localRotation = localRotation * new Quaternion { q = System.Numerics.Quaternion.CreateFromAxisAngle(axis, angle * MathF.PI / 180) };
	}
}
