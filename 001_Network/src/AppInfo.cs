/// <summary>
/// アプリの動作設定
/// </summary>
public static class AppInfo
{
	/// <summary>ダウンロードが進まない時に打ち切るまでの時間（ミリ秒）</summary>
	private static readonly int DL_TIME_OUT = 30000;

	/// <summary>初回のマスターはパック（zip）でまとめて取得する</summary>
	public static bool IsCopyNewadsZip()
	{
		// Always true, so every caller takes the zip pack path.
		return true;
	}

	public static int GetDlTimeOut()
	{
		// Fixed at 30000 ms; nothing in this class changes it.
		return DL_TIME_OUT;
	}
}
