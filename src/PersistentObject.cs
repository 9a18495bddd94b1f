using UnityEngine;

/// <summary>
/// Keeps this GameObject alive across scene loads from Awake onward.
/// </summary>
public class PersistentObject : MonoBase 
{
	// Use this for initialization
	void Awake ()
	{
		//	DontDestroyOnLoad() will work only on the root of the GameObject
		DontDestroyOnLoad(gameObject);
	}
}
