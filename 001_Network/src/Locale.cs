/// <summary>
/// 言語ごとのテキストの書式埋め込み（TextFormatterと同じ）
/// </summary>
public static class Locale
{
    /// <summary>
    /// Hands the format string and arguments straight to TextFormatter.Format and returns its
    /// result unchanged.
    /// </summary>
    public static string Format(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
