public class Translate {

	/// <summary>
	/// TextManager's text for the key, in capitals when caps is set; the key itself when it has no
	/// text.
	/// </summary>
	public static string Of (string key, bool caps) {
		string text = TextManager.GetText (key);
		if (text == null)
			return key;
		return caps ? text.ToUpper () : text;
	}
}
