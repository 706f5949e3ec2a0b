/*
 * Defines an empty OnClick handler, so click messages sent here do nothing.
 */
using UnityEngine;

public class PlzClick : MonoBehaviour {

	void OnClick() {
	}

}
