/*
 * Wires the pause popup's sound toggle, shop, continue and exit buttons and an optional Other
 * Games button, and adds a slide-in animation that starts one panel width to the left. OnEnter
 * calls D.ShowPub(1) and OnLeave calls D.HidePub().
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	private GameObject exit;
	private GameObject back;
	private GameObject other_games;

	void Start () {
		var panel = SuckLess.Get(gameObject, "Panel");
		var pref = Pref.Get ();
		var sound = SuckLess.Get (gameObject, "Sound");
		sound.OnClick().run = () => {
			pref.sound.v = !pref.sound.v;
			D.track("Pause/Sound/" + (pref.sound.v ? "On" : "Off"));
			D.Log("pref.sound.v: " + pref.sound.v);
		};
		// Persistant.OnChange runs the handler at once with the current value, so the sound sprite
		// matches the stored setting from the start.
		pref.sound.OnChange (b => {
			D.Log("sound onChange");
			SuckLess.Get<UISprite>(sound, "Background").spriteName = b ? "Btn_SoundOn_Off" : "Btn_SoundOff_Off";
		});

		SuckLess.Get (gameObject, "Shop").OnClick().run = () => {
			D.track("Pause/Shop");
			// OnLeave runs first, so D.HidePub is called before the shop popup opens.
			gameObject.SendMessage("OnLeave");
			Automata automata = Automata.Get ();
			automata.ShowPopup ("Shop");
		};
		exit = SuckLess.Get (gameObject, "Exit");
		back = SuckLess.Get (gameObject, "Continue");
		other_games = SuckLess.Get(gameObject, "Other Games");

		back.OnClick().run = OnBack;
		exit.OnClick().run = () => {
			D.track("Pause/Exit");
			Automata.SetStage ("Home");
		};
		// Other Games is optional; without it, only the other buttons are wired.
		if (other_games != null) {
			other_games.OnClick().run = () => {
				D.track ("Pause/OtherGames");
				PluginScript.Instance.showOtherGames();
			};
		}

		var p_size = SuckLess.Size (panel, false);
		var animator = SuckLess.Add<StdAnim> (gameObject);
		animator.target = panel;
		animator.from = SuckLess.WithX (panel.transform.localPosition, -p_size.x);
		animator.Prepare ();
	}

	public void OnBack() {
		D.track("Pause/Back");
		Automata.BackToGame ();
	}

	public void OnEnter() {
		D.ShowPub (1);
	}
	public void OnLeave() {
		D.HidePub ();
	}

}
