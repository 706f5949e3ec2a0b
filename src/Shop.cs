using UnityEngine;

/// <summary>
/// The coins popup, opened from the game: each buy button buys its coins through the store.
/// </summary>
public class Shop : MonoBehaviour
{
	public BuyButton buy1, buy2, buy3;

	void Start()
	{
		var buttons = SuckLess.FindAll<BuyButton>(gameObject);
		buy1 = buttons[0];
		buy2 = buttons[1];
		buy3 = buttons[2];
		buy1.gameObject.OnClick().run = () => Buy(1, MyInApp.I.coins_inapp1);
		buy2.gameObject.OnClick().run = () => Buy(2, MyInApp.I.coins_inapp2);
		buy3.gameObject.OnClick().run = () => Buy(3, MyInApp.I.coins_inapp3);
		SuckLess.Get(gameObject, "Close").OnClick().run = OnBack;

		var animator = SuckLess.Add<StdAnim>(gameObject);
		animator.target = SuckLess.RecChild(gameObject, "Panel");
		animator.Prepare();
	}

	void Buy(int i, int coins)
	{
		D.track("Shop/Buy" + i);
		MyInApp.I.BuyCoins(coins);
	}

	public void OnBack()
	{
		D.track("Shop/Back");
		Automata.BackToGame();
	}
}
