/*
 * Drives the main menu scene. On start it finds its buttons, spawns a preview of the equipped suit
 * under a scene node, hides the loading screen, plays ambient sound, and may offer a seasonal gift
 * when the previous game state was the splash screen. Most buttons open another panel and lock
 * their own button until ResetButtons runs. The start button instead chains coroutines: close all
 * UI, open the trap door, drop the suit preview, close the door, then start the game after a
 * delay. A static instance set in Awake and cleared in OnDestroy lets other UI reach the menu, for
 * example for jetpack previews that act on the current suit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Main Menu
/// </summary>
public class MainMenu : AvUI
{
	
	/// <summary>
	/// Start looks up a scene object with exactly this name when mSuitParent is unset, and uses its
	/// transform as the parent of every suit preview.
	/// </summary>
	private const string PARENT_NAME    					= "_SuitsParent";
	
	/// <summary>
	/// Used twice: as the wait after the door opens before the suit moves, and as the wait after
	/// the door closes before the game starts.
	/// </summary>
	private const float TRAP_DOOR_ANIM_DELAY				= 0.5f;
	/// <summary>
	/// This is also the drop distance, since the target is this many units below the start.
	/// MoveTowards is given time * 2, and the loop stops near 0.75 s, so the suit moves about 1.5
	/// of the 2 units.
	/// </summary>
	private const float CHARACTER_DROP_SPEED				= 2.0f;
	private const float CHARACTER_DROP_DURATION				= 0.75f;
	
	// Animators
	public Animator _doorAnimator;
	public Animator _robotAnimator;
	
	// Ambient sfx
	public AudioClip _mainMenuAmbientSfx;
	
	// Buttons
	private AvButton 		mBtnStartGame;
	private AvButton		mBtnSettings;
	private AvButton		mBtnLeaderboard;
	private AvButton		mBtnAchievements;
	private AvButton		mBtnShop;
	private AvButton		mBtnSuitSelection;
	

	private int				mCurrentSuitID;
	private MiningSuit		mCurrentSuit;
	private MiningSuit		mEquippedSuit;
	private GameObject		mCurrentSuitObject;
	private Transform		mSuitParent;
	
	/// <summary>
	/// A new controller is added to each preview in CreateSuitPreview, so PlayJetpackPreviewAnim
	/// needs a preview to exist first.
	/// </summary>
	private SuitSelectionAnimController mSuitAnimController;

	/// <summary>
	/// Holds null whenever no menu is alive, so callers of pInstance must allow for that.
	/// </summary>
	private static MainMenu	mInstance;

	public static MainMenu pInstance{
		get{
			return mInstance;
		}
	}
	
	// Properties
	public MiningSuit pCurrentSuit{
		get{
			return mCurrentSuit;
		}
	}

	protected override void Start()
	{
		base.Start();
		
		// Get Buttons
		mBtnStartGame   		= FindWidget<AvButton>("BtnStartGame");
		mBtnSettings			= FindWidget<AvButton>("BtnSettings");
		mBtnLeaderboard			= FindWidget<AvButton>("BtnLeaderboard");
		mBtnAchievements		= FindWidget<AvButton>("BtnAchievements");
		mBtnSuitSelection		= FindWidget<AvButton>("BtnSuitSelection");
		mBtnShop				= FindWidget<AvButton>("BtnShop");

		if(mSuitParent == null)
		{
			GameObject node = GameObject.Find(PARENT_NAME);
			mSuitParent 	= node.transform;
		}
			
		
		CreateSuitPreview(PlayerData.pInstance.GetEquippedSuit());
		
		LoadingScreen.Show(false);
		
	    // Play ambient sfx
		if(_mainMenuAmbientSfx != null)
        {
            AudioManager.pInstance.PlaySound(_mainMenuAmbientSfx, true);
        }

        // Check for gifts
        if( GameManager.pInstance.pPreviousGameState == GameState.SPLASH )
        {
            ShowSeasonalGiftDialog();
        }
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		mInstance = this;
	}
		
	protected override void OnDestroy(){

		base.OnDestroy ();

		mInstance = null;
	}

	/// <summary>
	/// Destroys the previous preview object first, then builds the new one from the item's resource
	/// path. Returns the new MiningSuit, or null when the id has no item.
	/// </summary>
	public MiningSuit CreateSuitPreview(int suitItemID){
				
		Destroy(mCurrentSuitObject);

		Item item 			= ItemData.GetItem(suitItemID);

		if(item != null){

			mCurrentSuitObject  = Instantiate(Resources.Load(item._resPath) as GameObject);

			mCurrentSuit		= mCurrentSuitObject.GetComponent<MiningSuit>();

			// Change parent
			mCurrentSuit.transform.parent 			= mSuitParent;
			// Lifts the suit by its collider height above the parent's origin, which leaves room
			// for the drop animation.
			mCurrentSuit.transform.localPosition 	= new Vector3(0f, mCurrentSuit.pCollider.bounds.size.y, 0f);
			mCurrentSuit.transform.localRotation 	= Quaternion.identity;
			mCurrentSuit.transform.localScale 		= Vector3.one;

			mSuitAnimController						= mCurrentSuit.gameObject.AddComponent<SuitSelectionAnimController>();

			// Apply animator
			mCurrentSuit.GetComponentInChildren<Animator>().runtimeAnimatorController = mSuitParent.GetComponent<Animator>().runtimeAnimatorController;

			return mCurrentSuit;
		}

		return null;
	}
	
	protected override void OnClick(AvButton button)
	{
		base.OnClick(button);
		
		if(button == mBtnStartGame)
		{

			// Blocks further clicks while the start sequence runs.
			SetInteractive(false);

			// Respawns the equipped suit so the drop uses it rather than whatever suit was last
			// previewed through this public method.
			CreateSuitPreview(PlayerData.pInstance.GetEquippedSuit());

			StartCoroutine(HideMainMenu());

		}
		else if(button == mBtnAchievements)
		{
			AvGameServices.ShowAchievements();
		}

		else if(button == mBtnLeaderboard)
		{
			AvGameServices.ShowLeaderBoard();

		}
		else if(button == mBtnSettings)
		{

			// All panel buttons are re-enabled and then only the clicked one is locked.
			// Leaderboard and achievements never lock themselves.
			ResetButtons();

			mBtnSettings.interactable = false;
			UIManager.pInstance.ShowSettings();
			
		}
		else if(button == mBtnShop)
		{
            ResetButtons();
			
			mBtnShop.interactable = false;
			
			UIManager.pInstance.ShowShop();
		}
		else if(button == mBtnSuitSelection)
		{
            ResetButtons();
			
			mBtnSuitSelection.interactable = false;
			
			UIManager.pInstance.ShowSuitSelection();
		}
		
	}

	public void ResetButtons(){
		
		mBtnSuitSelection.interactable 	= true;
		mBtnShop.interactable 			= true;
		mBtnSettings.interactable		= true;
		mBtnLeaderboard.interactable	= true;
		mBtnAchievements.interactable	= true;
	}
	
	private IEnumerator HideMainMenu()
	{
		UIManager.pInstance.CloseAllUI();

		// Defers the door animation to a later frame, after CloseAllUI has run.
		yield return new WaitForSeconds(0);

		ShowTrapDoorOpenAnim();
	}
	
	private void ShowTrapDoorOpenAnim()
	{
		_doorAnimator.SetTrigger("doorOpen");

		StartCoroutine(DropCharacter());
	}

	private IEnumerator DropCharacter()
	{

		float time 							= 0f;

		// With no preview, the door closes and loading begins at once, with no delay or drop.
		if(mCurrentSuit != null)
		{
			Vector3 currPosition				= mCurrentSuit.transform.localPosition;
			Vector3 targetPosition				= new Vector3(currPosition.x, currPosition.y - CHARACTER_DROP_SPEED, currPosition.z);

			yield return new WaitForSeconds(TRAP_DOOR_ANIM_DELAY);

			while(time <= CHARACTER_DROP_DURATION)
			{
				time += Time.deltaTime;
			
				mCurrentSuit.transform.localPosition = Vector3.MoveTowards(currPosition, targetPosition, time * CHARACTER_DROP_SPEED);

				yield return null;
			}
		}
		ShowTrapDoorCloseAnim();
		
	}

	private void ShowTrapDoorCloseAnim()
	{
		_doorAnimator.SetTrigger("doorClose");
		// Started by name, so it can be stopped by the same string.
		StartCoroutine("LoadGameAfterDelay");
	}

	private IEnumerator LoadGameAfterDelay()
	{
		yield return new WaitForSeconds(TRAP_DOOR_ANIM_DELAY);
		AudioManager.pInstance.ResetAudio();
		GameManager.pInstance.StartGame();
	}

	public void ShowRobotCheckSuitAnim()
	{
		_robotAnimator.SetTrigger("checkSuit");
	}
	
	/// <summary>
	/// With play true and jetpackID 0, only the anim controller is told; the door and exhaust are
	/// untouched. With play false, the door closes and the exhaust is disabled whatever the id.
	/// </summary>
	public void PlayJetpackPreviewAnim(bool play, int jetpackID = 0, bool loop = true)
	{
		mSuitAnimController.PlayJetpackPreviewAnim(play, loop);

		if(play && jetpackID > 0)
		{
			MiningSuit.ExhaustJet jet 	= mCurrentSuit._exhaustJets.Find( x => x._type == ExhaustType.NORMAL );

			if(jet != null)
			{
				// At each exhaust position, old children are destroyed and a fresh jetpack model
				// is attached at zero offset. Unity defers Destroy to the end of the frame, so
				// removing children while iterating works.
				foreach( Transform t in jet._positions)
				{
					foreach(Transform child in t)
					{
						Destroy(child.gameObject);
					}

					GameObject obj		= Instantiate(Resources.Load(ItemData.GetResPath(jetpackID))) as GameObject;

					obj.transform.parent		 	= t;
					obj.transform.localPosition 	= Vector3.zero;
					obj.transform.localRotation 	= Quaternion.identity;
				}
			}
			
			_doorAnimator.SetTrigger("doorOpen");

			mCurrentSuit.ActivateExhaustType(ExhaustType.NORMAL);

			// A non-looping preview shuts itself after 1.5 s.
			if(!loop)
			{
				StartCoroutine(DisableJetpack(1.5f));
			}
		}
		else if(!play)
		{
			_doorAnimator.SetTrigger("doorClose");

			mCurrentSuit.DisableExhaust();
		}
	}

	private IEnumerator DisableJetpack(float delay){
		
		yield return new WaitForSeconds(delay);

		_doorAnimator.SetTrigger("doorClose");

		mCurrentSuit.DisableExhaust();
	}

	protected override void OnBackButtonPressed ()
	{
		// The exit prompt only appears when no other panel is on the UI stack.
		if(UIManager.pInstance._uiContainer.IsUIStackEmpty())
		{
			Utilities.ShowConfirmationDB("Exit", "Are you sure you want to exit Captain Kosmo?", OnExitConfirm, null);
		}
	}
	
	private void OnExitConfirm()
	{
		Application.Quit();
	}


    private void ShowSeasonalGiftDialog()
    {
        bool shown      = false;

        // A missing key counts as not yet rewarded. A stored value must be a bool or the cast
        // throws.
        object val      = GameSaveUtil.GetValue("SEASONAL_GIFT_REWARDED");

        if(val != null)
        {
            shown       = (bool)val;
        }

        if(!shown)
        {
            UIManager.pInstance.ShowSeasonalGiftDialog();
        }
    }
}
