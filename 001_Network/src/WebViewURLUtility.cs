/// <summary>
/// WebView で開く URL の補助。BASIC_URL は http(s):// の後ろに付けるベーシック認証
/// (ユーザー情報) で、本番は付けない
/// </summary>
public static class WebViewURLUtility
{
    public enum BasicUrl
    {
        BANNER,
        NUM,
    }

    public static readonly string[] BASIC_URL = new string[(int)BasicUrl.NUM]
    {
        string.Empty,   // BANNER
    };
}
