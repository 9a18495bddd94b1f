using UnityEngine;

using Facebook.Unity;
using System;
using System.Collections.Generic;



/// <summary>
/// Static wrapper around the Facebook SDK; every share routes its result through HandleShareResult,
/// and only one pending share callback is held at a time.
/// </summary>
public class FBWrapper {

	private static FacebookShareDelegate mShareEventCallback;
	private static string mRedirectURL = string.Empty;

	private static int mScore;


	// Constants
	private const string SHARE_TITLE = "Captain Kosmo";
	private const string SHARE_LINK_DESCRIPTION = "Play Captain Kosmo, a space adventure action game. Save the galaxy from evil goblin space pirates.";
	private const string SHARE_SCORE_DESCRIPTION_TEMPLATE = "I just achieved highest score of _score_ . Can you beat it?";

 	private const string REDIRECT_URL_IOS = "https://itunes.apple.com/us/app/captain-kosmo/id0000000000?ls=1&mt=8";
	private const string REDIRECT_URL_ANDROID = "https://play.google.com/store/apps/details?id=com.dalvovex.CaptainKosmo";
	private const string SHARE_LINK_IMAGE_URL = "https://assets.example/captainkosmo/CK_GameShareImage.png";
	private const string SHARE_SCORE_IMAGE_URL = "https://assets.example/captainkosmo/CK_ScoreShareImage.png";
	private const string SHARE_SEASONAL_GIFT_TITLE = "Captain Kosmo - Christmas Gift";
	private const string SHARE_SEASONAL_GIFT_DESCRIPTION = "Play Captain Kosmo now and Earn 2000 Coins and 100 Gems!";

 
	public static void Init()
	{
		Facebook.Unity.FB.Init(OnInitComplete);
		// Every share links to this URL; the iOS constant is never assigned here.
		mRedirectURL = REDIRECT_URL_ANDROID;
	}

	// Call this to check Whether a User is logged in or not
	public static bool IsLoggedIn() {

		return FB.IsLoggedIn;

	}

	// Callbacks
	#region OnInitComplete
	private static void OnInitComplete()
	{
		string message = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",FB.IsLoggedIn,FB.IsInitialized);
		AvDebug.Log (message);
	}
	#endregion


	// Requests

	#region request logins, share
	public static void Login(FacebookDelegate<ILoginResult> callback = null)
	{
		//set necessary permissions
		FB.LogInWithReadPermissions(new List<string>() {"public_profile", "email", "user_friends"}, callback);
	}

	/// <summary>
	/// The callback receives true only when the post succeeded, and false on error, cancel or a
	/// null result.
	/// </summary>
	public static void ShareGameLink(FacebookShareDelegate callback = null) {

		//if user is logged in, direct share an image to her feed
		//else login then share
		mShareEventCallback = callback;

		if (FB.IsLoggedIn) {
			FB.ShareLink (
				new Uri(mRedirectURL),
				SHARE_TITLE,
				SHARE_LINK_DESCRIPTION,
				new Uri(SHARE_LINK_IMAGE_URL),
				HandleShareResult);

		} else {
			//when user will login first and will try share automatically
			FBWrapper.Login (ShareGameLinkOnLogin);
		}
	}

	/// <summary>
	/// share score wall
	/// </summary>
	/// <param name="score">Score.</param>
	public static void ShareScore(int score) {

		//if user is logged in, direct share an image to her feed
		//else login then share
		if (FB.IsLoggedIn) {

			string desc = SHARE_SCORE_DESCRIPTION_TEMPLATE;
			desc = desc.Replace ("_score_", score.ToString ());

			FB.ShareLink (
				new Uri(mRedirectURL),
				SHARE_TITLE,
				desc,
				new Uri(SHARE_SCORE_IMAGE_URL),
				HandleShareResult);

		} else {

			// Kept only while login is pending; ShareScoreOnLogin reads it and resets it to 0
			// after resharing.
			mScore = score;
			//when user will login first and will try share automatically
			FBWrapper.Login ( ShareScoreOnLogin);
		}
	}

	/// <summary>
	/// share seasonal gift wall
	/// </summary>
	/// <param name="callback">callback</param>
	public static void ShareSeasonalGift(FacebookShareDelegate callback = null) {

		//if user is logged in, direct share an image to her feed
		//else login then share
		mShareEventCallback = callback;

		if (FB.IsLoggedIn) {

			FB.ShareLink (
				new Uri(mRedirectURL),
				SHARE_SEASONAL_GIFT_TITLE,
				SHARE_SEASONAL_GIFT_DESCRIPTION,
				new Uri(SHARE_LINK_IMAGE_URL),
				HandleShareResult);

		} else {

			//when user will login first and will try share automatically
			FBWrapper.Login (ShareSeasonalGiftOnLogin);
		}
	}

	#endregion

	#region callbacks
	private static void HandleLoginResult(IResult result)
	{
		string message =null;

		if (result == null)
		{
			message = "Null Response\n";
		}
		else if (!string.IsNullOrEmpty(result.Error)) {
			message =  "Error : " + result.Error;
		} else if (result.Cancelled) {
			message = "Cancelled : " + result.RawResult;
		} else if (!string.IsNullOrEmpty(result.RawResult)) {
			message = "Success : " + result.RawResult;

		} else {
			message = "Empty Response\n";
		}
		AvDebug.Log (message);
	}

	private static void HandleShareResult (IResult result){

		string message =null;

		if (result != null)
		{
			// A post counts as a success when the result has "postId", or has "posted" equal to
			// true; the cast throws if "posted" holds a non-bool value.
			bool postSuccess = result.ResultDictionary.ContainsKey("postId") ||
				(result.ResultDictionary.ContainsKey("posted") && (bool)result.ResultDictionary["posted"]);

			//success, invoke event callback
			if (postSuccess) {
				message = "Success : " + result.RawResult;
				if (mShareEventCallback != null)
					mShareEventCallback.Invoke (true);
			}
			//not success
			else {


				if (!string.IsNullOrEmpty (result.Error)) {
					message = "Error : " + result.RawResult;
				}
				else if (result.Cancelled || !result.ResultDictionary.ContainsKey ("postId")) {
					message = "Cancelled : " + result.RawResult;
				} else {
					message = "Empty Response\n";
				}


				if (mShareEventCallback != null)
					mShareEventCallback.Invoke (false);

			}
		} 
		else{

			message = "Null Response\n";
			if (mShareEventCallback != null)
				mShareEventCallback.Invoke (false);
		}

		AvDebug.Log (message);

		//finally set the callback to null
		mShareEventCallback = null;

	}


	// share game link on login
	private static void ShareGameLinkOnLogin(IResult result) {

		// Retries the share only when login returned a non-empty raw result, so a failed or empty
		// login drops the share and its callback is never invoked.
		if (!string.IsNullOrEmpty(result.RawResult))
		{
			// mShareEventCallback was stored before login, so passing it back keeps the caller's
			// callback for the retried share.
			FBWrapper.ShareGameLink (mShareEventCallback);
		}

	}

	private static void ShareScoreOnLogin(IResult result) {

		if (!string.IsNullOrEmpty(result.RawResult))
		{
			// Once logged in, ShareScore takes the direct path, so it never loops back into login.
			FBWrapper.ShareScore (mScore);
			mScore = 0;
		}

	}

	private static void ShareSeasonalGiftOnLogin(IResult result) {

		if (!string.IsNullOrEmpty(result.RawResult))
		{
			FBWrapper.ShareSeasonalGift (mShareEventCallback);
		}
	}
	#endregion

}
