/*
 * A reward screen that shows a score. It has localised headings, share and restart buttons, eight
 * twinkling stars, a pooled particle effect and an optional recommended-game button. SetData only
 * sets the score text. Share builds a share image marked as a target result, and Restart destroys
 * the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;

public class TargetView : ViewBase
{
    private Text score;
    /// <summary>
    /// The number of star images expected under "center/bg/star", named star1 through star8.
    /// </summary>
    private const Int32 STAR_NUM = 8;
    private RecommendPanelControl recommend;
    private bool _firstShow = true;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        SetLangText("center/bg/l1", "congratulations");  //大标题：恭喜获得
        SetLangText("center/bg/l2", "got");  //小标签：获得分数
        score = FindGO("center/bg/cur").GetComponent<Text>();
        var btn = FindGO("center/panel/share").GetComponent<Button>();
        btn.onClick.AddListener(() => Share());
        btn.gameObject.SetActive(PGSdk.ShareEnable());
        var btn2 = FindGO("center/panel/restart").GetComponent<Button>();
        btn2.onClick.AddListener(() => Restart());
        InitStar();
        var effect = FindGO("center/effect");  //撒纸特效：先设数量再激活，Awake时建池
        effect.SetActive(false);
        effect.AddComponent<TexiaoPool>().spawnMaxNumber = 5;
        effect.SetActive(true);
        InitRecommend();
    }

    public override void Show()
    {
        base.Show();
        // The recommendation animation plays only on shows after the first.
        if (!_firstShow)
        {
            recommend.Play();
        }
        _firstShow = false;
    }
    /// <summary>
    /// 读取传参
    /// </summary>
    /// <param name="data"></param>
    public void SetData(Int32 data)
    {
        score.text = data.ToString();
    }

    /// <summary>
    /// If a local ad exists, the recommendation button shows that ad's icon, description and jump
    /// link; otherwise the button is hidden.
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
    /// Each star gets a random uniform scale between 1 and 1.2, plus a Star component. That
    /// component fades by about 0.015 to 0.025 per frame and jumps up to 20 units on each axis
    /// whenever it fades out.
    /// </summary>
    private void InitStar()
    {
        for (int i=0;i<STAR_NUM; i++)
        {
            var image = this.FindComponent<Image>("center/bg/star/star" + (i + 1).ToString());
            float range = UnityEngine.Random.Range(1f, 1.2f);
            image.transform.localScale = new UnityEngine.Vector3(range, range, 1);
            Star aniImage = image.gameObject.AddComponent<Star>();
            aniImage.step = 0.02f;
            aniImage.stepShake = 0.005f;
            aniImage.posShake = 20;
        }
    }

    private void Share()
    {
        // The score text is read from this view, so SetData must have run first for the image to
        // show the right value.
        var view = UIManager.Instance.GetView("arena") as ArenaView;
        var go = GameObject.Instantiate<GameObject>(view.goCenter);
        Util.ShowShareImg(score.text, go, ShareTextType.ShareTarget);
    }

    private void Restart()
    {
        UIManager.Instance.DestroyView("target");
    }
}
