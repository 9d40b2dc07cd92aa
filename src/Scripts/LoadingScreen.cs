using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using WelbeVel;

public class LoadingScreen : Singleton<LoadingScreen>
{
    public Action<string> onSceneChanged;
    public bool EnableAd = true;

    private bool loading;

    /// <summary>
    /// Loads the scene, then reports it through onSceneChanged. A load asked for while one is under way is ignored.
    /// </summary>
    public void Load(string sceneName)
    {
        if (loading)
            return;
        loading = true;

        if (EnableAd && Advertisement.IsReady())
            Advertisement.Show("video", new ShowOptions());

        StartCoroutine(LoadScene(sceneName));
    }

    private IEnumerator LoadScene(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        while (!async.isDone)
            yield return null;

        loading = false;
        if (onSceneChanged != null)
            onSceneChanged(sceneName);
    }
}
