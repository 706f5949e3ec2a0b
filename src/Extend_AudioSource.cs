using UnityEngine;

public static class Extend_AudioSource {

	/// <summary>
	/// Plays the sound only while the sound setting is on.
	/// </summary>
	public static void P (this AudioSource source) {
		if (Pref.I.sound.v)
			source.Play ();
	}
}
