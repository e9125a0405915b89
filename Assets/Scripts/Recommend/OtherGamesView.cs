/*
 * A scrollable list of other games, built by cloning the template "center/item0" into the scroll
 * content. The back button runs DebugUtil.CodeValidate and then destroys the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;

public class OtherGamesView : ViewBase
{
    private GameObject itemGO;
    private List<OtherGamesItem> _data = new List<OtherGamesItem>();
    private GameObject content;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        itemGO = FindGO("center/item0");
        content = FindGO("center/scroll/Viewport/Content");

        var btn = FindGO("back").GetComponent<Button>();
        btn.onClick.AddListener(() => Back());
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(List<PGSdkGameInfo> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var d = data[i];
            OtherGamesItem item = null;
            if (i > this._data.Count - 1)
            {
                item = new OtherGamesItem();
                var newGo = GameObject.Instantiate<GameObject>(itemGO);
                item.InitUI(newGo);
                UIUtil.SetParent(newGo, content);
                this._data.Add(item);
                
            }
            else
            {
                item = this._data[i];
            }
            // SetData also reactivates the row, which brings back any row hidden by an earlier,
            // shorter list.
            item.SetData(d);
        }

        //如果入参的item个数小于初始化创建的item仓库的个数
        for(int i=data.Count;i<this._data.Count; i++)
		{
            this._data[i].SetActive(false);
		}
    }

    private void Back()
    {
        DebugUtil.CodeValidate();
        UIManager.Instance.DestroyView("othergames");
    }
}
