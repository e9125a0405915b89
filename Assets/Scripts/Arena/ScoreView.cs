/*
 * The game-over screen. It shows localised labels, the current and best scores, new-record
 * banners, share and restart buttons, and an optional recommended-game button. SetData fills in
 * the scores and banners, and Show hides the banners again each time it runs. Share renders the
 * arena's centre into a share image. Restart destroys the view, and Close then resets the arena
 * view's data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;

public class ScoreView : ViewBase
{
    private Text score;
    private Text best;
    private GameObject record1, record2;
    private bool isNewRecord;

    private RecommendPanelControl recommend;
    private bool _firstShow = true;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        SetLangText("top/bg_record/record", "newrecord");  //大标题：新纪录
        SetLangText("center/bg/record2", "yeah");  //小标题：新纪录
        SetLangText("center/bg/score", "score");  //得分
        SetLangText("center/bg/t2", "best");   //最高分
        score = FindGO("center/bg/cur").GetComponent<Text>();
        best = FindGO("center/bg/best").GetComponent<Text>();
        record1 = FindGO("top/bg_record");
        record2 = FindGO("center/bg/record2");

        var btn = FindGO("center/panel/share").GetComponent<Button>();
        btn.onClick.AddListener(() => Share());
        // The share button only appears when the SDK reports sharing as available.
        btn.gameObject.SetActive(PGSdk.ShareEnable());//没有分享，游戏结束界面不显示分享
            
        var btn2 = FindGO("center/panel/restart").GetComponent<Button>();
        btn2.onClick.AddListener(() => Restart());
        InitRecommend();
    }
    public override void Show()  //划重点：界面显示出来
    {
        base.Show();
        record1.SetActive(false);
        // Because Show hides both banners, SetData has to run after Show for a new record to stay
        // visible.
        record2.SetActive(false);
        
        if (!_firstShow)  //如果不是第一次显示该界面的话
        {
            // The recommendation animation plays only on the second and later shows.
            recommend.Play();
        }
        _firstShow = false;
    }

    /// <summary>
    /// 初始化广告推荐
    /// </summary>
    private void InitRecommend()
    {
        recommend = this.FindComponent<RecommendPanelControl>("center/recommendBtn");
        var ad = PGAdManager.GetLocalAds();
        var recommendBtn = this.FindComponent<Button>("center/recommendBtn");
        if (ad != null)
        {
            recommendBtn.gameObject.SetActive(true);
            var image = recommendBtn.GetComponent<Image>();
            image.sprite = ResManager.Instance.LoadSprite("white");
            image.type = Image.Type.Sliced;
            var icon = this.FindComponent<Image>("center/recommendBtn/gameIcon");
            AsyncImageDownload.GetInstance().SetAsyncImage(ad.iconUrl, icon);
            var text = this.FindComponent<Text>("center/recommendBtn/gameText");
            text.text = ad.desc;
            recommendBtn.onClick.AddListener(() =>
            {
                Application.OpenURL(ad.jumpUrl);
            });
        }
        else
        {
            recommendBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This sets the text fields and banner state that Show and Share read later.
    /// </summary>
    public void SetData(ScoreModel model)
    {
        score.text = model.Score.ToString();
        best.text = model.Best.ToString();
        isNewRecord = model.IsNewRecord;
        record1.SetActive(model.IsNewRecord);  //大标名
        record2.SetActive(model.IsNewRecord);  //小标名
    }

    private void Share()
    {
        // Share copies the arena's goCenter object and passes the copy, along with the displayed
        // score text, to the share image builder.
        var view = UIManager.Instance.GetView("arena") as ArenaView;
        var go = GameObject.Instantiate<GameObject>(view.goCenter);
        Util.ShowShareImg(score.text, go, ShareTextType.ShareScore);
    }


    private void Restart()
    {
        UIManager.Instance.DestroyView("score");  //从游戏结束的界面回到游戏界面
    }

    public override void Close()
    {
        base.Close();

        // The direct cast means the arena view has to be registered under "arena" whenever this
        // view closes.
        ArenaView arenaView = (ArenaView)UIManager.Instance.GetView("arena");
        arenaView.ResetData();
    }
}
