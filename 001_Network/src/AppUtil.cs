/// <summary>
/// アプリ共通の小さな処理（保存先のパス・文字列の整形）
/// </summary>
public static class AppUtil
{
	/// <summary>マスターのキャッシュやダウンロードしたファイルの置き場（末尾に区切り文字付き）</summary>
	public static string GetAppDataPath()
	{
		// Callers can append a file name straight onto this path because it already ends with a
		// separator.
		return A_C.CacheFileHandler.GetPathForPersistentData();
	}

	public static string Format(string format, params object[] args)
	{
		// This is plain string.Format, so a missing argument or an unbalanced brace throws
		// FormatException.
		return string.Format(format, args);
	}
}
