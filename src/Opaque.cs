/*
 * Fades a full-screen backdrop. Start stretches the BG Popup child to the screen's pixel size, and
 * OnEnter and OnLeave turn tween progress into a panel alpha between 0 and 0.5 over 0.6 seconds.
 */
using UnityEngine;

public class Opaque : MonoBehaviour {

	void Start () {
		var bg = SuckLess.RecChild (gameObject, "BG Popup");
		bg.transform.localScale = new Vector3 (Screen.width, Screen.height, 1);
	}


	public void OnLeave() {
		var p = SuckLess.FindFirst<UIPanel> (gameObject);
		var tween = SuckLess.Add<TweenV3> (gameObject);
		tween.length = 0.6f;
		tween.run = dt => {
			dt = 1 - dt;
			p.alpha = dt * 0.5f;
		};
		tween.Init ();

	}
	public void OnEnter() {
		var p = SuckLess.FindFirst<UIPanel> (gameObject);
		var tween = SuckLess.Add<SimpleTween> (gameObject);
		tween.length = 0.6f;
		tween.run = dt => {
			p.alpha = dt * 0.5f;
		};

	}

}
