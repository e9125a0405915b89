/// <summary>
/// 本地推广广告
/// </summary>
public class PGLocalAds
{
    /// <summary>
    /// Plain data holder: public fields only, with no methods or checks of its own.
    /// </summary>
    public string adsId;
    public int beginWeight;
    public int endWeight;
    public string iconUrl;
    public string desc;
    public string jumpUrl;
    public int showTime;
}
