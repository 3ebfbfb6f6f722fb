/// <summary>
/// テキストの置き換え（書式埋め込み、TextFormatterと同じ）
/// </summary>
public static class TextUtility
{
    /// <summary>
    /// Both methods only forward to TextFormatter.Format, so Format and Replace give identical
    /// results for the same arguments.
    /// </summary>
    public static string Format(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    public static string Replace(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
