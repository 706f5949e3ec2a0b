/*
 * Pulses a UISprite's alpha on a cosine from max_alpha down to min_alpha and back, using its own
 * Timer. Without loop, it sets the final alpha after steps half-cycles and removes itself.
 */
using UnityEngine;

public class Blink: MonoBehaviour{
  public float scale = 1;
  public float max_alpha = 1, min_alpha = 0.1f;
  public int steps = 5;
  public float dt;
  public bool loop;
  public bool final_state = false;
  public Timer timer;
  UISprite sprite;

  void Start () {
    sprite = SuckLess.Get<UISprite>(gameObject);
    if (timer == null) timer = new Timer(false);
  }

  public void RealTimer () {
    timer = new Timer(true);
  }

  void Update () {
    if (timer == null) return;

    dt = timer.Elapsed();
    if (dt < 0) return;

    // With steps 5 and scale 1, v reaches 1 at dt 0.2, where the cosine is -1 and alpha is
    // min_alpha.
    float v = dt * steps / scale;

    if (!loop && v > steps) {
      sprite.alpha = final_state ? max_alpha : min_alpha;
      Destroy(this);
      return;
    }

    sprite.alpha = min_alpha + (max_alpha-min_alpha) * 0.5f * (1 + Mathf.Cos(Mathf.PI * v));
  }
}
