/*
 * Static queries over the campaign_schedules rows. Most queries walk AllData in order and keep
 * rows whose campaign_type matches a value read from GameConstantDataManager by key and that pass
 * IsOkRegionGroup. Most of them also require the row's start/end window to pass
 * GameStateManager.IsWithinTheTime for its time_zone_type. Division filters treat division_id 0 as
 * matching any division. Single-result queries return the first match, so row order in AllData
 * decides which row wins, while list queries return every match.
 */
using System.Collections.Generic;

public class CampaignSchedulesDataManager : DataBase.ManagerBase<CampaignSchedulesDataManager, CampaignSchedulesData>
{
	public CampaignSchedulesDataManager()
		: base("campaign_schedules",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				true,//リーダブルフラグ
				true//オフラインフラグ
		  )
	{
	}

	//指定したキャンペーンIDを全て取得する
	public static CampaignSchedulesData[] MakeList(int campaign_type)
	{
		// Unlike the other lookups, this one checks only campaign type and region group, not the
		// time window. Campaigns that have not started yet or have already ended are therefore
		// included. An empty array comes back when nothing matches.
		List<CampaignSchedulesData> array = new List<CampaignSchedulesData>();

		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//開催範囲内のもののみ検索
			if (dt.campaign_type == campaign_type && dt.IsOkRegionGroup())
			{
				array.Add(dt);
			}
		}

		return array.ToArray();
	}

	public static bool IsSale()
	{
		// True when GetSchduleData finds at least one running row of the shop-sale type; any
		// target_value counts here. The result of Get is used without a null check, so the
		// constant is expected to be present.
		GameConstantData gc = GameConstantDataManager.Get("CAMPAIGN_TYPE_SHOP_SALE");
		int campaignType = gc.intValue;
		CampaignSchedulesData schedule = CampaignSchedulesDataManager.GetSchduleData(campaignType);
		if (schedule != null)
		{
			return true;
		}

		return false;
	}

	public static bool IsGachaWeightUp(int gachaId)
	{
		GameConstantData gc = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP");
		int campaignType = gc.intValue;
		// A running chance-up row applies only to the gacha whose id equals its target_value; rows
		// of the same type for other gachas are ignored.
		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//開催範囲内のもののみ検索
			if (dt.campaign_type == campaignType && dt.IsOkRegionGroup() &&
				dt.target_value == gachaId &&
				GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsSaleItemId(int itemId)
	{
		// With no running shop-sale row at all, the method returns false without scanning rows for
		// this item.
		if (!IsSale())
		{
			return false;
		}

		GameConstantData gc = GameConstantDataManager.Get("CAMPAIGN_TYPE_SHOP_SALE");
		int campaignType = gc.intValue;
		// Past the early check, an item is on sale only if some running shop-sale row names it in
		// target_value.
		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//開催範囲内のもののみ検索
			if (dt.campaign_type == campaignType && dt.IsOkRegionGroup() &&
				dt.target_value == itemId &&
				GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsOpeningTrainingCampaign()
	{
		// The two constants are passed as a half-open range, so every campaign type from the first
		// up to, but not including, the second counts as a training campaign. This relies on those
		// two constants being ordered that way in the constant table.
		GameConstantData gc_start = GameConstantDataManager.Get("CAMPAIGN_TYPE_TACTICAL_CHANCE_UP_FW");
		GameConstantData gc_end = GameConstantDataManager.Get("CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION");
		return IsOpeningCampaign(gc_start.intValue, gc_end.intValue);
	}

	public static bool IsOpeningCampaign(int _start, int _end)
	{
		int start = _start;
		int end = _end;

		// The range is half-open: with start 10 and end 20, types 10 through 19 match and 20 does
		// not. If end is not above start, nothing can match and the result is false.
		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//開催範囲内のもののみ検索
			if (dt.IsOkRegionGroup() && (start <= dt.campaign_type && dt.campaign_type < end))
			{
				//日付の範囲
				if (GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool IsOpeningCampaign(int _campaign_type)
	{
		// Same test as the range overload, but for one exact campaign type; it returns true on the
		// first running row.
		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//開催範囲内のもののみ検索
			if (dt.IsOkRegionGroup() && dt.campaign_type == _campaign_type)
			{
				//日付の範囲
				if (GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
				{
					return true;
				}
			}
		}
		return false;
	}



	public static CampaignSchedulesData GetDataOpeningAssistant(int _division_id)
	{
		GameConstantData gc = GameConstantDataManager.Get("CAMPAIGN_TYPE_ASSISTANT");
		int campaignType = gc.intValue;
		// The row must belong to the given division or to division 0, which matches all divisions.
		// The first such running assistant row is returned, or null when there is none.
		foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
		{
			//ディビジョンチェック
			if (dt.division_id == _division_id || dt.division_id == 0)
			{
				//開催範囲内のもののみ検索
				if (dt.IsOkRegionGroup() && dt.campaign_type == campaignType)
				{
					//日付の範囲
					if (GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
					{
						return dt;
					}
				}
			}
		}

		return null;
	}

	public static CampaignSchedulesData GetDataOpeningLoading(int _division_id)
	{
		// When the constant table is empty, it is filled here with Load(-1) before the lookup. If
		// the key is still absent after that, null is returned instead of reading intValue.
		if (GameConstantDataManager.Count == 0)
		{
			GameConstantDataManager.Instance.Load(-1);
		}

		//まだ無いかもしれないので、nullで抜ける。
		if (GameConstantDataManager.Get("CAMPAIGN_TYPE_LOADING_IMAGE") != null)
		{
			int campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_LOADING_IMAGE").intValue;
			foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
			{
				//ディビジョンチェック
				if (dt.division_id == _division_id || dt.division_id == 0)
				{
					//開催範囲内のもののみ検索
					if (dt.IsOkRegionGroup() && dt.campaign_type == campaignType)
					{
						//日付の範囲
						if (GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
						{
							return dt;
						}
					}
				}
			}
		}

		return null;
	}


	public static CampaignSchedulesData GetDataOpeningTitle(int _division_id)
	{
		// Same flow as GetDataOpeningLoading, keyed on the title image constant instead.
		if (GameConstantDataManager.Count == 0)
		{
			GameConstantDataManager.Instance.Load(-1);
		}

		//まだ無いかもしれないので、nullで抜ける。
		if (GameConstantDataManager.Get("CAMPAIGN_TYPE_TITLE_IMAGE") != null)
		{
			int campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_TITLE_IMAGE").intValue;
			foreach (CampaignSchedulesData dt in CampaignSchedulesDataManager.AllData)
			{
				//ディビジョンチェック
				if (dt.division_id == _division_id || dt.division_id == 0)
				{
					//開催範囲内のもののみ検索
					if (dt.IsOkRegionGroup() && dt.campaign_type == campaignType)
					{
						//日付の範囲
						if (GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
						{
							return dt;
						}
					}
				}
			}
		}

		return null;
	}



	public static CampaignSchedulesData GetSchduleData(int expType)
	{
		// Returns the first row in AllData order whose type matches exactly, that passes the
		// region check and that is running. Division and target_value are not looked at.
		foreach (CampaignSchedulesData data in CampaignSchedulesDataManager.AllData)
		{
			if (data.campaign_type == expType)
			{
				if (data.IsOkRegionGroup())
				{
					//日付の範囲
					if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
					{
						return data;
					}
				}
			}
		}

		return null;
	}

	public static CampaignSchedulesData[] GetSchduleDataArray(int expType)
	{
		// Collects every running row of the type, so two concurrent rows for different targets
		// both come back. Returns an empty array when there are none.
		List<CampaignSchedulesData> list = new List<CampaignSchedulesData>();

		foreach (CampaignSchedulesData data in CampaignSchedulesDataManager.AllData)
		{
			if (data.campaign_type == expType)
			{
				if (data.IsOkRegionGroup())
				{
					//日付の範囲
					if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
					{
						list.Add(data);
					}
				}
			}
		}

		return list.ToArray();
	}

	//張り紙用にページでチェックするキャンペーンなのか（ディビジョンや対象IDによって変わってしまう為）
	public static bool IsCampainForBanner(int campaign_type, int campaign_target_value = 0)
	{
		foreach (CampaignSchedulesData data in CampaignSchedulesDataManager.AllData)
		{
			if (campaign_type == data.campaign_type)
			{
				if (data.IsOkRegionGroup())
				{
					bool isGoodIdChk = false;
					// A campaign_target_value of 0 acts as a wildcard and accepts any row of the
					// type; a non-zero value must equal the row's target_value. Divisions are not
					// checked here.
					if (campaign_target_value == 0)
					{
						isGoodIdChk = true;
					}
					else if (campaign_target_value == data.target_value)
					{
						isGoodIdChk = true;
					}

					if (isGoodIdChk)
					{
						//日付の範囲
						if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Groups campaign types by hundreds using integer division. A constant of 1203 gives group 12,
	/// and every row whose campaign_type also divides to 12 (1200 to 1299) is a candidate. The
	/// division comes from SaveDataManager.Data, and rows with division 0 match as well.
	/// </summary>
	private static List<int> GetCampaignScheduleIds(string name)
	{
		//ディビジョン
		int division_id = SaveDataManager.Data.division_id;
		//返却用
		List<int> scheduleIDs = new List<int>();
		//ゲームコンフィグ
		GameConstantData gck = GameConstantDataManager.GetConstantData(name);
		//キャンペーンタイプに変換
		int campaignSchedulesType = gck.intValue / 100;

		//取得回
		foreach (CampaignSchedulesData csd in CampaignSchedulesDataManager.AllData)
		{
			//キャンペーンタイプが一致するか確認
			if (csd.campaign_type / 100 == campaignSchedulesType)
			{
				//ディビジョンチェック
				if (csd.division_id == division_id || csd.division_id == 0)
				{
					//開催範囲内のもののみ検索
					if (csd.IsOkRegionGroup())
					{
						//日付の範囲ないか
						if (GameStateManager.IsWithinTheTime(csd.time_zone_type, csd.start_at, csd.end_at))
						{
							scheduleIDs.Add(csd.id);
						}//if end
					}//if end
				}//if end
			}//if end
		}//for end

		// An empty result is returned as null rather than as an empty list, so callers of the four
		// wrappers below must test for null.
		if (scheduleIDs.Count == 0)
		{
			return null;
		}

		return scheduleIDs;
	}

	public static List<int> GetDailyTrainingCampaignScheduleIDs()
	{
		return GetCampaignScheduleIds("CAMPAIGN_TYPE_DAILY_SAME_TRAINING");
	}

	public static List<int> GetAbroadCampaignScheduleIDs()
	{
		return GetCampaignScheduleIds("CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION");
	}

	public static List<int> GetShopCampaignSheduleIDs()
	{
		return GetCampaignScheduleIds("CAMPAIGN_TYPE_SHOP_SALE");
	}

	public static List<int> GetGachaCampaignScheduleIDs()
	{
		return GetCampaignScheduleIds("CAMPAIGN_TYPE_GACHA_CHANCE_UP");
	}

	public static bool IsCareerCampaign()
	{
		bool isCampaign = false;
		// Checks each campaign number listed by CareerDataManager in order and stops at the first
		// one with a running row.
		int[] CAMPAIGN_TYPE = CareerDataManager.CAMPAIGN_NO;
		for (int i = 0; i < CAMPAIGN_TYPE.Length; i++)
		{
			CampaignSchedulesData data = CampaignSchedulesDataManager.GetSchduleData(CAMPAIGN_TYPE[i]);
			if (data != null)
			{
				isCampaign = true;
				break;
			}
		}
		return isCampaign;
	}

	public static CampaignSchedulesData[] AllDataToArray()
	{
		List<CampaignSchedulesData> list = new List<CampaignSchedulesData>();

		// Applies the region check only; rows outside their time window are kept.
		foreach (CampaignSchedulesData csd in CampaignSchedulesDataManager.AllData)
		{
			if (csd.IsOkRegionGroup())
			{
				list.Add(csd);
			}
		}

		return list.ToArray();
	}

	public static List<int> GetDailyTrainingNormalCampaignTypeList()
	{
		// Builds a new list on every call, reading six constants through GetConstantData at that
		// moment.
		List<int> dailyCampaignTypeList = new List<int>()
		{
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_SAME_TRAINING").intValue,
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_COACH_INCREASE").intValue,
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_COACH_RANKUP").intValue,
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_SCORE_UP").intValue,
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_HIGH_SCORE_HURDLE").intValue,
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_TIE_UP_HURDLE").intValue,
		};
		return dailyCampaignTypeList;
	}

	public static List<int> GetDailyTrainingBeginnerCampaignTypeList()
	{
		List<int> dailyCampaignTypeList = new List<int>()
		{
			GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_DAILY_ROOKIE_SCORE_UP").intValue,
		};
		return dailyCampaignTypeList;
	}
}
