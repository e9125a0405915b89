/// <summary>
/// SDK功能开关
/// </summary>
public enum PGFuncType
{
    /// <summary>
    /// Member names become config keys through ToString, so renaming a member changes which "func"
    /// switch it reads.
    /// </summary>
    FuncPageAds,    //插页广告
    FuncVideoAds,   //视频广告
}
