namespace A
{
	/// <summary>
	/// AnualTeamTacticalExperience under its obfuscated name; axv gives it as the JSON text a
	/// request carries.
	/// </summary>
	[JsonSerializable]
	public class aj : AnualTeamTacticalExperience
	{
		public string axv()
		{
			return MiniJSON.Json.Serialize(JsonHelper.ToJson(this));
		}
	}
}
