/*
 * Hidden reward popup whose Show writes the given counts into its text template and makes it
 * visible; the close button closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonalRewardDialog : AvUI
{
    private Text mTxtContent = null;
    private AvButton mBtnClose = null;

    protected override void Awake()
    {
        base.Awake();
        SetVisible(false);
        mTxtContent = FindWidget<Text>("TxtContent");
        mBtnClose = FindWidget<AvButton>("BtnClose");
    }

    public void Show(int gemCount, int coinCount)
    {
        // _x_ takes the coin count and _y_ the gem count; the template is changed in place, so a
        // second Show finds no placeholders.
        mTxtContent.text = mTxtContent.text.Replace("_x_", coinCount.ToString());
        mTxtContent.text = mTxtContent.text.Replace("_y_", gemCount.ToString());
        SetVisible(true);
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);
        if (button == mBtnClose)
        {
            Close();
        }
    }
}
