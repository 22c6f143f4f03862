using UnityEngine;


//Copies a camera's settings to another camera. Used for recreating the first camera for UI purposes
[RequireComponent(typeof(Camera))]
public class CameraCopyUtility : MonoBehaviour {

	[SerializeField] Camera camToCopy;

	[SerializeField] CameraClearFlags clearFlags;
	[SerializeField] int camDepth;

	Camera myCamera;


	void Awake() {
		myCamera = this.GetComponent<Camera>();
		if (myCamera == null) {
		    Debug.LogError("CameraCopyUtility::Awake -- There is no camera attached to this object");
		}
		if (camToCopy == null) {
		    Debug.LogError("CameraCopyUtility::Awake -- The camera to copy has not been set");
		}
	}

	/// <summary>
	/// This runs in LateUpdate so it copies the source after the source has moved this frame.
	/// </summary>
	void LateUpdate() {
		myCamera.CopyFrom(camToCopy);
		// CopyFrom overwrites these fields, so they must be set again after every copy.
		myCamera.clearFlags = clearFlags;
		myCamera.cullingMask = 256;
		myCamera.depth = camDepth;
	}
}
