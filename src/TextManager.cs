/*
 * Loads key-to-text tables from language resource files and answers lookups through static
 * methods. Awake loads English, then picks a code from the system language, stores it in real_lang
 * and applies it with SetLanguage, which reloads the table and refreshes fonts through
 * LoadingFontsScript. The table, the instance and the last file name are static and shared by
 * every caller; Instance creates a manager on a new object when none exists. LoadLanguage parses
 * msgid/msgstr pairs, and GetText returns null for unknown or empty entries.
 */
using UnityEngine;
using System.Collections;
using System;

public class TextManager : MonoBehaviour
{

	private static TextManager instance;

	private static Hashtable textTable;
	public string lang = "en";
    public string real_lang = "en";

    static string _filename = string.Empty;

    public static string FindLanguage()
    {
        switch (Application.systemLanguage)
        {
            // Each code names the resource "Languages/string-<code>"; unlisted languages fall back
            // to "en", and every Chinese variant shares "zhcn".
            case SystemLanguage.Czech: return "cz";
            case SystemLanguage.Danish: return "da";
            case SystemLanguage.German: return "de";
            case SystemLanguage.Spanish: return "es";
            case SystemLanguage.Finnish: return "fi";
            case SystemLanguage.Hungarian: return "hu";
            case SystemLanguage.SerboCroatian: return "hr";
            case SystemLanguage.Indonesian: return "id";
            case SystemLanguage.Italian: return "it";
            case SystemLanguage.Japanese: return "ja";
            case SystemLanguage.Korean: return "ko";
            case SystemLanguage.Lithuanian: return "lt";
            case SystemLanguage.Dutch: return "nl";
            case SystemLanguage.Greek: return "el";
            case SystemLanguage.Polish: return "pl";
            case SystemLanguage.Portuguese: return "pt";
            case SystemLanguage.Romanian: return "ro";
            case SystemLanguage.Russian: return "ru";
            case SystemLanguage.Swedish: return "sv";
            case SystemLanguage.Turkish: return "tr";
            case SystemLanguage.ChineseSimplified: return "zhcn";
            case SystemLanguage.Chinese: return "zhcn";

            case SystemLanguage.English: return "en";
            case SystemLanguage.French: return "fr";

            case SystemLanguage.ChineseTraditional: return "zhcn";

            case SystemLanguage.Unknown: return "en";
            case SystemLanguage.Vietnamese: return "vi";
            case SystemLanguage.Ukrainian: return "uk";

            case SystemLanguage.Afrikaans: return "af";
            case SystemLanguage.Arabic: return "ar";
            case SystemLanguage.Basque: return "eu";
            case SystemLanguage.Belarusian: return "by";
            case SystemLanguage.Bulgarian: return "bg";
            case SystemLanguage.Catalan: return "ca";
            case SystemLanguage.Estonian: return "et";
            case SystemLanguage.Faroese: return "fo";
            case SystemLanguage.Hebrew: return "iw";
            case SystemLanguage.Icelandic: return "is";
            case SystemLanguage.Latvian: return "lv";
            case SystemLanguage.Norwegian: return "no";
            case SystemLanguage.Slovak: return "sk";
            case SystemLanguage.Slovenian: return "sl";
            case SystemLanguage.Thai: return "th";

            default: return "en";
        }
    }

	private TextManager ()
	{
		instance = this;
	}

	void Awake()
	{
        // Each successful load clears the table, but a missing file returns before clearing, so
        // English stays loaded when the system language has no file.
        LoadLanguage("string-en");
        string langFound = FindLanguage();
        real_lang = langFound;
		SetLanguage (langFound) ;
	}

    public void SetLanguage(string lg)
    {
        lang = lg;
        _filename = "string-" + lg;
        LoadLanguage(_filename);
        // Requires LoadingFontsScript.I, which that class sets in its constructor.
        LoadingFontsScript.I.Refresh();
    }

    /// <summary>
    /// Only checks that the resource exists; the current table is untouched.
    /// </summary>
    public bool SupportedLanguage(string lg)
    {
        String file = "Languages/string-" + lg;
        TextAsset tmpTextAsset = (TextAsset)Resources.Load(file, typeof(TextAsset));
        return tmpTextAsset != null;
    }

	public static TextManager Instance {
		get {
			if (instance == null) {
				GameObject g = new GameObject ("Default TextManager"); 
				instance = 
						(TextManager)g.AddComponent (typeof(TextManager));
                // AddComponent runs Awake at once, which loads English and then the system
                // language and updates _filename, so this reloads that last file.
                if (_filename != string.Empty)
                    TextManager.LoadLanguage(_filename);
			}		
			return instance;
		}
	}
	
	public static TextManager GetInstance ()
	{
		return TextManager.Instance;
	}

	public static string GetLang()
	{
		return Instance.lang;
	}

    public static bool LoadLanguage(string filename)
    {
        Debug.Log("LoadLanguage " + filename);
        // Recorded before the checks below, so even a missing file becomes the name Instance
        // reloads.
        _filename = filename;
        TextManager instance = TextManager.GetInstance ();
		
        if (filename == null) {
            Debug.LogError ("[TextManager] loading default language.");
			textTable = null;
			return false;
		}

        String file = "Languages/" + filename;
        TextAsset tmpTextAsset = (TextAsset)Resources.Load(file, typeof(TextAsset));

		if (tmpTextAsset == null) {
			Debug.LogError ("[TextManager] " + file + " file not found.");
			return false;
		}
		
		if (textTable == null) {
			textTable = new Hashtable ();
		}
		textTable.Clear ();
		System.IO.StringReader reader = new System.IO.StringReader (
			tmpTextAsset.text);

		string id = null;
		string str = null;
		string line;
        bool multiline = false;
		while ((line = reader.ReadLine ()) != null) {
            // Continuation lines of an open msgstr keep their leading spaces; other lines are
            // trimmed.
            if (!multiline)
                line = line.Trim();
            if (line.StartsWith("msgid \"")) {
                // For the line msgid "title" the length is 13, and Substring(7, 5) yields title.
                id = line.Substring(7, line.Length - 8);
            } else if (line.StartsWith("msgstr \"")) {

                // A closing quote not escaped with a backslash ends the value on this line: msgstr
                // "Hi" is 11 characters, and Substring(8, 2) gives Hi.
                if (line.EndsWith("\"") && !line.EndsWith("\\\""))
                {
                    str = line.Substring(8, line.Length - 9);
                    multiline = false;
                }
                else
                {
                    // Otherwise everything after the opening quote is kept, and later lines are
                    // appended with no separator until one ends in an unescaped quote.
                    str = line.Substring(8, line.Length - 8);
                    multiline = true;
                }
            } else if (multiline)
            {
                if (line.EndsWith("\"") && !line.EndsWith("\\\""))
                {
                    str += line.Substring(0, line.Length - 1);
                    multiline = false;
                }
                else
                {
                    str += line.Substring(0, line.Length);
                    multiline = true;
                }
            }
            else if (id != null && str != null)
            {
                // Any other line, such as a blank one, commits the pending pair; Hashtable.Add
                // throws if the same id appears twice.
                multiline = false;
                textTable.Add(id, str);
                str = null;
                id = null;
            }
        }
        // The last entry has no blank line after it when the file ends on its msgstr.
        if (id != null && str != null)
            textTable.Add(id, str);
        reader.Close();
        return true;
    }
	
	
	
	public static string GetText (string key)
	{
		// Real newlines in the key become backslash-n to match the stored form, and a stored
		// backslash-n becomes a newline in the result.
		if (key != null)
			key = key.Replace("\n", "\\n");

        GetInstance();

        if (key != null && textTable != null && textTable.ContainsKey(key))
        {
            string str = (string)textTable[key];
            // An empty msgstr counts as untranslated and yields null, like a missing key.
            if (str.Length > 0)
            {
                return str.Replace("\\n", "\n");
            }
        }
		
		return null;
	}

}
