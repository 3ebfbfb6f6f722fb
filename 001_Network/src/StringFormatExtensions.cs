/// <summary>
/// テキストデータの書式埋め込みを string の拡張として呼ぶ（TextFormatter.Format と同じ）.
/// 引数なしで呼んだ時は書式のまま返す
/// </summary>
public static class StringFormatExtensions
{
    public static string bis(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    public static string bisPlaceholding(this string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
