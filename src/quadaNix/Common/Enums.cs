namespace quadaNix.Common
{
    /// <summary>The language a package names as its default.</summary>
    public enum Enum_Language
    {
        CN,
        EN,
        TW
    }

    public enum Enum_LaguageType
    {
        CHINESE,
        ENGLISH,
        TRADITIONALCHINESE
    }
}
