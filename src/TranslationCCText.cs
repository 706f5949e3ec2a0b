using UnityEngine;

/// <summary>
/// Sets a CJK font on this label and, when translateMe is set, replaces its text with the
/// translation found under that text.
/// </summary>
public class TranslationCCText : MonoBehaviour {
	
	public  UIFont FontJap;
	public  UIFont FontChinese;
	public  UIFont FontKorean;

    public bool translateMe = true;
	// Use this for initialization
	void Start () {
		init ();
	}
	
	public void init()
	{
		string nameLang = TextManager.GetLang();
		if (GetComponent<UILabel>() != null)
		{
			if (nameLang == "ja")
			{
				if(FontJap != null)
				{
					GetComponent<UILabel>().font = FontJap;
				}
			}
			else if (nameLang == "zhcn")
			{
				if(FontChinese != null)
				{
					GetComponent<UILabel>().font = FontChinese;
				}
			}
			else if (nameLang == "ko")
			{
				if(FontKorean != null)
				{
					GetComponent<UILabel>().font = FontKorean;
				}
			}

            if (translateMe && GetComponent<UILabel>() != null)
            {
                string oldText = GetComponent<UILabel>().text;
                // The label's text is used as the key; with no translation the label keeps it.
                GetComponent<UILabel>().text = TextManager.GetText(oldText) ?? oldText;
            }
		}
	}
	
	
	// Update is called once per frame
	void Update () {

	}
}
