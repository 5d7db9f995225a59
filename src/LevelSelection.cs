/*
 * Lets the player page through four level previews with Next and Previous buttons and saves the
 * shown index for the race scene. Each press enables a fade animation and starts a coroutine that,
 * half a second in, hides the current level object and shows its neighbour, then disables the fade
 * after another half second. Update keeps the button visibility and the saved levelIndex in step
 * with i every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
    public GameObject nextButton;
    public GameObject previousButton;
    public int i;
    public GameObject[] levels;
    
    public GameObject fadeScreen;

	void Awake () {
        // Shows the level at the inspector-set i; the other entries keep whatever active state
        // they have in the scene.
        levels[i].gameObject.SetActive(true);
	}

    /// <summary>
    /// Next is hidden at index 3 and Previous at 0, and a swap stops there, so i stays within 0..3.
    /// The levels array needs at least four entries.
    /// </summary>
    void Update() {
        if (i == 0) {
            nextButton.gameObject.SetActive(true);
            previousButton.gameObject.SetActive(false);
        }
        else if (i > 0 && i < 3) {
            nextButton.gameObject.SetActive(true);
            previousButton.gameObject.SetActive(true);
        }
        else if (i == 3) {
            nextButton.gameObject.SetActive(false);
            previousButton.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("levelIndex", i);
    }
	
    public void Next() {
        fadeScreen.GetComponent<Animator>().enabled = true;
        fadeScreen.GetComponent<Animator>().Play("");
        StartCoroutine("TimedObjectN");
    }

    public void Previous() {
        fadeScreen.GetComponent<Animator>().enabled = true;
        fadeScreen.GetComponent<Animator>().Play("");
        StartCoroutine("TimedObjectP");
    }

    IEnumerator TimedObjectN() {
        yield return new WaitForSeconds(0.5f);
        levels[i].gameObject.SetActive(false);
        // At i = 3 the index stays put, so the same level is hidden and shown again.
        if (i < 3) {
            i++;
        }
        levels[i].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        fadeScreen.GetComponent<Animator>().enabled = false;
        StopCoroutine("TimedObjectN");
    }

    IEnumerator TimedObjectP() {
        yield return new WaitForSeconds(0.5f);
        levels[i].gameObject.SetActive(false);
        if (i > 0) {
            i--;
        }
        levels[i].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        fadeScreen.GetComponent<Animator>().enabled = false;
        StopCoroutine("TimedObjectP");
    }

}
