/*
 * Checks that buttons and back handlers reach analytics. Each test turns on D.analytics_testing so
 * that D.track throws AnalyticsTest, runs the action, and counts it as passing only when that
 * exception surfaces and D.analytics_msg was recorded. The finally blocks turn testing off even if
 * the test throws. The button tests call run on every FunButton in the scene; the OnBack test
 * calls an OnBack method found by reflection on each scene object's components.
 */
using UnityEngine;
using System;

public class Test_Tracker : MonoBehaviour
{
    #region -^ NEW ^-

    [Test]
    public bool Buttons_Have_Analytics_V2()
    {
        try
        {
            D.ResetForTest();
            D.analytics_testing = true;
            bool pass = true;
            foreach (FunButton button in GameObject.FindObjectsOfType(typeof(FunButton)))
            {
                D.ResetForTest();
                bool success = false;
                // Any other exception, or a normal return, leaves success false.
                try { button.run(); } catch (AnalyticsTest) { success = true; } catch (Exception) { }
                if (!success || D.analytics_msg == null) success = false;

                Extend_Testing.Asserts(success, button.name);         
                pass = pass && success;
            }
            return pass;
        }
        finally
        {
            D.analytics_testing = false;
        }
    }


    [Test]
    public string Buttons_Have_Analytics()
    {
        try
        {
            D.ResetForTest();
            D.analytics_testing = true;
            // Stays null when every button passes; otherwise the failing names are joined with ",
            // " in scan order.
            string fails = null;
            foreach (FunButton button in GameObject.FindObjectsOfType(typeof(FunButton)))
            {
                D.ResetForTest();
                bool success = false;
                try { button.run(); } catch (AnalyticsTest) { success = true; } catch (Exception) { }

                if (!success || D.analytics_msg == null) 
                    fails += (fails == null ? "" : ", ") + button.name; 
            }
            return fails;
        }
        finally 
        {
            D.analytics_testing = false;
        }
    }

    [Test]
    public string OnBack_Have_Analytics() 
    {
        try
        {
            string fails = null;
            // Null entries are skipped and count neither as pass nor fail.
            foreach (GameObject scene in Automata.I.scenes)
            {

                if (scene == null)
                    continue;
                bool success = false;
                foreach (var c in scene.GetComponents(typeof(Component)))
                {
                    try
                    {
                        // GetMethod by name finds a public OnBack; components without one continue
                        // before D is reset.
                        System.Reflection.MethodInfo m = c.GetType().GetMethod("OnBack");
                        if (m == null) continue;
                        Debug.Log(scene.name + " => " + c.GetType() + " => " + m);
                        D.ResetForTest();
                        D.analytics_testing = true;
                        m.Invoke(c, null);
                        // Reaching here means OnBack returned without tracking.
                        Debug.LogWarning(scene.name + " No Exn!!!"); // problem, 
                    }
                    catch (AnalyticsTest)
                    {
                        Debug.Log(scene.name + " is ok!"); // okay
                        success = true;
                    }
                    catch (System.Reflection.TargetInvocationException e) when (e.InnerException.GetType() == typeof(AnalyticsTest)) // okay (encapsulated)
                    {
                        // Invoke wraps the thrown exception in TargetInvocationException, so the
                        // test exception is recognised through InnerException.
                        Debug.Log(scene.name + " is ok!");
                        success = true;
                    }
                    catch (Exception u)
                    {
                        Debug.LogWarning(scene.name + " Error: " + u);
                    }

                    // Stops at the first component whose OnBack reaches tracking.
                    success = success && D.analytics_msg != null;     
                    if (success) break;
                }
                // nothing found
                if (!success || D.analytics_msg == null)
                {
                    fails += (fails == null ? "" : ", ") + scene.name; 
                }
            }
            return fails;
        }
        finally
        {
            D.analytics_testing = false;
        }
    }

    #endregion
}
