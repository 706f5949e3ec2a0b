/*
 * Tags a test method with an optional parent test name and a label; parent defaults to null and
 * name to empty.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.All)]
public class TestAttribute : System.Attribute 
{
    public string parent, name;
    public TestAttribute() : this(string.Empty) { }
    public TestAttribute(string n) : this(null, n) { }
    public TestAttribute(string p, string n) { parent = p; name = n; }
}
