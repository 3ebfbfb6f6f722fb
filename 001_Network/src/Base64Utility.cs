using System;
using System.Text;

/// <summary>
/// 文字列の Base64 変換
/// </summary>
public static class Base64Utility
{
	// UTF-8 の文字列を Base64 にする
	public static string Encode( string text )
	{
		return Convert.ToBase64String( Encoding.UTF8.GetBytes( text ) );
	}
}
