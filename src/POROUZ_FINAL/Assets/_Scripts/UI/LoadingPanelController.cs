/*
 * Moves a top and a bottom tweened panel between set positions around scene loads. LoadingPanelIn
 * snaps both to their start positions and animates them on unscaled time. LoadingPanelOut, a
 * coroutine, snaps them to their end positions and animates them on scaled time after a 0.1 s
 * wait. Both set the static isLoading flag and send LoadingFlag to the object named ExpManager;
 * nothing here clears isLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingPanelController : MonoBehaviour
{
    public EasyTween topTween;
    public EasyTween bottomTween;

    /// <summary>
    /// Static, so it is read without an instance and keeps its value across scene loads.
    /// </summary>
    public static bool isLoading = false;

    public Vector3 topStartPos = new Vector3(0, 960.5f, 0);
    public Vector3 topEndPos = new Vector3(0, 320.5f, 0);

    public Vector3 bottomStartPos = new Vector3(0, -986.5f, 0);
    public Vector3 bottomEndPos = new Vector3(0, -296, 0);

    public IEnumerator LoadingPanelOut()
    {
        isLoading = true;
        topTween.rectTransform.anchoredPosition3D = topEndPos;
        bottomTween.rectTransform.anchoredPosition3D = bottomEndPos;

        topTween.ChangeSetState(true);
        bottomTween.ChangeSetState(true);

        topTween.SetUnscaledTimeAnimation(false);
        bottomTween.SetUnscaledTimeAnimation(false);
        // The wait counts scaled time, so it does not finish while Time.timeScale is 0.
        yield return new WaitForSeconds(0.1f);

        topTween.OpenCloseObjectAnimation();
        bottomTween.OpenCloseObjectAnimation();
        GameObject.Find("ExpManager").SendMessage("LoadingFlag");
    }

    public void LoadingPanelIn()
    {
        isLoading = true;
        topTween.rectTransform.anchoredPosition3D = topStartPos;
        bottomTween.rectTransform.anchoredPosition3D = bottomStartPos;

        topTween.ChangeSetState(false);
        bottomTween.ChangeSetState(false);

        // Unscaled time lets these tweens advance even when Time.timeScale is 0.
        topTween.SetUnscaledTimeAnimation(true);
        bottomTween.SetUnscaledTimeAnimation(true);

        topTween.OpenCloseObjectAnimation();
        bottomTween.OpenCloseObjectAnimation();
        GameObject.Find("ExpManager").SendMessage("LoadingFlag");
    }

    public void GotoNextScene(string sceneName)
    {
        StartCoroutine(LoadNewScene(sceneName));
    }

    IEnumerator LoadNewScene(string sceneName)
    {
        // The load is delayed by 0.1 s of scaled time.
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(sceneName);
    }
}
