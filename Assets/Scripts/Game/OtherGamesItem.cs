/*
 * One row in the other-games list. InitUI binds the row's button, name, description and icon under
 * the given object. SetData fills them from a game record and starts an async icon download. A
 * click opens the record's download URL. InitUI has to run before SetData or SetActive, because
 * both use fields it assigns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvoZo
{
    public class OtherGamesItem
    {
        private Button btn;
        private Text name;
        private Text desc;
        private GameObject _go;
        private PGSdkGameInfo _data;
        private Image icon;
        public void InitUI(GameObject go)
        {
            this._go = go;
            SetActive(true);
            this.btn = UIUtil.FindGOWithName(go, "btn").GetComponent<Button>();
            this.btn.onClick.AddListener(() => OnBtnClick());
            this.name = UIUtil.FindGOWithName(go, "name").GetComponent<Text>();
            this.desc = UIUtil.FindGOWithName(go, "desc").GetComponent<Text>();
            this.icon = UIUtil.FindGOWithName(go, "icon").GetComponent<Image>();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(PGSdkGameInfo data)
        {
            this._data = data;
            this.name.text = data.name;
            this.desc.text = data.desc;
            AsyncImageDownload.GetInstance().SetAsyncImage(data.icon, icon);
            SetActive(true);
        }

        public void SetActive(bool active)
        {
            this._go.SetActive(active);
        }

        private void OnBtnClick()
        {
            // Opens the URL from the most recent SetData call.
            Application.OpenURL(_data.downloadUrl);
        }
    }
}
