/*
 * Swaps in replacement fonts for the reference fonts according to TextManager's language; Awake
 * and TextManager.SetLanguage call Refresh. Refresh walks the replacement sets in order: the first
 * whose lng matches is applied and ends the walk, and the last set serves as the default when
 * reached. Fonts are paired by index only as far as the shorter list goes, so 5 reference fonts
 * and 3 replacements set the first 3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FontReplace
{
	public String lng;
	public List<UIFont> listFont;
}

public class LoadingFontsScript : MonoBehaviour {
	
	public static LoadingFontsScript I;

	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;

	public LoadingFontsScript()
	{
		I = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void Awake()
	{
		Refresh();
	}
	
	public void Refresh()
	{
		for(int i=0; i<listFontReplacement.Count; i++)
		{
			if(i==(listFontReplacement.Count-1)) //Default
			{
				int max = listFontRef.Count;
				if(max>listFontReplacement[i].listFont.Count)
					max = listFontReplacement[i].listFont.Count;
				
				for(int k=0; k<max; k++)
				{
					if(k<listFontReplacement[i].listFont.Count)
						listFontRef[k].replacement = listFontReplacement[i].listFont[k];
				}
			}
			else if(listFontReplacement[i].lng == TextManager.GetLang())
			{
				int max = listFontRef.Count;
				if(max > listFontReplacement[i].listFont.Count)
					max = listFontReplacement[i].listFont.Count;
				
				for(int k=0; k<max; k++)
				{
					if(k<listFontReplacement[i].listFont.Count)
						listFontRef[k].replacement = listFontReplacement[i].listFont[k];
				}
				
				break;
			}
		}
	}
}
