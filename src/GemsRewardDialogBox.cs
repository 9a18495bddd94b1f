using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts hidden and shows a gem reward count through a placeholder in the content text.
/// </summary>
public class GemsRewardDialogBox : AvUI {

    Text mTxtContent;
    string mContentFormat;
    AvButton mBtnClose;

    protected override void Awake () {
        base.Awake();

        SetVisible(false, true);

        mTxtContent = FindWidget<Text>("TxtContent");
        mContentFormat = mTxtContent.text;

        mBtnClose = FindWidget<AvButton>("BtnClose");

	}

    public void Show(int gemCount) {
        // The placeholder is filled from the label's original text, so each Show gives its own count.
        mTxtContent.text = mContentFormat.Replace("_x_", gemCount.ToString());
        SetVisible(true, true);
    }

    protected override void OnClick(AvButton button) {
        base.OnClick(button);

        if(button == mBtnClose) {
            Close(false);
        }
    }

}
