using UnityEngine;

/// <summary>
/// Moves its letter to the first slot that needs it and fixes it there; the letter's Drag goes, so
/// that the slot counts as locked.
/// </summary>
public class AutoSolve : MonoBehaviour
{
	public DropZone dropzone;

	public void Init(DropZone dz, Letter[] gs)
	{
		dropzone = dz;
	}

	void Start()
	{
		PerformAutoSolve(gameObject, dropzone);
		Destroy(this);
	}

	/// <summary>
	/// A letter that already sits in a right slot stays there; one with no Drag is already fixed.
	/// Ends the bonus in use.
	/// </summary>
	public static void PerformAutoSolve(GameObject g, DropZone dz)
	{
		Letter l = SuckLess.Get<Letter>(g);
		Drag d = SuckLess.Get<Drag>(g);
		if (d != null)
		{
			if (l.index < 0 || !dz.GoodIndex(l.index))
				dz.InsertAt(dz.FindSolutionIndex(g), g);
			d.Replace();
			l.MakeImmutable();
			Object.DestroyImmediate(d);
		}
		Bonus.active_bonus = false;
	}
}
