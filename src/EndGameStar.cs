/*
 * Single result star. Its sprite starts transparent, and MakeAppear plays a sound and adds an
 * AlphaAppear fade after a staggered delay.
 */
using UnityEngine;

public class EndGameStar : MonoBehaviour 
{
    public UISprite star;
    public UISprite bg;

	void Start () 
    {
        star = SuckLess.Get<UISprite>(gameObject, "Star");
        bg = SuckLess.Get<UISprite>(gameObject, "BG");
        star.alpha = 0f;
   	}

    public void Invisible()
    {
        star.alpha = 0f;
    }
    public void MakeAppear(int index)
    {
        star.alpha = 0f;
        // The delay is 2.5 s plus 2/3 s per index, so stars 0, 1 and 2 appear at 2.5, about 3.17
        // and about 3.83 s.
        float delay = 2.5f + index * 2f / 3f;
        SuckLess.DoAfter(this, delay, () =>
        {
            // index also picks the sound, so Sounds.I.Stars needs at least three entries.
            Extend_AudioSource.P(Sounds.I.Stars[index]);
            SuckLess.Add<AlphaAppear>(star.gameObject);
        });
    }

}
