/*
 * End-of-round result popup. Start finds its buttons, labels and three stars by name, wires Next
 * and Exit, and prepares a slide-in from the left. Init sets is_endgame and reads the HUD clock to
 * choose between a time-over result and a win scored 0 to 3 stars. It then updates Stats, pays
 * money scaled by difficulty, fills the streak and record labels and pauses the global timer.
 * OnLeave clears is_endgame.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
    public GameObject next;
    public GameObject exit;
    public UILabel title;
    public EndGameStar[] stars;
    public UILabel money;
    
    public UILabel words_record;
	public UILabel stars_record;
	public UILabel words_in_a_row;
	public UILabel stars_in_a_row;

	public GameObject end_game;
	public UILabel total_time;
	public UILabel total_words;
	public UILabel record_time;
	public UILabel record_words;
    
    /// <summary>
    /// Drag reads this flag to ignore drags and clicks while the result is shown.
    /// </summary>
    public bool is_endgame = false;
	/// <summary>
	/// Kept from Init so Next can report which kind of restart the player chose.
	/// </summary>
	bool is_timeover = false;

    void Start()
    {
        GameObject panel = SuckLess.RecChild(gameObject, "Panel");
	
        exit = SuckLess.Get(gameObject, "Exit");
        next = SuckLess.Get(gameObject, "Next");
        title = SuckLess.Get<UILabel>(SuckLess.Get(gameObject, "Title"), "Label");

        money = SuckLess.FindFirst<UILabel>(gameObject, "Money");

		words_record = SuckLess.FindFirst<UILabel>(gameObject, "Words Record");
		stars_record = SuckLess.FindFirst<UILabel>(gameObject, "Stars Record");
		words_in_a_row = SuckLess.FindFirst<UILabel>(gameObject, "Words in a row");
		stars_in_a_row = SuckLess.FindFirst<UILabel>(gameObject, "Stars in a row");

		end_game = SuckLess.RecChild(gameObject, "Time Over");
		total_time = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Total Time"), "Label");
		total_words = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Total Words"), "Label");
		record_time = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Record Time"), "Label");
		record_words = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Record Words"), "Label");

        GameObject sw = SuckLess.RecChild(gameObject, "Stars");
        stars = new EndGameStar[] 
        {
            SuckLess.Get<EndGameStar>(sw, "Star 1"),
            SuckLess.Get<EndGameStar>(sw, "Star 2"),
            SuckLess.Get<EndGameStar>(sw, "Star 3"),
        };
        D.Log ("stars: "+stars);
		next.OnClick().run = () => { 
			D.track("EndGame/Next");
			Next(); 
		};
		exit.OnClick().run = () => { 
			D.track("EndGame/Exit");
			Automata.SetStage("Home"); 
		};

        Vector3 panel_size = SuckLess.Size(panel, false);

        StdAnim a = SuckLess.Add<StdAnim>(gameObject);
        
        a.target = panel; 
        // The slide-in starts one panel width left of the panel's resting x.
        a.from = SuckLess.WithX(panel.transform.localPosition, -panel_size.x);
        a.Prepare();

    }
    private void Next()
    {
		if (is_timeover) {
			D.track ("EndGame/NewGame");
		} else {
			D.track ("EndGame/Continue");
		}
		// Both outcomes restart the InGame stage; only the tracking event differs.
		Automata.Get().ResetStage("InGame");
    }

    public void Init()
    {
        is_endgame = true;

        Stats.I.StepTimer();
        Automata a = Automata.Get();
        HUD h = SuckLess.Get<HUD>(a.hud);
		bool timeover = h.clock.timeover;
		foreach (EndGameStar star in stars) {
			// On time-over all stars are hidden. Otherwise they are shown so each can either fade
			// in or stay transparent.
			NGUITools.SetActive(star.gameObject, !timeover);
		}
		int star_count = 0;
		for (int i=0; i<3; i++) {
			if (timeover) continue;
			// A star is earned when the clock's matching state is false; star_count counts the
			// earned stars, 0 to 3.
			bool earned = !h.clock.stars.state[i];
			if (earned) {
				// i doubles as the reveal order, so the stars appear one after another.
				stars[i].MakeAppear(i);
				star_count = star_count+1;
			} else {
				stars[i].Invisible();
			}
		}
		is_timeover = timeover;
        end_game.SetActive(timeover);
        if (timeover)
        {
            D.track("EndGame/TimeOver");
            // The loop already skipped every star on time-over, so star_count is 0 here. Resetting
            // it keeps the money reward below at zero.
            star_count = 0;
			title.text = Translate.Of("time_over", true);
			int new_words = Stats.I.current_completed_words;
			total_time.text = Extend_float.ShowTime(Stats.I.current_completed_time);
			record_time.text = Extend_float.ShowTime(Stats.I.accumulated_time.v);
			record_words.text = ""+Stats.I.accumulated_words.v;
			total_words.text = ""+new_words;
        }else {
        
	        if (star_count == 3)
	        {
            	D.track("EndGame/Win/3");
				title.text = Translate.Of("good_job_3", true);
	        }else
	        if (star_count == 2)
	        {
	        	D.track("EndGame/Win/2");
				title.text = Translate.Of("good_job_2", true);
	        }else
	        if (star_count == 1)
	        {
	        	D.track("EndGame/Win/1");
				title.text = Translate.Of("good_job_1", true);
	        }else
	        if (star_count == 0)
	        {
	        	D.track("EndGame/Win/0");
				title.text = Translate.Of("good_job_0", true);
	        }
	        else
	        {
	            D.Log("EndGame: unknown score "+star_count);
	        }
		}

		// A time-over records a failure and relabels Next as a new game. A win applauds and
		// credits star_count to Stats.
		if (timeover) {
			Stats.I.Fail();
			SuckLess.Get<Button>(next).text = Translate.Of("new_game", true);
		} else {
			Extend_AudioSource.P(Sounds.I.Applause);
			Stats.I.CompletedWord(star_count);
			SuckLess.Get<Button>(next).text = Translate.Of("continue", true);
		}

		// The labels below read Stats after Fail or CompletedWord has updated it.
		Stats m = Stats.Get();
	
		words_in_a_row.text = ""+m.current_completed_words;
		stars_in_a_row.text = ""+m.current_completed_stars;

		words_record.text = ""+m.accumulated_words.v;
		stars_record.text = ""+m.accumulated_stars.v;
        // The reward is (difficulty+1) coins per star. For example, 3 stars at a difficulty value
        // of 1 gives 6.
        h.money.Add((Loader.difficulty+1) * star_count);
        money.text = ""+h.money.quantity.v;

        MyTime.timer.Pause();
		Achiev.Instance.Win();
    }

    public void OnEnter()
    {
        Sounds.instance.KillAll();
        D.ShowPub(1);
    }

    public void OnLeave()
    {
        is_endgame = false;
    }

    public void OnBack()
    {
        D.track("EndGame/Back");
        // Back behaves like Next and restarts play rather than going home.
        Next();
    }
}
