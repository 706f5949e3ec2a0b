using UnityEngine;

public class FixedPosition : MonoBehaviour 
{
    Vector3 me;

    /// <summary>
    /// Init must run before the first Update, or the object is pinned to the zero vector.
    /// </summary>
    public void Init()
    {
        me = gameObject.transform.position;
    }
	void Update () 
    {
        gameObject.transform.position = me;
	}
}
