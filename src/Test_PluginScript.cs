using UnityEngine;
using System.Collections.Generic;

public class Test_PluginScript : MonoBehaviour
{
    public PluginScript P { get { return PluginScript.Instance; } }

    [Test]
    public bool PluginInitialized() { return PluginScript.Instance != null; }

    [Test]
    public bool Exactly_1() 
    {
        var children = GameObject.FindObjectsOfType(typeof(PluginScript));
        Debug.LogWarning("" + children.Length);
        // only 1 instance
        return children.Length == 1;
    }

    [Test]
    public bool GoogleApplicationId() { return PluginScript.Instance.GoogleApplicationId == "YOUR_GOOGLE_APPLICATION_ID"; }

    [Test("PluginInitialized", "ADs should be ON")]
    public bool Has_Ads() { return PluginScript.Instance.pub == true; }

    [Test("PluginInitialized", "InApp should be ON")]
    public bool Has_InApp() { return PluginScript.Instance.inApp == true; }

    [Test("PluginInitialized", "MMUSIA should be ON")]
    public bool Has_MMUSIA() { return PluginScript.Instance.mmusia == true; }
    
    [Test("PluginInitialized", "Analytics should be ON")]
    public bool Has_Analytics() { return PluginScript.Instance.tracker == true; }

    [Test("Has_InApp", "Exactly 3 InApp")]
    public bool Has_3_InApp() { return PluginScript.Instance.listInApp.Count == 3; }

    [Test("Has_3_InApp", "InApp 1")]
    public bool Identifier_InApp_1() 
    {
        var Id = PluginScript.Instance.listInApp[0].identifier; 
        #if UNITY_ANDROID
        return Id == "com.renrivan.game.FindTheWord.500coins";
        #elif UNITY_IPHONE
        return Id == "alvalorFTW_coins_500";
        #else
        return Id == "com.renrivan.game.FindTheWord.500coins";
        #endif
    }    

    [Test("Has_3_InApp", "InApp 2")]
    public bool Identifier_InApp_2() 
    {
        var Id = PluginScript.Instance.listInApp[1].identifier; 
        #if UNITY_ANDROID
        return Id == "com.renrivan.game.FindTheWord.2000coins";
        #elif UNITY_IPHONE
        return Id == "alvalorFTW_coins_2000";
        #else
        return Id == "com.renrivan.game.FindTheWord.2000coins";
        #endif
    }   
    
    [Test("Has_3_InApp", "InApp 3")]
    public bool Identifier_InApp_3() 
    {
        var Id = PluginScript.Instance.listInApp[2].identifier; 
        #if UNITY_ANDROID
        return Id == "com.renrivan.game.FindTheWord.10000coins";
        #elif UNITY_IPHONE
        return Id == "alvalorFTW_coins_10000";
        #else
        return Id == "com.renrivan.game.FindTheWord.10000coins";
        #endif
    }


    public List<Leaderboard> LeaderboardList() { return PluginScript.Instance.listLeaderboards; }

    public Leaderboard Leaderboard() { return LeaderboardList()[0]; }

    [Test]
    public bool Has_Leaderboard() { return LeaderboardList().Count == 1; }

    [Test("Has_Leaderboard", "Android Id")]
    public bool Leaderboard_Android_Id() { return Leaderboard().idAndroid == "TODO"; }

    [Test("Has_Leaderboard", "iOS Id")]
    public bool Leaderboard_IOS_Id() { return Leaderboard().idIOS == "com.renrivan.game.FindTheWord.allstars"; }

    [Test]
    public bool Analytics() { return P.tracker; }

    [Test("Analytics", "")]
    public bool Analytics_IOS_Identifier() { return P.idenTrackerIOS == "YOUR_ANALYTICS_IOS_ID"; }

    [Test("Analytics", "")]
    public bool Analytics_Android_Identifier() 
    { 
        Extend_Testing.Asserts("foo", () => false);
        return P.idenTrackerAndroid == "YOUR_ANALYTICS_ANDROID_ID"; 
    }
}
