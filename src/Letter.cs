/*
 * Builds and animates one draggable letter tile. Create instantiates the cached prefab at a random
 * spot, scales it and links its Drag to the grid and drop zone. SetImage cross-fades the tile
 * background. MakeImmutable fades the tile out for good and then blocks any further image changes.
 * Update keeps the shadow offset under the tile.
 */
using UnityEngine;

public class Letter : MonoBehaviour {

	static public float size = 80;
	static public float big_size = 80;

	static public string sprite_normal = "Char_Default";
	static public string sprite_ok     = "Char_Good";
	static public string sprite_error  = "Char_Bad";

	static GameObject prefab = null;

	public bool immutable = false;
	private int id = -1;
	public string letter;
	public string spriteName = sprite_normal;
	public Drag drag;

	void Start() {

	}

	/// <summary>
	/// Setting a different value sends ChangeIndex to the object's components; setting the same
	/// value sends nothing.
	/// </summary>
	public int index {
		get {
			return id;
		}
		set {
			if (id == value)
				return;
			id = value;
			SendMessage ("ChangeIndex");
		}
	}

	Letter Init(string letter) {
		this.letter = letter;
		// id already starts at -1, so on a fresh tile this assignment sends no ChangeIndex
		// message.
		this.index = -1;
		drag = SuckLess.Get<Drag> (gameObject);
		return this;
	}

	static public Letter Create(GameObject container, GameObject grid, GameObject dropzone, string c) {
		if (prefab == null) {
			// The prefab is loaded from Resources once and kept in the static field for every
			// later tile.
			prefab = (GameObject)Resources.Load ("Letter", typeof(GameObject));
		}
		var go = Object.Instantiate<GameObject> (prefab);
		SuckLess.WithParent (go, container);
		go.transform.parent = container.transform;
		go.transform.localPosition = shuffledPoint ();
		var ownSize = SuckLess.Size (go, false);
		SuckLess.WithScale (go.transform, (Vector2)(big_size * SuckLess.Inv (ownSize)));
		go.name = "Letter " + c;
		var let = SuckLess.Add<Letter> (go).Init (c);
		go.GetComponentInChildren<UILabel> ().text = c;
		var d = go.GetComponent<Drag> ();
		d.letter = let;
		d.grid = grid;
		d.dropzone = dropzone;
		SuckLess.Child (go, "Halo").active = false;
		SuckLess.Get<UISprite> (go, "BackgroundChange")
				.gameObject.active = false;

		return let;
	}
	
	static Vector3 shuffledPoint() {
		var x = 100 + Random.value * 400;
		// Spawn points fall between 100 and 500 in x and between -150 and -250 in y, in local
		// units.
		var y = 150 + Random.value * 100;
		return new Vector3 (x, -y, 0);
	}

	public void MakeImmutable () {
		if (immutable)
			return;
		immutable = true;
		GameObject go = gameObject;
		var bg = SuckLess.Get<UISprite> (go, "Background");
		var bg2 = SuckLess.Get<UISprite> (go, "BackgroundChange");
		var sha = SuckLess.Get<UISprite> (go, "Shadow");
		var lbl = SuckLess.Get<UILabel> (go, "Label");
		// Over 0.3 seconds the background and shadow fade from alpha 1 to 0 and the label goes
		// from white to black; the finish handler then zeroes every alpha, including
		// BackgroundChange.
		SuckLess.Add<TweenV3> (go).WithLength (0.3f).OnFinish ( () => {
			bg.alpha = 0f;
			bg2.alpha = 0f;
			sha.alpha = 0f;
			lbl.color = new Color(0,0,0);
		}).run = dt => {
			var dt2 = 1 - dt;
			bg.alpha = dt2;
			sha.alpha = dt2;
			lbl.color = new Color(dt2,dt2,dt2);
		};
	}

	public void SetImage (string name) {
		if (immutable)
			return;
		// spriteName is set before the fade starts, so asking for the same name again while the
		// fade runs returns here.
		if (name == this.spriteName) {
			return;
		}
		GameObject go = gameObject;
		UISprite  bg = SuckLess.Get<UISprite> (go, "Background");
		UISprite bg2 = SuckLess.Get<UISprite> (go, "BackgroundChange");

		spriteName = name;
		bg2.spriteName = name;
		bg2.alpha = 0;
		bg2.gameObject.active = true;
		var tween = SuckLess.Add<SimpleTween> (go);
		tween.length = 0.2f;
		tween.onFinnish = () => {
			bg.spriteName = bg2.spriteName = name;
			bg2.gameObject.active = false;
		};

		tween.run = dt => {
			bg2.alpha = dt;
		};
		tween.Init ();
	}

	void Update() {
		GameObject bg = SuckLess.Get (gameObject, "Background");
		GameObject shadow = SuckLess.Get (gameObject, "Shadow");

		// The (-5,-5) offset is turned by the inverse of the tile's rotation, so the shadow offset
		// does not turn with the tile; it is then scaled by SuckLess.Inv of the tile's scale.
		var shift = Quaternion.Inverse (gameObject.transform.localRotation) * new Vector3 (-5, -5, 0);
		shift.Scale (SuckLess.Inv (gameObject.transform.localScale));
		shadow.transform.localPosition = bg.transform.localPosition + shift;
	}

}
