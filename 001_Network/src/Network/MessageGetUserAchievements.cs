/*
 * Fetches the user's achievement progress in one request with no parameters and turns the reply
 * into two lists. The first holds achievements sorted into four buckets by group index, and the
 * second is a flat list of statuses. The grouped list is built in a local and published only after
 * its section has been read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ユーザー実績達成状況取得
	public class MessageGetUserAchievements : EntryMessageBase
	{
		public List<List<GetAchievement>> mGetAchievements					{ get; private set; }
		public List<AchievementStatus> mAchievementStatuses					{ get; private set; }

		public MessageGetUserAchievements(CallbackDelegate callback) :
			base(CommandDefine.GET_USER_ACHIEVEMENTS, callback)
		{
		}

		protected override bool		SendContent(ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs;
			IDictionary dataIn;
			// get_achievements
			List<List<GetAchievement>> tmpGetAchievements = new List<List<GetAchievement>>();
			if (!GetList(data, "get_achievements", out objs)) return false;
			if (objs != null)
			{
				// Four empty buckets are created first so that bucket i exists when entries from
				// the i-th inner list are added. With three groups in the reply, for example,
				// bucket 3 stays empty.
				for (int i = 0; i < 4; i++)
				{
					tmpGetAchievements.Add(new List<GetAchievement>());
				}
				for (int i = 0; i < objs.Count; i++)
				{
					List<object> list = objs[i] as List<object>;
					if (list != null)
					{
						foreach (var line in list)
						{
							// Entries that are not dictionaries or fail to parse are dropped
							// silently. A failed status entry below rejects the whole reply
							// instead.
							dataIn = line as IDictionary;
							GetAchievement getAchievement;
							if (dataIn != null && JsonHelper.FromJson(dataIn, out getAchievement))
							{
								tmpGetAchievements[i].Add(getAchievement);
							}
						}
					}
				}
			}
			// When GetList yields null, this publishes a list with no buckets at all.
			mGetAchievements = tmpGetAchievements;
			// achievement_statuses
			objs = null;
			if (!GetList(data, "achievement_statuses", out objs)) return false;
			if (objs != null)
			{
				mAchievementStatuses = new List<AchievementStatus>();
				for (int i = 0; i < objs.Count; i++)
				{
					dataIn = objs[i] as IDictionary;
					AchievementStatus achievementStatus;
					if (JsonHelper.FromJson(dataIn, out achievementStatus) == false) return false;
					mAchievementStatuses.Add(achievementStatus);
				}
			}
			return true;
		}
	}
}
