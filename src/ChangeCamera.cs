/*
 * Toggles the main camera's SmoothFollow between a chase view of the followed object and a close
 * view on its child named Look, switching on each press of this UI element, with cameraIndex
 * recording which view is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeCamera : MonoBehaviour, IPointerDownHandler {

    public int cameraIndex;
    public Transform newTarget;
    public static GameObject mainCamera;

	/// <summary>
	/// Keeps the follow target present at Awake as the chase target, so every second press returns
	/// the camera to that same transform.
	/// </summary>
	void Awake () {
        mainCamera = Camera.main.gameObject;
        cameraIndex = 0;
        newTarget = mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target;
	}

    public void OnPointerDown (PointerEventData data) {
        // Index 0 means the chase view is showing, so this press moves to the close view: 2 units
        // back, height 0, with damping 100 so rotation follows almost at once.
        if (cameraIndex == 0) {
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = newTarget.FindChild("Look").transform;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 2;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 0;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 100f;
            cameraIndex = 1;
        }
        else if (cameraIndex == 1) {
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = newTarget;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 10;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 5;
            mainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 1;
            cameraIndex = 0;
        }
    }
}
