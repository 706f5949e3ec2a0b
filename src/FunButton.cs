/*
 * Click helper. The GameObject extension OnClick adds a FunButton so callers can assign
 * g.OnClick().run. Each click runs the callback, then plays the sound unless NoSound was called;
 * Start fills in Sounds.I.Button2 if no sound was given.
 */
using UnityEngine;
using System;

public class FunButton : MonoBehaviour 
{
    public AudioSource sound;
    public string description;
    public System.Action run;
    public bool has_sound = true;

    public FunButton WithSound(AudioSource s)
    {
        sound = s;
        return this;
    }
    public FunButton NoSound()
    {
        has_sound = false;
        return this;
    }
	void Start () 
    {
        if (sound == null) 
            sound  = Sounds.I.Button2;
	}

	public void OnClick()
	{
		// run is called without a null check, so it must be assigned before the first click. The
		// sound follows run.
		run ();
        if (has_sound)
		    Extend_AudioSource.P(sound);
	}



}
public static class GameObjectExtension
{
	public static FunButton OnClick(this GameObject g)
	{
		return SuckLess.Add<FunButton> (g);
	}
	public static FunButton OnClick(this GameObject g, string descr)
	{
		FunButton f = SuckLess.Add<FunButton> (g);
		f.description = descr;
		return f;
	}
}
