/*
 * Plays the word game through Play's text commands and checks each job of the program. The checks
 * compare the text the commands answer and the objects and saved values they leave behind. Every
 * test begins with Play.Start, optionally on a given data folder or LANG value, and most then open
 * a round with Play.NewRound, which gives the round's word. Scenes, buttons and labels are reached
 * by name through SuckLess, so renaming an object in a scene breaks these lookups.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, played through the example's commands.</summary>
public class JobTests
{
    /// <summary>The text of a label of the end screen, by its path there.</summary>
    static string EndText(string path)
    {
        // Walks down from the end screen one name of the path at a time, so "Title/Label" reads
        // the label named Label under Title.
        var g = Automata.I.endgame;
        foreach (var name in path.Split('/')) g = SuckLess.Get(g, name);
        return g.GetComponent<UILabel>().text;
    }
    /// <summary>
    /// Both helpers search the current HUD on each call instead of keeping a reference.
    /// </summary>
    static Bonus HudBonus(string name) { return SuckLess.FindFirst<Bonus>(Automata.I.hud, name); }
    static Clock Clock { get { return SuckLess.FindFirst<Clock>(Automata.I.hud); } }

    [Fact]
    public void StartShowsHomeWithTheOtherScenesInputOff()
    {
        // Only Home may take clicks: every other scene's UICamera sits on an inactive object or
        // has a zero event mask, so clicking Normal answers no input.
        Play.Start();
        Assert.StartsWith("scene: Home", Play.Do("show"));
        foreach (var scene in Automata.I.scenes.Where(s => s != null && s.name != "Home"))
        {
            var camera = SuckLess.FindFirst<UICamera>(scene);
            Assert.True(!camera.gameObject.activeSelf || camera.eventReceiverMask == 0, scene.name);
        }
        Assert.Equal("no input: Normal", Play.Do("click Normal"));
    }

    [Fact]
    public void DifficultyShowsRecordsAndSuccessRates()
    {
        Play.Start();
        // One solved Normal round out of one gives a record label of 3 and a 100% rate, while
        // Hard, never played, shows 0%.
        Play.NewRound("Normal");
        Play.Solve();
        Play.Do("wait 3", "click Exit", "click Play");
        var normal = SuckLess.Get(Game.main, "Mode Normal");
        Assert.Equal("3", SuckLess.Get<UILabel>(normal, "Record").text);
        Assert.Equal("100%", SuckLess.Get<UILabel>(normal, "Success Rate").text);
        Assert.Equal("0%", SuckLess.Get<UILabel>(SuckLess.Get(Game.main, "Mode Hard"), "Success Rate").text);
    }

    [Theory]
    [InlineData("Normal", 4, 6)]
    [InlineData("Hard", 7, 10)]
    public void RoundsGiveWordsOfTheirDifficulty(string difficulty, int min, int max)
    {
        // Normal words have 4 to 6 letters and Hard ones 7 to 10. The round's letters are the
        // word's letters in any order, with one target slot each, and the clock allows 10 a
        // letter, so a 5-letter word gets 50.
        Play.Start();
        var word = Play.NewRound(difficulty);
        Assert.InRange(word.Length, min, max);
        Assert.Equal(word.OrderBy(c => c), Play.Round.gs.Select(l => l.letter).OrderBy(c => c));
        Assert.Equal(word.Length, Play.Zone.targets.Length);
        Assert.Equal(10f * word.Length, Clock.maximum);
    }

    [Fact]
    public void PlacingLettersFillsShiftsAndFreesSlots()
    {
        Play.Start();
        var word = Play.NewRound();
        Assert.Equal("dragged " + word[1] + " to 0", Play.Do("drag " + word[1] + " 0"));
        var first = Play.Zone.letters[0];
        // A letter dropped on a filled slot pushes the one there a slot on, so the first letter
        // moves to slot 1. Dragging a letter out empties slot 0, so no round letter keeps index 0.
        Play.Do("drag " + word[0] + " 0");
        Assert.Equal(first, Play.Zone.letters[1]);
        Assert.Equal(word[0], Play.Zone.letters[0].GetComponent<Letter>().letter);
        Play.Do("drag " + word[0] + " out");
        Assert.Null(Play.Zone.letters[0]);
        Assert.DoesNotContain(Play.Round.gs, l => l.index == 0);
    }

    [Fact]
    public void WinShowsStarsCoinsRecordsThenNextAndExit()
    {
        Play.Start();
        Play.NewRound();
        int coins = HudBonus("Shop").quantity.v;
        // A perfect first round fills all three stars and pays 3 coins. It sets the words record
        // to 1 and the stars record to 3, and 3 is also the single score sent to PluginScript.
        Play.Solve();
        Play.Do("wait 5");
        Assert.Equal("EndGame", Automata.I.current.name);
        Assert.Equal("PERFECT!", EndText("Title/Label"));
        Assert.All(Automata.I.EndGame.stars, s => Assert.Equal(1f, s.star.alpha));
        Assert.Equal(coins + 3, HudBonus("Shop").quantity.v);
        Assert.Equal("" + (coins + 3), EndText("Money"));
        Assert.Equal("1", EndText("Words Record"));
        Assert.Equal("3", EndText("Stars Record"));
        Assert.Equal(3, PluginScript.Instance.scores.Values.Single());
        Assert.Equal("CONTINUE", EndText("Next/Label"));
        // The in-game objects are gone while the end screen shows and come back on Next; a second
        // win in a row counts 2 words.
        var before = Automata.I.ingame;
        Play.Do("click Next");
        Assert.Equal("InGame", Automata.I.current.name);
        Assert.True(before == null && Automata.I.ingame != null);
        Play.Solve();
        Play.Do("wait 3");
        Assert.Equal("2", EndText("Words in a row"));
        Play.Do("click Exit");
        Assert.StartsWith("scene: Home", Play.Do("show"));
    }

    [Fact]
    public void TimeOverShowsTheBannerSolvesTheLettersOneByOneThenTheEndScreen()
    {
        Play.Start();
        var word = Play.NewRound();
        // Waiting the whole maximum, 10 a letter, ends the time. After the banner is clicked one
        // letter is solved at once, two more within 0.6, and every slot holds its right letter
        // after 4 more.
        Play.Do("wait " + (10 * word.Length));
        Assert.True(Clock.timeover);
        Assert.Contains("HUD/Camera/Time Over [", Play.Do("show"));
        Play.Do("click Time Over");
        Assert.Equal(1, Play.Round.gs.Count(l => l.immutable));
        Play.Do("wait 0.6");
        Assert.Equal(3, Play.Round.gs.Count(l => l.immutable));
        Play.Do("wait 4");
        Assert.All(Enumerable.Range(0, word.Length), i => Assert.True(Play.Zone.GoodIndex(i)));
        Assert.Equal("EndGame", Automata.I.current.name);
        Assert.Equal("TIME OVER!", EndText("Title/Label"));
        Assert.True(SuckLess.Get(Automata.I.endgame, "Time Over").activeInHierarchy);
        // A lost round leaves the main menu's Total Words at 0 and offers a new game instead of
        // continuing.
        Assert.Equal("0", SuckLess.Get<UILabel>(SuckLess.Get(Game.main, "Total Words"), "Label").text);
        Assert.Equal("NEW GAME", EndText("Next/Label"));
    }

    [Fact]
    public void EachBonusWorksOnceAtATime()
    {
        Play.Start();
        var word = Play.NewRound();
        // Each click spends one of a bonus's stock. While the Hint is on, a letter other than
        // word[1] dropped on slot 1 shows the error sprite, which is back to normal 10 later.
        Play.Do("click Hint");
        Assert.Equal(1, HudBonus("Hint").quantity.v);
        Play.Do("drag " + word.First(c => c != word[1]) + " 1");
        Assert.Equal(Letter.sprite_error, Play.Zone.letters[1].GetComponent<Letter>().spriteName);
        Play.Do("click Timer");
        Assert.Equal(2, HudBonus("Timer").quantity.v);
        Play.Do("wait 10");
        Assert.Equal(Letter.sprite_normal, Play.Zone.letters[1].GetComponent<Letter>().spriteName);

        // The Timer holds the clock: it has not moved 20 after the click but has by 41.
        Play.Do("click Timer");
        float elapsed = Clock.timer.Elapsed();
        Play.Do("wait 20");
        Assert.Equal(elapsed, Clock.timer.Elapsed());
        Play.Do("wait 21");
        Assert.True(Clock.timer.Elapsed() > elapsed);

        Play.Do("click Solve", "wait 3");
        Assert.Equal(1, HudBonus("Solve").quantity.v);
        Assert.All(Play.Round.gs, l => Assert.True(l.immutable));
        Assert.Equal("EndGame", Automata.I.current.name);
    }

    [Fact]
    public void PauseTogglesSoundContinuesTheClockAndExits()
    {
        Play.Start();
        Play.NewRound();
        // Pausing stops the clock. Sound turns the setting and its button sprite off, Continue
        // leaves Button2's play count alone, and the clock runs again once back in game.
        Play.Do("click Back");
        Assert.Equal("Pause", Automata.I.current.name);
        float elapsed = Clock.timer.Elapsed();
        Play.Do("click Sound", "wait 2");
        Assert.False(Pref.I.sound.v);
        Assert.Equal("Btn_SoundOff_Off", SuckLess.Get<UISprite>(SuckLess.Get(Game.main, "Sound"), "Background").spriteName);
        Assert.Equal(elapsed, Clock.timer.Elapsed());
        int plays = Sounds.I.Button2.plays;
        Play.Do("click Continue");
        Assert.Equal(plays, Sounds.I.Button2.plays);
        Assert.Equal("InGame", Automata.I.current.name);
        Play.Do("wait 1");
        Assert.True(Clock.timer.Elapsed() > elapsed);
        Play.Do("key escape", "click Exit");
        Assert.Equal("Home", Automata.I.current.name);
    }

    [Fact]
    public void ShopShowsPricesRefusesUnpaidAndStopsAdsOncePaid()
    {
        // Buy 1 adds no coins without a payment. After PayNextPurchaseForTest, Buy 2 adds
        // coins_inapp2 coins and sets payed_once, and pubShown then stays false on Back.
        Play.Start();
        Play.NewRound();
        int coins = HudBonus("Shop").quantity.v;
        Play.Do("click Shop");
        Assert.Contains("Shop/Camera/Panel/Buy 2/Price: \"$2.99\"", Play.Do("show"));
        Play.Do("click Buy 1", "wait 1");
        Assert.Equal(coins, HudBonus("Shop").quantity.v);
        PluginScript.Instance.PayNextPurchaseForTest();
        Play.Do("click Buy 2", "wait 1");
        Assert.Equal(coins + MyInApp.I.coins_inapp2, HudBonus("Shop").quantity.v);
        Assert.True(MyInApp.I.payed_once.v);
        Play.Do("click Close");
        Assert.Equal("InGame", Automata.I.current.name);
        Play.Do("click Back");
        Assert.False(PluginScript.Instance.pubShown);
    }

    [Fact]
    public void LanguageChoiceIsKeptAndGivesTheNextWord()
    {
        Play.Start();
        // The language picked on Home survives a restart on the same data folder. The next word,
        // its letters joined by '|', is a line of the French dictionary file.
        Play.Do("click Language", "click fr");
        Assert.Equal("Home", Automata.I.current.name);
        Play.Start(Play.data);
        Assert.Equal("fr", Pref.I.lang.v);
        var fr = File.ReadAllLines(Path.Combine(Game.FindProject(AppContext.BaseDirectory), "Assets/Resources/dict/fr.txt"));
        Assert.Contains(string.Join("|", Play.NewRound()), fr);
    }

    [Theory]
    [InlineData("fr_FR.UTF-8", "Jouer", "fr")]
    [InlineData("sv_SE.UTF-8", "Play", "en")]
    public void TextsOfTheSystemLanguageWithEnglishBehind(string lang, string play, string words)
    {
        // LANG picks both the texts and the words: French gets French captions and words, while
        // Swedish gets English for both.
        Play.Start(lang: lang);
        Assert.Equal(play, SuckLess.Get<UILabel>(SuckLess.Get(Game.main, "Play"), "Caption").text);
        Assert.Equal(words, Pref.I.lang.v);
    }

    [Fact]
    public void DictCommandBuildsALoadableDictionary()
    {
        Play.Start();
        // Works in a fresh temporary project: the current directory moves there so that the
        // relative Resources.root resolves inside it. Two of the four lines of xx.txt reach the
        // dictionary, and the loaded tree holds CARTS letter by letter in upper case.
        string project = Path.Combine(Path.GetTempPath(), "word-game-dict-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(project, "Assets/Resources/dict"));
        File.WriteAllText(Path.Combine(project, "Assets/Resources/dict/xx.txt"), "c|a|r|t\nC|A|R|T|S\nA|B|C\nm|a|i|s|o|n|n|e|t|t|e\n");
        Directory.SetCurrentDirectory(project);
        Resources.root = "Assets/Resources";
        Assert.Equal("dict xx: 2 words", Play.Do("dict xx"));
        var d = Loader.ReadFile("xx");
        Assert.Equal(2, d.Count());
        Assert.NotNull(d.GoDown("C").GoDown("A").GoDown("R").GoDown("T").GoDown("S"));
    }

    [Fact]
    public void CloudSaveIsMergedOnANewStart()
    {
        Play.Start();
        Play.NewRound();
        Play.Solve();
        Play.Do("wait 3", "click Exit");
        // The cloud.bin of the first data folder is copied into a new, empty folder. A start there
        // shows zero stars at first, then the merged stats (3 stars, 1 word) and a coin label of
        // 13 after 4.
        string device = Path.Combine(Path.GetTempPath(), "word-game-test-" + Guid.NewGuid());
        Directory.CreateDirectory(device);
        File.Copy(Path.Combine(Play.data, "cloud.bin"), Path.Combine(device, "cloud.bin"));
        Play.Start(device);
        Assert.Equal(0, Stats.Normal().accumulated_stars.v);
        Play.Do("wait 4");
        Assert.Equal(3, Stats.Normal().accumulated_stars.v);
        Assert.Equal(1, Stats.Normal().accumulated_words.v);
        Assert.Equal("13", SuckLess.Get<UILabel>(HudBonus("Shop").gameObject, "Label").text);
    }

    [Theory]
    [InlineData("More Games", "[plugin] ad")]
    [InlineData("Share", "[plugin] share: ")]
    [InlineData("Facebook", "[plugin] Facebook page ")]
    [InlineData("Leaderboard", "[plugin] leaderboards")]
    [InlineData("Achievements", "[plugin] achievements")]
    [InlineData("Google Play", "[plugin] sign-in")]
    public void HomeButtonsReachThePlugin(string button, string shown)
    {
        Play.Start();
        // Debug.output is swapped for a writer so that the plugin's logged lines can be searched.
        var log = new StringWriter();
        Debug.output = log;
        Assert.Equal("clicked " + button, Play.Do("click " + button));
        Assert.Contains(shown, log.ToString());
    }

    [Fact]
    public void ButtonsHaveAnalyticsAndAClickRecordsItsEvent()
    {
        Play.Start();
        // Needs the analytics self-check to pass; a click on Home's Share button is then recorded
        // as Home/Share.
        Assert.Contains("Test_Tracker.Buttons_Have_Analytics: pass", Play.Do("test").Split('\n'));
        Play.Do("click Share");
        Assert.Equal("Home/Share", D.analytics_msg);
    }

    [Fact]
    public void SelfChecksRunAfterTheirParentsAndScoreTheTexts()
    {
        Play.Start();
        // The English texts score 100%. With inApp off, Has_InApp fails and Identifier_InApp_1,
        // which runs after it, is skipped rather than run.
        var lines = Play.Do("test").Split('\n');
        Assert.Contains("Test_PluginScript.Identifier_InApp_3 (InApp 3): pass", lines);
        Assert.Contains("MyCloud.Cloud_Load_Save: pass", lines);
        Assert.Contains("texts en: 100%", lines);
        PluginScript.Instance.inApp = false;
        lines = Play.Do("test").Split('\n');
        Assert.Contains("Test_PluginScript.Has_InApp (InApp should be ON): FAIL False", lines);
        Assert.Contains("Test_PluginScript.Identifier_InApp_1 (InApp 1): skipped", lines);
    }
}
