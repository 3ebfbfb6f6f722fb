/*
 * Loads the user's career progress: the current normal and event area ids, the lists of open
 * normal and event areas, the challenge raid result and the formation ids. SendContent sends only
 * the default request data. CallbackNetworkContent reads each key in order and returns false at
 * the first failure, so a later failure can leave earlier fields already set. The formation ids
 * are not stored on this message; they are pushed into the shared GameStateManager.mFomationData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCareerStats : Message
	{
		public int? mCurrentNormalAreaId;

		public int? mCurrentEventAreaId;

		public List<UserCareerArea> mOpenNormalAreas;

		public List<UserCareerArea> mOpenEventAreas;

		public UserCareerRaidResult mChallengeRaid;

		public MessageGetCareerStats(MessageCallback callback, List<string> version_list = null)
			: base(ApiType.GetCareerStats, callback, null, version_list)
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
			if (!readBasicData(data, "current_normal_area_id", out mCurrentNormalAreaId))
			{
				return false;
			}
			if (!readBasicData(data, "current_event_area_id", out mCurrentEventAreaId))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "open_normal_areas", out outArray))
			{
				return false;
			}
			// A null array leaves mOpenNormalAreas as it was instead of making it an empty list,
			// and any entry that fails to parse aborts the whole callback.
			if (outArray != null)
			{
				mOpenNormalAreas = new List<UserCareerArea>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					UserCareerArea result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mOpenNormalAreas.Add(result);
				}
			}
			outArray = null;
			if (!readBasicData(data, "open_event_areas", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mOpenEventAreas = new List<UserCareerArea>();
				for (int j = 0; j < outArray.Count; j++)
				{
					IDictionary dictionary = outArray[j] as IDictionary;
					UserCareerArea result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mOpenEventAreas.Add(result);
				}
			}
			if (!JsonHelper.FromJson(data, out mChallengeRaid, "challenge_raid"))
			{
				return false;
			}
			outArray = null;
			if (!readBasicData(data, "formation_ids", out outArray))
			{
				return false;
			}
			// Each entry goes through Convert.ToInt32, so [3, 7] becomes the list {3, 7}. The
			// shared formation data is updated only when every earlier read has succeeded.
			if (outArray != null)
			{
				List<int> list = new List<int>();
				for (int k = 0; k < outArray.Count; k++)
				{
					int item = Convert.ToInt32(outArray[k]);
					list.Add(item);
				}
				GameStateManager.mFomationData.UpdateData(list);
			}
			return true;
		}
	}
}
