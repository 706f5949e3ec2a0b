// The rules the game's jobs rest on: the word tree, the drop zone's shifts, the language reader,
// saved values, bonuses, the clock's stars, the coins of a round, the word draw and the ads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Splits a word into one string per char, the form Dict.Insert takes its letters in.
    /// </summary>
    static string[] Letters(string w) { return w.Select(c => c.ToString()).ToArray(); }

    static Dict Tree(params string[] words)
    {
        var d = new Dict();
        foreach (var w in words) d.Insert(Letters(w));
        return d;
    }

    /// <summary>
    /// Round-trips a tree through Export and Load in memory; rewinding to position 0 is needed, or
    /// Load would start reading at the end of what Export wrote.
    /// </summary>
    static Dict Reload(Dict d)
    {
        var m = new MemoryStream();
        d.Export(m);
        m.Position = 0;
        return Dict.Load(m);
    }

    [Fact]
    public void DictExportLoadKeepsTheTreeAndCountsSmallAndBigWords()
    {
        // By the counts below, the four words of 4 to 6 letters (CART, CARTS, CARTER, ÉLAN) count
        // as small and the three of 7, 9 and 10 letters count as big.
        var words = new[] { "CART", "CARTS", "CARTER", "CARTERS", "ÉLAN", "ELEPHANTS", "HOUSEBOATS" };
        var tree = Tree(words);
        var loaded = Reload(tree);
        Assert.True(loaded.Equals(tree));
        // Dropping only CART must make the trees unequal, so Equals compares where words end and
        // not just the shared paths.
        Assert.False(loaded.Equals(Tree(words.Skip(1).ToArray())));
        // CARTER ends at depth 6 (small) with CARTERS below it (big).
        Assert.Equal(7, loaded.Count());
        Assert.Equal(4, loaded.SmallCount());
        Assert.Equal(3, loaded.BigCount());
    }

    /// <summary>
    /// Collects the distinct words that 400 draws give. Each draw comes back last letter first, so
    /// it is reversed before joining. The ordinal sorted set lets the result be compared with a
    /// list in ordinal order.
    /// </summary>
    static string[] Draws(Func<List<string>> draw)
    {
        var seen = new SortedSet<string>(StringComparer.Ordinal);
        for (int i = 0; i < 400; i++)
        {
            var l = draw();
            l.Reverse();
            seen.Add(string.Concat(l));
        }
        return seen.ToArray();
    }

    [Fact]
    public void DictRandomWordsCanGiveEveryWord()
    {
        // A fixed seed makes the 400 draws repeat from run to run.
        UnityEngine.Random.InitState(3);
        string[] small = { "CART", "CARTER", "CARTS", "DOGS" }, big = { "CARTERS", "ELEPHANTS", "ELEPHANTSS" };
        var d = Reload(Tree(small.Concat(big).ToArray()));
        Assert.Equal(small.Concat(big).OrderBy(w => w, StringComparer.Ordinal), Draws(d.RandomWord));
        // The small and big arrays are already in ordinal order (CARTER before CARTS, since E <
        // S), so they compare directly with the sorted draws.
        Assert.Equal(small, Draws(d.RandomSmallWord));
        Assert.Equal(big, Draws(d.RandomBigWord));
    }

    /// <summary>
    /// Each call starts a fresh game on a new data folder with a Normal round, then returns the
    /// objects of that round's letters.
    /// </summary>
    static GameObject[] Round()
    {
        Play.Start();
        Play.NewRound();
        return Play.Round.gs.Select(l => l.gameObject).ToArray();
    }

    /// <summary>The zone holds these letters from slot 0 on, then nothing; each knows its slot.</summary>
    static void Slots(params GameObject[] expect)
    {
        var dz = Play.Zone;
        for (int i = 0; i < dz.letters.Length; i++)
        {
            var e = i < expect.Length ? expect[i] : null;
            Assert.Same(e, dz.letters[i]);
            if (e != null) Assert.Equal(i, e.GetComponent<Letter>().index);
        }
    }

    [Fact]
    public void InsertAtShiftsTheOccupantTowardAHoleAndEjectsItWhenThereIsNone()
    {
        var g = Round();
        var dz = Play.Zone;
        int n = g.Length;
        dz.InsertAt(1, g[0]);                    // a free slot
        Slots(null, g[0]);
        dz.InsertAt(1, g[1]);                    // from outside: the occupant goes right
        Slots(null, g[1], g[0]);
        dz.InsertAt(1, g[0]);                    // from the right: it goes left
        Slots(g[1], g[0]);
        dz.InsertAt(1, g[1]);                    // from the left: it goes right
        Slots(null, g[1], g[0]);
        for (int i = 3; i < n; i++) dz.InsertAt(i, g[i]);
        dz.InsertAt(2, g[2]);                    // no hole on the right: left instead
        Slots(new[] { g[1], g[0], g[2] }.Concat(g.Skip(3)).ToArray());
        var extra = Letter.Create(Play.Round.transform.parent.gameObject, Play.Round.gameObject, Play.Round.dropZone, "Z").gameObject;
        dz.InsertAt(1, extra);                   // no hole at all: the occupant is ejected
        Slots(new[] { g[1], extra, g[2] }.Concat(g.Skip(3)).ToArray());
        // An ejected letter is left with index -1, meaning it is in no slot.
        Assert.Equal(-1, g[0].GetComponent<Letter>().index);
    }

    [Fact]
    public void InsertAtStepsOverLockedSlots()
    {
        var g = Round();
        var dz = Play.Zone;
        for (int i = 0; i < 3; i++) dz.InsertAt(i, g[i]);
        // A letter without its Drag component makes its slot locked.
        UnityEngine.Object.DestroyImmediate(g[2].GetComponent<Drag>());
        Assert.True(dz.Locked(2));
        // Before this, the slots hold g0, g1 and g2 (locked). g0 moves to 1, and g1 cannot take
        // locked slot 2, so it lands in 3.
        dz.InsertAt(0, g[3]);                    // right shift over the lock, into slot 3
        Slots(g[3], g[0], g[2], g[1]);

        // A new round, because the first half left a locked letter behind.
        g = Round();
        dz = Play.Zone;
        dz.InsertAt(1, g[2]);
        UnityEngine.Object.DestroyImmediate(g[2].GetComponent<Drag>());
        dz.InsertAt(2, g[0]);
        dz.InsertAt(3, g[1]);
        for (int i = 4; i < g.Length; i++) dz.InsertAt(i, g[i]);
        // Slot 1 holds the locked g2 and slot 0 is the only hole. g1 moves to 2, and g0 jumps from
        // 2 over the lock into 0, giving g0, g2, g1, g3.
        dz.InsertAt(3, g[3]);                    // right side full: left shift over the lock, into slot 0
        Slots(new[] { g[0], g[2], g[1], g[3] }.Concat(g.Skip(4)).ToArray());
    }

    [Fact]
    public void LanguageReaderJoinsLinesAndGivesNullForMissingOrEmptyTexts()
    {
        Play.Start();
        // The language file is written under the test's own data folder. Resources.root points
        // there only for the load and is restored in finally, even if the load throws.
        string dir = Path.Combine(Play.data, "res");
        Directory.CreateDirectory(Path.Combine(dir, "Languages"));
        File.WriteAllText(Path.Combine(dir, "Languages", "string-xx.txt"), string.Join("\n",
            "msgid \"multi\"", "msgstr \"one", " two\"", "",
            "msgid \"quote\"", "msgstr \"say \\\"", "hi\\\" now\"", "",
            "msgid \"empty\"", "msgstr \"\"", "",
            "msgid \"two\\nlines\"", "msgstr \"a\\nb\"", "",
            "msgid \"last\"", "msgstr \"end\""));
        string root = Resources.root;
        try
        {
            Resources.root = dir;
            Assert.True(TextManager.LoadLanguage("string-xx"));
        }
        finally { Resources.root = root; }
        // A text split over lines is joined with nothing added, so " two" brings its own space.
        Assert.Equal("one two", TextManager.GetText("multi"));
        Assert.Equal("say \\\"hi\\\" now", TextManager.GetText("quote"));
        // "\n" in the file becomes a real newline, in both the id and the text.
        Assert.Equal("a\nb", TextManager.GetText("two\nlines"));
        Assert.Null(TextManager.GetText("empty"));
        Assert.Null(TextManager.GetText("continue"));   // English's, gone with the new load
        Assert.Equal("end", TextManager.GetText("last"));    // no blank line after it
        var play = SuckLess.Get(SuckLess.Get(Game.main, "Play"), "Caption");
        play.GetComponent<TranslationCCText>().init();
        Assert.Equal("Play", play.GetComponent<UILabel>().text);   // untranslated text is kept
    }

    /// <summary>
    /// Checks a saved value through a second instance of the same name. Setting onChange or calling
    /// OnChange tells the listener the current value right away. A later instance reads the stored
    /// value, not its default. p compares against its own cached value, so setting it to a, which
    /// it already holds, leaves the stored b in place. The restart on the same data folder shows
    /// that b was written to the player's files.
    /// </summary>
    static void Persists<T>(Func<string, T, Persistant<T>> make, T d, T a, T b)
    {
        // The type's name keeps the three kinds from sharing one stored key.
        string name = "rule test " + typeof(T).Name;
        var p = make(name, d);
        var first = new List<T>();
        var second = new List<T>();
        p.onChange = first.Add;
        Assert.Equal(new[] { d }, first);
        p.OnChange(second.Add);
        Assert.Equal(new[] { d }, second);
        p.v = a;
        Assert.Equal(a, first.Last());
        Assert.Equal(new[] { d, a }, second);
        Assert.Equal(a, make(name, d).v);
        make(name, d).v = b;                    // saved behind p's back
        int calls = first.Count;
        p.v = a;                                // same value: neither saved nor told
        Assert.Equal(calls, first.Count);
        Assert.Equal(b, make(name, a).v);
        Play.Start(Play.data);
        Assert.Equal(b, make(name, a).v);
    }

    [Fact]
    public void SuccessPercentIsWinsOverWordsPlayed()
    {
        Play.Start();
        var d = new Pref.Difficulty("rule test");
        // With no words played the result is "0%", not a division by zero.
        Assert.Equal("0%", d.SuccessPercent);
        d.total_words.v = 4;
        d.total_win.v = 1;
        // 1 win over 4 words gives 25%.
        Assert.Equal("25%", d.SuccessPercent);
    }

    [Theory]
    [InlineData("int")]
    [InlineData("bool")]
    [InlineData("string")]
    public void PersistantTellsEachChangeAndKeepsItsValue(string kind)
    {
        Play.Start();
        if (kind == "int") Persists((n, v) => new Persistant_int(n, v), 0, 5, 7);
        else if (kind == "bool") Persists((n, v) => new Persistant_bool(n, v), false, true, false);
        else Persists((n, v) => new Persistant_string(n, v), "x", "y", "z");
    }

    [Fact]
    public void BonusUseIsOneAtATimeNeedsStockAndOnlyDuringTheRound()
    {
        Play.Start();
        Play.NewRound();
        var hint = SuckLess.FindFirst<Bonus>(Automata.I.hud, "Hint");
        var solve = SuckLess.FindFirst<Bonus>(Automata.I.hud, "Solve");
        // Hint starts with a stock of 2, and a use takes one off.
        Assert.True(hint.Use());
        Assert.Equal(1, hint.quantity.v);
        Assert.False(hint.Use());               // one at a time
        // Once a bonus is in use, every bonus is refused, Solve as well, until Bonus.active_bonus
        // is cleared.
        Assert.False(solve.Use());
        Assert.Equal(1, hint.quantity.v);
        Assert.Equal(2, solve.quantity.v);
        Bonus.active_bonus = false;
        hint.quantity.v = 0;
        Assert.False(hint.Use());               // none left
        Assert.Equal(0, hint.quantity.v);
        hint.quantity.v = 2;
        Automata.I.EndGame.is_endgame = true;
        Assert.False(hint.Use());               // the round is over
        Automata.I.EndGame.is_endgame = false;
        // A bonus is used only while its object is on the HUD layer.
        hint.gameObject.layer = LayerMask.NameToLayer("InGame");
        Assert.False(hint.Use());               // off the HUD
        hint.gameObject.layer = LayerMask.NameToLayer("HUD");
        Assert.Equal(2, hint.quantity.v);
        Assert.True(hint.Use());
        Assert.Equal(1, hint.quantity.v);
    }

    static void WaitUntil(Clock c, float t)
    {
        // Waits only the time still missing until t. The invariant culture keeps the decimal point
        // a '.', whatever LANG the start set.
        Play.Do("wait " + (t - c.timer.Elapsed()).ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void ClockLosesEachStarWhenItsQuarterOfTheTimeIsGone()
    {
        Play.Start();
        int n = Play.NewRound().Length;
        var clock = SuckLess.FindFirst<Clock>(Automata.I.hud);
        // The clock allows 10 seconds per letter.
        Assert.Equal(10f * n, clock.maximum);
        var lost = new bool[3];
        Assert.Equal(lost, clock.stars.state);
        // Star i goes once (time left - 1 s) / maximum falls below (i+1)/4.
        for (int i = 2; i >= 0; i--)
        {
            // For a 5-letter word, maximum is 50, so the stars go at 11.5 s (i=2), 24 s (i=1) and
            // 36.5 s (i=0) elapsed. Each is checked 0.2 s before and after.
            float at = clock.maximum * (3 - i) / 4f - 1;
            WaitUntil(clock, at - 0.2f);
            Assert.Equal(lost, clock.stars.state);
            WaitUntil(clock, at + 0.2f);
            lost[i] = true;
            Assert.Equal(lost, clock.stars.state);
        }
    }

    [Theory]
    [InlineData("Normal", false, 3)]
    [InlineData("Hard", false, 6)]
    [InlineData("Normal", true, 0)]
    public void EndGameGivesCoinsByStarsAndDifficulty(string difficulty, bool timeOver, int coins)
    {
        Play.Start();
        Play.NewRound(difficulty);
        var shop = SuckLess.FindFirst<Bonus>(Automata.I.hud, "Shop");
        var clock = SuckLess.FindFirst<Clock>(Automata.I.hud);
        int before = shop.quantity.v;
        if (timeOver)
        {
            // Runs one second past the time limit, so the clock is sure to be over.
            WaitUntil(clock, clock.maximum + 1);
            Assert.True(clock.timeover);
            Assert.StartsWith("clicked", Play.Do("click Time Over"));
            Play.Do("wait 5");
        }
        else
        {
            Play.Solve();
            Play.Do("wait 3");
            // No star is lost, so the coins checked below are the full amount for the difficulty.
            Assert.Equal(new bool[3], clock.stars.state);
        }
        Assert.True(Automata.I.EndGame.is_endgame);
        // The Shop bonus's quantity holds the coins: 3 for a Normal win, 6 for a Hard one and none
        // when time ran out.
        Assert.Equal(before + coins, shop.quantity.v);
    }

    [Theory]
    [InlineData(0, 4, 6)]
    [InlineData(1, 7, 10)]
    public void LoaderGivesNoRepeatIn30Words(int difficulty, int min, int max)
    {
        Play.Start();
        // Difficulty 0 draws words of 4 to 6 letters, and difficulty 1 draws words of 7 to 10.
        Loader.difficulty = difficulty;
        var seen = new HashSet<string>();
        for (int i = 0; i < 30; i++)
        {
            var w = Loader.RandomWord();
            Assert.InRange(w.Length, min, max);
            // Joining with "|" keeps letters apart when words are compared for repeats.
            Assert.True(seen.Add(string.Join("|", w)), "repeated " + string.Concat(w));
        }
    }

    [Fact]
    public void AdOneNeedsAWideScreenAndNoPurchase()
    {
        Play.Start();
        var plugin = PluginScript.Instance;
        try
        {
            // Clears any ad left from earlier, so each check starts with none shown.
            D.HidePub();
            // At 999 pixels ad 1 is refused and D.pub_id stays -1; 1000 is the first width that
            // allows it.
            Screen.width = 999;
            D.ShowPub(1);
            Assert.False(plugin.pubShown);
            Assert.Equal(-1, D.pub_id);
            D.ShowPub(2);                       // only ad 1 needs the width
            Assert.True(plugin.pubShown);
            Assert.Equal(2, plugin.pubId);
            D.HidePub();
            Screen.width = 1000;
            D.ShowPub(1);
            Assert.True(plugin.pubShown);
            Assert.Equal(1, plugin.pubId);
            Assert.Equal(1, D.pub_id);
            D.HidePub();
            // After a purchase, ad 1 is refused even on a wide screen.
            MyInApp.I.payed_once.v = true;
            D.ShowPub(1);
            Assert.False(plugin.pubShown);
            Assert.Equal(-1, D.pub_id);
        }
        finally { Screen.width = 1280; }
    }
}
