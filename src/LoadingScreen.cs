/*
 * Loading overlay; each Init shows a random tip from the inspector list, and static Show hands
 * visibility to UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : AvUI
{
    public string[] _loadingTips;

    private Text mTxtTip;

    protected override void Awake()
    {
        base.Awake();
        mTxtTip = FindWidget<Text>("TxtTip");
    }

    public static void Show(bool show)
    {
        UIManager.pInstance.ShowLoadingScreen(show);
    }

    public override void Init(AvUiContainer container)
    {
        base.Init(container);
        // Integer Random.Range excludes its maximum, keeping the index in bounds.
        int tipIndex = Random.Range(0, _loadingTips.Length);
        mTxtTip.text = _loadingTips[tipIndex];
    }
}
