using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Starts a turn of the daily training: sends the game, the versions of its master tables and
	/// the running campaigns; the answer holds the turn's games (sent back with the save) and the
	/// master versions to update.
	/// </summary>
	public class MessageStartDailyTraining : MessageBase
	{
		private int m_gameId;
		private List<MasterVersion> m_masterVersions;
		private List<int> m_campaignScheduleIds;

		public string DailyTrainingGames;
		public List<Versions> mVersionsList;

		public MessageStartDailyTraining(Callback callback, int gameId, List<MasterVersion> masterVersions, List<int> campaignScheduleIds, List<string> versionList = null)
			: base(Api.aJSON_SDT, callback, null, versionList)
		{
			m_gameId = gameId;
			m_masterVersions = masterVersions;
			m_campaignScheduleIds = campaignScheduleIds;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("daily_training_game_id", m_gameId);
			List<object> versions = new List<object>();
			foreach (MasterVersion version in m_masterVersions)
			{
				IDictionary json;
				JsonHelper.TryObjectToJson(out json, version);
				versions.Add(json);
			}
			data.Add("master_versions", versions);
			data.Add("campaign_schedule_ids", m_campaignScheduleIds);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!TryGetValue(data, "daily_training_games", out DailyTrainingGames))
			{
				return false;
			}
			return JsonList.Read(data, "versions", out mVersionsList);
		}
	}
}
