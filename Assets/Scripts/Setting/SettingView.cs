/*
 * A settings panel. It has a mute toggle whose icon follows AudioManager.IsMute and a share button
 * that is hidden when sharing is unavailable. It also has a button that opens the other-games list
 * and a back button that calls DebugUtil.CodeValidate before destroying the view. Two more
 * buttons, mys and tic, call DebugUtil.CodeInput and DebugUtil.CodeCommit.
 */
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;

public class SettingView : ViewBase
{

    private Button vol, mys, tic;
    private Text score;
    private ArenaView av;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        vol = FindGO("center/panel/vol").GetComponent<Button>();
        vol.onClick.AddListener(() => Vol());
        var share = FindGO("center/panel/share").GetComponent<Button>();
        share.onClick.AddListener(() => Share());
        share.gameObject.SetActive(PGSdk.ShareEnable());//没有分享，游戏结束界面不显示分享
        var games = FindGO("center/panel/games").GetComponent<Button>();
        games.onClick.AddListener(() => Games());
        var back = FindGO("back").GetComponent<Button>();
        back.onClick.AddListener(() => Back());
        mys = FindGO("mys").GetComponent<Button>();
        mys.onClick.AddListener(() => Mys());
        tic = FindGO("tic").GetComponent<Button>();
        tic.onClick.AddListener(() => Tic());
        av = (ArenaView)UIManager.Instance.GetView("arena");
    }

    public override void Show()
    {
        base.Show();
        // The icon is refreshed on every show, not just once during setup.
        UpdateVolSprite(AudioManager.Instance.IsMute);
    }

    private void Vol()
    {
        // Flipping the flag and then reading it back keeps the icon matched to AudioManager's
        // resulting state.
        AudioManager.Instance.IsMute = !AudioManager.Instance.IsMute;
        UpdateVolSprite(AudioManager.Instance.IsMute);
    }

    private void UpdateVolSprite(bool isMute)
    {
        var volName = isMute ? "vol_close" : "vol_open";
        vol.GetComponent<Image>().sprite = ResManager.Instance.LoadSprite(volName);
    }

    private void Share()
    {
        var view = UIManager.Instance.GetView("arena") as ArenaView;
        var go = GameObject.Instantiate<GameObject>(view.goCenter);
        // The shared score is read from the arena view's current-score text at click time. This
        // view does not keep its own copy.
        score = view.FindGO("go_top/cur_bg/cur").GetComponent<Text>();
        Util.ShowShareImg(score.text, go, ShareTextType.ShareScore);
    }

    private void Games()  //调用显示包含所有推荐游戏的界面
    {
        Util.ShowOtherGames();
    }

    private void Back()  //返回按钮添加点击事件
    {
        DebugUtil.CodeValidate();
        UIManager.Instance.DestroyView("setting");
    }

    public void Mys()
    {
        DebugUtil.CodeInput();
    }

    public void Tic()
    {
        DebugUtil.CodeCommit();
    }

}
