/// <summary>
/// 文字列の書式埋め込み（TextFormatterと同じ）
/// </summary>
public static class StringUtility
{
    public static string Format(string format, params object[] args)
    {
        // Returns the format itself when the arguments don't fit.
        return TextFormatter.Format(format, args);
    }
}
