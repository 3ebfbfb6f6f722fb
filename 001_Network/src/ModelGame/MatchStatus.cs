using System.Collections.Generic;

namespace ModelGame
{
	/// <summary>
	/// The state of a match as its start message sends it ("match_status"): named counters.
	/// </summary>
	public class MatchStatus
	{
		public Dictionary<string, int> mValues = new Dictionary<string, int>();

		public string GetJsonString()
		{
			return MiniJSON.Json.Serialize(mValues);
		}
	}
}
