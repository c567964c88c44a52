/// <summary>
///成就系统使用的key值
/// </summary>
public static class KeyName
{
    /// <summary>
    /// These strings are the keys Achievement.ToDictionary writes and ParseDictionary reads.
    /// Changing one stops it from matching dictionaries built with the old key, and ParseDictionary
    /// then falls back to false or 0.
    /// </summary>
    public const string HOMEWORK = "homework";
    public const string BEDROOM = "bedroom";
    public const string WAJUE ="wajue";
    public const string CHUJI = "chuji";
    public const string GAOJI = "gaoji";
    public const string ZHIWANG = "zhiwang";
    public const string NJMAXTIME = "njmaxtime";
    public const string VERSATILE = "versatile";
    public const string PROGRAMER = "programer";
    public const string DREDGER = "dredger";
    public const string CHILDHOOD = "childhood";
    public const string UNIVERSITY = "university";
    public const string CHTIME = "chtime";
    public const string UNTIME = "untime";
}
