/// <summary>
/// テキストアセットの文字列の取り出し（先頭の BOM を除く）
/// </summary>
public static class OneAndHalfHack
{
	public static string GetString(string text)
	{
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF')
		{
			return text.Substring(1);
		}
		return text;
	}
}
