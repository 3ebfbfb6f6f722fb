/// <summary>
/// テキストの書式埋め込みをstringの拡張として呼ぶ（TextFormatter.Formatと同じ）
/// </summary>
public static class TextFormatterExtensions
{
    /// <summary>
    /// Each extension passes its receiver as the format and the arguments unchanged, so "x".Fmt(a)
    /// gives the same result as TextFormatter.Format("x", a).
    /// </summary>
    public static string sprintf(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    public static string Fmt(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    public static string WFormat(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
