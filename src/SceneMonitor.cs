using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

//	Extensions for delegates
public class SceneMonitorDelegates
{
    public delegate void OnSceneLoaded(string sceneName);
    public delegate void OnSceneReady(string sceneName);
}

//	this class is used to monitor important scene events
//	typically triggered in a single frame
//	use this class for animations
public class SceneMonitor : MonoBase 
{
    /// <summary>
    /// Static events: subscribers stay attached across instances and must unsubscribe themselves.
    /// </summary>
    public static event SceneMonitorDelegates.OnSceneLoaded _onSceneLoaded;
    public static event SceneMonitorDelegates.OnSceneReady _onSceneReady;

	/// <summary>
	/// Paired with OnDisable so a disabled monitor stops raising _onSceneLoaded.
	/// </summary>
	private void OnEnable()
	{
		//	register scene events
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}


	void SceneManager_sceneLoaded (Scene scene, LoadSceneMode mode)
	{
		// Reports the active scene, which after an additive load can differ from the scene just
		// loaded.
		string sceneName = SceneManager.GetActiveScene().name;

        if (_onSceneLoaded != null)
        {
            _onSceneLoaded(sceneName);
        }
	}

	private void OnDisable()
	{
		//	deregister scene events
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

    IEnumerator Start()
	{
		// Fires _onSceneReady once, after this instance's first frame has finished rendering.
		yield return new WaitForEndOfFrame();

		string sceneName = SceneManager.GetActiveScene().name;
        
        if (_onSceneReady != null)
        {
            _onSceneReady(sceneName);
        }
    }
}
