/*
 * Shrinks this object, and for some languages moves it vertically, so that text fits the current
 * language. Start calls resize once; resize reads TextManager's language and applies only the
 * settings for that code. A percentage below 100 multiplies the x and y scale, while 100 or more
 * leaves the scale alone, so the component can only shrink, never enlarge.
 */
using UnityEngine;

public class ResizeFontTranslation : MonoBehaviour
{
    /// <summary>
    /// Percentages of the current scale; Chinese defaults to 70, so a scale of (1,1,1) becomes
    /// (0.7,0.7,1).
    /// </summary>
    public float JapaneseResize = 100.0f;
    public float FrenchResize = 100.0f;
    public float KoreanResize = 100.0f;
    public float ChineseResize = 70.0f;
    public float PTBRResize = 100.0f;
    public float GermanResize = 100.0f;
    public float SpanishResize = 100.0f;
    public float CzechResize = 100.0f;
    public float RussianResize = 100.0f;

    //specific for japanese,korean and chinese because of the different police
    public float YJapanese = -1.111111f;
    /// <summary>
    /// Absolute local y positions for these three languages; the -1.111111 default marks a field as
    /// unset, and any other value replaces y outright rather than offsetting it.
    /// </summary>
    public float YKorean = -1.111111f;
    public float YChinese = -1.111111f;

    /// <summary>
    /// Scaling multiplies the current scale, so calling this again shrinks again: two calls at 70
    /// give 0.49 of the original.
    /// </summary>
    public void resize()
    {
        // The French test stands apart from the else-if chain below; since a code matches only one
        // branch, the result is the same.
        if (TextManager.GetLang() == "fr")
        {
            if (FrenchResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                // Only x and y are scaled; z keeps its value.
                localScale.x *= (FrenchResize / 100.0f);
                localScale.y *= (FrenchResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        if (TextManager.GetLang() == "ja")
        {
            if (JapaneseResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (JapaneseResize/ 100.0f);
                localScale.y *= (JapaneseResize/ 100.0f);
                gameObject.transform.localScale = localScale;
            }

            // Compared with the same literal, so only the unchanged default counts as unset.
            if (YJapanese != -1.111111f)
            {
                Vector3 localPosition = gameObject.transform.localPosition;
                localPosition.y = YJapanese;
                gameObject.transform.localPosition = localPosition;
            }
        }
        else if (TextManager.GetLang() == "ko")
        {
            if (KoreanResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (KoreanResize / 100.0f);
                localScale.y *= (KoreanResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }

            if (YKorean != -1.111111f)
            {
                Vector3 localPosition = gameObject.transform.localPosition;
                localPosition.y = YKorean;
                gameObject.transform.localPosition = localPosition;
            }
        }
        else if (TextManager.GetLang() == "pt-rBR")
        {
            if (PTBRResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (PTBRResize / 100.0f);
                localScale.y *= (PTBRResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        else if (TextManager.GetLang() == "de")
        {
            if (GermanResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (GermanResize / 100.0f);
                localScale.y *= (GermanResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        else if (TextManager.GetLang() == "es")
        {
            if (SpanishResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (SpanishResize / 100.0f);
                localScale.y *= (SpanishResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        else if (TextManager.GetLang() == "cs")
        {
            if (CzechResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (CzechResize / 100.0f);
                localScale.y *= (CzechResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        else if (TextManager.GetLang() == "ru")
        {
            if (RussianResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (RussianResize / 100.0f);
                localScale.y *= (RussianResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }
        }
        else if (TextManager.GetLang() == "zhcn")
        {
            // TextManager.FindLanguage maps simplified, traditional and plain Chinese all to
            // "zhcn", so all three reach this branch.
            if (ChineseResize < 100.0f)
            {
                Vector3 localScale = gameObject.transform.localScale;
                localScale.x *= (ChineseResize / 100.0f);
                localScale.y *= (ChineseResize / 100.0f);
                gameObject.transform.localScale = localScale;
            }

            if (YChinese != -1.111111f)
            {
                Vector3 localPosition = gameObject.transform.localPosition;
                localPosition.y = YChinese;
                gameObject.transform.localPosition = localPosition;
            }
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Runs once per object, using the language set when Start runs.
        resize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
