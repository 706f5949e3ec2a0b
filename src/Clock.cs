/*
 * Counts down maximum seconds for a round. Update calls Init until there is a positive maximum,
 * then blinks five markers as time passes, shrinks the Elapsing bar, and sets three stars from the
 * time left. At zero it pauses, shows a time_over button that slides in, and a click on it
 * auto-solves the letters one after another and then opens the EndGame popup.
 */
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour {
  public GameObject time_over;
  private int step_index = -1, elapsed_index = -1;

  public float maximum, remaining;
  public Timer timer;
  public bool timeover = false;

  public GameObject clock;
  public Stars stars;
  GameObject[] steps;
  public bool solved;

  public GameObject elapsing;
  public bool initialized = false;

  public void Init () {
    // Init does nothing once it has run, or while maximum is not positive, so Update keeps calling
    // it until maximum is set.
    if (initialized && timer != null) {
      return;
    }
    if (maximum <= 0) return;

    solved = false;
    time_over.SetActive(false);
    step_index = elapsed_index = -1;
    steps = new GameObject[] {
      SuckLess.Get(gameObject, "Limit Top"),
      SuckLess.Get(gameObject, "Arrow 1"),
      SuckLess.Get(gameObject, "Arrow 2"),
      SuckLess.Get(gameObject, "Arrow 3"),
      SuckLess.Get(gameObject, "Limit Bottom"),
    };

    foreach (GameObject g in steps) SuckLess.Get<UISprite>(g).alpha = 1;

    remaining = maximum;
    timer = new Timer(false);
    timeover = false;
    stars = SuckLess.Get<Stars>(gameObject, "Stars");
    clock = SuckLess.Get(gameObject, "Clock");
    elapsing = SuckLess.Get(gameObject, "Elapsing");
    SuckLess.Get<UISprite>(elapsing).alpha = 1;
    initialized = true;
  }

  void Update () {
    if (Automata.Get().ingame == null) return;
    if (timeover) return;

    Init();
    if (timer == null) return;

    float elapsed = timer.Elapsed();
    remaining = maximum - elapsed;
    bool time_up = remaining < 0;
    if (time_up) remaining = 0;

    // With maximum 60 and 5 markers, step = floor((elapsed+1)·4/60): marker 0 blinks at once,
    // marker 1 at 14 s, and marker 4 at 59 s.
    int step = Mathf.FloorToInt((elapsed+1)*(steps.Length-1) / maximum);
    if (step > step_index && step >= 0 && step < steps.Length) {
      step_index = step;
      SuckLess.Add<Blink>(steps[step_index]);
    }

    // The round is cut into nine slots. From slot 8 onwards, at 53.3 s of 60, Elapsing blinks and
    // ends visible, and the clock sound plays.
    int elapsed_step = Mathf.FloorToInt(elapsed * (2*steps.Length-1) / maximum);
    if (elapsed_step > elapsed_index) {
      elapsed_index = elapsed_step;
      if (elapsed_index >= 2*steps.Length-2) {
        Blink b = SuckLess.Add<Blink>(elapsing);
        b.final_state = true;
        Sounds.I.Clock.P();
      }
    }

    if (maximum <= 0) return;
    float remaining_s = remaining / maximum;
    remaining_s = Mathf.Clamp(remaining_s, 0, 1);

    if (remaining_s != float.NaN && remaining_s != 0) {
      // The bar is 375 units tall at full time; at zero it is hidden instead.
      SuckLess.WithH(elapsing.transform, 375 * remaining_s);
    } else {
      SuckLess.Get<UISprite>(elapsing).alpha = 0;
    }

    if (remaining > 1) {
      // Star i gets state v < (i+1)/4; at v = 0.6 the states are false, false, true. Stars stop
      // updating in the last second.
      float v = (remaining-1) / maximum;
      v = Mathf.Clamp(v, 0, 1);
      for (int i = 0; i < 3; i++)
        stars.SetState(i, v < (i+1) / 4f);
    }

    if (time_up && !timeover) {
      timeover = true;
      timer.Pause();
      D.Log("Clock TimeOver: " + gameObject);
      Sounds.I.Clock.Stop();
      Sounds.I.Dong.Play();
      time_over.SetActive(true);
      FunButton fb = SuckLess.AddSingle<FunButton>(time_over);
      // solved makes repeated clicks start ShowEndGame only once.
      fb.run = () => {
        if (solved) return;
        solved = true;
        StartCoroutine(ShowEndGame());

      };
      Vector3 from = time_over.transform.localPosition;
      Vector3 to = from + new Vector3(SuckLess.Size(time_over, false).x, 0, 0);
      SimpleTween t = SuckLess.Add<SimpleTween>(time_over);
      t.length = 0.3f;
      t.run = (dt) => {
        // Interpolates from one width to the right back to the button's position over 0.3 s.
        time_over.transform.localPosition = Vector3.Lerp(to, from, dt);
      };
    }
  }

  /// <summary>
  /// Letter n, counted from 1, is solved after 0.3·n s, so ten letters finish by 3 s. The popup
  /// opens at 4 s.
  /// </summary>
  IEnumerator ShowEndGame () {
    Automata a = Automata.Get();
    Init ingame = SuckLess.FindFirst<Init>(a.ingame);
    DropZone dropzone = SuckLess.Get<DropZone>(ingame.dropZone);

    int i = 0;
    foreach (Letter g in ingame.gs) {
      StartCoroutine(DoSolve(++i, g.gameObject, dropzone));
    }

    yield return new WaitForSeconds(4f);
    Automata.Get().ShowPopup("EndGame");
    EndGame endgame = SuckLess.Get<EndGame>(Automata.Get().endgame);
    endgame.Init();
  }


  IEnumerator DoSolve (int i, GameObject g, DropZone d) {
    yield return new WaitForSeconds(i * 0.3f);
    AutoSolve.PerformAutoSolve(g, d);
  }
}
