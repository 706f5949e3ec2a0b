/*
 * Maps the three coin packs to store product ids and credits coins when a purchase completes.
 * CheckInAppPrice marks the shop ready once every product has a price, and BuyCoins opens the
 * plugin's purchase prompt for a pack. OnInApp adds the pack's coins to the HUD money and to the
 * persistent purchase totals. BuyCoins, CheckInAppPrice and OnInApp return early when
 * CheckAmazon.I.IsAmazon() is true.
 */
using UnityEngine;
using System;
using System.IO;

public class MyInApp : MonoBehaviour {

	static MyInApp instance;

	public int coins_inapp1 = 500;
	public int coins_inapp2 = 2000;
	public int coins_inapp3 = 10000;

	private string id_inapp1 = "com.renrivan.game.FindTheWord.500coins";
	private string id_inapp2 = "com.renrivan.game.FindTheWord.2000coins";
	private string id_inapp3 = "com.renrivan.game.FindTheWord.10000coins";

	private string android_id_inapp1 = "com.renrivan.game.FindTheWord.InApp1";
	private string android_id_inapp2 = "com.renrivan.game.FindTheWord.InApp2";
	private string android_id_inapp3 = "com.renrivan.game.FindTheWord.InApp3";

	public bool ready;
	public Persistant<bool> payed_once;
	public Persistant<int> coins_bought;

	private MyInApp () {
	}

	void Start () {
		if (instance != null)
			return;
		instance = this;
		
		var prefix = "inapp_";
		payed_once = new Persistant_bool(prefix + "payed_once", false);
		coins_bought = new Persistant_int(prefix + "coins_bought", 0);
	}

	public int iOS_CoinsValue (string id) {
		if (id == id_inapp1)
			return coins_inapp1;
		else if (id == id_inapp2)
			return coins_inapp2;
		else if (id == id_inapp3)
			return coins_inapp3;
		return 0;
	}
	
	public int Android_CoinsValue (string id) {
		if (id == android_id_inapp1)
			return coins_inapp1;
		else if (id == android_id_inapp2)
			return coins_inapp2;
		else if (id == android_id_inapp3)
			return coins_inapp3;
		return 0;
	}
	
	public int CoinsValue (string c) {
		// Both CoinsValue and IdOfCoins use the Android tables, so the iOS_ lookups run only when
		// called directly; an unknown id gives 0 coins.
		return Android_CoinsValue (c);
	}

	
	public string IdOfCoins(int c) {
		return Android_IdOfCoins(c);
	}
	public string iOS_IdOfCoins(int c) {
		if (c == coins_inapp1)
			return id_inapp1;
		else if (c == coins_inapp2)
			return id_inapp2;
		else if (c == coins_inapp3)
			return id_inapp3;
		return null;
	}
	
	public string Android_IdOfCoins(int c) {
		if (c == coins_inapp1)
			return android_id_inapp1;
		else if (c == coins_inapp2)
			return android_id_inapp2;
		else if (c == coins_inapp3)
			return android_id_inapp3;
		return null;
	}

	public void BuyCoins(int coins) {
		if (CheckAmazon.I.IsAmazon ())
			return;

		Debug.Log ("[inapp] BuyCoins " + coins + " (ready = " + ready + ")");
		if (!ready)
			return;
		var id = IdOfCoins (coins);
		// This is integer maths: 500 coins gives 50 and 2000 gives 200 for the description's XXX.
		var coins_ = 3 * coins / 30;
		var title = TextManager.GetText("title_buy_coins").Replace("XXX", "" + coins);
		var descr = TextManager.GetText("descr_buy_coins").Replace("XXX", "" + coins_);
		Debug.Log ("[inapp] showBuyFeature " + id + " (title = " + title + ", descr = " + descr + ")");
		PluginScript.Instance.showBuyFeature (id, title, descr, "Try buy : " + title);
	}

	public void OnInAppPrice(string id, string price) {
		for (int i=0; i<PluginScript.Instance.listInApp.Count; i++) {
			if (PluginScript.Instance.listInApp[i].identifier.ToLower() == id.ToLower()) {
				PluginScript.Instance.listInApp[i].price = price;
			}
		}
		CheckInAppPrice ();
	}



	public void CheckInAppPrice () {
		if (CheckAmazon.I.IsAmazon ())
			return;
	
		var shop = SuckLess.Get<Shop> (Automata.I.shop);
		// ready becomes true only when every listed product has a non-empty price, and BuyCoins
		// will not open a purchase until then.
		var ready = true;
		for (int i=0; i<PluginScript.Instance.listInApp.Count; i++) {
			if (string.IsNullOrEmpty(PluginScript.Instance.listInApp[i].price)) {
				ready = false;
				break;
			}
		}
		shop.buy1.price.text = PluginScript.Instance.listInApp [0].price;
		shop.buy2.price.text = PluginScript.Instance.listInApp [1].price;
		shop.buy3.price.text = PluginScript.Instance.listInApp [2].price;
		this.ready = ready;
	}

	public void OnInApp(bool buy, InAppType type, string id) {
		if (CheckAmazon.I.IsAmazon ())
			return;
		
		D.track ("InApp/" + buy + "/" + type);
		if (!buy)
			return;
		// The listed failure and cancel outcomes return here. InAppRestored, InAppBuyed and
		// InAppRefound, and any value not named in the switch, go on to credit coins.
		switch (type) {
		case InAppType.InAppNoPayment:
		case InAppType.InAppNoWantToBuy:
		case InAppType.InAppWantToBuy:
 		case InAppType.InAppFailed:
		case InAppType.InAppRestoredFailed:
			return;
		case InAppType.InAppRestored:
		case InAppType.InAppBuyed:
 		case InAppType.InAppRefound:
			break;
		}
		var coins = CoinsValue (id);
		SuckLess.Get<HUD> (Automata.I.hud).money.quantity.v += coins;
		SuckLess.Get<HUD> (Automata.I.hud).RefreshInfos ();
		this.coins_bought.v += coins;
		this.payed_once.v = true;
	}

	public void _CloudSave(BinaryWriter s) {
		s.Write (payed_once.v ? 1 : 0);
		s.Write (coins_bought.v);
	}

	public void _CloudLoad(BinaryReader s) {
		// Cloud values merge without loss: the paid flag is OR-ed, and the bought total keeps the
		// larger value, so a local 2000 and a cloud 500 stay 2000.
		payed_once.v = s.ReadInt32 () != 0 || payed_once.v;
		coins_bought.v = System.Math.Max (coins_bought.v, s.ReadInt32 ());
	}
	
	public static MyInApp I {
		get {
			return instance;
		}
	}

}
