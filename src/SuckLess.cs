using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lookups in the scene tree and small transform helpers. Get, RecChild and FindFirst search all
/// descendants, inactive ones included; Child and FindChild only the direct children.
/// </summary>
public static class SuckLess {

  public static GameObject Get (GameObject go, string name) {
    foreach (Transform t in go.transform) {
      if (t.name == name) return t.gameObject;
      GameObject r = Get(t.gameObject, name);
      if (r != null) return r;
    }
    return null;
  }

  public static T Get<T> (GameObject go) where T : Component {
    return FindFirst<T>(go);
  }

  public static T Get<T> (GameObject go, string name) where T : Component {
    GameObject g = Get(go, name);
    return g == null ? null : g.GetComponent<T>();
  }

  public static GameObject Child (GameObject go, string name) {
    Transform t = go.transform.Find(name);
    return t == null ? null : t.gameObject;
  }

  public static T Child<T> (Component c, string name) where T : Component {
    GameObject g = Child(c.gameObject, name);
    return g == null ? null : g.GetComponent<T>();
  }

  public static GameObject FindChild (GameObject go, string name) {
    return Child(go, name);
  }

  public static GameObject RecChild (GameObject go, string name) {
    return Get(go, name);
  }

  public static T FindFirst<T> (GameObject go) where T : Component {
    T t = go.GetComponent<T>();
    if (t != null) return t;
    foreach (Transform c in go.transform) {
      t = FindFirst<T>(c.gameObject);
      if (t != null) return t;
    }
    return null;
  }

  public static T FindFirst<T> (GameObject go, string name) where T : Component {
    foreach (T t in FindAll<T>(go))
      if (t.name == name) return t;
    return null;
  }

  public static List<T> FindAll<T> (GameObject go) where T : Component {
    List<T> r = new List<T>();
    r.AddRange(go.GetComponents<T>());
    foreach (Transform c in go.transform) r.AddRange(FindAll<T>(c.gameObject));
    return r;
  }

  /// <summary>
  /// The object that holds the first T of go's tree.
  /// </summary>
  public static GameObject FindWith<T> (GameObject go) where T : Component {
    T t = FindFirst<T>(go);
    return t == null ? null : t.gameObject;
  }

  public static T FindParent<T> (GameObject go) where T : Component {
    for (Transform t = go.transform; t != null; t = t.parent) {
      T c = t.GetComponent<T>();
      if (c != null) return c;
    }
    return null;
  }

  public static T Add<T> (GameObject go) where T : Component {
    return go.AddComponent<T>();
  }

  public static T AddSingle<T> (GameObject go) where T : Component {
    T t = go.GetComponent<T>();
    return t != null ? t : go.AddComponent<T>();
  }

  /// <summary>
  /// Puts child under parent, keeping its local position, rotation and scale.
  /// </summary>
  public static GameObject WithParent (GameObject child, GameObject parent) {
    Transform t = child.transform;
    Vector3 p = t.localPosition, s = t.localScale;
    Quaternion r = t.localRotation;
    t.parent = parent.transform;
    t.localPosition = p;
    t.localRotation = r;
    t.localScale = s;
    return child;
  }

  public static Transform WithScale (Transform t, Vector2 s) {
    t.localScale = new Vector3(s.x, s.y, t.localScale.z);
    return t;
  }

  public static Transform WithH (Transform t, float h) {
    t.localScale = new Vector3(t.localScale.x, h, t.localScale.z);
    return t;
  }

  public static Vector3 WithX (Vector3 v, float x) {
    return new Vector3(x, v.y, v.z);
  }

  public static Transform AtZ (Transform t, float z) {
    Vector3 p = t.localPosition;
    t.localPosition = new Vector3(p.x, p.y, z);
    return t;
  }

  static float Inv (float f) {
    return f == 0 ? 0 : 1 / f;
  }

  public static Vector3 Inv (Vector3 v) {
    return new Vector3(Inv(v.x), Inv(v.y), Inv(v.z));
  }

  public static Vector2 Inverse (Vector2 v) {
    return new Vector2(Inv(v.x), Inv(v.y));
  }

  public static Vector3 InvY (Vector3 v) {
    return new Vector3(v.x, -v.y, v.z);
  }

  /// <summary>
  /// The size that go's widgets take, as go's parent sees it; a widget spans its relative size
  /// times its scale, around its position.
  /// </summary>
  public static Vector3 Size (GameObject go, bool inactive) {
    Transform space = go.transform.parent;
    bool any = false;
    Vector3 min = Vector3.zero, max = Vector3.zero;
    foreach (UIWidget w in FindAll<UIWidget>(go)) {
      if (!inactive && !w.gameObject.activeInHierarchy) continue;
      Vector2 h = 0.5f * w.relativeSize;
      foreach (Vector3 corner in new Vector3[] { new Vector3(-h.x, -h.y), new Vector3(h.x, h.y) }) {
        Vector3 p = w.transform.TransformPoint(corner);
        if (space != null) p = space.InverseTransformPoint(p);
        min = any ? new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z)) : p;
        max = any ? new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z)) : p;
        any = true;
      }
    }
    return max - min;
  }

  public static Vector3 ColliderSize (GameObject go) {
    BoxCollider c = go.GetComponent<BoxCollider>();
    return c == null ? Vector3.zero : Vector3.Scale(c.size, go.transform.localScale);
  }

  public static Vector2 LabelSize (UILabel lbl) {
    return Vector2.Scale(lbl.relativeSize, lbl.transform.localScale);
  }

  /// <summary>
  /// From 0xAARRGGBB.
  /// </summary>
  public static UnityEngine.Color Color (uint argb) {
    return new UnityEngine.Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f,
      (argb & 0xFF) / 255f, ((argb >> 24) & 0xFF) / 255f);
  }

  /// <summary>
  /// Runs action after that many seconds, unless b is gone by then; the wait runs on Main, so it
  /// goes on while b's object is off, as a popup's is before it shows.
  /// </summary>
  public static Coroutine DoAfter (MonoBehaviour b, float seconds, Action action) {
    return Automata.Get().StartCoroutine(After(b, seconds, action));
  }

  static IEnumerator After (MonoBehaviour b, float seconds, Action action) {
    yield return new WaitForSeconds(seconds);
    if (b != null) action();
  }

  public static bool IsEmpty (string s) {
    return string.IsNullOrEmpty(s);
  }

  public static B[] Map<A, B> (IEnumerable<A> items, Func<A, B> f) {
    List<B> r = new List<B>();
    foreach (A a in items) r.Add(f(a));
    return r.ToArray();
  }
}
