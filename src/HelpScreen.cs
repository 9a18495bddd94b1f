/*
 * A help panel whose close button and back button both reopen the settings screen and close this
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpScreen : AvUI {

	AvButton mBtnClose;

	protected override void Start () {
        base.Start();

		mBtnClose = FindWidget<AvButton>("BtnClose");

	}

	protected override void OnClick (AvButton button) {
        base.OnClick(button);

		if(button == mBtnClose) {
			UIManager.pInstance.ShowSettings();
			Close(false);
		}
	}

    protected override void OnBackButtonPressed () {
        UIManager.pInstance.ShowSettings();
        Close(false);
    }

}
