/*
 * Difficulty selection screen. Start wires the Close button to OnBack and wires the Normal and
 * Hard buttons: each records its level in Loader.difficulty, tells Stats which mode is being
 * played and restarts the InGame stage. OnEnter fills each mode's accumulated-stars and
 * success-rate labels from Stats.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour
{
	private string percent(float f) // f == 0 => no essay, else got to avoid 0%
	{
		// The value is rounded up, so any nonzero rate shows at least 1%. For example, f = 0.004
		// gives 0.4, which rounds up to "1%". f = 0 stays "0%", and anything above 1 clamps to
		// "100%".
		int i = (int)Mathf.Ceil(Mathf.Clamp(100f * f, 0f, 100f));
		return i+"%";
	}

	void Start() 
	{
		GameObject panel = SuckLess.RecChild(gameObject, "Panel");

		SuckLess.Get (gameObject, "Close").OnClick().run=()=>OnBack();
		
		GameObject bnormal = SuckLess.RecChild(gameObject, "Normal");
		GameObject bhard = SuckLess.RecChild(gameObject, "Hard");

		bnormal.OnClick().run=()=>{
			D.track("Difficulty/Normal");
			// The Normal button stores Loader.EASY. EndGame pays (Loader.difficulty+1) coins per
			// star, so this value also sets the reward rate.
			Loader.difficulty=Loader.EASY;
			Stats.PlayNormal();
			// Difficulty and Stats are set before ResetStage, so the restarted InGame stage can
			// already read them.
			Automata.Get().ResetStage("InGame");
		};
		bhard.OnClick().run=()=>{
			D.track("Difficulty/Hard");
			Loader.difficulty=Loader.HARD;
			Stats.PlayHard();
			Automata.Get().ResetStage("InGame");
		};
		StdAnim a = SuckLess.Add<StdAnim>(gameObject);
		a.target = panel;
		a.Prepare();
	}
	public void OnBack()
	{
		D.track("Difficulty/Back");
        Automata.SetStage("Home");
	}

	void OnEnter() 
	{
		D.HidePub();

		D.Log ("Difficulty OnEnter");
		
		GameObject normalMode = SuckLess.Get (gameObject, "Mode Normal");
		UILabel normalAccumulatedStars = SuckLess.Get<UILabel> (normalMode, "Record");
		UILabel normalSuccessRate = SuckLess.Get<UILabel> (normalMode, "Success Rate");
		// The labels are rewritten on every entry, not once in Start, so they reflect games played
		// since the last visit.
		normalAccumulatedStars.text = "" + Stats.Normal().accumulated_stars.v;
		normalSuccessRate.text = percent(Stats.Normal().success_rate);

		GameObject hardMode = SuckLess.Get (gameObject, "Mode Hard");
		UILabel hardAccumulatedStars = SuckLess.Get<UILabel> (hardMode, "Record");
		UILabel hardSuccessRate = SuckLess.Get<UILabel> (hardMode, "Success Rate");
		hardAccumulatedStars.text = "" + Stats.Hard().accumulated_stars.v;
		hardSuccessRate.text = percent(Stats.Hard().success_rate);
		D.Log ("Difficulty OnEnter is DONE");
	}
}
