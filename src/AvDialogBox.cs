/*
 * A modal Yes/No/Ok dialog: Awake hides it and caches its widgets, Show fills in the text and
 * picks which buttons appear, and any button press runs the matching callback and then closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Dialog box. Executes callback when user clicks one of the buttons: Yes/No/Ok
/// </summary>
public class AvDialogBox : AvUI
{
	public const string RES_PATH = "Prefabs/UI/AvDialogBox";

	public DialogBoxCallback _yesCallback;
	public DialogBoxCallback _noCallback;
	public DialogBoxCallback _okCallback;

	Text mTxtTitle;
	Text mTxtContent;

	AvButton mBtnYes;
	AvButton mBtnNo;
	AvButton mBtnOk;

	protected override void Awake()
	{
		base.Awake ();
		// The dialog starts hidden, so it appears only when the calling code shows it.
		SetVisible (false, true);

		mTxtTitle = FindWidget<Text>("TxtTitle");
		mTxtContent = FindWidget<Text>("TxtContent");
		mBtnYes = FindWidget<AvButton>("BtnYes");
		mBtnNo = FindWidget<AvButton>("BtnNo");
		mBtnOk = FindWidget<AvButton>("BtnOk");

		mTxtTitle.gameObject.SetActive (false);
	}

	public void Show(string title, string content, bool showYes, bool showNo, bool showOk)
	{
		mTxtTitle.text = title;
		mTxtContent.text = content;
		mBtnYes.gameObject.SetActive (showYes);
		mBtnNo.gameObject.SetActive (showNo);
		mBtnOk.gameObject.SetActive (showOk);
	}

	protected override void OnClick(AvButton button)
	{
		base.OnClick (button);

		if (button == mBtnYes) 
		{
			if (_yesCallback != null)
				_yesCallback ();
		} 
		else if (button == mBtnNo)
		{
			if (_noCallback != null)
				_noCallback ();
		} 
		else if (button == mBtnOk)
		{
			if (_okCallback != null)
				_okCallback ();
		}

		// Closing happens after the callback, even when that callback is null, so every button
		// press dismisses the dialog.
		Close (false);
	}

	/// <summary>
	/// The back button counts as No when a No callback is set, otherwise as Ok; the Yes callback is
	/// never run from here.
	/// </summary>
	protected override void OnBackButtonPressed ()
	{
		if (_noCallback != null)
			_noCallback ();
		else if (_okCallback != null)
			_okCallback ();

		Close (false);
	}

}
