using UnityEngine;
using System;

/// <summary>
/// Calls run once the tweens on its object are over, then removes itself.
/// </summary>
public class AfterTween : MonoBehaviour {
	public Action run;

	void Update () {
		foreach (SimpleTween t in GetComponents<SimpleTween> ())
			if (!t.finished)
				return;
		if (run != null)
			run ();
		run = null;
		Destroy (this);
	}
}
