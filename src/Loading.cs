/*
 * Loads the scene at build index 1 asynchronously and shows its progress on a fill image each
 * frame, starting when GO is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour {

    public Image loadingBar;

    private AsyncOperation Async;
    private float progress;

    public void GO () {
        StartCoroutine(LoadLevelWithBar());
    }

    IEnumerator LoadLevelWithBar () {
        Async = SceneManager.LoadSceneAsync(1);
        Async.allowSceneActivation = true;

        while (!Async.isDone) {
            // Async progress stops at 0.9 until activation, so dividing by 0.9 maps it onto 0 to
            // 1; for example, 0.45 becomes 0.5.
            progress = Mathf.Clamp01(Async.progress / 0.9f);
            loadingBar.fillAmount = progress;
            yield return null;
        }
        yield return null;
    }

}
