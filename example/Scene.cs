// The engine's part of the start: builds the scene that the engine would load (shared/SCENE.md):
// Main with its scenes, the InGame, Target and Letter prefabs, and the settings that a scene holds.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build makes the five fonts first, then an inactive Main with its components and settings, then
/// each scene root, the InGame and Letter prefabs, and activates Main last. The static font fields
/// carry fonts from Build to Label and Caption.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Filled at the start of Build; Label always uses reference and Caption hands the other three
    /// to TranslationCCText, so a label made before Build would get a null font.
    /// </summary>
    static UIFont reference, latin, japanese, korean, chinese;

    /// <summary>A child of parent, on its layer, at (x, y).</summary>
    static GameObject Node(GameObject parent, string name, float x = 0, float y = 0)
    {
        // The layer is copied from the parent only when there is one, so a scene root or prefab
        // keeps the default layer until its own is set.
        var g = new GameObject(name);
        if (parent != null)
        {
            g.layer = parent.layer;
            g.transform.parent = parent.transform;
        }
        // Set after the parent so that (x, y) is measured in the parent's space: assigning
        // transform.parent keeps the world position, not the local one.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static UISprite Sprite(GameObject parent, string name, string sprite, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var s = Node(parent, name, x, y).AddComponent<UISprite>();
        s.spriteName = sprite;
        // Width and height go into the local scale, not a size field, so the default sprite is
        // scaled 100 by 100 and any child of a sprite is scaled with it.
        s.transform.localScale = new Vector3(w, h, 1);
        return s;
    }

    static UILabel Label(GameObject parent, string name, string text, float x = 0, float y = 0)
    {
        var l = Node(parent, name, x, y).AddComponent<UILabel>();
        l.text = text;
        l.font = reference;
        // Text size is the scale: 32 by 32 for every label unless the caller changes it, as
        // BuildLetter does.
        l.transform.localScale = new Vector3(32, 32, 1);
        return l;
    }

    /// <summary>A label that shows the text of a key (TranslationCCText).</summary>
    static UILabel Caption(GameObject parent, string name, string key, float x = 0, float y = 0)
    {
        // The label starts out showing the key itself, e.g. "close".
        var l = Label(parent, name, key, x, y);
        var t = l.gameObject.AddComponent<TranslationCCText>();
        // ResizeFontTranslation is added after TranslationCCText, so it finds the translation
        // component already on the object.
        t.FontJap = japanese; t.FontKorean = korean; t.FontChinese = chinese;
        l.gameObject.AddComponent<ResizeFontTranslation>();
        return l;
    }

    /// <summary>A button: its background, and its caption when it has a key.</summary>
    static GameObject MakeButton(GameObject parent, string name, string key, float x, float y)
    {
        var b = Node(parent, name, x, y);
        // The background's sprite name is the button name without spaces: "More Games" gives
        // "Btn_MoreGames", always 240 by 60.
        Sprite(b, "BG", "Btn_" + name.Replace(" ", ""), 0, 0, 240, 60);
        // With a null key there is no caption at all, as for Share on the home screen.
        if (key != null) Caption(b, "Caption", key);
        return b;
    }

    /// <summary>A scene root under Main with its script, a UIRoot and a camera that takes input on the scene's layer.</summary>
    static GameObject SceneRoot(GameObject main, string name, Type script, string layer)
    {
        // A layer is registered the first time a scene asks for it, so NameToLayer never gives -1
        // for the scene's own layer afterwards.
        if (LayerMask.NameToLayer(layer) < 0) LayerMask.layers.Add(layer);
        var root = Node(main, name);
        // Node gave the root Main's layer; it takes the scene's layer here, before the camera is
        // built, so the camera and every later child inherit it.
        root.layer = LayerMask.NameToLayer(layer);
        root.AddComponent(script);
        root.AddComponent<UIRoot>();
        MakeCamera(root, layer);
        return root;
    }

    static GameObject MakeCamera(GameObject root, params string[] layers)
    {
        var cam = Node(root, "Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraRatio>();
        int mask = 0;
        // Each layer adds its bit to the mask: layers 8 and 9 give 256 | 512 = 768.
        // Game.TakesInput checks an object's layer bit against this mask on its nearest UICamera
        // parent.
        foreach (var l in layers) mask |= 1 << LayerMask.NameToLayer(l);
        cam.AddComponent<UICamera>().eventReceiverMask = mask;
        return cam;
    }

    static UIFont Font(string name)
    {
        // Each font sits on its own object, outside Main's hierarchy.
        return new GameObject(name).AsPrefab().AddComponent<UIFont>();
    }

    /// <summary>Builds the whole scene, then turns Main on, which wakes its components in order.</summary>
    public static GameObject Build()
    {
        reference = Font("Font Reference"); latin = Font("Font Latin");
        japanese = Font("Font Japanese"); korean = Font("Font Korean"); chinese = Font("Font Chinese");

        var main = new GameObject("Main");
        // While Main is inactive, the components added below and on its children do not wake yet.
        // Home's Awake, for one, binds buttons by child name, and those children are made only
        // after the Home script is added.
        main.SetActive(false);
        var automata = main.AddComponent<Automata>();
        main.AddComponent<ConfigUIRoot>();
        var plugin = main.AddComponent<PluginScript>();
        var fonts = main.AddComponent<LoadingFontsScript>();
        main.AddComponent<MyCloud>();
        var inapp = main.AddComponent<MyInApp>();
        var sounds = main.AddComponent<Sounds>();
        main.AddComponent<CheckAmazon>();
        main.AddComponent<Achiev>();
        main.AddComponent<Test_PluginScript>();
        main.AddComponent<Test_Tracker>();
        main.AddComponent<Test_TextContents>();

        fonts.listFontRef = new List<UIFont> { reference };
        // Language codes map to their fonts, with a "default" entry for all the others.
        fonts.listFontReplacement = new List<FontReplace> {
            new FontReplace { lng = "ja", listFont = new List<UIFont> { japanese } },
            new FontReplace { lng = "ko", listFont = new List<UIFont> { korean } },
            new FontReplace { lng = "zhcn", listFont = new List<UIFont> { chinese } },
            new FontReplace { lng = "default", listFont = new List<UIFont> { latin } } };

        // Each call adds a new AudioSource to Main, so every sound, and each of the three stars,
        // has a source of its own.
        AudioSource Source() { return main.AddComponent<AudioSource>(); }
        sounds.Button1 = Source(); sounds.Button2 = Source(); sounds.Block = Source(); sounds.Bonus = Source();
        sounds.Applause = Source(); sounds.Clock = Source(); sounds.Dong = Source();
        sounds.Stars = new[] { Source(), Source(), Source() };

        // The plugin's settings, as the game's own checks (Test_PluginScript) expect them.
        plugin.GoogleApplicationId = "YOUR_GOOGLE_APPLICATION_ID";
        plugin.idenTrackerIOS = "YOUR_ANALYTICS_IOS_ID";
        plugin.idenTrackerAndroid = "YOUR_ANALYTICS_ANDROID_ID";
        plugin.pub = plugin.inApp = plugin.mmusia = plugin.tracker = plugin.cloud = true;
        // One store item for each of the three coin packs, in the order inapp1, inapp2, inapp3.
        foreach (int coins in new[] { inapp.coins_inapp1, inapp.coins_inapp2, inapp.coins_inapp3 })
            plugin.listInApp.Add(new InAppItem { identifier = inapp.iOS_IdOfCoins(coins) });
        string app = plugin.listInApp[0].identifier;
        // The iOS leaderboard id keeps the first item's identifier up to its last dot: "a.b.coins"
        // gives "a.b.allstars". With no dot, LastIndexOf gives -1, so the id is just "allstars".
        // Achiev.Win reports to this first leaderboard.
        plugin.listLeaderboards.Add(new Leaderboard { idAndroid = "TODO", idIOS = app.Substring(0, app.LastIndexOf('.') + 1) + "allstars" });
        plugin.storePrices = new List<string> { "$0.99", "$2.99", "$9.99" };

        BuildHud(main);
        BuildHome(main);
        BuildOpaque(main);
        BuildDifficulty(main);
        BuildPause(main);
        BuildShop(main);
        BuildEndGame(main);
        BuildLanguage(main);
        // The InGame prefab is not put under Main. Automata is given it to create later, and
        // Game.Drag looks for its Init under the InGame instance.
        automata.prefab_ingame = BuildInGame();
        // Registered under "Letter", the name the game asks Resources for.
        Resources.Register("Letter", BuildLetter());

        main.SetActive(true);
        return main;
    }

    static void BuildHud(GameObject main)
    {
        // Every HUD widget hangs under the camera that SceneRoot made, so the camera's input mask
        // applies to them.
        var cam = SceneRoot(main, "HUD", typeof(HUD), "HUD").transform.Find("Camera").gameObject;
        var clock = Node(cam, "Clock", -560, 300).AddComponent<Clock>();
        // Five marks down the clock, from 0 to -375, the length of the bar below. Their sprite
        // names put underscores for the spaces: "Limit Top" gives "Limit_Top".
        foreach (var (n, h) in new[] { ("Limit Top", 0f), ("Arrow 1", -94f), ("Arrow 2", -188f), ("Arrow 3", -281f), ("Limit Bottom", -375f) })
            Sprite(clock.gameObject, n, n.Replace(" ", "_"), 0, h, 40, 8);
        Sprite(clock.gameObject, "Elapsing", "Clock_Bar", 0, 0, 30, 375);
        Sprite(clock.gameObject, "Clock", "Clock_Icon", 0, 40, 60, 60);
        var stars = Node(clock.gameObject, "Stars", 0, -420).AddComponent<Stars>();
        // Stars stand 40 apart: x = -40, 0, 40.
        for (int i = 1; i <= 3; i++) Sprite(stars.gameObject, "Star " + i, "Star", 40 * i - 80, 0, 36, 36);

        var timeOver = Sprite(cam, "Time Over", "Banner_TimeOver", 0, 0, 600, 120).gameObject;
        Caption(timeOver, "Caption", "time_over");
        clock.time_over = timeOver;

        float y = 300;
        // Four bonuses down the right edge at y = 300, 170, 40, -90. Each has a sprite name for
        // on, off and empty, e.g. "Bonus_Hint_On", and starts with the off one.
        foreach (var (name, key) in new[] { ("Shop", "money"), ("Hint", "hint"), ("Solve", "solve"), ("Timer", "timer") })
        {
            var bonus = Node(cam, name, 560, y).AddComponent<Bonus>();
            bonus.bonus_name = name;
            string s = "Bonus_" + name;
            bonus.bg_on = s + "_On"; bonus.bg_off = s + "_Off"; bonus.bg_empty = s + "_Empty";
            bonus.bg_lbl_on = "Count_On"; bonus.bg_lbl_off = "Count_Off"; bonus.bg_lbl_empty = "Count_Empty";
            Sprite(bonus.gameObject, "BG", s + "_Off", 0, 0, 90, 90);
            Sprite(bonus.gameObject, "BG Label", "Count_Off", 30, -30, 30, 30);
            Label(bonus.gameObject, "Label", "0", 30, -30);
            Caption(bonus.gameObject, "Caption", key, 0, -60);
            y -= 130;
        }
        Sprite(cam, "Back", "Btn_Pause", -560, 340, 60, 60);
        var infos = Node(cam, "Infos", 0, 340);
        infos.AddComponent<FixedPosition>();
        Label(infos, "Label Record", "0", -100, 0);
        Label(infos, "Label Stars", "0", 100, 0);
        var fps = Node(cam, "FPS", 560, -360);
        fps.AddComponent<MyDebug>();
        Label(fps, "Label", "");
    }

    static void BuildHome(GameObject main)
    {
        // The button names must match the names that Home's Awake binds, "Play" through "Google
        // Play".
        var panel = Node(SceneRoot(main, "Home", typeof(Home), "Home").transform.Find("Camera").gameObject, "Panel");
        panel.AddComponent<UIPanel>();
        MakeButton(panel, "Play", "Play", 0, 120);
        MakeButton(panel, "Language", "languages", 0, 40);
        MakeButton(panel, "More Games", "more_games", 0, -40);
        MakeButton(panel, "Share", null, -300, -200);
        MakeButton(panel, "Facebook", "facebook", -100, -200);
        MakeButton(panel, "Leaderboard", "leaderboard", 100, -200);
        MakeButton(panel, "Achievements", "achievements", 300, -200);
        MakeButton(panel, "Google Play", "google_play", 0, -280);
    }

    static void BuildOpaque(GameObject main)
    {
        var panel = Node(SceneRoot(main, "Opaque", typeof(Opaque), "Opaque").transform.Find("Camera").gameObject, "Panel");
        // Alpha 0, so the black backdrop starts out unseen.
        panel.AddComponent<UIPanel>().alpha = 0;
        Sprite(panel, "BG Popup", "Black");
    }

    static GameObject PopupPanel(GameObject main, string name, Type script, string title)
    {
        // A popup's layer takes the popup's name. Every popup gets a 700 by 500 background, and a
        // title caption only when a key is given: EndGame passes null.
        var panel = Node(SceneRoot(main, name, script, name).transform.Find("Camera").gameObject, "Panel");
        panel.AddComponent<UIPanel>();
        Sprite(panel, "Background", "Popup_BG", 0, 0, 700, 500);
        if (title != null) Caption(panel, "Title Caption", title, 0, 200);
        return panel;
    }

    static void BuildDifficulty(GameObject main)
    {
        var panel = PopupPanel(main, "Difficulty", typeof(Difficulty), "choose_difficulty");
        MakeButton(panel, "Close", "close", 300, 200);
        MakeButton(panel, "Normal", "normal", -150, 80);
        MakeButton(panel, "Hard", "hard", 150, 80);
        // Both columns have children with the same names; only the parent, "Mode Normal" or "Mode
        // Hard", tells them apart.
        foreach (var (name, x) in new[] { ("Mode Normal", -150f), ("Mode Hard", 150f) })
        {
            var mode = Node(panel, name, x, -40);
            Caption(mode, "Record Caption", "record", 0, 0);
            Label(mode, "Record", "0", 0, -40);
            Caption(mode, "Success Rate Caption", "success_rate", 0, -90);
            Label(mode, "Success Rate", "0%", 0, -130);
        }
    }

    static void BuildPause(GameObject main)
    {
        var panel = PopupPanel(main, "Pause", typeof(Pause), "pause");
        var sound = Node(panel, "Sound", -200, 80);
        Sprite(sound, "Background", "Btn_SoundOn_Off", 0, 0, 80, 80);
        Caption(sound, "Caption", "sound", 0, -60);
        MakeButton(panel, "Shop", "shop", 100, 80);
        MakeButton(panel, "Continue", "continue", 0, -20);
        MakeButton(panel, "Exit", "exit", 0, -100);
        MakeButton(panel, "Other Games", "other_games", 0, -180);
    }

    static void BuildShop(GameObject main)
    {
        var panel = PopupPanel(main, "Shop", typeof(Shop), "buy_coins");
        for (int i = 1; i <= 3; i++)
        {
            // Three packs at x = -250, 0, 250.
            var b = Node(panel, "Buy " + i, -250 + 250 * (i - 1), 0);
            b.AddComponent<BuyButton>();
            b.AddComponent<InverseBackgroundColor>();
            Sprite(b, "BG", "Shop_Btn_Off", 0, 0, 200, 240);
            // Black at 83/255, about 0.33 alpha.
            Sprite(b, "Shadow", "Shop_Shadow", 4, -4, 200, 240).color = new Color(0, 0, 0, 83 / 255f);
            Sprite(b, "Icon", "Coins_" + i + "_Off", 0, 40, 120, 120);
            Sprite(b, "Money Icon", "Coin", -60, -60, 30, 30);
            Label(b, "Coins", "" + new[] { 500, 2000, 10000 }[i - 1], 20, -60);
            Label(b, "Price", "", 0, -100);
        }
        MakeButton(panel, "Close", "close", 300, 200);
    }

    static void BuildEndGame(GameObject main)
    {
        var panel = PopupPanel(main, "EndGame", typeof(EndGame), null);
        MakeButton(panel, "Exit", "exit", -200, -200);
        var next = Node(panel, "Next", 200, -200);
        // Next is made by hand rather than by MakeButton: a 240 by 60 collider, a Button and an
        // empty label instead of a background sprite and a caption.
        next.AddComponent<BoxCollider>().size = new Vector3(240, 60, 1);
        next.AddComponent<global::Button>();
        Label(next, "Label", "");
        Label(Node(panel, "Title", 0, 200), "Label", "");
        // y runs on through both lists: the five stat rows take 120, 80, 40, 0, -40, then the Time
        // Over rows take -80, -120, -160, -200.
        float y = 120;
        foreach (var (name, key) in new[] { ("Money", "money"), ("Words Record", "words_record"), ("Stars Record", "stars_record"),
                                             ("Words in a row", "words_in_a_row"), ("Stars in a row", "stars_in_a_row") })
        {
            Caption(panel, name + " Caption", key, -150, y);
            Label(panel, name, "", 150, y);
            y -= 40;
        }
        var timeOver = Node(panel, "Time Over", 0, 0);
        foreach (var (name, key) in new[] { ("Total Time", "total_time"), ("Total Words", "total_words"), ("Record Time", "record_time"), ("Record Words", "record_words") })
        {
            var row = Node(timeOver, name, 0, y);
            Caption(row, "Caption", key, -150, 0);
            Label(row, "Label", "", 150, 0);
            y -= 40;
        }
        var stars = Node(panel, "Stars", 0, 150);
        for (int i = 1; i <= 3; i++)
        {
            // x = -100, 0, 100.
            var star = Node(stars, "Star " + i, 100 * i - 200, 0);
            star.AddComponent<EndGameStar>();
            Sprite(star, "BG", "Star_BG", 0, 0, 80, 80);
            Sprite(star, "Star", "Star_Big", 0, 0, 80, 80);
        }
    }

    static void BuildLanguage(GameObject main)
    {
        var panel = PopupPanel(main, "Language", typeof(Language), "languages");
        MakeButton(panel, "Privacy Policy", "privacy_policy", -200, -200);
        MakeButton(panel, "Close", "close", 300, 200);
        var names = new Dictionary<string, string> {
            {"da", "Dansk"}, {"de", "Deutsch"}, {"el", "Ελληνικά"}, {"en", "English"}, {"es", "Español"}, {"fi", "Suomi"},
            {"fr", "Français"}, {"it", "Italiano"}, {"ko", "한국어"}, {"nl", "Nederlands"}, {"pt", "Português"}, {"ru", "Русский"}};
        int i = 0;
        foreach (var code in Language.langs)
        {
            // Four columns at x = -225, -75, 75, 225, rows 80 apart: i = 5 gives x = -75, y = 40.
            // Each code in Language.langs needs an entry in names, or the indexer throws.
            Label(panel, code, names[code], -225 + 150 * (i % 4), 120 - 80 * (i / 4));
            i++;
        }
    }

    static GameObject BuildInGame()
    {
        var root = new GameObject("InGame").AsPrefab();
        root.layer = LayerMask.NameToLayer("InGame");
        root.AddComponent<InGame>();
        // The InGame camera takes input on three layers, so letters can be pressed on InGame and
        // also on Drag and BlockZone.
        var cam = MakeCamera(root, "InGame", "Drag", "BlockZone");

        var target = new GameObject("Target").AsPrefab();
        target.AddComponent<UISprite>().spriteName = "Target";

        var zone = Node(cam, "DropZone", -300, 100);
        var dz = zone.AddComponent<DropZone>();
        dz.prefab_target = target;
        zone.AddComponent<UIGrid>();
        var box = zone.AddComponent<BoxCollider>();
        // A trigger 800 by 120 wide. Game.Drag sends OnTriggerEnter and OnTriggerExit to this
        // object when a letter goes in or out.
        box.isTrigger = true;
        box.size = new Vector3(800, 120, 1);

        // Init is what Game.Drag finds under InGame; its dropZone leads to the DropZone above.
        Node(cam, "Arthur").AddComponent<Init>().dropZone = zone;
        foreach (var name in new[] { "Bonus Clock: Timer", "Bonus Clock: Hint" })
        {
            // Both bonus clocks stand at the same place, 0, -320.
            var bc = Node(cam, name, 0, -320);
            bc.AddComponent<BonusClock>();
            Sprite(bc, "BG", "Bonus_Clock", 0, 0, 600, 20);
            Sprite(bc, "BG Color", "Bonus_Clock_Color", 0, 0, 600, 20);
        }
        Sprite(cam, "Debug Solve", "Btn_Debug", 560, -300, 60, 60).gameObject.AddComponent<ButtonSolve>();
        return root;
    }

    static GameObject BuildLetter()
    {
        var letter = new GameObject("Letter").AsPrefab();
        letter.layer = LayerMask.NameToLayer("InGame");
        letter.AddComponent<Drag>();
        letter.AddComponent<Rigidbody>();
        // Game.Drag hands this collider to the zone's trigger messages.
        letter.AddComponent<BoxCollider>();
        // Parts at scale 1 by 1 take their size from whatever scale the letter is given. They are
        // layered in this order, with the label between shadow and halo at 0.6 of that scale.
        Sprite(letter, "Background", Letter.sprite_normal, 0, 0, 1, 1);
        Sprite(letter, "BackgroundChange", Letter.sprite_normal, 0, 0, 1, 1);
        Sprite(letter, "Shadow", "Char_Shadow", 0, 0, 1, 1);
        Label(letter, "Label", "").transform.localScale = new Vector3(0.6f, 0.6f, 1);
        Sprite(letter, "Halo", "Char_Halo", 0, 0, 1, 1);
        return letter;
    }
}
