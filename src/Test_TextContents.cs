/*
 * Scores each language's translation file. RunTest sizes the per-language arrays and starts a
 * coroutine that tests one language per frame. Each test loads the file through TextManager,
 * counts required keys with no text and keys missing their XX or XXX marker, and stores a
 * percentage. TextManager is left on the last language tested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class Test_TextContents : MonoBehaviour 
{

    public Test_TextContents I;
    public string[] langs = "da el en fr id ja ko no pt ru sv th zh-rCN es fi hu it ro tr".Split(' ');
    // Number of translation error for each
    public float[] tests; // 100 - 100 * n error / total
    public int[] errors;
    public int[] totals;
    // keys to test
    string[] fields =
    "01_word Play buy_coins choose_difficulty continue descr_buy_coins exit good_job_0 good_job_1 good_job_2 good_job_3 hard languages more_games n_words new_game next no normal other_games pause quit share shop show_solution time_over title_buy_coins yes".Split(' ');
    string[] XX = "01_word n_words".Split(' ');
    string[] XXX = "descr_buy_coins title_buy_coins".Split(' ');

    public Test_TextContents()
    {
        I = this;
    }

    public void Start()
    {
        // Start replaces any inspector edits with these fixed lists and clears old results.
        tests = null;
        errors = null;
        totals = null;
        langs = "da el en fr id ja ko no pt ru sv th zh-rCN es fi hu it ro tr".Split(' ');
        fields = "01_word Play buy_coins choose_difficulty continue descr_buy_coins exit good_job_0 good_job_1 good_job_2 good_job_3 hard languages more_games n_words new_game next no normal other_games pause quit share shop show_solution time_over title_buy_coins yes".Split(' ');
        XX = "01_word n_words".Split(' ');
        XXX = "descr_buy_coins title_buy_coins".Split(' ');
    }

    public void RunTest()
    {
        int n = langs.Length;
        totals = new int[n];
        errors = new int[n];
        tests = new float[n];
        StartCoroutine(EnumRun());

    }

    public IEnumerator EnumRun()
    {
        int i = 0;
        foreach (string lg in langs)
        {
            Test(i, lg);
            // Each language makes 28 key checks and 4 marker checks, so totals is 32; 2 errors
            // give 100 - 200/32 = 93.75.
            tests[i] = 100.0f - 100.0f * errors[i] / totals[i];
            i++;
            yield return 0;
        }
    }

    void Test(int i, string lg)
    {
        // Sets lang directly rather than through SetLanguage, so fonts are not refreshed; the file
        // name uses the same string- prefix.
        TextManager.Instance.lang = lg;
        TextManager.LoadLanguage("string-" + lg);
        EveryFieldsExists(i);
        FieldsWithXX(i);
    }

    // test that every field is translated
    void EveryFieldsExists(int i)
    {
        foreach (var f in fields)
        {
            string x = TextManager.GetText(f);
            if (x == null)
            {
                Debug.LogError("[TEST] " + f + " has no translation in " + TextManager.Instance.lang);
                errors[i]++;
            }
            totals[i]++;
        }
    }

    // test that fields containing XX and XXX are properly translated
    void FieldsWithXX(int i)
    {
        FieldsWith(i, XX, "XX");
        FieldsWith(i, XXX, "XXX");
    }

    void FieldsWith(int i, string[] fs, string pattern)
    {
        string magic = "{{MAGIC}}";
        foreach (string f in fs)
        {
            string msg = TextManager.GetText(f);
            // A null text becomes empty and fails the check. Since "XXX" contains "XX", an XXX
            // text also passes the XX check.
            string msg2 = msg == null ? "" : msg.Replace(pattern, magic);
            if (!msg2.Contains(magic))
            {
                Debug.LogError("[TEST] " + f + " has no " + pattern + " in " + TextManager.Instance.lang + " : " + ShowBytes(pattern) + " ... " + ShowBytes(msg2));
                errors[i]++;
            }
            totals[i]++;
        }
    }

    string ShowBytes(string v)
    {
        // Logs the UTF-8 bytes in decimal, comma separated, e.g. "XX" gives 88,88, so look-alike
        // characters can be told apart.
        var bytes = Encoding.UTF8.GetBytes(v);
        return string.Join(",", SuckLess.Map(bytes, (byte a) =>  ""+a));
    }
}
