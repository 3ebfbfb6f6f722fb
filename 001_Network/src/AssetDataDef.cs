/// <summary>
/// アセットバンドルのファイル名
/// </summary>
public static class AssetDataDef
{
    /// <summary>
    /// Compile-time constants, so their values are copied into every caller when it is built.
    /// </summary>
    public const string FILE_NAME_BILLBOARD = "billboard";
    public const string FILE_NAME_BILLBOARD_UEFALEAGUE = "billboard_uefaleague";
}
