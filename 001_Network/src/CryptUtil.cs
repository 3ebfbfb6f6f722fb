using System;
using System.Text;

/// <summary>
/// アンケートの URL に付けるユーザー情報の変換
/// アンケート側の暗号鍵はこのソースに無いため、UTF-8 の Base64 にする。
/// </summary>
public static class CryptUtil
{
	public static string Encrypt(string source)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(source));
	}
}
