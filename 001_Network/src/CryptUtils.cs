/*
 * Computes SHA-1 digests and formats bytes as lowercase hex at two characters per byte, so a
 * 20-byte digest becomes 40 characters.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// ハッシュの計算.
/// </summary>
public static class CryptUtils
{
	public static byte[] SHA1Hash(byte[] src)
	{
		using (var sha1 = SHA1.Create())
		{
			return sha1.ComputeHash(src);
		}
	}

	// 小文字の16進文字列
	public static string ToHexString(byte[] bytes)
	{
		var sb = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
