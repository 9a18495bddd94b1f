/*
 * A draggable debug console window for debug builds, kept alive across scene loads. The toggle key
 * flips it, and a strong shake opens it while hiding the log window and the cheat overlay. OnGUI
 * draws the command history and an input field. ProcessInput splits the input on spaces and runs
 * commands matched by their first word, ignoring case: switching the accelerometer, opening the
 * log window, adding coins or gems, and opening the cheat overlay. After each command it clears
 * the input and scrolls to the newest entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Console : MonoBehaviour
{
	public static bool  _isGodModeOn = false;

	private const string WINDOW_TITLE = "Console";
	private const int MARGIN = 20;

 
	public KeyCode _toggleKey = KeyCode.BackQuote;
  
	public bool _shakeToOpen = true;
	/// <summary>
	/// Compared with the squared length of Input.acceleration, so the default 40 means a magnitude
	/// above about 6.3.
	/// </summary>
	public float _shakeAcceleration = 40.0f;

	protected string mInputString = string.Empty;

	private int mFontSize = 12;
	private readonly List<string> mLogs = new List<string>();

	private float mConsoleWidth;
	private float mConsoleHeight;
 
	private Rect mWindowRect;
	private Rect mTitleBarRect;
	private Vector2 mScrollPosition;
	private bool mVisible;
 

	private LogConsole	mLogConsole;



	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// The window fills the screen width minus a 20-pixel margin on each side and a quarter of
		// its height; for example, a 1920x1080 screen gives 1880x270. The drag area is the top 30%
		// of that height.
		mConsoleWidth = Screen.width - MARGIN * 2;
		mConsoleHeight = Screen.height * 0.25f;
		mWindowRect = new Rect(MARGIN, MARGIN, mConsoleWidth, mConsoleHeight);
		mTitleBarRect = new Rect(0, 0, mConsoleWidth, mConsoleHeight * 0.30f);
		mFontSize = Mathf.RoundToInt (Screen.height * 0.04f);
		mLogConsole = GetComponent<LogConsole> ();
	}

	protected void Update()
	{
		if(!Debug.isDebugBuild)
			return;
		
		if (Input.GetKeyDown(_toggleKey))
		{
			mVisible = !mVisible;	
		}

		if (_shakeToOpen)
		{
			if (Input.acceleration.sqrMagnitude > _shakeAcceleration)
			{
				mVisible = true;
				// Opening by shake hides the other two debug windows so that only this one is
				// shown.
				mLogConsole.SetVisible (false);
				CheatsUI.SetVisible(false);
			}
		}

		// Dragging a finger scrolls the history by the touch's vertical movement.
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Moved)
			{
				mScrollPosition.y += touch.deltaPosition.y;
			}
		}

	}

	protected void OnGUI()
	{
		if (!mVisible)
			return;

		GUI.skin.window.fontSize = mFontSize;
		mWindowRect = GUILayout.Window(123456, mWindowRect, ConsoleWindow, WINDOW_TITLE);
	}

	private void ConsoleWindow(int windowID)
	{
		// close button
		if(GUI.Button (new Rect(mConsoleWidth * 0.95f, 0, mConsoleWidth * 0.05f, mConsoleHeight * 0.3f), "X"))
		{
			mVisible = false;
		}

		mScrollPosition = GUILayout.BeginScrollView(mScrollPosition);
				
		for (int i = 0; i < mLogs.Count; i++)
		{
			string log = mLogs[i];
						
			GUIStyle style = new GUIStyle ();
			style.fontSize = Mathf.RoundToInt (mFontSize * 0.8f);
			style.normal.textColor = Color.yellow;

			GUILayout.Label(log, style);
		}

		GUILayout.EndScrollView();
		GUI.contentColor = Color.white;
		GUILayout.BeginHorizontal();
		GUI.skin.textField.fontSize = mFontSize;
		GUI.skin.button.fontSize = mFontSize;
		// The field is named so that FocusControl below can return keyboard focus to it on every
		// redraw.
		GUI.SetNextControlName("ConsoleTextField");
		mInputString = GUILayout.TextField(mInputString, GUILayout.Width(mConsoleWidth * 0.7f), GUILayout.Height(mConsoleHeight * 0.2f), GUILayout.ExpandWidth(false));

		if (GUILayout.Button("Process", GUILayout.Height(mConsoleHeight * 0.2f)))
			ProcessInput();
		
		GUILayout.EndHorizontal();


		// put back focus in textfield
		GUI.FocusControl("ConsoleTextField");

		// allow dragging by the title bar
		GUI.DragWindow(mTitleBarRect);
	}

	protected virtual void ProcessInput()
	{
		mLogs.Add("Processing : " + mInputString);
		// Runs of spaces produce no empty entries, so "addcoins   50" gives two words; blank input
		// gives none and is logged as invalid.
		string[] commands = mInputString.Split (new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries);

		if (commands.Length == 0)
		{
			mLogs.Add ("Invalid");
		}
		else if (commands [0].Equals ("accel", StringComparison.OrdinalIgnoreCase))
		{
			if (commands.Length == 2) 
			{
				// Any second word other than "0" turns the accelerometer on; for example, "accel
				// yes" enables it.
				InputManager._enableAccelerometer = commands [1] == "0" ? false : true;
				string result = InputManager._enableAccelerometer ? "Accelerometer enabled" : "Accelerometer disabled";
				mLogs.Add (result);
			} 
			else
			{
				mLogs.Add ("Incorrect format, use \"accel 1\" or \"accel 0\"");
			}
		} 
		else if (commands [0].Equals ("log", StringComparison.OrdinalIgnoreCase))
		{
			if (commands.Length == 2)
			{
				// Any value other than "0" hides this console and shows the log window.
				bool show = commands [1] == "0" ? false : true;

				if (show)
				{
					mVisible = false;
					mLogConsole.SetVisible (true);
				}
			}
			else
			{
				mLogs.Add ("Incorrect format, use \"log 1\" or \"log 0\"");
			}
		} 
		else if (commands [0].Equals ("addcoins", StringComparison.OrdinalIgnoreCase))
		{
			if (commands.Length == 2)
			{
				int coins = 0;
				// The amount is passed to the inventory only when it parses as an int; otherwise
				// nothing is added and nothing is logged.
				if (int.TryParse (commands [1], out coins)) 
				{
					InventoryManager.pInstance.AddCoins (coins);
					string result = coins + " coins added. Total : " + InventoryManager.pInstance.GetNumCoins ();
					mLogs.Add (result);

				}
			}
			else
			{
				mLogs.Add ("Incorrect format, use \"addcoins <value>\"");
			}
		} 
		else if (commands [0].Equals ("addgems", StringComparison.OrdinalIgnoreCase))
		{
			if (commands.Length == 2)
			{
				int gems = 0;
				if (int.TryParse (commands [1], out gems)) 
				{
					InventoryManager.pInstance.AddGems (gems);
					string result = gems + " gems added. Total : " + InventoryManager.pInstance.GetNumGems ();
					mLogs.Add (result);

				}
			}
			else
			{
				mLogs.Add ("Incorrect format, use \"addgems <value>\"");
			}
		} 
		else if (commands [0].Equals ("cheats", StringComparison.OrdinalIgnoreCase))
		{
			// The cheat overlay opens only while a level manager exists; opening it also hides
			// this console.
			if (GameManager.pInstance.pLevelManager != null) {
				mVisible = false;
				CheatsUI.SetVisible (true);
			} else {
				mLogs.Add ("This code works only in the gameplay scene.");
			}
		} 
		else if (commands [0].Equals ("ResetAch", StringComparison.OrdinalIgnoreCase))
		{
		} 
		else
		{
			mLogs.Add ("Invalid");
		}

		mInputString = string.Empty;
		// An infinite scroll value pushes the scroll view to its end, so the newest log entries
		// are shown.
		mScrollPosition.y = float.PositiveInfinity;
	}
}
