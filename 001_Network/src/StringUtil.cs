/// <summary>
/// 文字列ユーティリティ
/// </summary>
public static class StringUtil
{
    public static string Format(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    public static string SetParam(string format, object[] args)
    {
        // Same result as Format; the only difference is that the arguments have to be passed as an
        // array.
        return TextFormatter.Format(format, args);
    }

    /// <summary>
    /// 送信する時のバイト数（UTF-8）
    /// </summary>
    public static int GetByteLength(string text)
    {
        // Null or empty gives 0. Example: "aあ" is 1 + 3 = 4 bytes.
        return string.IsNullOrEmpty(text) ? 0 : System.Text.Encoding.UTF8.GetByteCount(text);
    }
}
