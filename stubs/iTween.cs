// Our own small replacement for the iTween tweening library: each tween is a component on its target,
// advanced each frame by the frame loop; onStart, onUpdate and onComplete go to the target by SendMessage.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutSine }

	string kind;
	Hashtable args;
	float elapsed;
	Vector3 start;
	Quaternion startRotation;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, "rotate", args);
	public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punchScale", args);
	public static void PunchRotation(GameObject target, Hashtable args) => Launch(target, "punchRotation", args);
	public static void ShakePosition(GameObject target, Vector3 amount, float time) => Launch(target, "shake", Hash("amount", amount, "time", time));
	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
	public static void Stop(GameObject target) {
		foreach (iTween tween in target.components.OfType<iTween>().ToArray()) DestroyImmediate(tween);
	}

	static void Launch(GameObject target, string kind, Hashtable args) {
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind).ToArray()) DestroyImmediate(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	float Number(string key, float otherwise = 0) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	Vector3 amount => (Vector3)args["amount"];

	void Start() {
		if (args["onStart"] is string onStart) gameObject.SendMessage(onStart);
		bool local = args["islocal"] is true;
		start = kind == "punchScale" ? transform.localScale : local || kind == "shake" ? transform.localPosition : transform.position;
		startRotation = transform.localRotation;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float p = Math.Min(1, elapsed / Number("time", 1)), eased = args["easeType"] is EaseType.easeInOutSine ? (1 - MathF.Cos(MathF.PI * p)) / 2 : p;
		float punch = MathF.Sin(p * 6 * MathF.PI) * (1 - p);
		switch (kind) {
		case "move":
			Vector3 to = new Vector3(Number("x", start.x), Number("y", start.y), Number("z", start.z));
			// Moves ignore easeType and run linearly here, unlike iTween, which eases every move
			// and uses easeOutExpo when no easeType is given.
			Vector3 at = start + (to - start) * p;
			if (args["islocal"] is true) transform.localPosition = at; else transform.position = at;
			break;
		case "rotate": transform.localRotation = startRotation * Quaternion.Euler(amount * eased); break;
		case "punchScale": transform.localScale = start + amount * punch; break;
		case "punchRotation": transform.localRotation = startRotation * Quaternion.Euler(amount * punch); break;
		case "shake":
			Vector3 a = amount * (1 - p);
			transform.localPosition = start + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
			break;
		case "value": gameObject.SendMessage((string)args["onUpdate"], Number("from") + (Number("to") - Number("from")) * p); break;
		}
		if (p < 1) return;
		if (args["onComplete"] is string onComplete) gameObject.SendMessage(onComplete);
		Destroy(this);
	}
}
