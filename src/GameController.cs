/*
 * Sets up a race scene from saved choices, then runs its start countdown and end screens. Awake
 * applies the saved sound setting, enables only the level and vehicle whose indices are stored in
 * PlayerPrefs, makes that vehicle the player's car and starts DoCount. DoCount ticks once a second
 * and at zero starts music, the timer, all vehicles and the HUD. Update then shows the lose or win
 * panel from the car's gameOver flag or the stored check value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

public class GameController : MonoBehaviour {
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject BGM;
    public AudioSource countDownSound,goSound;
    public Text countDown;
    public GameObject timer;
    int timeLeft = 3;
    int isize;
    bool waitactive;

    public Slider healthSlider;
    public GameObject[] vehicles;
    public GameObject[] levels;
    public int vehicleIndex;
    public int levelIndex;
    public SmoothFollow smoothFollow;
    public GameObject HUD;
    public GameObject gameOver;
    public GameObject gameWon;
    public GameObject hideHUD;

    GameObject playerVehicle;

	void Awake () {
        // Resets the check counter that Update compares with 5 to decide the race is won.
        PlayerPrefs.SetInt("check", 0);
        if (PlayerPrefs.GetInt("soundStatus") == 0) {
            AudioListener.pause = true;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("soundStatus") == 1) {
            AudioListener.pause = false;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        foreach(GameObject item in vehicles) {
            item.SetActive(false);
        } 
        foreach (GameObject item1 in levels) {
            item1.SetActive(false);
        }
        levelIndex = PlayerPrefs.GetInt("levelIndex");
        levels[levelIndex].SetActive(true);
        HUD.SetActive(false);
        StartCoroutine(DoCount());
        vehicleIndex = PlayerPrefs.GetInt("vehicleIndex");
        playerVehicle = vehicles[vehicleIndex].gameObject;
        smoothFollow.target = playerVehicle.transform;
        ChangeController.newTarget = playerVehicle.transform;
        playerVehicle.SetActive(true);
        // The chosen vehicle gets player input in place of its AI driver and waypoint tracker, and
        // its child at index 5 is destroyed as well.
        playerVehicle.AddComponent<CarUserControl>();
        playerVehicle.GetComponent<CarController>().healthSlider = healthSlider;
        Camera.main.transform.position = playerVehicle.transform.position;
        Destroy(playerVehicle.GetComponent<CarAIControl>());
        Destroy(playerVehicle.GetComponent<WaypointProgressTracker>());
        Destroy(playerVehicle.transform.GetChild(5).gameObject);
	}
	
	
	void Update () {
        isize = 0;
        // Grows the countdown font by 50 each frame (ten steps of 5); DoCount sets it back to 40
        // each second, so every number swells from 40.
        while (isize<10) {
                countDown.fontSize = countDown.fontSize + 5;
                isize++;
        }
        if (playerVehicle.GetComponent<CarController>().gameOver)
        {
            gameOver.SetActive(true);
            hideHUD.SetActive(false);
        }
        if (PlayerPrefs.GetInt("check") == 5) {
            gameWon.SetActive(true);
            hideHUD.SetActive(false);
        }
	}

    IEnumerator DoCount() {
        countDown.text = "" + timeLeft;
        countDownSound.Play();
        // Each call shows the current number, waits one second and starts a fresh call while time
        // remains: 3, then 2, then 1, and at 0 the GO text appears.
        yield return new WaitForSeconds(1);
        isize = 0;
        countDown.fontSize = 40;
        timeLeft--;
        if (timeLeft > 0) {
            StartCoroutine(DoCount());
        }
        if (timeLeft == 0) {
            countDown.fontSize = 300;
            goSound.Play();
            countDown.text = "GO..!!";
            BGM.SetActive(true);
            StartCoroutine(Wait());
            timer.gameObject.GetComponent<Timer>().enabled = true;
            foreach (GameObject item in vehicles) {
                item.SetActive(true);
            } 
            HUD.SetActive(true);
            StopCoroutine(DoCount());
            StopCoroutine(Wait());
        }
    }
    IEnumerator Wait() {
        yield return new WaitForSeconds(0.5f);
        countDown.gameObject.SetActive(false);
    }
}
