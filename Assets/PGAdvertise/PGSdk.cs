/*
 * Loads the PGSdkConfig JSON from Resources once in OnStart and answers the rest of the game from
 * it: feature switches under func, the share URL, the more-games list, and the banner setup handed
 * to a PGAdManager, which then starts loading ads. OnStart must run before any other member,
 * because config and adManager stay null until then. Video ad results come back through
 * OnAdFinished, which runs the single stored finish action only when the video was watched to the
 * end. QR codes, toasts and analytics events use no config state and pass straight through to
 * ZXing and Phone.Platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using JsonFx.Json;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

/// <summary>
/// PG SDK：读取SDK配置，广告、分享、二维码、提示和统计
/// </summary>
public static class PGSdk
{
    /// <summary>
    /// Created in OnStart, and every ad query and show goes through it.
    /// </summary>
    private static PGAdManager adManager;
    /// <summary>
    /// The parsed config keeps JSON objects as Dictionary&lt;string, object&gt; and arrays as
    /// object[], and the casts below rely on that; indexing a missing key throws.
    /// </summary>
    private static Dictionary<string, object> config;
    private static Action adFinishAction;

    public static void OnStart()
    {
        config = (Dictionary<string, object>)JsonReader.Deserialize<object>(Resources.Load<TextAsset>("PGSdkConfig").text);
        adManager = new PGAdManager();
        List<string> bannerConfigList = new List<string>();
        // Each banner_ads entry is taken in its string form, so ids written as numbers or strings
        // both work.
        foreach (object item in (object[])config["banner_ads"])
        {
            bannerConfigList.Add(item.ToString());
        }
        adManager.ReadBannerAds(bannerConfigList, (object[])config["banners"]);
        adManager.GameStartLoadAd();
    }

    public static bool CheckFuncOpen(PGFuncType funcType)
    {
        // The enum member's name is the switch key: PGFuncType.FuncVideoAds reads
        // func.FuncVideoAds.
        return IsSwitchOn(funcType.ToString());
    }

    public static bool ShareEnable()
    {
        return IsSwitchOn("FuncShare");
    }

    private static bool IsSwitchOn(string key)
    {
        // A switch is on only when its value reads as "1", which holds for the string "1" and the
        // number 1; a missing key gives an empty string and so counts as off.
        return PGSdkUtil.ReadStrVal((Dictionary<string, object>)config["func"], key) == "1";
    }

    public static bool IsAdLoaded(PGSdkAdsType adType)
    {
        return adManager.IsAdLoaded(adType);
    }

    public static void ShowAd(PGSdkAdsType adType)
    {
        adManager.ShowAd(adType);
    }

    /// <summary>
    /// 视频广告看完后执行（替换之前加的）
    /// </summary>
    public static void AddAdFinishAction(Action action)
    {
        // Each call replaces the stored action and registers OnAdFinished with the ad manager
        // again.
        adFinishAction = action;
        adManager.AdFinishedEvent(OnAdFinished);
    }

    private static void OnAdFinished(ShowResult result)
    {
        // A Skipped or Failed result, or no stored action, does nothing.
        if (result == ShowResult.Finished && adFinishAction != null)
            adFinishAction();
    }

    public static string GetShareUrl()
    {
        return PGSdkUtil.ReadStrVal(config, "share_url");
    }

    public static List<PGSdkGameInfo> GetGameList()
    {
        List<PGSdkGameInfo> games = new List<PGSdkGameInfo>();
        // Every games entry must be a JSON object, and any missing field comes back as an empty
        // string.
        foreach (Dictionary<string, object> dic in (object[])config["games"])
        {
            PGSdkGameInfo game = new PGSdkGameInfo();
            game.name = PGSdkUtil.ReadStrVal(dic, "name");
            game.desc = PGSdkUtil.ReadStrVal(dic, "desc");
            game.icon = PGSdkUtil.ReadStrVal(dic, "icon");
            game.downloadUrl = PGSdkUtil.ReadStrVal(dic, "download_url");
            games.Add(game);
        }
        return games;
    }

    /// <summary>
    /// 生成二维码图片，hasMargin：四周留白
    /// </summary>
    public static Texture2D GenQrCode(string text, int width, int height, bool hasMargin)
    {
        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
        hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
        // MARGIN is the quiet zone in modules: 1 with hasMargin, none otherwise.
        hints[EncodeHintType.MARGIN] = hasMargin ? 1 : 0;
        BitMatrix matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, width, height, hints);
        Texture2D texture = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Matrix rows run top-down and texture rows run bottom-up, so row y goes to
                // height-1-y; with height 256, matrix row 0 lands on texture row 255.
                texture.SetPixel(x, height - 1 - y, matrix[x, y] ? Color.black : Color.white);
            }
        }
        // Apply uploads the SetPixel changes, and without it the texture keeps showing its old
        // pixels.
        texture.Apply();
        return texture;
    }

    public static void ShowFloatMsg(string msg)
    {
        Phone.Platform.ShowToast(msg);
    }

    public static void LogLogin()
    {
        // The device's unique identifier is the only value sent with the login event.
        Phone.Platform.LogEvent("login", SystemInfo.deviceUniqueIdentifier);
    }

    public static void LogGameOver(string score, string best, string max, string grids)
    {
        // The four values are sent in this order after the event name.
        Phone.Platform.LogEvent("gameover", score, best, max, grids);
    }
}
