/// <summary>
/// string の拡張
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// 書式({0}, {1}...)に引数を埋め込む。TextFormatter.Format と同じ
    /// </summary>
    public static string FormatWith(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
