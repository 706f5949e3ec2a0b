using UnityEngine;

public class CameraRatio : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Fixes the aspect at 1024:614.4, which is 5:3, whatever the screen shape.
        GetComponent<Camera>().aspect = 1024.0f / 614.4f;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
