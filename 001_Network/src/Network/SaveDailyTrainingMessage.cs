/*
 * Posts one daily training play. SendContent turns each DailyTrainingResult into a dictionary
 * through JsonHelper, so the list can be serialised with the rest of the body. The status itself
 * is not sent, only its daily_training_games. CallbackNetworkContent reads four keys in order and
 * fails on the first one missing.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Saves a played turn of the daily training: its scored hits, the turn's games and the rank;
	/// the answer holds the day's total and best points and what the play earned.
	/// </summary>
	public class SaveDailyTrainingMessage : MessageBase
	{
		private string m_transactionKey;
		private int m_gameId;
		private List<DailyTrainingResult> m_results;
		private DailyTrainingStatus m_status;
		private Dictionary<string, int> m_ranks;

		public int TotalPoint;
		public int MaxPoint;
		public List<ResultBonus> ResultInfo;
		public List<GetItem> ResultBonus;

		public SaveDailyTrainingMessage(Callback callback, string transactionKey, int gameId, List<DailyTrainingResult> results, DailyTrainingStatus status, Dictionary<string, int> ranks)
			: base(Api.aJSON_SDM, callback)
		{
			m_transactionKey = transactionKey;
			m_gameId = gameId;
			m_results = results;
			m_status = status;
			m_ranks = ranks;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("transaction_key", m_transactionKey);
			data.Add("daily_training_game_id", m_gameId);
			// m_results and m_status must be non-null, because the foreach and the member access
			// below throw otherwise.
			List<object> results = new List<object>();
			foreach (DailyTrainingResult result in m_results)
			{
				IDictionary json;
				JsonHelper.TryObjectToJson(out json, result);
				results.Add(json);
			}
			data.Add("daily_training_results", results);
			data.Add("daily_training_games", m_status.daily_training_games);
			// The rank dictionary is sent exactly as given, without conversion.
			data.Add("ranks", m_ranks);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// ResultInfo holds result_bonuses and ResultBonus holds get_items. Both lists are read
			// only if both point values were read first.
			return TryGetValue(data, "daily_total_point", out TotalPoint)
				&& TryGetValue(data, "daily_max_point", out MaxPoint)
				&& JsonList.Read(data, "result_bonuses", out ResultInfo)
				&& JsonList.Read(data, "get_items", out ResultBonus);
		}
	}
}
