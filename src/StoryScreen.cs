/*
 * Shows a two-page story comic: the first Next click swaps page one for page two, and the second
 * marks the game as launched, raises the static end event and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryScreenDelegates {
	public delegate void OnStoryComicEnds();
}

public class StoryScreen : AvUI
{
	/// <summary>
	/// Static, so subscribers hear the end of any StoryScreen instance; it stays null when nobody
	/// has subscribed.
	/// </summary>
	public static event StoryScreenDelegates.OnStoryComicEnds _onStoryComicEnds;

	int mComicPageIndex;

	Image mComicPage01;
	Image mComicPage02;
	AvButton mBtnNext;

	protected override void Start ()
	{
		base.Start ();

		mBtnNext = FindWidget<AvButton>("BtnNext");

		mComicPage01 = FindWidget<Image>("ImgPage01");
		mComicPage02 = FindWidget<Image>("ImgPage02");
		mComicPage01.gameObject.SetActive(true);
		mComicPage02.gameObject.SetActive(false);
		mComicPageIndex = 0;
	}

	protected override void OnClick (AvButton button)
	{
		base.OnClick (button);

		if(button == mBtnNext) {
			if(mComicPageIndex < 1) {
				mComicPage01.gameObject.SetActive(false);
				mComicPage02.gameObject.SetActive(true);
				mComicPageIndex++;
			} else {
				PlayerData.pInstance.SetFirstTimeLaunched(true);

				if(_onStoryComicEnds != null) {
					_onStoryComicEnds();
				}

				Close(false);
			}
		}
	}
}
