using UnityEngine;

public class FixedPosition : MonoBehaviour 
{
    Vector3 me;

    /// <summary>
    /// Takes the object's position when it starts.
    /// </summary>
    void Start()
    {
        Init();
    }

    public void Init()
    {
        me = gameObject.transform.position;
    }
	void Update () 
    {
        gameObject.transform.position = me;
	}
}
