using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public static class Extend_Testing {

	public static bool Asserts (bool ok, string what) {
		if (!ok)
			Debug.LogError ("[TEST] failed: " + what);
		return ok;
	}

	public static bool Asserts (string what, Func<bool> check) {
		return Asserts (check (), what);
	}

	/// <summary>
	/// Runs the [Test] methods of the components under root, each after its parent has passed; one
	/// whose parent failed is skipped. True or a null string passes; anything else fails with what
	/// it returned. Gives a line a test: its component, name and label, then the outcome.
	/// </summary>
	public static List<string> RunTests (GameObject root) {
		List<string> report = new List<string> ();
		foreach (MonoBehaviour c in SuckLess.FindAll<MonoBehaviour> (root)) {
			List<MethodInfo> pending = new List<MethodInfo> ();
			foreach (MethodInfo m in c.GetType ().GetMethods ())
				if (m.GetCustomAttribute<TestAttribute> () != null)
					pending.Add (m);
			Dictionary<string, bool> passed = new Dictionary<string, bool> ();
			while (pending.Count > 0) {
				MethodInfo m = pending.Find (x => {
					string p = x.GetCustomAttribute<TestAttribute> ().parent;
					return p == null || passed.ContainsKey (p) || !pending.Exists (y => y.Name == p);
				});
				pending.Remove (m);
				TestAttribute a = m.GetCustomAttribute<TestAttribute> ();
				string label = c.GetType ().Name + "." + m.Name + (SuckLess.IsEmpty (a.name) ? "" : " (" + a.name + ")");
				bool ok;
				if (a.parent != null && !(passed.TryGetValue (a.parent, out ok) && ok)) {
					passed [m.Name] = false;
					report.Add (label + ": skipped");
					continue;
				}
				object r;
				try {
					r = m.Invoke (c, null);
				} catch (TargetInvocationException e) {
					r = e.InnerException;
				}
				ok = (r is bool) ? (bool)r : r == null;
				passed [m.Name] = ok;
				report.Add (label + (ok ? ": pass" : ": FAIL " + r));
			}
		}
		return report;
	}
}
