/*
 * Screen whose close and back buttons return to settings, with two buttons that open the
 * terms-of-service and privacy-policy pages through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreen : AvUI {

	const float SCROLL_SPEED = 0.5f;
    const string TERMS_OF_SERVICES_URL = "http://www.studio.example/docs/terms-condition.html";
    const string PRIVACY_POLICY_URL = "http://www.studio.example/docs/privacy-policy.html";

	AvButton mBtnClose;
    AvButton mBtnTermsOfServices;
    AvButton mBtnPrivacyPolicy;

	protected override void Start () {
        base.Start();

		mBtnClose = FindWidget<AvButton>("BtnClose");
        mBtnTermsOfServices = FindWidget<AvButton>("BtnTermsOfServices");
        mBtnPrivacyPolicy = FindWidget<AvButton>("BtnPrivacyPolicy");
	}

	protected override void OnClick (AvButton button) {
        base.OnClick(button);

		// Settings is shown before this screen closes, the same order the back button uses.
		if(button == mBtnClose) {
			UIManager.pInstance.ShowSettings();
			Close(false);
        } else if(button == mBtnTermsOfServices) {
            Application.OpenURL(TERMS_OF_SERVICES_URL);
        } else if(button == mBtnPrivacyPolicy) {
            Application.OpenURL(PRIVACY_POLICY_URL);
        }
	}

	protected override void OnBackButtonPressed () {
        UIManager.pInstance.ShowSettings();
        Close(false);
    }

}
