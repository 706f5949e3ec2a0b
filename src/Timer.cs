using UnityEngine;

/// <summary>
/// Counts seconds from its start, on game time or, when real, on real time; a pause stops it until
/// Continue.
/// </summary>
public class Timer {
	bool real;
	float start, paused_at;
	bool paused = false;

	public Timer (bool real) {
		this.real = real;
		Restart ();
	}

	float Now () {
		return real ? Time.realtimeSinceStartup : Time.time;
	}

	public float Elapsed () {
		return (paused ? paused_at : Now ()) - start;
	}

	public void Pause () {
		if (paused)
			return;
		paused = true;
		paused_at = Now ();
	}

	public void Continue () {
		if (!paused)
			return;
		start += Now () - paused_at;
		paused = false;
	}

	public void Restart () {
		start = Now ();
		paused = false;
	}
}
