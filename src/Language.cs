/*
 * Drives the language picker. Start links each code in langs to the button of the same name;
 * clicking it stores that code in Pref and returns to Home. Update dims every button except the
 * selected one whenever the stored language changes.
 */
using UnityEngine;

public class Language : MonoBehaviour {

	static public string[] langs = new string [] {"da", "de", "el", "en", "es", "fi", "fr", "it", "ko", "nl", "pt", "ru"};

	private string prev_lang;

	public void OnBack () {
		D.track ("Language/Back");
		Automata.SetStage ("Home");
	}

	void Start () {
		SuckLess.Get (gameObject, "Privacy Policy").OnClick ().run = () => {
			D.track ("Language/PrivacyPolicy");
			var url = "http://www.wordgames.example/privacypolicy/";
			PluginScript.Instance.showWeb ("Privacy Policy", url);
		};
		SuckLess.Get (gameObject, "Close").OnClick ().run = OnBack;
		foreach (var lang in langs) {
			SuckLess.Get (gameObject, lang).OnClick ().run = () => {
				D.track ("Language/" + lang);
				Pref.I.lang.v = lang;
				Automata.SetStage ("Home");
			};
		}

		var animator = SuckLess.Add<StdAnim> (gameObject);
		animator.target = SuckLess.FindWith<UIPanel> (gameObject);
		animator.Prepare ();
	}

	void Update() {
		var lang = Pref.Get ().lang.v;
		// prev_lang starts out null, so the first frame applies the alpha values; after that, only
		// a changed choice does anything.
		if (prev_lang == lang)
			return;
		prev_lang = lang;
		
		foreach (var l in langs) {
			var g = SuckLess.Get (gameObject, l);
			// With "fr" selected, the "fr" button stays fully opaque and the other eleven drop to
			// half alpha.
			var a = l == lang ? 1 : 0.5f;
			SetAlpha (g, a);
		}
	}

	void SetAlpha(GameObject g, float alpha) {
		var lbl = SuckLess.Get<UILabel> (g);
		if (lbl != null)
			lbl.alpha = alpha;
		var img = SuckLess.Get<UISprite> (g);
		if (img != null)
			img.alpha = alpha;
		foreach (Transform child in g.transform) {
			SetAlpha (child.gameObject, alpha);
		}
	}

}
