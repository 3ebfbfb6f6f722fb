/*
 * Reads the daily training state: the game type, the points gained so far and the daily maximum.
 * Only the default request data is sent. The three integers are read in order, and the first
 * failure makes the callback return false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetDailyTraining : Message
	{
		public int mDailyTrainingGameType;

		public int mDailyTotalPoint;

		public int mDailyMaxPoint;

		public MessageGetDailyTraining(MessageCallback callback, List<string> version_list = null)
			: base(ApiType.GetDailyTraining, callback, null, version_list)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// A failure here leaves both point fields untouched.
			if (!readBasicData(data, "daily_training_game_type", out mDailyTrainingGameType))
			{
				return false;
			}
			if (!readBasicData(data, "daily_total_point", out mDailyTotalPoint))
			{
				return false;
			}
			if (!readBasicData(data, "daily_max_point", out mDailyMaxPoint))
			{
				return false;
			}
			return true;
		}
	}
}
