/*
 * Handles menu and pause buttons: each press is routed by the pressing object's name to a scene
 * reload, a scene change behind a loading bar, or nothing, and then plays the button sound. The
 * sound on/off choice is kept in PlayerPrefs under soundStatus, applied on Awake and changed by
 * SetSound, with the bgOn/bgOff indicators updated only when both are assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pause : MonoBehaviour, IPointerDownHandler {
    public GameObject loadingScreen;
    public GameObject loadingBar;
    private string levelName;
    public GameObject bgOn;
    public GameObject bgOff;
    public AudioSource button;

    void Awake() {
        if (PlayerPrefs.GetInt("soundStatus") == 0) {
            AudioListener.pause = true;
            if (bgOn && bgOff) {
                bgOn.SetActive(false);
                bgOff.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("soundStatus") == 1) {
            AudioListener.pause = false;
            if (bgOn && bgOff) {
                bgOn.SetActive(true);
                bgOff.SetActive(false);
            }
        }
    }

    public void OnPointerDown(PointerEventData data) {
        if (name == "Restart") {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
            // Resets the time scale to 1 so a scene loaded from a paused state does not start
            // frozen.
            Time.timeScale = 1;       
        }
        if (name == "Exit") {
            SceneManager.LoadSceneAsync("Menu");
            Time.timeScale = 1;       
        }
        if (name == "Play") {
            levelName = "Level";
            StartCoroutine(LoadSceneAsynchronously());
        }
        if (name == "BacktoMenu") { 
            levelName = "Menu";
            StartCoroutine(LoadSceneAsynchronously());
        }
        if (name == "SelectLevel") { 
            levelName = "Demo";
            StartCoroutine(LoadSceneAsynchronously());
        }
        button.Play();
    }	

    /// <summary>
    /// Sets Time.timeScale to the given whole number, so 0 stops scaled time and 1 runs it
    /// normally.
    /// </summary>
    public void TimeScaleChanger(int tScale) {
        Time.timeScale = tScale;
    }

    public void SetSound(int status) {
        PlayerPrefs.SetInt("soundStatus", status);
        if (status == 0) {
            AudioListener.pause = true;
            if (bgOn && bgOff) {
                bgOn.SetActive(false);
                bgOff.SetActive(true);
            }
        }
        else if (status == 1) {
            AudioListener.pause = false;
            if (bgOn && bgOff) {
                bgOn.SetActive(true);
                bgOff.SetActive(false);
            }
        }
    }

    IEnumerator LoadSceneAsynchronously() {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        loadingScreen.SetActive(true);
        // Copies load progress into the Slider on loadingBar each frame until the operation
        // finishes.
        while(!operation.isDone) {
            loadingBar.gameObject.GetComponent<Slider>().value = operation.progress;
            yield return null;
        }
        StopCoroutine(LoadSceneAsynchronously());
    }
}
