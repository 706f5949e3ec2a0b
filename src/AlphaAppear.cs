using UnityEngine;

/// <summary>
/// Fades in the sprite of its object, then removes itself.
/// </summary>
public class AlphaAppear : MonoBehaviour {
	public float length = 0.5f;

	void Start () {
		UISprite sprite = SuckLess.Get<UISprite> (gameObject);
		sprite.alpha = 0;
		SimpleTween t = SuckLess.Add<SimpleTween> (gameObject);
		t.length = length;
		t.run = dt => {
			sprite.alpha = dt;
		};
		t.onFinnish = () => Destroy (this);
	}
}
