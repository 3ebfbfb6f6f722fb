namespace A
{
	/// <summary>
	/// The hidden string table under its obfuscated name; the same table as Network.EncodedStrings.
	/// </summary>
	internal static class c
	{
		internal static string amj(int index)
		{
			return Network.EncodedStrings.Get(index);
		}
	}
}
