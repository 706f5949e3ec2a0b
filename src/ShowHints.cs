using UnityEngine;

/// <summary>
/// For the hint bonus' time, shows its letter as good or bad when it sits in a slot, then normal
/// again, and ends the bonus.
/// </summary>
public class ShowHints : MonoBehaviour
{
	public float length = 10f;
	DropZone dz;
	Letter letter;
	Timer timer;

	public void Init(DropZone dz)
	{
		this.dz = dz;
		letter = SuckLess.Get<Letter>(gameObject);
		timer = new Timer(false);
	}

	void Update()
	{
		if (timer == null)
			return;
		if (timer.Elapsed() >= length)
		{
			letter.SetImage(Letter.sprite_normal);
			Bonus.active_bonus = false;
			Destroy(this);
			return;
		}
		if (letter.index < 0)
			letter.SetImage(Letter.sprite_normal);
		else
			letter.SetImage(dz.GoodIndex(letter.index) ? Letter.sprite_ok : Letter.sprite_error);
	}
}
