//游戏存储的键和显示设置
public static class ArenaConfig
{
    /// <summary>
    /// Each key string must stay distinct, because two constants with the same value would read and
    /// write one shared entry.
    /// </summary>
    public const string STOREGE_IS_OLD_DRIVER = "isOldDriver";
    public const string STOREGE_HAS_SAVE = "hasSave";
    public const string STOREGE_BEST = "best";
    public const string STOREGE_ISFIRST_SCORE = "isFirstScore";
    public const string STOREGE_ISFIRST_GAMEOVER = "isFirstGameOver";
    public const string STOREGE_BREAK_RECORD_TIME = "breakRecordTime";
    public const float FONT_SCALE = 1;
}
