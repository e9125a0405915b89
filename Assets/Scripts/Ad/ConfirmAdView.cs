/*
 * A confirmation dialog that offers to watch a video ad. Cancel records CLICK_NO and destroys the
 * view. OK shows a video ad, and the ad-finish callback registered during setup records CLICK_YES
 * and destroys the view. On close, the recorded state decides what happens in the arena view: game
 * over for no, or clearing the grid for yes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmAdView : ViewBase
{
    private GameObject noad;
    private const int CLICK_NO = 0;
    private const int CLICK_YES = 1;
    private int _clickState = CLICK_NO;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        SetLangText("center/bg/ok/Text", "yes");
        SetLangText("center/bg/cancel/Text", "no");
        SetLangText("center/bg/ad", "ad");
        SetLangText("center/bg/noad", "noad");
        noad = FindGO("center/bg/noad");
        noad.SetActive(false);
        var cancel = FindGO("center/bg/cancel").GetComponent<Button>();
        cancel.onClick.AddListener(() => OnNoClick());
        var ok = FindGO("center/bg/ok").GetComponent<Button>();
        ok.onClick.AddListener(() => OnYesClick());
        // This callback is registered each time InitUI runs, and it sets the same state field that
        // Close later reads.
        PGSdk.AddAdFinishAction(() =>
        {
            _clickState = CLICK_YES;
            UIManager.Instance.DestroyView("confirmad");
        });
    }
    private void OnNoClick()
    {
        _clickState = CLICK_NO;
        UIManager.Instance.DestroyView("confirmad");
    }
    private void OnYesClick()
    {
        PGSdk.ShowAd(PGSdkAdsType.VideoAds);
    }

    public override void Close()
    {
        base.Close();

        ArenaView arenaView = (ArenaView)UIManager.Instance.GetView("arena");
        if (_clickState == CLICK_NO)
            arenaView.TryGameOver();
        else if (_clickState == CLICK_YES)
            arenaView.ClearGridByRule();
        // This reset means the next opening counts as a refusal unless an ad finishes.
        _clickState = CLICK_NO;
    }
}
