/*
 * Fetches the cup lobby state and copies each part of the response into a public field. The order
 * is: current cups, three id lists and two optional schedule ids, then finished results and
 * campaign items. A missing key stops parsing at that point. Fields parsed before it keep their
 * new values, and later fields keep whatever they held before. A null list leaves its field
 * unchanged instead of setting it to an empty list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	勝ち抜けカップ広場取得
public class MessageGetPossibilityCup : MessageBase
{
	////////////////////////////////
	public List<CurrentCup> mCurrentCups;
	public List<int>	mCupScheduleIds;
	public List<int>	mRegulationCupScheduleIds;
	/// <summary>
	/// Nullable so that a schedule id the server leaves out can be told apart from an id of zero.
	/// </summary>
	public int?			mChallengeCupScheduleId;
	public int?			mBeginnerCupScheduleId;
	public List<FinishedCupResult>	mFinishedCupResult;
	public List<GetCampaignItem>	mGetCampaignItems;
	public List<int>				mCupAllPlayCampaignAwardWorldCupGroups;

	////////////////////////////////
	public
	MessageGetPossibilityCup(Callback callback, List<string> version_list = null)
	: base (Command.get_possibility_cup, callback, null, version_list, false) { }


	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();

		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;
		
		List<object> list = null;

		if(!getDictValueCollection(data, "current_cups", out list))	return false;
		if(list != null)
		{
	        // A fresh list is created on every callback, so results from an earlier call on the
	        // same message are replaced, not appended to.
	        mCurrentCups = new List<CurrentCup>();
	        for (int i = 0; i < list.Count; ++i)
	        {
				IDictionary idic = list[i] as IDictionary;

				CurrentCup result = null;
				if(!JsonHelper.FromJson<CurrentCup>(idic, out result))	return false;
				mCurrentCups.Add(result);
			}
		}

		list = null;
		if (!getDictValueCollection(data, "cup_schedule_ids", out list))	return false;
		if (list != null)
		{
			mCupScheduleIds = new List<int>();
			for (int i = 0; i < list.Count; ++i)
			{
				// Convert.ToInt32 throws on values that are not numeric. It rounds floating values
				// half to even, so 2.5 becomes 2 and 3.5 becomes 4.
				var id = System.Convert.ToInt32(list[i]);
				mCupScheduleIds.Add(id);
			}
		}

		list = null;
		if (!getDictValueCollection(data, "regulation_cup_schedule_ids", out list))	return false;
		if (list != null)
		{
			mRegulationCupScheduleIds = new List<int>();
			for (int i = 0; i < list.Count; ++i)
			{
				var id = System.Convert.ToInt32(list[i]);
				mRegulationCupScheduleIds.Add(id);
			}
		}

		// Both schedule ids must be present as keys. These are read with the int? overload, unlike
		// the lists around them.
		if (!getDictValue(data, "challenge_cup_schedule_id", out mChallengeCupScheduleId)) return false; 
		if (!getDictValue(data, "beginner_cup_schedule_id", out mBeginnerCupScheduleId)) return false; 

		list = null;
		if (!getDictValueCollection(data, "finished_cup_results", out list))	return false;
		if (list != null)
		{
			mFinishedCupResult = new List<FinishedCupResult>();
			for (int i = 0; i < list.Count; ++i)
			{
				IDictionary idic = list[i] as IDictionary;

				FinishedCupResult result = null;
				// One bad result element aborts the callback. Results already added stay in
				// mFinishedCupResult.
				if (!JsonHelper.FromJson<FinishedCupResult>(idic, out result)) return false;
				mFinishedCupResult.Add(result);
			}
		}

		list = null;
		if (!getDictValueCollection(data, "get_campaign_items", out list))	return false;
		if (list != null)
		{
			mGetCampaignItems = new List<GetCampaignItem>();
			for (int i = 0; i < list.Count; ++i)
			{
				IDictionary idic = list[i] as IDictionary;

				GetCampaignItem result = null;
				if (!JsonHelper.FromJson<GetCampaignItem>(idic, out result)) return false;
				mGetCampaignItems.Add(result);
			}
		}

		list = null;
		// This last id list is converted the same way as the schedule id lists above.
		if (!getDictValueCollection(data, "cup_all_play_campaign_award_world_cup_groups", out list))	return false;
		if (list != null)
		{
			mCupAllPlayCampaignAwardWorldCupGroups = new List<int>();
			for (int i = 0; i < list.Count; ++i)
			{
				var id = System.Convert.ToInt32(list[i]);
				mCupAllPlayCampaignAwardWorldCupGroups.Add(id);
			}
		}
		
		return true;
	}
}
}
