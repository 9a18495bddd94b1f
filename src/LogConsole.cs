/*
 * Captures every message sent through Unity's log callback while enabled and shows them in a
 * draggable window that nearly fills the screen. Each message is colored by its log type. The
 * window has a Clear button that empties the list and a Collapse toggle that hides repeated
 * messages. It is kept across scene loads, and the console opens it through SetVisible.
 */
using UnityEngine;
using System.Collections.Generic;

internal class LogConsole : MonoBehaviour
{
	private const string WINDOW_TITLE = "Log";
	private const int MARGIN = 20;

	private Vector2 scrollPosition;
	private bool collapse;

	// Visual elements:

	private static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
	{
		{ LogType.Assert, Color.white },
		{ LogType.Error, Color.red },
		{ LogType.Exception, Color.red },
		{ LogType.Log, Color.white },
		{ LogType.Warning, Color.yellow },
	};

	// clear button
	private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
	// collapse button
	private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

	private float mConsoleWidth;
	private float mConsoleHeight;

	private Rect mWindowRect;
	private Rect mTitleBarRect;
	private Vector2 mScrollPosition;
	private bool mVisible;
	private int mFontSize;

	private readonly List<Log> mLogs = new List<Log>();

	private void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable means messages are recorded only
		// while the component is enabled. The list keeps growing until Clear is pressed.
		Application.logMessageReceived += HandleLog;
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// The window is the screen minus a 20-pixel margin on every side; for example, 1920x1080
		// gives 1880x1040. The font size is 3.5% of the screen height.
		mConsoleWidth = Screen.width - MARGIN * 2;
		mConsoleHeight = Screen.height - MARGIN * 2;
		mWindowRect = new Rect(MARGIN, MARGIN, mConsoleWidth, mConsoleHeight);
		mTitleBarRect = new Rect(0, 0, mConsoleWidth, mConsoleHeight * 0.30f);
		mFontSize = Mathf.RoundToInt (Screen.height * 0.035f);
	}

	private void OnGUI()
	{
		if (!mVisible)
			return;

		// These font sizes are set on the shared GUI skin, not on local styles, so they also apply
		// to GUI drawn later with the same skin.
		GUI.skin.window.fontSize = mFontSize;
		GUI.skin.button.fontSize = mFontSize;
		GUI.skin.label.fontSize = mFontSize;
		GUI.skin.toggle.fontSize = mFontSize;
		mWindowRect = GUILayout.Window(123456, mWindowRect, ConsoleWindow, WINDOW_TITLE);
	}

	// Window function
	private void ConsoleWindow(int windowID)
	{
		// close button
		if(GUI.Button (new Rect(mConsoleWidth * 0.9f, 0, mConsoleWidth * 0.1f, mConsoleHeight * 0.1f), "X"))
		{
			mVisible = false;
		}

		// Iterate through the recorded logs.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		for (int i = 0; i < mLogs.Count; i++)
		{
			var log = mLogs[i];

			// Optionally collapse identical log messages.
			if (collapse)
			{
				// Only a message equal to the entry just before it is skipped; for example, A, A,
				// B, A shows as A, B, A.
				var sameMessage = i > 0 && log.message == mLogs[i - 1].message;
				if (sameMessage)
				{
					continue;
				}
			}
			
			// Change the text color based on the log type.
			GUI.contentColor = logTypeColors[log.type];

			GUILayout.Label(log.message);
		}

		GUILayout.EndScrollView();

		// Ensure GUI colour is reset before drawing other components.
		GUI.contentColor = Color.white;	

		// Add clear and collapse buttons in a row at the bottom of the window.
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(clearLabel))
		{
			mLogs.Clear();
		}	
		collapse = GUILayout.Toggle(collapse, collapseLabel, GUILayout.Width(mConsoleWidth * 0.1f), GUILayout.Height(mConsoleHeight * 0.1f));	
		GUILayout.EndHorizontal();

		// allow dragging by the title bar
		GUI.DragWindow(mTitleBarRect);
	}

	private void HandleLog(string message, string stackTrace, LogType type)
	{
		// The stack trace is stored with each entry but is not drawn in the window.
		mLogs.Add(new Log
			{
				message = message,
				stackTrace = stackTrace,
				type = type,
			});
	}

	public void SetVisible(bool visible)
	{
		mVisible = visible;
	}

	// Records information about a log.
	struct Log
	{
		public string message;
		public string stackTrace;
		public LogType type;
	}
}
