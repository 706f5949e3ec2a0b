/*
 * Packs the saved game state into one byte blob for cloud sync and merges incoming blobs back into
 * it. Save and Load walk Pref, Stats and four HUD bonuses in the same order, and Export and Import
 * wrap those bytes in Base64. Send uploads a blob only when it differs from the last one sent.
 * Awake sets the static instance returned by I, hooks the plugin's cloud events and starts the
 * cloud; incoming data then flows through OnCloudData or OnCloudChange into Load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;

public class MyCloud : MonoBehaviour {

	static MyCloud instance = null;
	string previous_send = string.Empty;
	
	public void Save(BinaryWriter s) { // ORDER MATTERS
		Pref.I.CloudSave (s);
		Stats.CloudSave (s);

		var hud = Automata.I.hud;
		SuckLess.FindFirst<Bonus> (hud, "Shop").CloudSave (s);
		SuckLess.FindFirst<Bonus> (hud, "Hint").CloudSave (s);
		SuckLess.FindFirst<Bonus> (hud, "Solve").CloudSave (s);
		SuckLess.FindFirst<Bonus> (hud, "Timer").CloudSave (s);
	}

	/// <summary>
	/// Reads must follow the same order Save used for its writes; swapping two calls would feed one
	/// section's values into another.
	/// </summary>
	public void Load(BinaryReader s) {
		Pref.I.CloudLoad (s);
		Stats.CloudLoad (s);
		
		var hud = Automata.I.hud;
		SuckLess.FindFirst<Bonus> (hud, "Shop").CloudLoad (s);
		SuckLess.FindFirst<Bonus> (hud, "Hint").CloudLoad (s);
		SuckLess.FindFirst<Bonus> (hud, "Solve").CloudLoad (s);
		SuckLess.FindFirst<Bonus> (hud, "Timer").CloudLoad (s);
	}

	public void Import(string v) {
		var bytes = Convert.FromBase64String(v);
		ImportBytes (bytes);
	}

	public void ImportBytes(byte[] bs) {
		var stream = new MemoryStream(bs);
		var s = new BinaryReader(stream);
		Load (s);
		s.Close ();
		stream.Close ();
	}
	public string Export() {
		var bytes = ExportBytes(); 
		return Convert.ToBase64String (bytes);
	}

	public byte[] ExportBytes() {
		var stream = new MemoryStream();
		var s = new BinaryWriter(stream);
		Save (s);
		s.Close ();
		stream.Close ();
		// ToArray still returns the buffer's contents after the MemoryStream has been closed.
		return stream.ToArray ();
	}

	public static MyCloud I {
		get {
			return instance;
		}
	}

	void Awake() {
		instance = this;
		PluginScript.Instance.CloudChange += OnCloudChange;
		PluginScript.Instance.CloudFinish += OnCloudFinish;
		PluginScript.Instance.CloudData += new PluginScript.PluginDataCloudDelegate (OnCloudData);
		PluginScript.Instance.initCloud ();
		// A random value from 1000 to 9999 is written under "hurryup" now, and hurryUpCloud writes
		// another one two seconds later.
		PluginScript.Instance.saveIntForCloud ("hurryup", UnityEngine.Random.Range (1000, 10000));

		StartCoroutine (hurryUpCloud ());
		Debug.Log ("Cloud awake");
	}

	System.Collections.IEnumerator hurryUpCloud() {
		yield return new WaitForSeconds(2);
		PluginScript.Instance.saveIntForCloud ("hurryup", UnityEngine.Random.Range (1000, 10000));
		Debug.Log ("Cloud HURRY UP");
	}

	byte[] previous_send_bytes = null;

	void OnCloudData(byte[] bs) {
		if (bs == null)
			return;
		Debug.Log ("OnCloudData " + bs.Length);
		ImportBytes (bs);
	}
	
	bool received = false;
	string cloud_datas;
	bool authenticated = false;

	void OnCloudChange(string s) {
		Debug.Log ("OnCloudChange called");
		if (s == null)
			return;
		Debug.Log ("OnCloudChange " + s.Length + " received = " + received);
		received = true;
		// The text before the first '/' is a prefix and the rest is Base64 data; only the prefix
		// "x" leads to an import.
		int ix = s.IndexOf ('/');
		string v = s.Substring (0, ix);
		cloud_datas = s.Substring (ix + 1);
		Debug.Log ("OnCloudChange: " + v + " data length = " + cloud_datas.Length);
		if (v != "x")
			return;
		Import(cloud_datas);
		Debug.Log ("OnCloudChange " + s.Length);
	}

	void OnCloudFinish () {
		Debug.Log ("OnCloudFinish");
		Send ();
	}
	
	public void Send() {
		var bs = ExportBytes ();
		// Bytes identical to the previous send are skipped, so repeated saves that change nothing
		// trigger no upload.
		if (previous_send_bytes != null && bs.SequenceEqual (previous_send_bytes))
			return;
		previous_send_bytes = bs;
		Debug.Log ("Cloud SEND " + bs.Length + " bytes");
		PluginScript.Instance.saveDataForCloud (bs, bs.Length);
	}

	private void AuthenticationSucceededEvent(string val)
	{
		authenticated = true;
	}
	
	private void LoadCloudDataForKeySucceeded(int key, string val)
	{
		received = true;
		if (val == null)
			return;
		cloud_datas = val;
		D.Log ("CLOUD - loadCloudDataForKeySucceeded : "+ val);
	}
	
	private void LoadCloudDataForKeyFailed(string val)
	{
		D.Log ("CLOUD - loadCloudDataForKeyFailed :(");
	}

	[Test] public bool Cloud () {
		return PluginScript.Instance.cloud;
	}
	
	[Test] public bool Cloud_Save_Not_Empty () {
		return !SuckLess.IsEmpty (Export ());
	}
	
	/// <summary>
	/// Passes when importing an export and then exporting again produces the same string.
	/// </summary>
	[Test] public bool Cloud_Load_Save () {
		var v1 = Export ();
		Import(v1);
		var v2 = Export ();
		return v1 == v2;
	}

}
