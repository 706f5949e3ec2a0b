using UnityEngine;
using System;

/// <summary>
/// Calls run with dt going from 0 to 1 over length seconds of game time, then onFinnish, and
/// removes itself. It starts at Init, or by itself on its first frame when Init is never called.
/// </summary>
public class SimpleTween : MonoBehaviour {
	public float length = 1f;
	public Action<float> run;
	public Action onFinnish;
	public bool finished = false;

	float begin;
	bool initialized = false;

	public void Init () {
		begin = Time.time;
		initialized = true;
	}

	public SimpleTween WithLength (float l) {
		length = l;
		return this;
	}

	public SimpleTween OnFinish (Action f) {
		onFinnish = f;
		return this;
	}

	void Start () {
		if (!initialized)
			Init ();
	}

	void Update () {
		if (!initialized || finished)
			return;
		float dt = length > 0 ? (Time.time - begin) / length : 1f;
		if (dt < 1f) {
			if (run != null)
				run (dt);
			return;
		}
		finished = true;
		if (run != null)
			run (1f);
		if (onFinnish != null)
			onFinnish ();
		Destroy (this);
	}
}
