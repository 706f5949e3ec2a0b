public static class Extend_float {

	/// <summary>
	/// Seconds as m:ss, e.g. 75 gives 1:15.
	/// </summary>
	public static string ShowTime (this float seconds) {
		int s = (int)seconds;
		return (s / 60) + ":" + (s % 60).ToString ("00");
	}
}
