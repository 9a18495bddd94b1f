/*
 * A debug cheat overlay drawn with immediate-mode GUI. Update counts four-finger taps in debug
 * builds while a level manager exists, and three taps within two seconds open it. OnGUI then draws
 * dropdowns and buttons that spawn a mystery box with a chosen modifier, an entity or a coin chest
 * at the spawn area's center, change game speed, toggle god mode and close the overlay. The
 * visible flag is static, so the console can open or hide the overlay through SetVisible without
 * holding an instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CheatsUI : MonoBehaviour 
{
	public EntityManager 	_entityManager;
	public LevelManager 	_levelManager;
	public MysteryBox 		_mysteryBox;
	public CoinChest 		_coinChest;

	public List<Modifier> 	_modifiers;
	public List<Entity> 	_spawnableEntities;
	private List<GUIContent> mModifierList;
	private List<GUIContent> mEntityList;

	/// <summary>
	/// Kept as text because it backs a GUI text field; it holds digits only and is parsed when
	/// coins are spawned.
	/// </summary>
	private string mCoinCount = "1000";

	private GUIStyle mListStyle;
	private GuiDropdown mModifierDropdown;
	private GuiDropdown mEntityDropdown;

	private int mTapCount;
	private float mTapTimer;

	/// <summary>
	/// Shared by every instance; Start resets it to false, so a newly started overlay begins
	/// hidden.
	/// </summary>
	private static bool mVisible;

	void Start() 
	{
		mVisible = false;

		mModifierList = new List<GUIContent>();
		foreach (Modifier mod in _modifiers) 
		{
			mModifierList.Add (new GUIContent(mod.name));
		}

		mEntityList = new List<GUIContent>();
		foreach (Entity entity in _spawnableEntities) 
		{
			mEntityList.Add (new GUIContent(entity.name));
		}

		mListStyle = new GUIStyle ();
		mListStyle.normal.textColor = Color.white; 
		// Text scales with screen height; for example, a 1080-pixel-high screen gives a font size
		// of 27.
		mListStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.025f);

		// A 2x2 all-white texture serves as the hover background for dropdown entries.
		Texture2D background = new Texture2D (2, 2);
		Color[] colors = new Color[4];
		for (int i = 0; i < 4; i++)
			colors [i] = Color.white;
		background.SetPixels (colors);
		background.Apply();
		mListStyle.hover.background = background;
		mListStyle.onHover.background = background;
		mListStyle.padding.left = 
		mListStyle.padding.right = 
		mListStyle.padding.top = 
		mListStyle.padding.bottom = 4;

		mModifierDropdown = new GuiDropdown ();
		mEntityDropdown   = new GuiDropdown ();

		mTapCount = 0;
		mTapTimer = 0;
	}

	void OnGUI () 
	{

		if (!mVisible)
			return;

		GUIStyle btnStyle = new GUIStyle ("button");
		btnStyle.fontSize = Mathf.RoundToInt(Screen.height * 0.025f);

		int selectedModifierIndex = mModifierDropdown.List(new Rect(Screen.width * 0.01f, Screen.height * 0.22f, Screen.width * 0.15f, Screen.height * 0.05f), mModifierList.ToArray(), btnStyle, "box", mListStyle);
		// The dropdown returns an index into the label list, and the modifier is found again by
		// matching its name against that label.
		Modifier selectedModifier = _modifiers.Find(x => x.name == mModifierList [selectedModifierIndex].text);

		if (GUI.Button (new Rect(Screen.width * 0.01f, Screen.height * 0.15f, Screen.width * 0.15f, Screen.height * 0.05f), "Spawn Modifier", btnStyle))
		{
			Vector3 spawnPosition = SpawnArea.INVALID_SPAWN_LOCATION;

			// Each spawn is created at SpawnArea.INVALID_SPAWN_LOCATION and parented under the
			// spawner's transform. It is moved to the spawn area's center before Init and before
			// it is registered with the entity manager.
			GameObject boxObj = GameObject.Instantiate(_mysteryBox.gameObject, spawnPosition, Quaternion.identity);
			boxObj.transform.parent = EntitySpawner.pParentTransform;
			MysteryBox box = boxObj.GetComponent<MysteryBox>();	
			boxObj.transform.position = _entityManager._spawnArea._centerSpawnPosition;
			box.Init(selectedModifier);
			_entityManager.OnEntitySpawn(box, true);
		}	

		int selectedEntityIndex = mEntityDropdown.List(new Rect(Screen.width * 0.2f, Screen.height * 0.22f, Screen.width * 0.15f, Screen.height * 0.05f), mEntityList.ToArray(), btnStyle, "box", mListStyle);
		Entity selectedEntity = _spawnableEntities.Find(x => x.name == mEntityList [selectedEntityIndex].text);

		if (GUI.Button (new Rect(Screen.width * 0.2f, Screen.height * 0.15f, Screen.width * 0.15f, Screen.height * 0.05f), "Spawn Entity", btnStyle))
		{
			Vector3 spawnPosition = SpawnArea.INVALID_SPAWN_LOCATION;

			// Exclusive entities are not created here; they are handed to the entity manager's
			// exclusive queue instead.
			if (selectedEntity._isExclusive) 
			{
				_entityManager.AddToExclusiveQueue(selectedEntity);
			} 
			else 
			{
				GameObject entityObj = GameObject.Instantiate (selectedEntity.gameObject, spawnPosition, Quaternion.identity);
				entityObj.transform.parent = EntitySpawner.pParentTransform;
				Entity entityInst = entityObj.GetComponent <Entity> ();	
				entityObj.transform.position = _entityManager._spawnArea._centerSpawnPosition;
				entityInst.Init();
				_entityManager.OnEntitySpawn(entityInst, true);
			}
		}	

		if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.15f, Screen.width * 0.15f, Screen.height * 0.05f), "Increase Speed", btnStyle))
		{
			_levelManager.IncreaseGameSpeed(0.5f);
		}

		if (GUI.Button (new Rect(Screen.width * 0.4f, Screen.height * 0.22f, Screen.width * 0.15f, Screen.height * 0.05f), "Decrease Speed", btnStyle))
		{
			_levelManager.IncreaseGameSpeed(-0.5f);
		}

		string godModeLabel = "God Mode : " + (Console._isGodModeOn ? "On" : "Off");
		Console._isGodModeOn = GUI.Toggle (new Rect (Screen.width * 0.73f, Screen.height * 0.15f, Screen.width * 0.12f, Screen.height * 0.05f), Console._isGodModeOn, godModeLabel, btnStyle); 

		if (GUI.Button (new Rect(Screen.width * 0.9f, Screen.height * 0.22f, Screen.width * 0.05f, Screen.height * 0.05f), "X", btnStyle))
		{
			mVisible = false;
		}

		GUI.skin.textField.fontSize = Mathf.RoundToInt(Screen.height * 0.025f);
		// The field takes at most 6 characters, and any non-digit is then stripped; for example,
		// "12a3" becomes "123". This keeps the later Int32.Parse within range (at most 999999).
		mCoinCount = GUI.TextField (new Rect (Screen.width * 0.59f, Screen.height * 0.22f, Screen.width * 0.1f, Screen.height * 0.05f), mCoinCount, 6);
		mCoinCount = Regex.Replace (mCoinCount, "[^0-9]", string.Empty);

		// Pressing the button with an empty field spawns nothing.
		if (GUI.Button (new Rect(Screen.width * 0.59f, Screen.height * 0.15f, Screen.width * 0.1f, Screen.height * 0.05f), "Spawn Coins", btnStyle) && mCoinCount.Length > 0)
		{
			Vector3 spawnPosition = SpawnArea.INVALID_SPAWN_LOCATION;

			GameObject coinObj = GameObject.Instantiate(_coinChest.gameObject, spawnPosition, Quaternion.identity);
			coinObj.transform.parent = EntitySpawner.pParentTransform;
			CoinChest coinChest = coinObj.GetComponent<CoinChest>();	
			coinObj.transform.position = _entityManager._spawnArea._centerSpawnPosition;
			coinChest._coinValue = System.Int32.Parse (mCoinCount);
			coinChest.Init();
			_entityManager.OnEntitySpawn(coinChest, true);
		}	

	}

	void Update () 
	{
		// debug console.
		if(Debug.isDebugBuild && GameManager.pInstance.pLevelManager != null)
		{
			// The timer counts down to zero and stays there, and the tap count resets whenever it
			// reaches zero, so the taps must fall within the 2-second window opened by the first
			// tap.
			mTapTimer = Mathf.Max (0.0f, mTapTimer - Time.deltaTime);

			if (mTapTimer == 0.0f)
				mTapCount = 0;
			
			foreach(Touch touch in Input.touches)
			{
				// A tap counts only on a frame where a touch begins while exactly four touches are
				// down. The break makes sure each frame adds at most one tap.
				if(touch.phase == TouchPhase.Began && Input.touchCount == 4)
				{
					AvDebug.Log("Voila! 3 touches");
					if (mTapCount == 0) 
					{
						mTapTimer = 2;
					}
					mTapCount++;

					// The third tap inside the window opens the overlay and resets both the
					// counter and the timer.
					if (mTapCount == 3) 
					{
						mVisible = true;
						mTapCount = 0;
						mTapTimer = 0;
					}
					break;
				}
			}
		}
	}

	public static void SetVisible(bool visible)
	{
		mVisible = visible;
	}
}
