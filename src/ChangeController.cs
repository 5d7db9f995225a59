/*
 * Switches the player's input between on-screen arrow buttons, tilt and a steering wheel, chosen
 * by the name of the pressed button. OnPointerDown maps that name to index 0, 1 or 2, applies it
 * with ChangeControl and saves it under MyControl in PlayerPrefs. ChangeControl shows or hides the
 * control widgets, sets useAccel on the car's CarUserControl and places the brake button. The
 * static newTarget must hold the player car, as GameController.Awake sets it, before any press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeController : MonoBehaviour, IPointerDownHandler {

    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject brakeButton;
    public GameObject steer;
    public GameObject orgBrakePosition;
    public static Transform newTarget;

    public void OnPointerDown(PointerEventData data) {
        if (gameObject.name.Equals("Arrow")) {
            ChangeControl(0);
            PlayerPrefs.SetInt("MyControl", 0);
        }
        if (gameObject.name.Equals("Tilt")) {
            ChangeControl(1);
            PlayerPrefs.SetInt("MyControl", 1);
        }
        if (gameObject.name.Equals("Steering")) {
            ChangeControl(2);
            PlayerPrefs.SetInt("MyControl", 2);
        }
    }

    public void ChangeControl(int index) {
        switch (index) {
            case 0:
                leftButton.gameObject.SetActive(true);
                rightButton.gameObject.SetActive(true);
                steer.gameObject.SetActive(false);
                newTarget.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().useAccel = false;
                brakeButton.transform.position = orgBrakePosition.transform.position;
                break;
            case 1:
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(false);
                steer.gameObject.SetActive(false);
                newTarget.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().useAccel = true;
                // With the arrow buttons hidden in tilt mode, the brake takes the right button's
                // place; the other two modes put it back at orgBrakePosition.
                brakeButton.transform.position = rightButton.transform.position;
                break;
            case 2:
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(false);
                steer.gameObject.SetActive(true);
                newTarget.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().useAccel = false;
                brakeButton.transform.position = orgBrakePosition.transform.position;
                break;

        }
    }
}
