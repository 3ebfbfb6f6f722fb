namespace Network
{
	/// <summary>
	/// The game's hidden strings, named by their index in its encoded string table. The table
	/// itself is not part of this source and its texts stay hidden: Get gives for each index a
	/// distinct stand-in key ("_" and the index), so the callers' keys stay apart.
	/// </summary>
	public static class EncodedStrings
	{
		public static string Get(int index)
		{
			return "_" + index;
		}
	}
}
