// Stand-in for the iTween tweening library: a small working replacement of the members that the game calls.
// Each tween is a script on the object that it moves: it waits its delay, runs over its time in game time
// (linear easing), and sends its callbacks by name to the scripts of the target object, where one has them.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	/// <summary>
	/// The easing argument is never read here, and only these two ease types are defined, so every
	/// tween runs linearly. iTween itself applies the ease type passed in, or easeOutExpo when none
	/// is given.
	/// </summary>
	public enum EaseType { linear, easeInBounce }

	Hashtable args;
	System.Action<float> step;
	float elapsed, delay, time;

	public static Hashtable Hash (params object[] args) {

		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	public static void ValueTo (GameObject target, Hashtable args) {

		float from = System.Convert.ToSingle (args ["from"]), to = System.Convert.ToSingle (args ["to"]);
		Add (target, args, p => Callback (target, args, "onupdate", from + (to - from) * p));
	}

	public static void MoveTo (GameObject target, Hashtable args) {

		Transform moved = target.transform;
		bool local = args ["islocal"] is true;
		Vector3 to = (Vector3)args ["position"];
		Vector3? from = null;
		Add (target, args, p => {

			from ??= local ? moved.localPosition : moved.position;
			Vector3 position = from.Value + (to - from.Value) * p;
			if (local) moved.localPosition = position; else moved.position = position;
		});
	}

	public static void PunchScale (GameObject target, Hashtable args) {

		Transform punched = target.transform;
		Vector3 amount = (Vector3)args ["amount"];
		Vector3? from = null;
		Add (target, args, p => {

			from ??= punched.localScale;
			punched.localScale = from.Value + amount * ((float)System.Math.Sin (p * System.Math.PI * 2) * (1 - p));
		});
	}

	public static void FadeTo (GameObject target, Hashtable args) {

		Material material = target.GetComponent<Renderer> ().material;
		float to = System.Convert.ToSingle (args ["alpha"]);
		float? from = null;
		Add (target, args, p => {

			from ??= material.color.a;
			material.color.a = from.Value + (to - from.Value) * p;
		});
	}

	public static void ShakePosition (GameObject target, Vector3 amount, float time) {

		Transform shaken = target.transform;
		Vector3? from = null;
		Add (target, Hash ("time", time), p => {

			from ??= shaken.position;
			shaken.position = from.Value + new Vector3 (Random.Range (-amount.x, amount.x), Random.Range (-amount.y, amount.y), 0) * (1 - p);
		});
	}

	static void Add (GameObject target, Hashtable args, System.Action<float> step) {

		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.step = step;
		tween.delay = args ["delay"] == null ? 0f : System.Convert.ToSingle (args ["delay"]);
		tween.time = args ["time"] == null ? 1f : System.Convert.ToSingle (args ["time"]);
	}

	static void Callback (GameObject target, Hashtable args, string name, object value = null) {

		if (args [name] is string method) ((args [name + "target"] as GameObject) ?? target).SendMessage (method, value);
	}

	void Update () {

		elapsed += Time.deltaTime;
		if (elapsed < delay) return;

		float p = System.Math.Min ((elapsed - delay) / time, 1f);
		step (p);
		if (p < 1f) return;

		Callback (gameObject, args, "oncomplete");
		Destroy (this);
	}
}
