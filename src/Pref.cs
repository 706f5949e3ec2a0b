using UnityEngine;
using System;
using System.IO;

public class Pref {

	static Pref instance;
	
	public Persistant<bool> never_played;
	public Persistant<bool> sound;
	public Persistant<string> lang;
	
	public Difficulty normal;
	public Difficulty hard;

	private Pref() {
		never_played = new Persistant_bool ("never_played", true);
		sound = new Persistant_bool ("sound", true);

		normal = new Difficulty ("normal");
		hard   = new Difficulty ("hard");
		
		var deflang = "en";
		var loc = TextManager.GetInstance ().real_lang;
		// The device language becomes the default only if it appears in Language.langs; otherwise
		// the default is "en". A saved value still overrides either one.
		if(new System.Collections.Generic.List<string>(Language.langs).Contains(loc))
			deflang = loc;
		this.lang = new Persistant_string ("lang", deflang); 
	}

	public void CloudSave(BinaryWriter s) {
		normal.CloudSave (s);
		hard.CloudSave (s);
	}

	public void CloudLoad(BinaryReader s) {
		normal.CloudLoad (s);
		hard.CloudLoad (s);
	}
	
	public class Difficulty {

		public string name;

		public Persistant<int> total_words;
		public Persistant<int> total_win;
		public Persistant<int> total_stars;
		public Persistant<int> row_words;
		public Persistant<int> row_win;
		public Persistant<int> row_stars;

		public Difficulty(string name) {
			this.name = name;

			total_words = new Persistant_int (name + " total words", 0);
			total_win = new Persistant_int (name + " total win", 0);
			total_stars = new Persistant_int (name + " total stars", 0);
			row_words = new Persistant_int (name + " row words", 0);
			row_win = new Persistant_int (name + " row win", 0);
			row_stars = new Persistant_int (name + " row stars", 0);
		}

		public string SuccessPercent {
			get {
				// Zero wins returns "0%" without dividing; otherwise the ratio is rounded up, so 7
				// wins out of 9 words gives 77.8 and shows 78%.
				if (total_win.v == 0)
					return "0%";
				var r = 100f * total_win.v / total_words.v;
				var r2 = (int)Mathf.Ceil (r);
				return r2 + "%";
			}
		}

		public void Merge(Difficulty d) {
			total_words.v = Math.Max (total_words.v, d.total_words.v);
			total_win.v = Math.Max (total_win.v, d.total_win.v);
			total_stars.v = Math.Max (total_stars.v, d.total_stars.v);
			row_words.v = Math.Max (row_words.v, d.row_words.v);
			row_win.v = Math.Max (row_win.v, d.row_win.v);
			row_stars.v = Math.Max (row_stars.v, d.row_stars.v);
		}

		public void CloudSave(BinaryWriter s) {
			s.Write (total_words.t);
			s.Write (total_win.t);
			s.Write (total_stars.t);
			s.Write (row_words.t);
			s.Write (row_win.t);
			s.Write (row_stars.t);
		}

		public void CloudLoad(BinaryReader s) {
			// Values go into a temporary Difficulty through t, which skips Save and cloud sends;
			// Merge then keeps the larger of each local and cloud counter.
			var d = new Difficulty("tmp " + name);
			d.total_words.t = s.ReadInt32 ();
			d.total_win.t = s.ReadInt32 ();
			d.total_stars.t = s.ReadInt32 ();
			d.row_words.t = s.ReadInt32 ();
			d.row_win.t = s.ReadInt32 ();
			d.row_stars.t = s.ReadInt32 ();
			Merge (d);
		}
	}

	static public Pref I {
		get {
			return Get ();
		}
	}

	static public Pref Get () {
		if (instance == null)
			instance = new Pref ();
		return instance;
	}

}

public abstract class Persistant<T>{

	public string name;
	public T t;

	public Persistant(string name, T default_value) {
		this.name = name;
		this.t = default_value;
		// Load runs after the default is set, so the default survives only when PlayerPrefs holds
		// no value under name.
		Load ();
	}

	public abstract void Load ();
	public abstract void Save ();

	public T v {
		get {
			return t;
		}
		set {
			if (t.Equals(value))
				return;
			this.t = value;
			Save ();
			// Handlers run only after Save, and only when the value really changed.
			this.onChange.Invoke (this.t);
		}
	}

	
	protected Action<T> _onChange = delegate(T x) {};
	public Action<T> onChange {
		set {
			_onChange = value;
			// Assigning a handler runs it straight away with the current value.
			_onChange.Invoke(t);
		}
		get {
			return _onChange;
		}
	}

	public void OnChange (Action<T> g) {
		// The old handler is captured before the assignment, so the new chain calls it first and
		// then g.
		var f = _onChange;
		onChange = x => {
			f.Invoke(x);
			g.Invoke(x);
		};
	}
	
}

public class Persistant_int : Persistant<int> {

	public Persistant_int(string n, int t) : base(n, t) {
	}

	public override void Load () {

		t = PlayerPrefs.GetInt (name, t);
	}
	
	public override void Save () {
		PlayerPrefs.SetInt (name, t);
		// Each Save goes through MyCloud.I, so that instance must exist before any value changes.
		MyCloud.I.Send ();
	}
	

}

public class Persistant_bool : Persistant<bool> {

	public Persistant_bool(string n, bool t) : base(n, t) {
	}

	public override void Load () {
		// Booleans are stored as the int 1 or 0, and any non-zero int reads back as true.
		t = PlayerPrefs.GetInt (name, t ? 1 : 0) != 0;
	}

	public override void Save () {
		PlayerPrefs.SetInt (name, t ? 1 : 0);
		MyCloud.I.Send ();
	}
}

public class Persistant_string : Persistant<string> {

	public Persistant_string(string n, string t) : base(n, t) {
	}

	public override void Load () {
		t = PlayerPrefs.GetString (name, t);
	}

	public override void Save () {
		PlayerPrefs.SetString (name, t);
		MyCloud.I.Send ();
	}
}
