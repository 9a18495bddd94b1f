/*
 * Holds the delegate type used for game-quit notifications.
 */
using UnityEngine;

public class GameEventDelegates
{
	public delegate void OnGameQuit();
}
