namespace A
{
	/// <summary>
	/// The hidden string table; the same table as Network.EncodedStrings.
	/// </summary>
	internal static class EncodedStringTable
	{
		internal static string Get(int index)
		{
			return Network.EncodedStrings.Get(index);
		}
	}
}
