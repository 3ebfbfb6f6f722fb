/*
 * Retires a career raid by posting career_raid_id, then reads the area state from the reply.
 * CallbackNetworkContent first reads the current normal and event area ids, then parses the open
 * normal area list and the open event area list, in that order. It returns false at the first read
 * that fails, so fields filled before that point keep their new values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// リタイアレイドAPI
	public class MessageRetireRaid : MessageBase
	{
		private int m_careerRaidId;

		// res
		public Nullable<int>			mCurrentNormalAreaId = null;
		public Nullable<int>			mCurrentEventAreaId = null;
		public List<UserCareerArea>		mOpenNormalAreas = null;
		public List<UserCareerArea>		mOpenEventAreas = null;

		public MessageRetireRaid(Callback callback, int raid_id) : base(API.RETIRE_RAID, callback)
		{
			m_careerRaidId = raid_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrl(m_domain);
			data = GetPostData();
			if(data != null)
			{
				data.Add("career_raid_id", m_careerRaidId);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return false;

			if(!GetContent(data, "current_normal_area_id", out mCurrentNormalAreaId)) return false;
			if(!GetContent(data, "current_event_area_id", out mCurrentEventAreaId)) return false;

			List<object> json_normal_areas = null;
			if(!GetContent(data, "open_normal_areas", out json_normal_areas)) return false;
			// Each list is created only when its array is non-null, so a null normal array leaves
			// mOpenNormalAreas null but does not stop the event list from being read; a rejected
			// element stops parsing with the list partly filled.
			if(json_normal_areas != null)
			{
				mOpenNormalAreas = new List<UserCareerArea>();
				for(int i = 0;i < json_normal_areas.Count;i ++)
				{
					UserCareerArea mArea;
					IDictionary json = json_normal_areas[i] as IDictionary;

					if(!JsonHelper.FromJson<UserCareerArea>(json, out mArea))
					{
						return false;
					}
					mOpenNormalAreas.Add(mArea);
				}
			}

			List<object> json_event_areas = null;
			if(!GetContent(data, "open_event_areas", out json_event_areas)) return false;
			if(json_event_areas != null)
			{
				mOpenEventAreas = new List<UserCareerArea>();
				for(int i = 0;i < json_event_areas.Count;i ++)
				{
					UserCareerArea mArea;
					IDictionary json = json_event_areas[i] as IDictionary;

					if(!JsonHelper.FromJson<UserCareerArea>(json, out mArea))
					{
						return false;
					}
					mOpenEventAreas.Add(mArea);
				}
			}

			return true;
		}
	}
}
