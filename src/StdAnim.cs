using UnityEngine;

/// <summary>
/// Slides target in from `from` on OnEnter and back out on OnLeave; with no from, it comes from
/// above the screen.
/// </summary>
public class StdAnim : MonoBehaviour {
	public GameObject target;
	public Vector3 from;
	public float length = 0.4f;

	Vector3 to;
	bool prepared = false;

	public void Prepare () {
		to = target.transform.localPosition;
		if (from == Vector3.zero)
			from = to + new Vector3 (0, Screen.height, 0);
		prepared = true;
	}

	void OnEnter () {
		Slide (from, to);
	}

	void OnLeave () {
		Slide (to, from);
	}

	void Slide (Vector3 a, Vector3 b) {
		if (!prepared)
			return;
		Transform t = target.transform;
		t.localPosition = a;
		SimpleTween tween = SuckLess.Add<SimpleTween> (gameObject);
		tween.length = length;
		tween.run = dt => {
			t.localPosition = Vector3.Lerp (a, b, dt);
		};
		tween.Init ();
	}
}
