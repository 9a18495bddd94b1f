/*
 * Base behaviour for a UI screen managed by a container: Awake finds or adds a CanvasGroup, caches
 * the child UIBehaviours, and routes each AvButton's click, press and release to virtual hooks
 * that subclasses override. Init stores the container and shows the screen. Visibility and
 * interactivity are set on the CanvasGroup. Close and OnDestroy report to the container, and
 * clearing the reference after the first report stops a second one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class AvUI : MonoBase 
{
	public bool _dontDestroyOnLoad = false;

	protected CanvasGroup mCanvasGroup;
	
	private AvUiContainer mContainer;
	private AvButton[] mButtons;
	private List<UIBehaviour> mWidgets;
	private bool mIsVisible = false;
	public bool pIsVisible
	{
		get
		{
			return mIsVisible;
		}
	}

	protected virtual void Awake()
	{
		mCanvasGroup = GetComponentInChildren<CanvasGroup>();
		if(mCanvasGroup == null)
		{
			mCanvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		
		mWidgets = new List<UIBehaviour>(GetComponentsInChildren<UIBehaviour>());
		foreach(var entry in mWidgets)
		{
			// Exact type match, so subclasses of AvButton get no listeners.
			if(entry.GetType() == typeof(AvButton))
			{
				AvButton button = (AvButton)entry;
				button.onClick.AddListener(()=>
				                           {
					OnClick(button);
				});

				// Press and release reach the hooks through an EventTrigger added to each button.
				EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
				EventTrigger.Entry downEntry = new EventTrigger.Entry();
				downEntry.eventID = EventTriggerType.PointerDown;
				downEntry.callback.AddListener((eventData) => 
				               {
					OnPointerDown(button);
				});
				trigger.triggers.Add(downEntry);

				EventTrigger.Entry upEntry = new EventTrigger.Entry();
				upEntry.eventID = EventTriggerType.PointerUp;
				upEntry.callback.AddListener((eventData) => 
				                               {
					OnPointerUp(button);
				});
				trigger.triggers.Add(upEntry);
			}
		}
	}

	protected virtual void Start () 
	{

	}
	
	protected virtual void Update () 
	{
		// Only the screen its container reports on top reacts to the Android back key.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && IsOnTop())
		{
			OnBackButtonPressed();
		}
	}

	protected virtual void OnDestroy()
	{
		if(mContainer != null)
		{
			mContainer.OnCloseUI(this, false);
			mContainer = null;
		}
	}

	public virtual void Init(AvUiContainer container)
	{
		mContainer = container;		
		SetVisible(true, true);
	}

	protected T FindWidget<T>(string name)
	{
		// A widget must match both the GameObject name and the exact type T.
		UIBehaviour widget = mWidgets.Find(x=>x.name == name && x.GetType() == typeof(T));
		return (T)Convert.ChangeType(widget, typeof(T));
	}

	public void SetVisible(bool visibility, bool toggleRayCast = true)
	{
		if(mCanvasGroup != null)
		{
			mIsVisible = visibility;
			// Alpha 0 hides the screen without disabling it; with toggleRayCast false, a hidden
			// screen still blocks raycasts.
			mCanvasGroup.alpha = visibility ? 1 : 0;
			if(toggleRayCast)
			{
				mCanvasGroup.blocksRaycasts = visibility;
			}
		}
	}

	public void SetInteractive(bool interactive)
	{
		if(mCanvasGroup != null)
		{
			mCanvasGroup.interactable = interactive;
			mCanvasGroup.blocksRaycasts = interactive;
		}
	}

	protected virtual void OnClick(AvButton button)
	{

	}

	protected virtual void OnPointerDown(AvButton button)
	{
		
	}
	
	protected virtual void OnPointerUp(AvButton button)
	{
		
	}

	protected virtual void OnBackButtonPressed()
	{

	}

	public bool IsOnTop()
	{
		if(mContainer != null)
		{
			return mContainer.IsOnTop(this);
		}

		// Without a container the screen never counts as on top, so the back key is ignored.
		return false;
	}

	public virtual void Close(bool showPrevious = false)
	{
		if(mContainer != null)
		{
			mContainer.OnCloseUI(this, showPrevious);
			mContainer = null;
		}

		Cleanup();
	}
}
