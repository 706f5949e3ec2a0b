/*
 * After Use(m), shows a radial bar that drains over m seconds. fillAmount follows the remaining
 * fraction, and both sprites fade in over the first 3% and out over the last 3%.
 */
using UnityEngine;

public class BonusClock : MonoBehaviour {
  Timer timer;
  UISprite bg, bgc;
  float maximum;

  public bool active;
  public float remaining;

  void Start () {
    active = false;
    timer = new Timer(false);
    bg = SuckLess.Get<UISprite>(gameObject, "BG");
    bg.alpha = 0;
    bgc = SuckLess.Get<UISprite>(gameObject, "BG Color");
    bgc.alpha = 0;
  }

  void Update () {
    if (!active)     return;
    if (timer == null)     return;

    remaining = (maximum-timer.Elapsed()) / maximum;

    if (remaining < 0) {
      active = false;
      bg.alpha = 0;
      bgc.alpha = 0;
      return;
    }

    bg.fillAmount = remaining;

    float delta = 0.03f;
    float sum = 1;
    // At remaining 0.985, sum = (1/0.03)·0.015 = 0.5, so bg.alpha is 0.3.
    if (remaining > 1 - delta) sum = (1/delta) * (1 - remaining);
    if (remaining < delta) sum = (1/delta) * remaining;

    bg.alpha = 0.6f * sum;
    bgc.alpha = 0.5f * sum;
  }

  public void Use (float m = 10) {
    timer.Restart();
    maximum = m;
    active = true;
  }
}
