/*
 * NGUI drag handler for one letter. A press puts the letter on the Drag layer and registers it as
 * the grid's dragged object. Dragging moves it through screen space and asks the DropZone to
 * reorder whenever its nearest slot changes. Release returns it to the InGame layer and either
 * tweens it back to its slot or, when letter.index is negative (no slot), hands it to physics.
 * Eject throws a letter out with a force and restores its layer after one second.
 */
using UnityEngine;
using System.Collections;

public class Drag : MonoBehaviour 
{
	public Letter letter;
	public bool isDragged = false;
	public GameObject grid;
	public GameObject dropzone;
	
	void ChangeIndex ()
	{
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (!isDragged) 
		{
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if (isDragged)
		{
		}
	}
	
	void OnDrag(Vector2 delta)  // Called by NGUI
	{
		// Once the end-game result is up, drags are ignored.
		if (SuckLess.Get<EndGame>(Automata.I.endgame).is_endgame)
			return;
		
		DropZone to = dropzone.GetComponent<DropZone>();
		int fromIndex = to.IndexOf(gameObject);
		
		// The pointer delta is in screen pixels, so the position goes to screen space, gets the
		// delta added and comes back through the nearest parent camera.
		Camera camera = SuckLess.FindParent<Camera>(gameObject);
		Vector3 position = camera.WorldToScreenPoint(transform.position);
		
		position += (Vector3)delta;
		transform.position = camera.ScreenToWorldPoint(position);
		
		int toIndex = to.IndexOf(gameObject);
		// Letters are reordered only if this letter already owns a slot and the nearest unlocked
		// slot changed. For example, dragging from near slot 1 to near slot 3 calls InsertAt(3),
		// which shifts the other letters.
		if ((letter.index >= 0) && (toIndex != fromIndex))
			to.InsertAt(toIndex, gameObject);
	}
	
	public void OnDrop() // Called by NGUI
	{
		// DropZone.Update only counts letters on the InGame layer toward a win, so a letter cannot
		// win while it is held.
		gameObject.layer = LayerMask.NameToLayer ("InGame");
		Extend_AudioSource.P(Sounds.I.Button1); // /on drag end => drop sound
		Replace();
		// Replace does nothing for a letter without a slot, so physics is re-enabled to let it
		// fall instead.
		if (letter.index < 0)
		{
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		grid.GetComponent<Init>().dragged = null;
	}

	private void OnPress(bool isPressed) // Called by NGUI
	{
		isDragged = isPressed;
		if (!isPressed)
		{
			OnDrop();
		} else
		{
			Extend_AudioSource.P(Sounds.I.Block);
			gameObject.layer = LayerMask.NameToLayer("Drag");
			grid.GetComponent<Init>().dragged = gameObject;
		}
	}
	
	public void Eject()
	{
		// The force is 30000 along straight-down rotated 30 degrees about z, applied once through
		// AddForce.
		float forceMagnitude = 30000;
		// Index -1 makes Replace skip this letter and IndexOf-based moves no longer touch it.
		letter.index = -1;

		gameObject.layer = LayerMask.NameToLayer("BlockZone");
		gameObject.GetComponent<Rigidbody>().isKinematic = false;
		Vector3 forceDirection = Quaternion.AngleAxis(30, Vector3.forward) * Vector3.down;
		gameObject.GetComponent<Rigidbody>().AddForce(forceMagnitude * forceDirection);
		// For one second the letter sits on BlockZone, and then it is put back on InGame.
		StartCoroutine(RestoreLayer(1f));
	}
	
	IEnumerator RestoreLayer(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.layer = LayerMask.NameToLayer("InGame");
	}
	
	public void Replace()
	{
		if (letter.index < 0)
			return;
		GameObject go = gameObject;
		// The tween runs 0.3 s from the current local position and rotation to the slot centre and
		// an upright rotation. Lerp clamps its factor to 0..1.
		Vector3 to = dropzone.GetComponent<DropZone>().CenterOf(go, letter.index);
		Vector3 fromP = go.transform.localPosition;
		Quaternion fromS = go.transform.localRotation;
		SimpleTween s = SuckLess.Add<SimpleTween>(go);
		s.length = 0.3f;
		s.run = (float dt) =>
		{
			go.transform.localPosition = Vector3.Lerp (fromP, to,  dt);
			go.transform.localRotation = Quaternion.Lerp (fromS, Quaternion.identity, dt);
		};
		s.Init ();
	}
	
	public void OnClick()
	{
		if (SuckLess.Get<EndGame>(Automata.I.endgame).is_endgame)
			return;
		// A click straightens the letter over 0.1 s, except after the game has ended.
		TweenRotation.Begin(gameObject, 0.1f, Quaternion.identity);
	}

	public void OnEnter()
	{
	}
}
