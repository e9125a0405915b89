/*
 * View wrapper that, after base setup, exposes the TopLeftHeadScript on the view's object.
 */
using UnityEngine;

//头部菜单视图
public class TopleftHeadView : ViewBase {
    public TopLeftHeadScript script;

    public override void InitUI(GameObject go) {
        base.InitUI(go);
        script = go.GetComponent<TopLeftHeadScript>();
    }
}
