/*
 * Holds the word dictionary for the current language and draws puzzle words from it. Init reloads
 * the Dict only when the stored language has changed. RandomWord picks a word in the length band
 * set by difficulty and refuses repeats of the last 100 picks. CreateBinary turns a text word list
 * into the resource files that ReadFile loads.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

public class Loader : MonoBehaviour {

	static public int EASY = 0;
	static public int HARD = 1;

	static private int index_latest_words = 0;
	static private string[][] latest_words = new string[100][];

	static public string words_lang = null;
	static public Dict words;
	static public int difficulty;
	static public bool make_all_has_run = false;

	public void Start() {

	}

	public class Level {
		private string[] word;
		private string[] letters;
	}

	static public void Init () {
		if (words != null && words_lang == Pref.I.lang.v) {
			return;
		}
		words_lang = Pref.I.lang.v;
		words = ReadFile (words_lang);
	}

	static private void MakeAll() {
		CreateBinary ("ru");
	}

	static public Dict ReadFile(string name) {
		var asset = Resources.Load (name) as TextAsset;
		Stream stream = new MemoryStream (asset.bytes);
		var d = Dict.Load (stream);
		stream.Close ();
		return d;
	}

	static public string[][] CreateBinary(string name) {
		var asset = (TextAsset)Resources.Load ("dict/" + name, typeof(TextAsset));
		var sr = new StringReader (asset.text);
		var r = new List<string[]> ();
		var dict = new Dict ();
		// This writes into the project's Assets/Resources folder, so the method produces resource
		// files rather than reading them.
		var fout = new FileStream("Assets/Resources/allcaps/" + name + ".txt", FileMode.Create);
		var sw = new StreamWriter (fout);
		while(true) {
			var line = sr.ReadLine();
			if (line == null)
				break;
			line = line.ToUpper();
			line = line.Normalize(NormalizationForm.FormC);
			string [] words = line.Split('|');
			// Only lines with 4 to 10 fields after splitting on '|' are kept, so a line with 3
			// pieces or with 11 is dropped.
			if (words.Length < 4 || words.Length > 10)
				continue;

			sw.WriteLine(line);


			r.Add(words);
			dict.Insert(words);
		}
		sw.Close();
		Save ("Assets/Resources/" + name + ".bytes", dict);
		return r.ToArray();
	}

	static bool CanUse(string[] w) {
		if (w == null)
			return false;
		// latest_words is a ring of 100 slots. A word already in it is refused; otherwise the word
		// takes the next slot, so the 101st accepted word overwrites the first.
		if (latest_words.Any (x => x != null && x.SequenceEqual (w)))
			return false;
		latest_words [index_latest_words] = w;
		index_latest_words = (index_latest_words + 1) % latest_words.Length;
		return true;
	}

	static public string[] RandomWord() {
		Init ();
		List<string> w = null;
		string[] res = null;
		int c = 0;
		do {
			// c counts candidates that passed the length test; once more than 20 have passed, the
			// last one is returned even if it was used recently.
			if (res != null && c > 20)
				break;
			if (difficulty == EASY) {
				w = words.RandomSmallWord();
				if (w.Count < 4 || w.Count > Dict.small)
					continue;
			} else if (difficulty == HARD) {
				w = words.RandomBigWord();
				if (w.Count <= Dict.small)
					continue;
			} else {
				throw new SystemException ("unknown difficulty = " + difficulty);
			}
			w.Reverse();
			res = w.ToArray ();
			c += 1;
		} while(!CanUse (res));
		return res;
	}

	static public void Save(string filename, Dict obj) {
		Stream stream = new FileStream (filename, FileMode.Create);
		obj.Export (stream);
		stream.Close ();
	}

}
