using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the race time. It is off in the scene until GameController turns it on at GO, then shows
/// the time as m:ss in the Text on its own object.
/// </summary>
public class Timer : MonoBehaviour {
    float raceTime;

	void Update () {
        raceTime += Time.deltaTime;
        GetComponent<Text>().text = (int)raceTime / 60 + ":" + ((int)raceTime % 60).ToString("00");
	}
}
