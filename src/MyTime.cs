/*
 * Exposes a static time that reads Elapsed from one shared Timer.
 */
using UnityEngine;

public class MyTime {
	
	static public Timer timer = new Timer (true);
	static public float time {
		get {
			return timer.Elapsed();
		}
	}

}
