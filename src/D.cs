/*
 * Static front for the native plugin: sharing, analytics, ads, social pages, achievements and
 * leaderboards. Several calls store Time.frameCount in a matching tick field, and Share and track
 * also keep their message, so tests can see that a call happened; ResetForTest clears all but the
 * ad fields. When analytics_testing is set, track throws AnalyticsTest before reaching the plugin,
 * letting tests detect that a code path reached tracking.
 */
using UnityEngine;

public class D
{
    public static bool USE_DEBUG = false;

    /// <summary>
    /// int.MinValue marks a call that never happened; pub_id starts at -2, ShowPub sets the shown
    /// id and HidePub sets -1.
    /// </summary>
    public static int moregames_tick = int.MinValue, share_tick = int.MinValue, analytics_tick = int.MinValue, pub_id = -2, pub_tick = int.MinValue, facebook_tick = int.MinValue;
    public static string share_msg = null, analytics_msg = null;

    public static bool analytics_testing = false;

    public static bool HasGameCenter()
    {
        return PluginScript.Instance.isGameCenterAvailable();
    }

    public static void Log(string t)
    {
    }

    public static void ResetForTest()
    {
        facebook_tick = analytics_tick = moregames_tick = share_tick = int.MinValue;
        analytics_msg = null;
        share_msg = null;
    }

    public static void MoreGames()
    {
        PluginScript.Instance.showMoreGames(); moregames_tick = Time.frameCount;
    }

    public static void  Share()
    {
        share_msg = Translate.Of("share", false);
        string prom = "Find The Word";
        PluginScript.Instance.share(share_msg, prom, prom); share_tick = Time.frameCount;
    }

    // envoi des stats
    public static void track(string s)
    {
        try
        {
            if (analytics_testing) throw new AnalyticsTest();
            Debug.Log("TRACK: " + s);
            if (PluginScript.Instance == null) return;
            PluginScript.Instance.track(s);
        }
        finally
        {
            // Runs even when the test exception is thrown or no plugin exists, so the message and
            // tick are recorded in every case.
            analytics_msg = s;
            analytics_tick = Time.frameCount;
        }
    }

    public static void  ShowPub(int id)
    {
        if (PluginScript.Instance == null)
            return;

        // Pas de pub sur Amazon Fires et Nook
        if (id==1 && Screen.width < 1000)
            return;

        // No ad is shown before MyInApp.I exists or once payed_once is set.
        if (MyInApp.I == null || MyInApp.I.payed_once.v)
            return;

        // Hides the current ad before switching the default id and showing again.
        PluginScript.Instance.hidePub();
        PluginScript.Instance.changeDefaultPub(id);
        PluginScript.Instance.showPub();
        pub_id = id;
        pub_tick = Time.frameCount;
    }

    public static void  HidePub()
    {
        if (PluginScript.Instance == null)
            return;

        PluginScript.Instance.hidePub();
        pub_id = -1;
    }

    public static void  Facebook()
    {
        PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID"); facebook_tick = Time.frameCount;
    }

    public static void  Achievements()
    {
        PluginScript.Instance.showAchievements();
    }

    public static void  Leaderboard()
    {
        PluginScript.Instance.showLeaderboards();
    }

    public static void  GooglePlayLogin()
    {
        Debug.Log("GooglePlayLogin requested");
        PluginScript.Instance.GPGSLogin();
    }
}

public class AnalyticsTest : System.Exception
{ }
