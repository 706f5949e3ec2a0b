/*
 * Keeps the game's sound sources, reached through the static instance that the latest Awake sets;
 * KillAll stops every listed source and each star sound.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public static Sounds instance;
	public static Sounds I { get { return instance; } }

	public AudioSource Button1, Button2, Block, Bonus, Applause, Clock, Dong;
	public AudioSource[] Stars;

	void Awake()
	{
		instance = this;
	}

	public void KillAll()
	{
		foreach (AudioSource s in new AudioSource[] { Button1, Button2, Block, Bonus, Applause, Clock, Dong })
			s.Stop();
		foreach (AudioSource s in Stars)
			s.Stop();
	}
}
