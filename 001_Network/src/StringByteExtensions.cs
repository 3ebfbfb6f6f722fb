/// <summary>
/// 文字列のバイト数（入力文字数の制限に使う）
/// </summary>
public static class StringByteExtensions
{
	// 送信する時のバイト数（UTF-8）
	public static int GetTotalByte( this string text )
	{
		// The count is worked out entirely by StringUtil.GetByteLength; this only forwards to it.
		return StringUtil.GetByteLength( text );
	}
}
