/// <summary>
/// ファイル名の整形
/// </summary>
public static class FileUtils
{
	/// <summary>
	/// Passes straight through to string.Format, so a malformed format string throws
	/// FormatException.
	/// </summary>
	public static string FormatFileName(string format, params object[] args)
	{
		return string.Format(format, args);
	}
}
