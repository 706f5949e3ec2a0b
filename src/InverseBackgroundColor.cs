/*
 * Switches a button between a pressed look and a released look each time OnPress reports a press
 * change. Start caches the background, shadow, icon and money sprites and every child label, and
 * OnPress restyles all of them together.
 */
using UnityEngine;
using System.Collections;

public class InverseBackgroundColor : MonoBehaviour {

	private UISprite bg1;
	private UISprite shadow;
	private UISprite icon;
	private UISprite money;
	private UILabel[] lbls;

	void Start () {
		bg1 = SuckLess.Get<UISprite> (gameObject, "BG");
		shadow = SuckLess.Get<UISprite> (gameObject, "Shadow");
		icon = SuckLess.Get<UISprite> (gameObject, "Icon");
		money = SuckLess.Get<UISprite> (gameObject, "Money Icon");
		// The labels are copied into an array once, here, so labels added under the object later
		// are not recoloured.
		lbls = ToArray( SuckLess.FindAll<UILabel> (gameObject) );
	}

	UILabel[] ToArray(System.Collections.Generic.IEnumerable<UILabel> lbls) {
		var r = new System.Collections.Generic.List<UILabel> ();
		foreach (var lbl in lbls)
			r.Add (lbl);
		return r.ToArray ();
	}

	void OnPress(bool p) {
		if (p) {
			if (icon != null) {
				// The icon is optional. Replace turns every "Off" in its sprite name into "On",
				// and releasing the button reverses that.
				icon.spriteName = icon.spriteName.Replace ("Off", "On");
			}
			bg1.spriteName = "Shop_Btn_On";
			foreach (var lbl in lbls)
				lbl.color = SuckLess.Color(0xFFBEDEED);
			money.color = SuckLess.Color(0xFFBEDEED);
			shadow.color = new Color (1, 1, 1, 150 / 255.0f);
		} else {
			if (icon != null) {
				icon.spriteName = icon.spriteName.Replace ("On", "Off");
			}
			bg1.spriteName = "Shop_Btn_Off";
			foreach (var lbl in lbls)
				lbl.color = SuckLess.Color(0xFF386A92);
			money.color = SuckLess.Color(0xFF386A92);
			shadow.color = new Color (0, 0, 0, 83 / 255.0f);
		}
	}

}
