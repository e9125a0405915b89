/// <summary>
/// 更多游戏的一项
/// </summary>
public class PGSdkGameInfo
{
    /// <summary>
    /// Filled by PGSdk.GetGameList, and a field is empty when its key is missing.
    /// </summary>
    public string name;
    public string desc;
    public string icon;
    public string downloadUrl;
}
