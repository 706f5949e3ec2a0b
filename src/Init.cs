using UnityEngine;

/// <summary>
/// Starts a round: takes a word for the chosen difficulty, makes the drop zone's slots and a letter
/// for each of its letters, and hands itself to the HUD.
/// </summary>
public class Init : MonoBehaviour
{
	public GameObject dropZone;
	public Letter[] gs;
	public GameObject dragged;

	void Start()
	{
		string[] word = Loader.RandomWord();
		SuckLess.Get<DropZone>(dropZone).StartWith(word);

		// The letters are created beside this object, under the game's camera.
		GameObject container = transform.parent.gameObject;
		gs = new Letter[word.Length];
		for (int i = 0; i < word.Length; i++)
			gs[i] = Letter.Create(container, gameObject, dropZone, word[i]);

		SuckLess.Get<HUD>(Automata.Get().hud).Init(this);
	}
}
