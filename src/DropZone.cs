/*
 * Row of slots that a word's letters are dropped into. StartWith sizes letters and targets to the
 * word and spawns one target per entry. letters[i] is the object in slot i, and that object's
 * Letter.index is kept equal to i. InsertAt places a letter and, if the slot is taken, pushes
 * neighbours toward a hole, ejecting the occupant when neither side has one. Update declares the
 * win once every slot holds its expected letter on the InGame layer.
 */
using UnityEngine;
public class DropZone : MonoBehaviour 
{
	public GameObject[] letters;
	public GameObject[] targets;
	public GameObject prefab_target;
	bool won = false;


	// =======================
	// You must be here, given

	public string[] word;


	// =================================
	// BEHAVIOUR OF THE DROPZONE

	void Start() 
	{
	}

	public void StartWith(string[] w)
	{
		word = w;
		int size = word.Length;
		letters = new GameObject[size];
		targets = new GameObject[size];
		// Targets scale with Letter.big_size by 64/88. For example, big_size 88 gives factor 64,
		// grid cells of 74 and targets 64 wide by about 71.9 high (64*128/114).
		float factor = Letter.big_size * 64f / 88f;
		UIGrid grid = SuckLess.Get<UIGrid>(gameObject);
		grid.cellWidth = grid.cellHeight = factor+10f; // 10 = spacing between targets
		for (int i=0; i<size; i++)
		{
			GameObject t = Object.Instantiate(prefab_target);
			SuckLess.WithParent (t, gameObject);
			t.name = "Target "+i;
			t.transform.localScale = new Vector3(factor, 128f*factor/114f, 100);
			targets[i] = t;
		}
	}

	void Update()
	{
		// won latches on the first success, so the end-game setup below runs only once.
		if (won)
			return;
		GameObject go;
		bool has_won = true;
		int in_game = LayerMask.NameToLayer("InGame");
		for (int i=0; i<letters.Length; i++)
		{
			go = letters[i];
			// GoodIndex is evaluated first, so an empty slot short-circuits before go.layer is
			// read. Any empty slot, wrong letter or letter off the InGame layer leaves has_won
			// false.
			has_won &= GoodIndex(i) && (go.layer == in_game);
			// Slotted letters are forced kinematic every frame so physics cannot push them out of
			// their slots.
			if (go != null)
				go.GetComponent<Rigidbody>().isKinematic = true;

		}
		if (has_won)
		{
			won = true;
			foreach(GameObject letter in letters)
			{
				SuckLess.Get<Letter>(letter).SetImage(Letter.sprite_ok);
			}
			Clock c = SuckLess.FindFirst<Clock>(Automata.Get().hud);
			// A clock already marked solved stops here; the letters still turn to the OK sprite.
			if (c.solved) return;
			
			c.timer.Pause();
			// The length-2 TweenV3 opens the EndGame popup when it finishes, while EndGame.Init
			// below runs immediately.
			TweenV3 tv3 = SuckLess.Add<TweenV3>(gameObject);
			tv3.length = 2f;
			tv3.OnFinish(() =>{
				Automata.Get().ShowPopup("EndGame");
			});
			EndGame eg = SuckLess.Get<EndGame>(Automata.Get().endgame);
			eg.Init();
		}
	}

	/// <summary>
	/// Only an occupant without a Drag component locks its slot. An empty slot is never locked, so
	/// letters are moved around locked ones.
	/// </summary>
	public bool Locked(int i)
	{
		GameObject target = letters[i];
		return (target != null) 
			&& (target.GetComponent<Drag>() == null);
	}

	// =================================
	// UTILS

	void UnsafeInsertAt(int index, GameObject g)
	{
		// Null objects and locked slots are refused silently. Otherwise the slot and the letter's
		// index are written together so they stay in step.
		if (g == null)
			return;
		if (Locked (index))
			return;
		letters[index] = g;
		Letter l = SuckLess.Get<Letter>(g);
		l.index = index;
	}

	void UnsafeMoveTo(int index, GameObject g)
	{
		if (g == null)
			return;
		// Unlike UnsafeInsertAt, this also tweens the letter to its new place, so g must carry a
		// Drag component.
		UnsafeInsertAt(index, g);
		g.GetComponent<Drag>().Replace();
	}

	public void InsertAt(int index, GameObject g) 
	{
        D.Log("InsertAt "+index);
		// An index outside the row is ignored.
		if ((index < 0) || (index >= letters.Length))
			return;
		
		// Clearing g's old slot first turns it into a hole the shifts below can use.
		int from_index = -1; // < 0 if from outside
		int length = letters.Length;
		for (int i=0; i<length; i++)
		{
			if (letters [i] == g)
			{
				from_index = i;
				letters[i] = null;
			}
		}

		if (letters [index] == null)
		{
			// free place ! :) :) :)
			UnsafeInsertAt(index, g);
			return;
		} 

		// Not free place ><
				
		bool left_to_right = (from_index < index);
		bool success = false;
		if (left_to_right) {
			success = DecaleRightFrom (index, g);
		} else {
			success = DecaleLeftFrom (index, g);
		}
		if (!success)
		{
			if (!left_to_right) {
				success = DecaleRightFrom (index, g);
			} else {
				success = DecaleLeftFrom (index, g);
			}

		}
		// With no hole on either side, the current occupant is ejected by physics and g takes its
		// slot.
		if (!success)
		{
            D.Log("EJECT");
			letters[index].GetComponent<Drag>().Eject();
			letters[index] = null;
			UnsafeInsertAt(index, g);
		}
	}

	/// <summary>
	/// Finds the nearest hole at or left of index, then walks i_l from just past the hole up to
	/// index, moving each unlocked letter into i_r. Locked slots are skipped on both sides.
	/// Example: [_,A,L,B] with L locked and index 3 moves A to 0 and B to 1, leaving [A,B,L,g].
	/// Returns false and changes nothing when there is no hole.
	/// </summary>
	bool DecaleLeftFrom(int index, GameObject g)
	{
		bool success = false;
		int first_hole;
		for (first_hole=index; first_hole>=0; first_hole--)
		{
			if (letters[first_hole] == null)
			{
				success = true;
				break;
			}
		}
		if (success) // move on the left
		{
			int i_l=first_hole+1;
			int i_r=first_hole;
			while (i_l<=index)
			{
				if (Locked(i_l))
				{
					i_l = i_l+1;
					continue;
				}
				if (Locked(i_r))
				{
					i_r = i_r+1;
					continue;
				}

				UnsafeMoveTo(i_r, letters[i_l]);
				i_r = i_r+1;
				i_l = i_l+1;
			}
			UnsafeInsertAt(index, g);
		}
		
		return success;
	}

	/// <summary>
	/// Mirror of DecaleLeftFrom. Example: [A,B,C,_] with g inserted at 1 finds the hole at 3, moves
	/// C to 3 and B to 2, then puts g at 1, giving [A,g,B,C].
	/// </summary>
	bool DecaleRightFrom(int index, GameObject g)
	{
		bool success = false;
		int first_hole;
		for (first_hole=index; first_hole<letters.Length; first_hole++)
		{
			if (letters[first_hole] == null)
			{
				success = true;
				break;
			}
		}
		if (success) // move on the right
		{
			int i_l=first_hole-1;
			int i_r=first_hole;
			while (i_l>=index)
			{
				if (Locked(i_l))
				{
					i_l = i_l-1;
					continue;
				}
				if (Locked (i_r))
				{
					i_r = i_r-1;
					continue;
				}

				UnsafeMoveTo(i_r, letters[i_l]);
				i_l = i_l-1;
				i_r = i_r-1;
			}
			UnsafeInsertAt(index, g);
		}
		
		return success;
	}



	void OnTriggerEnter(Collider c)
	{
        D.Log("trigger: "+c);
		GameObject go = c.gameObject;
		if (go == null) return;
		Drag d = go.GetComponent<Drag>();
		if (d == null) return;
		// Only a letter being dragged is taken in. It is made kinematic and placed at its nearest
		// unlocked slot.
		if (!d.isDragged) return;

		go.GetComponent<Rigidbody>().isKinematic = true;

		InsertAt(IndexOf(go), go);
	}

    void OnTriggerExit(Collider c)
	{
        D.Log("exit: "+c);
		GameObject go = c.gameObject;
		if (go == null) { D.Log("IS NULL"); return; }
		Letter l = SuckLess.Get<Letter>(go);
		if (l == null) { D.Log("NO LETTER"); return; }
		if (l.drag == null) { D.Log("NO DRAG"); return; }
		if (!l.drag.isDragged) { D.Log("NOT DRAGGED"); return; }
		// The slot is cleared only if it still points at this object, but the index is reset and
		// physics restored either way.
		if (l.index < 0) { D.Log("NO INDEX"); return; }
		if (letters[l.index] != go) { D.Log("not the gameobjet you are looking for"); }
		else letters[l.index] = null;
		l.index = -1;
		go.GetComponent<Rigidbody>().isKinematic = false;
		
	}

	public Vector3 CenterOf(GameObject g, int index)									
	{
		// A negative index yields Vector3.zero.
		if ((index < 0) || (index > targets.Length))
			return Vector3.zero;
		Transform t = targets[index].transform;
		// The target's local position is offset by half its scale right and down, converted to
		// world space through the target's parent, then into g's parent space. g's own z is kept
		// so the letter keeps its depth.
		Vector3 v = 
			t.localPosition
				+ Vector3.right * t.localScale.x / 2 + Vector3.down * t.localScale.y / 2;
		v = t.parent.TransformPoint(v);
		Vector3 v_r = g.transform.parent.InverseTransformPoint(v);
		v_r = new Vector3(v_r.x, v_r.y, g.transform.localPosition.z);
		return v_r;
	}

	public int IndexOf(GameObject g) 
	{
		if (g == null) return -1;
		float best_d = -1;
		float d;
		int res = -1;
		for (int i=0; i<targets.Length; i++)
		{
			// Scanning stops at the first null target, and locked slots are skipped. Ties go to
			// the lower index because the comparison is strict. The result is -1 if nothing
			// qualifies.
			if (targets[i] == null)
				break;
			if (Locked (i))
				continue;
			d = Vector3.Distance(CenterOf(g, i), g.transform.localPosition);
			if ((best_d < 0) || (d < best_d))
			{
				best_d = d;
				res = i;
			}
		}
		return res;
	}

	public int CellOf(GameObject g) // index * 1000 + distance
	{
		if (g == null) return -1;
		float best_d = -1;
		float d;
		int res = -1;
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == null)
				break;
			if (Locked (i))
				continue;
			d = Vector3.Distance(CenterOf(g, i), g.transform.localPosition);
			if ((best_d < 0) || (d < best_d))
			{
				best_d = d;
				res = i;
			}
		}
		// While the letter is dragged the distance part is forced to 0. For example, slot 2 at
		// distance 37.8 gives 2037 when resting and 2000 when dragged.
		if (g.GetComponent<Drag>().isDragged)
			best_d = 0;
		return (res*1000 + (int)best_d);
	}

	public bool GoodIndex(int i)
	{
		GameObject target = letters[i];
		if (target == null) return false;
		Letter l = target.GetComponent<Letter>();
		// word[i] is compared as a string. An object without a Letter counts as correct, and an
		// empty slot never does.
		return (l == null) || (l.letter == (""+word[i]));
	}

	public int FindSolutionIndex(GameObject g)
	{
		Letter l = g.GetComponent<Letter>();
		if (l == null) return -1;
		for (int s=0; s<word.Length; s++)
		{
			// Returns the first slot expecting g's letter that is not already correctly filled, so
			// repeated letters in the word are handed out left to right.
			if ((l.letter == (""+word[s])) && (!GoodIndex(s)))
				return s;
		}
		return -1;
	}
}
