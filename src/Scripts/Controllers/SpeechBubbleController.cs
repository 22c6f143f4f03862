/*
Enables the speech bubble to always face the camera. 
*/
using UnityEngine;

public class SpeechBubbleController : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		// LookAt points the local forward axis at the camera. The 180° turn about Y then points it
		// away, so the bubble's front, not its back, shows to the camera.
		transform.LookAt(Camera.main.transform);
		transform.Rotate(new Vector3(0f, 180f, 0f));
	}

}
