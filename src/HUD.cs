/*
 * In-game heads-up display. Init, given the grid's Init component, finds the clock, bonus buttons
 * and big bonus clocks by name, sizes the clock to the word and wires the shop, back, solve, hint
 * and timer buttons. Each bonus button first spends its Bonus through Use and does nothing if that
 * fails. Solve and hint then attach AutoSolve or ShowHints to each draggable letter, and timer
 * pauses the clock for 40 seconds. Update rewrites the stars labels from Stats every frame.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour 
{
	public Init global;
	public Clock clock;
	public Bonus solve;
	public Bonus hint;
    public Bonus timer;
    public Bonus money;
	public BonusClock big_bonus_time;
	public BonusClock big_bonus_hint;
    public UILabel lbl_record;
    public UILabel lbl_stars;


	public void RefreshInfos()
	{
		solve.UpdateSprites ();
		hint.UpdateSprites ();
		timer.UpdateSprites ();
		money.UpdateSprites ();
	}

	public void Init(Init global)
	{
		this.global = global;

        GameObject ingame = Automata.Get().ingame;
		Init grid_init = SuckLess.FindFirst<Init>(ingame);
		big_bonus_time = SuckLess.FindFirst<BonusClock>(ingame, "Bonus Clock: Timer");
		big_bonus_hint = SuckLess.FindFirst<BonusClock>(ingame, "Bonus Clock: Hint");
        lbl_record = SuckLess.FindFirst<UILabel>(gameObject, "Label Record");
        lbl_stars = SuckLess.FindFirst<UILabel>(gameObject, "Label Stars");

        clock = SuckLess.FindFirst<Clock>(gameObject);
        clock.initialized = false;
		// The clock allows 10 per letter in grid_init.gs, so a six-letter word gets a maximum of
		// 60. initialized is cleared before Init runs for the new word.
		clock.maximum = 10*grid_init.gs.Length;
		clock.Init();

        money = SuckLess.FindFirst<Bonus>(gameObject, "Shop");
        // NoSound stops FunButton's own click sound. The shop plays Button1 itself, and only when
        // the bonus is not inactive.
        SuckLess.AddSingle<FunButton>(money.gameObject).NoSound()
            .run = () =>
        {
            if (money.Inactive())
                return;
            
            D.track("HUD/Shop");
            Extend_AudioSource.P(Sounds.I.Button1);
            MyTime.timer.Pause();
            Automata a = Automata.Get();
            a.ShowPopup("Shop");
            SuckLess.Get<HUD>(a.hud).Pause();
        };

        FunButton b = SuckLess.AddSingle<FunButton>(SuckLess.Get(gameObject, "Back"));
        b.run = () =>
        {
            D.track("HUD/Pause");
            Automata.Get().OnBack();
        };	

        solve = SuckLess.FindFirst<Bonus>(gameObject, "Solve");
		FunButton bz = SuckLess.AddSingle<FunButton>(solve.gameObject).NoSound();
		// WithSound after NoSound only sets the clip while has_sound stays false. The Bonus sound
		// therefore plays once, inside run, and only when Use succeeds.
		bz.WithSound(Sounds.I.Bonus);
		bz.run = () =>
		{
			if (!solve.Use()) return;
			D.track("HUD/UseBonus/Solve");
			Extend_AudioSource.P(Sounds.I.Bonus);
			DropZone dz = SuckLess.Get<DropZone>(global.dropZone);
			foreach (Letter l in global.gs)
			{
				// Letters without Drag are left alone, so locked letters are not re-solved.
				if (SuckLess.Get<Drag>(l.gameObject) == null) continue;
				SuckLess.Add<AutoSolve>(l.gameObject)
					.Init(dz, global.gs);
			}
		};

        hint = SuckLess.FindFirst<Bonus>(gameObject, "Hint");
        SuckLess.AddSingle<FunButton>(hint.gameObject).NoSound()
            .run = () =>
		{
			if (!hint.Use()) return;
			D.track("HUD/UseBonus/Hint");
			Extend_AudioSource.P(Sounds.I.Bonus);
			big_bonus_hint.Use(10);
			DropZone dz = SuckLess.Get<DropZone>(global.dropZone);
			foreach (Letter l in global.gs)
			{
				if (SuckLess.Get<Drag>(l.gameObject) == null) continue;
				SuckLess.Add<ShowHints>(l.gameObject)
					.Init(dz);
			}
		};

        timer = SuckLess.FindFirst<Bonus>(gameObject, "Timer");
        SuckLess.AddSingle<FunButton>(timer.gameObject).NoSound()
            .run = () =>
		{
			if (!timer.Use()) return;
			D.track("HUD/UseBonus/Timer");
			Extend_AudioSource.P(Sounds.I.Bonus);
			big_bonus_time.Use(40);
            StartCoroutine(DoTimeStop());
		};			
	}
    private IEnumerator DoTimeStop() 
    {
        // The clock blinks and is paused for 40 s of Time.time, checked once per frame. The wait
        // ends early once the current stage is the end game. The clock then resumes and
        // Bonus.active_bonus is cleared.
        Blink b = SuckLess.Add<Blink>(clock.elapsing);
        b.scale = 40f;
        b.min_alpha = 0.35f;
        b.steps = 30;
		clock.timer.Pause();
        float begin = Time.time;
        while (((Time.time - begin) < 40f) && (Automata.I.current != Automata.I.endgame))
            yield return 0;
        clock.timer.Continue();
		Bonus.active_bonus = false;
	}



	public void Update()
	{
        // Each frame the labels are looked up by name under Infos. They show the accumulated stars
        // record and the current run's stars.
        GameObject infos = SuckLess.RecChild(gameObject, "Infos");
        SuckLess.Get<UILabel>(infos, "Label Record").text = ""+Stats.I.accumulated_stars.v;
        SuckLess.Get<UILabel>(infos, "Label Stars").text = ""+Stats.I.current_completed_stars;
	}

    public void Pause()
    {
        clock.timer.Pause();
    }

	public void OnEnter()
	{
	}

	public void OnLeave()
	{
	}
}
