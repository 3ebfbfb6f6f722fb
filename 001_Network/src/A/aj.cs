namespace A
{
	/// <summary>
	/// ModelGame.MatchStatus under its obfuscated name; axv is its GetJsonString.
	/// </summary>
	public class aj : ModelGame.MatchStatus
	{
		public string axv()
		{
			return GetJsonString();
		}
	}
}
