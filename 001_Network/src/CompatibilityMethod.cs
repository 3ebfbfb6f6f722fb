/// <summary>
/// 端末・OS による違いを吸収する処理
/// </summary>
public static class CompatibilityMethod
{
	/// <summary>
	/// ダウンロードのタイムアウト（ミリ秒）
	/// </summary>
	public static int GetDownloadTimeout()
	{
		return A.ServerSettings.LongTimeoutMs;
	}
}
