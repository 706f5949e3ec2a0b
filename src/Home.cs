/*
 * Binds the start screen's buttons by child name when it wakes. Each click calls D.track with
 * "Home/" and that name, then runs its action, and a StdAnim is prepared on the first UIPanel
 * found.
 */
using UnityEngine;

/// <summary>
/// The start screen.
/// </summary>
public class Home : MonoBehaviour
{
	void Awake()
	{
		Bind("Play", () => Automata.Get().ShowPopup("Difficulty"));
		Bind("Language", () => Automata.SetStage("Language"));
		Bind("More Games", D.MoreGames);
		Bind("Share", D.Share);
		Bind("Facebook", D.Facebook);
		Bind("Leaderboard", D.Leaderboard);
		Bind("Achievements", D.Achievements);
		Bind("Google Play", D.GooglePlayLogin);

		var animator = SuckLess.Add<StdAnim>(gameObject);
		animator.target = SuckLess.FindWith<UIPanel>(gameObject);
		animator.Prepare();
	}

	void Bind(string name, System.Action action)
	{
		SuckLess.Get(gameObject, name).OnClick().run = () => {
			D.track("Home/" + name);
			action();
		};
	}

	public void OnBack()
	{
		D.track("Home/Back");
		Application.Quit();
	}
}
