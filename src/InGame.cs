using UnityEngine;

/// <summary>
/// The game scene: Back pauses the game, as the HUD's Shop button does, and shows the Pause popup.
/// </summary>
public class InGame : MonoBehaviour
{
	public void OnBack()
	{
		D.track("InGame/Back");
		MyTime.timer.Pause();
		Automata a = Automata.Get();
		a.ShowPopup("Pause");
		SuckLess.Get<HUD>(a.hud).Pause();
	}

	public void OnEnter()
	{
	}

	public void OnLeave()
	{
	}
}
