/*
 * Popup that shows the title and description passed to Show, and hides itself when its close
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBoxUI : AvUI {

    Text mTxtTitle;
    Text mTxtDescription;
    AvButton mBtnClose;

    /// <summary>
    /// Widgets are found in Awake, so Show works before the first Start.
    /// </summary>
    protected override void Awake () {
        base.Awake();

        mTxtTitle = FindWidget<Text>("TxtTitle");
        mTxtDescription = FindWidget<Text>("TxtDescription");
        mBtnClose = FindWidget<AvButton>("BtnClose");


    }

    protected override void OnClick (AvButton button) {
        base.OnClick(button);

        if(button == mBtnClose) {
            SetVisible(false, true);
        }
    }

    public void Show(string title, string description) {
        mTxtTitle.text = title;
        mTxtDescription.text = description;

        SetVisible(true, true);
    }


}
