using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts hidden and shows a gem reward count through a placeholder in the content text.
/// </summary>
public class GemsRewardDialogBox : AvUI {

    Text mTxtContent;
    AvButton mBtnClose;

    protected override void Awake () {
        base.Awake();

        SetVisible(false, true);

        mTxtContent = FindWidget<Text>("TxtContent");

        mBtnClose = FindWidget<AvButton>("BtnClose");

	}

    public void Show(int gemCount) {
        // The placeholder is overwritten in the label itself, so a second Show finds no "_x_" left
        // and keeps the first count.
        mTxtContent.text = mTxtContent.text.Replace("_x_", gemCount.ToString());
        SetVisible(true, true);
    }

    protected override void OnClick(AvButton button) {
        base.OnClick(button);

        if(button == mBtnClose) {
            Close(false);
        }
    }

}
