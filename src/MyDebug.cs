/*
 * Writes each frame's Time.deltaTime into the child label named Label.
 */
using UnityEngine;

public class MyDebug : MonoBehaviour {

	void Update () {
		GameObject fps = transform.Find("Label").gameObject;
		fps.GetComponent<UILabel>().text = "" + Time.deltaTime;
	}

}
