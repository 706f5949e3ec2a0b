using UnityEngine;

public class Achiev : MonoBehaviour
{
	public static Achiev Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Reports the star records of both difficulties to the leaderboard.
	/// </summary>
	public void Win()
	{
		PluginScript p = PluginScript.Instance;
		p.reportScore(p.listLeaderboards[0], Stats.Normal().accumulated_stars.v + Stats.Hard().accumulated_stars.v);
	}
}
