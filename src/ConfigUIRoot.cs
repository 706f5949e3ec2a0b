/*
 * Gives every UIRoot under this object fixed-size-on-mobiles scaling with manual height 480,
 * clamped to 320–2048, and moves popup roots to z -100.
 */
using UnityEngine;

public class ConfigUIRoot : MonoBehaviour {

  void Start () {
    foreach (UIRoot r in SuckLess.FindAll<UIRoot>(gameObject)) {
      r.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
      r.minimumHeight = 320;
      r.manualHeight = 480;
      r.maximumHeight = 2048;

      if (Automata.Get().IsPopup(r.gameObject))
        SuckLess.AtZ(r.transform, -100);
    }
  }
}
