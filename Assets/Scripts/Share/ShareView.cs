/*
 * Renders a share image to a PNG file. The lazily created singleton loads the "share" prefab and
 * points its canvas at the scene camera named ShareCamera. GenShareScreen fills in the score text,
 * a QR code and a score or target badge. It then renders that camera offscreen, crops the centre,
 * writes the file and tears down the singleton. The next access to instance therefore builds a
 * fresh one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ShareView : MonoBehaviour
{
    private static ShareView _instance;
    /// <summary>
    /// The object is created on first access, and InitView runs right away. ShareCamera and the
    /// share prefab must be available at that moment.
    /// </summary>
    public static ShareView instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "shareGo";
                _instance = go.AddComponent<ShareView>();
                _instance.InitView();
            }
            return _instance;
        }
    }

    private UnityEngine.Camera shareCamera;
    private Text shareText;
    private Image shareTarget, shareScore, shareQrCode;
    private GameObject shareContent;
    private GameObject shareAb;
    public void RemoveShareView()
    {
        // Does nothing when no instance exists. Otherwise it destroys the prefab and this object
        // and clears the static reference.
        if (_instance == null) return;
        instance.shareAb.gameObject.SetActive(false);
        GameObject.Destroy(shareAb);
        GameObject.Destroy(this.gameObject);
        _instance = null;
    }

    private void InitView()
    {
        shareCamera = UnityEngine.GameObject.Find("ShareCamera").GetComponent<UnityEngine.Camera>();
        shareAb = ResManager.Instance.LoadPrefab("share");
        var canvas = shareAb.GetComponent<Canvas>();
        // Using camera render mode means the share canvas is drawn by the share camera.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = shareCamera;
        this.shareText = shareAb.transform.Find("ShareScreen/ShareText").gameObject.GetComponent<Text>();
        shareTarget = shareAb.transform.Find("ShareScreen/ShareTarget").gameObject.GetComponent<Image>();
        shareScore = shareAb.transform.Find("ShareScreen/ShareScore").gameObject.GetComponent<Image>();
        this.shareQrCode = shareAb.transform.Find("ShareScreen/ShareQrCode").gameObject.GetComponent<Image>();
        shareContent = shareAb.transform.Find("ShareScreen/ShareContent").gameObject;
    }

    void Awake()
    {
    }
    /// <summary>
    /// 产生分享图片
    /// </summary>
    /// <returns>返回成文件路径</returns>
    public string GenShareScreen(string score, GameObject goCenter, ShareTextType shareTextType, string qrCodeUrl)
    {
        // The QR texture is 256 by 256, wrapped whole in a sprite and displayed at 400 by 400.
        var qrCode = PGSdk.GenQrCode(qrCodeUrl, 256, 256, true);
        shareQrCode.sprite = Sprite.Create(qrCode, new UnityEngine.Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f), 100f);
        var rectTrans = this.shareQrCode.gameObject.GetComponent<RectTransform>();
        rectTrans.sizeDelta = new Vector2(400, 400);
        int width = UnityEngine.Screen.width; //设置图片大小
        int height = UnityEngine.Screen.height; //设置图片大小

        //设置分享图片的宽
        int shareWidth = (int)Mathf.Min(width, height / 1920f * 1080f);

        this.shareText.text = score;
        switch (shareTextType)
        {
            case ShareTextType.ShareScore:
                shareTarget.gameObject.SetActive(false);
                shareScore.gameObject.SetActive(true);
                break;
            case ShareTextType.ShareTarget:
                shareTarget.gameObject.SetActive(true);
                shareScore.gameObject.SetActive(false);
                break;
            // Any other share type hides both badges and shows only the text and QR code.
            default:
                shareTarget.gameObject.SetActive(false);
                shareScore.gameObject.SetActive(false);
                break;
        }
        // The offscreen target matches the full screen size and has no depth buffer.
        RenderTexture rt = new RenderTexture(width, height, 0); //定义一个容器
        this.shareCamera.pixelRect = new Rect(0, 0, width, height); //配置相机视野
        this.shareCamera.targetTexture = rt; //将相机视野渲染到容器中
        Texture2D screenShot = new Texture2D(shareWidth, height, TextureFormat.RGB24, false);//创建一张图片
        // ReadPixels copies from RenderTexture.active, so rt must be active before reading. The
        // prefab is activated before Render so that it is drawn.
        RenderTexture.active = rt;
        shareAb.SetActive(true);
        this.shareCamera.Render(); //开始渲染
        //设置想要截取的范围
        screenShot.ReadPixels(new Rect(
            (width - shareWidth) / 2f, //起始X
            0,  //起始Y
            shareWidth, //截取Width
            height), 0, 0); //截取Height
        screenShot.Apply();
        // The texture is detached from the camera before it is destroyed.
        this.shareCamera.targetTexture = null;
        RenderTexture.active = null; //不可少的语句
        GameObject.Destroy(rt);
        byte[] bytes = screenShot.EncodeToPNG(); //转化图片为byte[]
        // The file name is fixed, so each call overwrites the previous image.
        string fileName = Application.persistentDataPath + "/shareScreenShot.png";
        System.IO.File.WriteAllBytes(fileName, bytes); //将截屏保存到缓存
        // Teardown happens after the file is written, so the returned path is valid even though
        // the instance is gone.
        RemoveShareView();
        return fileName;
    }
}
