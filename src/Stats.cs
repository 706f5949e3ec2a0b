using UnityEngine;
using System;
using System.IO;

/// <summary>
/// The records and the current run of one difficulty. A run goes on from word to word until a
/// time over ends it.
/// </summary>
public class Stats
{
	static Stats normal, hard;

	// Records: the best run's words, stars and seconds.
	public Persistant<int> accumulated_words;
	public Persistant<int> accumulated_stars;
	public Persistant<int> accumulated_time;
	// Words won and lost, for the success rate.
	Persistant<int> completed;
	Persistant<int> failed;

	public int current_completed_words;
	public int current_completed_stars;
	public float current_completed_time;
	public int current_used_bonus;

	Stats(string name)
	{
		accumulated_words = new Persistant_int(name + " record words", 0);
		accumulated_stars = new Persistant_int(name + " record stars", 0);
		accumulated_time = new Persistant_int(name + " record time", 0);
		completed = new Persistant_int(name + " completed", 0);
		failed = new Persistant_int(name + " failed", 0);
	}

	public static Stats Normal()
	{
		if (normal == null) normal = new Stats("normal");
		return normal;
	}

	public static Stats Hard()
	{
		if (hard == null) hard = new Stats("hard");
		return hard;
	}

	public static Stats I { get { return Get(); } }

	public static Stats Get()
	{
		return Loader.difficulty == Loader.HARD ? Hard() : Normal();
	}

	public static void PlayNormal()
	{
		Normal().NewRun();
	}

	public static void PlayHard()
	{
		Hard().NewRun();
	}

	void NewRun()
	{
		current_completed_words = 0;
		current_completed_stars = 0;
		current_completed_time = 0;
		current_used_bonus = 0;
	}

	public void CompletedWord(int stars)
	{
		current_completed_words++;
		current_completed_stars += stars;
		completed.v++;
		accumulated_words.v = Math.Max(accumulated_words.v, current_completed_words);
		accumulated_stars.v = Math.Max(accumulated_stars.v, current_completed_stars);
	}

	public void Fail()
	{
		failed.v++;
		NewRun();
	}

	/// <summary>
	/// Adds the time since the last step, which MyTime counts, to the run.
	/// </summary>
	public void StepTimer()
	{
		current_completed_time += MyTime.time;
		MyTime.timer.Restart();
		accumulated_time.v = Math.Max(accumulated_time.v, (int)current_completed_time);
	}

	public void UseBonus()
	{
		current_used_bonus++;
	}

	/// <summary>
	/// Words won of words played, 0 to 1; 0 when nothing was played yet.
	/// </summary>
	public float success_rate
	{
		get
		{
			int played = completed.v + failed.v;
			return played == 0 ? 0 : (float)completed.v / played;
		}
	}

	Persistant<int>[] Persisted()
	{
		return new Persistant<int>[] { accumulated_words, accumulated_stars, accumulated_time, completed, failed };
	}

	public static void CloudSave(BinaryWriter s)
	{
		foreach (Stats st in new Stats[] { Normal(), Hard() })
			foreach (Persistant<int> p in st.Persisted())
				s.Write(p.v);
	}

	/// <summary>
	/// Merges by keeping the larger of each value.
	/// </summary>
	public static void CloudLoad(BinaryReader s)
	{
		foreach (Stats st in new Stats[] { Normal(), Hard() })
			foreach (Persistant<int> p in st.Persisted())
				p.v = Math.Max(p.v, s.ReadInt32());
	}
}
