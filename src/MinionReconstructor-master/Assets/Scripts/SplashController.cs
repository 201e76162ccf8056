/*
 * Starts loading the "farm" scene asynchronously as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {
    void Start () {
        SceneManager.LoadSceneAsync("farm");
	}
}
