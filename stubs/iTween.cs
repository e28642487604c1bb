// A small working replacement for iTween, not iTween itself: ValueTo tweens a float from "from" to "to" over
// "time" seconds, eased out, sends "onUpdate" with the value each frame and "onComplete" at the end.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutQuad }

	Hashtable args;
	float startTime;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.startTime = Time.time;
	}

	float Get(string key) {
		return System.Convert.ToSingle(args[key]);
	}

	void Update() {
		float t = Mathf.Clamp01((Time.time - startTime) / Get("time"));
		float from = Get("from");
		// EaseOutQuad, the only ease called.
		gameObject.SendMessage((string)args["onUpdate"], from + (Get("to") - from) * t * (2 - t));
		if (t < 1)
			return;
		gameObject.SendMessage((string)args["onComplete"]);
		Destroy(this);
	}
}
