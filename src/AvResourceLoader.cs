/*
 * Starts an async scene load by name: it frees unused assets, tells listeners through a static
 * event, then starts the load and shows the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResourceLoaderDelegates
{
    public delegate void OnLoadLevelStarted(string levelName);
}

public class AvResourceLoader
{
    public static event ResourceLoaderDelegates.OnLoadLevelStarted _onSceneLoadStarted;

    public static void LoadScene(string levelName)
    {
        // A null or empty name does nothing at all, so listeners are not told and no loading
        // screen appears.
        if (string.IsNullOrEmpty(levelName))
            return;

        Resources.UnloadUnusedAssets();

        if (_onSceneLoadStarted != null)
        {
            _onSceneLoadStarted(levelName);
        }

        SceneManager.LoadSceneAsync (levelName);
        LoadingScreen.Show (true);
    }
}
