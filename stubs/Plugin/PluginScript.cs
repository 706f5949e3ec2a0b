// Stand-in for the vendor plugin (not the vendor's code): ads, analytics (the game logs its own events), share, web pages, more
// games, Facebook, leaderboards, achievements and sign-in only log what they would show and keep what
// a test reads. The store answers every purchase unpaid, unless a test's own call says otherwise.
// The cloud keeps the saved bytes in a file and hands them back a while after initCloud.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum InAppType
{
    InAppNoPayment, InAppNoWantToBuy, InAppWantToBuy, InAppFailed, InAppRestoredFailed, InAppRestored,
    InAppBuyed, InAppRefound
}

[Serializable]
public class InAppItem
{
    public string identifier;
    /// <summary>Filled by the game when the store answers.</summary>
    public string price;
}

[Serializable]
public class Leaderboard
{
    public string idAndroid, idIOS;
}

public class PluginScript : MonoBehaviour
{
    public delegate void PluginDataCloudDelegate(byte[] data);
    public delegate void PluginCloudChangeDelegate(string data);
    public delegate void PluginCloudFinishDelegate();

    public static PluginScript Instance;
    /// <summary>The file of the cloud's bytes; in memory where none.</summary>
    public static string cloudPath;

    public string GoogleApplicationId, idenTrackerIOS, idenTrackerAndroid;
    public bool pub, inApp, mmusia, tracker, cloud;
    public List<InAppItem> listInApp = new List<InAppItem>();
    /// <summary>The store's price of each item of listInApp.</summary>
    public List<string> storePrices = new List<string>();
    public List<Leaderboard> listLeaderboards = new List<Leaderboard>();

    public event PluginDataCloudDelegate CloudData;
    public event PluginCloudChangeDelegate CloudChange;
    public event PluginCloudFinishDelegate CloudFinish;

    // What a test reads.
    public bool pubShown;
    public int pubId = -1;
    public readonly Dictionary<Leaderboard, int> scores = new Dictionary<Leaderboard, int>();
    byte[] cloudBytes;
    bool payNext;

    void Awake() { Instance = this; }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < listInApp.Count && i < storePrices.Count; i++)
            Tell("OnInAppPrice", listInApp[i].identifier, storePrices[i]);
    }

    /// <summary>Calls a method of that name on the components beside this one (the game's answer handlers).</summary>
    void Tell(string method, params object[] args)
    {
        foreach (var c in GetComponents(typeof(MonoBehaviour)))
        {
            var m = c.GetType().GetMethod(method);
            if (m != null) m.Invoke(c, args);
        }
    }

    static void Show(string what) { Debug.Log("[plugin] " + what); }

    public bool isGameCenterAvailable() { return false; }
    public void track(string s) { }
    public void share(string msg, string subject, string title) { Show("share: " + msg); }
    public void showWeb(string title, string url) { Show("web page " + title + ": " + url); }
    public void showFacebook(string page) { Show("Facebook page " + page); }
    public void showAchievements() { Show("achievements"); }
    public void showLeaderboards() { Show("leaderboards"); }
    public void GPGSLogin() { Show("sign-in"); }
    public void reportScore(Leaderboard board, int score) { scores[board] = score; Show("score " + score); }

    public void hidePub() { pubShown = false; }
    public void changeDefaultPub(int id) { pubId = id; }
    public void showPub() { pubShown = true; Show("ad " + pubId); }

    public void showMoreGames() { StartCoroutine(GamesList()); }
    public void showOtherGames() { StartCoroutine(GamesList()); }
    /// <summary>No list is drawn here, so it closes on the next frame.</summary>
    IEnumerator GamesList()
    {
        gameObject.SendMessage("MMUSIAListOpen");
        yield return null;
        gameObject.SendMessage("MMUSIAListClose");
    }

    /// <summary>For a test: the next purchase comes back paid.</summary>
    public void PayNextPurchaseForTest() { payNext = true; }

    public void showBuyFeature(string id, string title, string descr, string msg)
    {
        Show("store: " + msg);
        bool paid = payNext;
        payNext = false;
        StartCoroutine(Answer(paid, id));
    }
    IEnumerator Answer(bool paid, string id)
    {
        yield return null;
        Tell("OnInApp", paid, paid ? InAppType.InAppBuyed : InAppType.InAppNoPayment, id);
    }

    public void initCloud() { StartCoroutine(CloudAnswer()); }
    IEnumerator CloudAnswer()
    {
        yield return new WaitForSeconds(3);
        byte[] bs = cloudPath != null && File.Exists(cloudPath) ? File.ReadAllBytes(cloudPath) : cloudBytes;
        if (CloudData != null) CloudData(bs);
        if (CloudChange != null) CloudChange(bs == null ? null : "x/" + Convert.ToBase64String(bs));
        if (CloudFinish != null) CloudFinish();
    }

    public void saveIntForCloud(string key, int value) { }
    public void saveDataForCloud(byte[] data, int length)
    {
        cloudBytes = data;
        if (cloudPath != null) File.WriteAllBytes(cloudPath, data);
    }
}
