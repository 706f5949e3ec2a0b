/*
 * Fits a one-line label inside a button's BoxCollider. Start sets the label up and clones it into
 * a shadow one depth below. Each frame, FindTextSize rescales the label when its text has changed,
 * Update centres it and places the shadow 4 units down-left, and OnPress swaps the two colours
 * while the button is held.
 */
using UnityEngine;

public class Button : MonoBehaviour {
  const string label_name = "Label";
  public bool debug;

  UILabel lbl, lbl_shadow;
  public Color lbl_color = SuckLess.Color(0xFFF9EED7);
  public Color shadow_color = SuckLess.Color(0xFF2B4B5A);

  public Vector3 margin = new Vector3(30, 5, 15);
  public Vector3 align = new Vector3(0,0,0);
  public Vector3 previous_size = Vector3.zero;

  public string text {
    get {
      return lbl.text;
    }
    set {
      lbl.text = lbl_shadow.text = value;
    }
  }

  public BoxCollider collider;
  void Start () {
    lbl = SuckLess.Get<UILabel>(gameObject, label_name);
    collider = SuckLess.Get<BoxCollider>(gameObject);

    if (lbl != null) {
      lbl.multiLine = false;
      lbl.maxLineCount = 1;
      lbl.lineHeight = lbl.lineWidth = 0;
      lbl.shrinkToFit = false;
      lbl.supportEncoding = false;

      GameObject l_shadow = Instantiate(lbl.gameObject);
      l_shadow.transform.parent = lbl.transform.parent;
      l_shadow.name = "Label Shadow";
      lbl_shadow = SuckLess.Get<UILabel>(l_shadow);

      DispatchColors();
      // Keeps the label drawn above its shadow.
      lbl.depth = lbl_shadow.depth + 1;
    }
  }

  public void DispatchColors () {
    lbl.color = lbl_color;
    lbl_shadow.color = shadow_color;
  }

  void Update () {
    Vector3 lbl_size = Vector3.zero;

    if (lbl != null) {
      FindTextSize();
      lbl_size = Vector2.Scale(lbl.relativeSize, lbl.transform.localScale);
    }

    Vector3 self_size = SuckLess.ColliderSize(gameObject);
    previous_size = self_size;

    if (lbl != null) {
      Vector3 lbl_size2D = new Vector2(self_size.x, self_size.y);
      // Half the space left over on each axis centres the label; y is negated and z is fixed at
      // -200.
      Vector3 diff = 0.5f * (lbl_size2D-lbl_size);
      lbl.transform.localPosition = align + new Vector3(diff.x, -diff.y,-200);
    }

    collider.center = SuckLess.InvY(0.5f * collider.size);

    if (lbl_shadow != null) {
      lbl_shadow.text = lbl.text;
      lbl_shadow.transform.localScale = lbl.transform.localScale;
      lbl_shadow.transform.localPosition = lbl.transform.localPosition - new Vector3(4, 4, 0);
    }
  }

  /// <summary>
  /// Text measured last time; rescaling happens only when the text changes.
  /// </summary>
  string prev_txt;
  void FindTextSize () {
    UILabel lbl = SuckLess.Get<UILabel>(gameObject, label_name);
    if (lbl == null) return;
    if (prev_txt == lbl.text) return;
    prev_txt = lbl.text;

    Transform parent = lbl.transform.parent;

    Vector3 m = margin;
    m.Scale(transform.localScale);

    lbl.transform.parent = null;
    Vector3 max_size = SuckLess.ColliderSize(gameObject) - 2 * m;
    lbl.transform.parent = parent;

    // t is the scale on each axis that would make the label fill max_size.
    Vector2 t = Vector2.Scale((Vector2)max_size, SuckLess.Inverse(lbl.relativeSize));

    // Caps distortion so the larger scale is at most 1.1 times the smaller. For example, t = (40,
    // 20) has ratio 2, which is capped to 1.1, giving t = (22, 20).
    float small = Mathf.Min(t.x, t.y);
    float big = Mathf.Max(t.x, t.y);
    float ratio = big / small;
    ratio = Mathf.Min(ratio, 1.1f);
    big = ratio * small;

    if (t.x < t.y) {
      t.y = big;
      t.x = small;
    }
    else {
      t.x = big;
      t.y = small;
    }

    // Divides out the button's own scale, because the label is its child.
    Vector3 inv = SuckLess.Inv(transform.localScale);

    Vector3 new_scale = Vector3.Scale(inv, new Vector3(t.x, t.y, lbl.transform.localScale.z));
    lbl.transform.localScale = new_scale;
  }

  /// <summary>
  /// Trigger colliders and buttons without a label are ignored; the label and shadow swap colours
  /// while pressed.
  /// </summary>
  void OnPress (bool press) {
    if (collider == null || collider.isTrigger) return;
    if (lbl == null) return;

    lbl.color = press ? shadow_color : lbl_color;
    lbl_shadow.color = !press ? shadow_color : lbl_color;
  }
}
