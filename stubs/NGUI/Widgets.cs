// Stand-in for the NGUI widget library (not NGUI's code): the widgets keep their settings, nothing is
// drawn. A widget's size is its scale (a label's, its text's size times its scale), as in NGUI.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get { return color.a; } set { color.a = value; } }
    /// <summary>The widget's size before its scale.</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
    public bool multiLine = true, shrinkToFit, supportEncoding = true;
    public int maxLineCount, lineWidth, lineHeight;
    public override Vector2 relativeSize
    {
        get { return new Vector2(Mathf.Max(1, text == null ? 0 : text.Length) * 0.6f, 1); }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }
    public Scaling scalingStyle;
    public int minimumHeight, manualHeight, maximumHeight;
}

public class UICamera : MonoBehaviour
{
    /// <summary>The layers whose objects take input through this camera.</summary>
    public LayerMask eventReceiverMask = -1;
}

/// <summary>Lays its children out in a row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;

    void Update()
    {
        int i = 0;
        foreach (Transform t in transform)
            t.localPosition = new Vector3(cellWidth * i++, 0, t.localPosition.z);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>Turns its object to a rotation over a time.</summary>
public class TweenRotation : MonoBehaviour
{
    Quaternion from, to;
    float duration, begin;

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation t = go.GetComponent<TweenRotation>() ?? go.AddComponent<TweenRotation>();
        t.from = go.transform.localRotation;
        t.to = rot;
        t.duration = duration;
        t.begin = Time.time;
        t.enabled = true;
        return t;
    }

    void Update()
    {
        float f = duration <= 0 ? 1 : (Time.time - begin) / duration;
        transform.localRotation = Quaternion.Lerp(from, to, f);
        if (f >= 1) enabled = false;
    }
}
