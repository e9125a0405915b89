/*
 * Wraps AdMob interstitials, Unity Ads video and a weighted pool of locally configured promotions
 * behind one ad type enum. The constructor initialises both SDKs. ShowAd checks readiness through
 * IsAdLoaded, shows the ad and then calls LoadAd to queue the next one. ReadBannerAds parses local
 * promotions into static weight ranges shared by all instances, and the static RandLocalAds picks
 * one at random, so no pick returns anything until ReadBannerAds has run. Video results reach the
 * ShowOptions callback set by AdFinishedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 广告管理器（包括谷歌广告和Unity广告）
/// </summary>
public enum PGSdkAdsType
{
    PageAds,        //谷歌插页广告
    VideoAds,       //Unity视频广告
    LocalAds,       //本地多跳强广告
    StartUpAds,     //启动广告
}

public class PGAdManager
{
    private admob.Admob ad;
    private string defaultPageId = "YOUR_ADMOB_DEFAULT_PAGE_ID";

    /// <summary>
    /// Sum of all parsed weights; zero means no local promotion can be picked.
    /// </summary>
    private static int totalWeight;

    /// <summary>
    /// Static, so every instance shares one pool; each entry covers the half-open weight range from
    /// beginWeight up to but not including endWeight.
    /// </summary>
    private static List<PGLocalAds> bannerAds = null;

    /// <summary>
    /// Default options for video ads; AdFinishedEvent sets its resultCallback.
    /// </summary>
    private ShowOptions showOptions;

    public PGAdManager()
    {
        if (bannerAds == null)
        {
            bannerAds = new List<PGLocalAds>();
        }
        ad = admob.Admob.Instance();
        defaultPageId = "YOUR_ADMOB_PAGE_ID";

        ad.initAdmob("YOUR_ADMOB_BANNER_ID", defaultPageId);

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        if (showOptions == null)
        {
            showOptions = new ShowOptions();
        }
    }
    /// <summary>
    /// 读取本地banner广告数据
    /// </summary>
    public void ReadBannerAds(List<string> bannerConfigList, object[] bannerDicObjs)
    {
        // Rebuilds the pool from scratch from "adsId,weight" lines. Lines with fewer than two
        // fields or no matching dictionary are skipped and use up no weight.
        totalWeight = 0;
        bannerAds.Clear();
        int begWeight = 0;
        for (int i = 0; i < bannerConfigList.Count; i++)
        {
            string[] spltDatas = bannerConfigList[i].Split(new char[1] { ',' });
            if (spltDatas == null)
                continue;
            
            if (spltDatas.Length < 2)
                continue;
            string adsId = spltDatas[0];
            Dictionary<string, object> bannerJsonDic = GetAdsBannerObj(adsId,bannerDicObjs);
            if (bannerJsonDic == null)
            {
                continue;
            }

            // A non-numeric weight makes Int32.Parse throw, which ends the read with the pool
            // partly filled. Example: "a,3" then "b,5" gives a the range 0 to 3, b the range 3 to
            // 8, and totalWeight 8.
            int weight = System.Int32.Parse(spltDatas[1]);

            PGLocalAds config = new PGLocalAds();
            config.beginWeight = begWeight;
            config.endWeight = begWeight + weight;
            config.adsId = adsId;
            config.iconUrl = PGSdkUtil.ReadStrVal(bannerJsonDic, "icon_url");
            config.desc = PGSdkUtil.ReadStrVal(bannerJsonDic, "ads_desc");
            config.jumpUrl = PGSdkUtil.ReadStrVal(bannerJsonDic, "jump_url");

            bannerAds.Add(config);

            begWeight += weight;
            totalWeight += weight;
        }
    }
    private Dictionary<string, object> GetAdsBannerObj(string adsId, object[] bannerDicObjs)
    {
        // Returns the first entry whose ads_id and language both match the current language
        // string, or null if none matches.
        string language = PGSdkUtil.GetLanguage().ToString();
        for (int i = 0; i < bannerDicObjs.Length; i++)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)bannerDicObjs[i];
            if (PGSdkUtil.ReadStrVal(dic, "ads_id") == adsId)
            {
                if (PGSdkUtil.ReadStrVal(dic, "language") == language)
                {
                    return dic;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 广告是否加载
    /// </summary>
    public bool IsAdLoaded(PGSdkAdsType adType)
    {
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                return PGSdk.CheckFuncOpen(PGFuncType.FuncPageAds) && ad.isInterstitialReady();
            case PGSdkAdsType.VideoAds:
                return PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds) && Advertisement.isSupported && Advertisement.IsReady();
            case PGSdkAdsType.LocalAds: //本地广告使用的banner方式，所以不用加载
                return false;
            case PGSdkAdsType.StartUpAds:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// 加载广告
    /// 1. 插页广告
    /// 2. 视频广告
    /// 3. 本地广告
    /// </summary>
    public bool LoadAd(PGSdkAdsType adType)
    {
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                if (PGSdk.CheckFuncOpen(PGFuncType.FuncPageAds))
                {
                    ad.loadInterstitial();
                    return true;
                }
                return false; 
            case PGSdkAdsType.VideoAds:
                // No request is made for video; true only reports that the feature switch is on.
                if (PGSdk.CheckFuncOpen(PGFuncType.FuncVideoAds))
                {
                    return true;
                }
                return false;
            case PGSdkAdsType.LocalAds:
                return false;
            case PGSdkAdsType.StartUpAds:
                return false;
            default:
                return false;
        }
    }

    public void ShowAd(PGSdkAdsType adType, ShowOptions options = null)
    {
        switch (adType)
        {
            case PGSdkAdsType.PageAds:
                if (IsAdLoaded(PGSdkAdsType.PageAds))
                {
                    ad.showInterstitial();
                    // Queues the next interstitial straight after showing, so a later call can
                    // find one ready.
                    LoadAd(PGSdkAdsType.PageAds);
                }
                break;
            case PGSdkAdsType.VideoAds:
                if (IsAdLoaded(PGSdkAdsType.VideoAds))
                {
                    // Null options use the shared showOptions and its AdFinishedEvent callback;
                    // custom options carry their own callback instead.
                    if (options == null)
                    {
                        Advertisement.Show(showOptions);
                    }
                    else
                    {
                        Advertisement.Show(options);
                    }
                    LoadAd(PGSdkAdsType.VideoAds);
                }
                break;
            case PGSdkAdsType.LocalAds:
                break;
            case PGSdkAdsType.StartUpAds:
                break;
            default:
                break;
        }
    }

    public void AdFinishedEvent(Action<ShowResult> finishAction)
    {
        // Replaces any earlier callback; it applies only to videos shown without custom options.
        showOptions.resultCallback = finishAction;
    }

    /// <summary>
    /// 本次游戏启动立刻加载广告
    /// </summary>
    public void GameStartLoadAd()
    {
        LoadAd(PGSdkAdsType.PageAds);
        LoadAd(PGSdkAdsType.VideoAds);
    }

    /// <summary>
    /// 获取本地广告信息
    /// </summary>
    public static PGLocalAds GetLocalAds()
    {
        return RandLocalAds();
    }

    /// <summary>
    /// 显示缓存的本地推广
    /// </summary>
    public static PGLocalAds RandLocalAds()
    {
        if (totalWeight == 0)
            return null;

        // The int overload excludes the maximum, so randValue runs from 0 to totalWeight-1. With
        // totalWeight 8, a value of 5 falls in b's range 3 to 8.
        int randValue = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < bannerAds.Count; i++)
        {
            if (bannerAds[i].beginWeight <= randValue && bannerAds[i].endWeight > randValue)
            {
                // Counts how often this promotion has been picked.
                bannerAds[i].showTime += 1;
                return bannerAds[i];
            }
        }
        return null;
    }

}
