using UnityEngine;

/// <summary>
/// The clock's three stars; state[i] is true once star i is lost.
/// </summary>
public class Stars : MonoBehaviour
{
	public bool[] state = new bool[3];

	public void SetState(int i, bool lost)
	{
		state[i] = lost;
		SuckLess.Get<UISprite>(gameObject, "Star " + (i + 1)).alpha = lost ? 0.25f : 1f;
	}
}
