/*
 * Career area rows and their manager. Each row holds its unlock conditions as a JSON string, which
 * AfterSetup parses into a list of UnlockAreaEvaluations. The manager filters rows by area type,
 * by id, and by the start/end window checked through GameStateManager.IsWithinTheTime. Event areas
 * are the rows whose area_type equals AREA_TYPE.EVENT, which is 2.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections;

[JsonSerializableAttribute]
public class UnlockAreaEvaluations
{
	public int career_area_id;
	public int area_evaluation_type;
}

[System.Serializable]
public class CareerAreasData : DataBase.DataBasis
{
	/// <summary>
	/// These values are compared with the integer area_type column; IsEventArea and
	/// IsCareerAreaEventOpen test against EVENT.
	/// </summary>
	public enum AREA_TYPE
	{
		INVALID = 0,
		NORMAL = 1,
		EVENT = 2
	}
	public readonly int id;
	public readonly string name;
	public readonly string text;
	public readonly int area_type;
	public readonly int career_mode_id;
	public readonly int league_num;
	public readonly int field_effect_group;
	public readonly string area_awards;
	public readonly string unlock_area_evaluations;
	public readonly string icon_image;
	public readonly string icon_image_assetbundle_folder;
	public readonly int earth_location_id;
	public readonly string panel_image;
	public readonly int panel_image_assetbundle_no;
	public readonly string background_image;
	public readonly int background_image_assetbundle_no;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;

	[NonSerialized]
	public List<UnlockAreaEvaluations> unlock_area_list;

	CareerAreasData() { }
	protected CareerAreasData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// 解放エリアJSONから変換
		if (unlock_area_evaluations != null)
		{
			unlock_area_list = new List<UnlockAreaEvaluations>();
			// The string is cast to a JSON array, and a null decode leaves the list empty. Null
			// elements and objects that JsonHelper.FromJson cannot convert are skipped without
			// stopping the loop.
			IList unlockList = (IList)MiniJSON.Json.Deserialize(unlock_area_evaluations);
			if (unlockList != null)
			{
				foreach (IDictionary unlockData in unlockList)
				{
					if (unlockData == null)
						continue;

					UnlockAreaEvaluations unlockObj;
					if (!JsonHelper.FromJson(unlockData, out unlockObj))
						continue;
					unlock_area_list.Add(unlockObj);
				}
			}
		}
	}

	public bool IsEventArea()
	{
		return area_type == (int)AREA_TYPE.EVENT;
	}
}



public class CareerAreasDataManager : DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>
{
	public CareerAreasDataManager()
		: base("career_areas",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				false,//リーダブルフラグ
				true//オフラインフラグ
		  )
	{

	}

	/// <summary>
	/// シーズンタイプに一致したキャリアエリアテーブルのレコードを返す
	/// </summary>
	public static CareerAreasData[] MakeList(int season_type)
	{
		List<CareerAreasData> array = new List<CareerAreasData>();

		foreach (CareerAreasData tbl_ptr in CareerAreasDataManager.AllData)
		{
			// season_type is compared with area_type, so callers pass AREA_TYPE values. Only rows
			// inside their time window are returned.
			if (tbl_ptr.area_type == season_type)
			{
				if (GameStateManager.IsWithinTheTime(tbl_ptr.time_zone_type, tbl_ptr.start_at, tbl_ptr.end_at))
				{
					array.Add(tbl_ptr);
				}
			}
		}
		return array.ToArray();
	}

	/// <summary>
	/// 全てのキャリアエリアテーブルのレコードを返す
	/// </summary>
	public static CareerAreasData[] MakeListAll()
	{
		List<CareerAreasData> array = new List<CareerAreasData>();

		foreach (CareerAreasData tbl_ptr in CareerAreasDataManager.AllData)
		{
			if (GameStateManager.IsWithinTheTime(tbl_ptr.time_zone_type, tbl_ptr.start_at, tbl_ptr.end_at))
			{
				array.Add(tbl_ptr);
			}
		}
		return array.ToArray();
	}

	/// <summary>
	/// 対象のキャリアエリアが開催中か
	/// </summary>
	public static bool IsCareerAreas(int id)
	{
		bool isCareerArea = false;

		foreach (CareerAreasData tbl_ptr in CareerAreasDataManager.AllData)
		{
			// Stops at the first row with this id even when that row is outside its window, so a
			// later row with the same id is never checked. The result is also false when no row
			// has the id.
			if (tbl_ptr.id == id)
			{
				if (GameStateManager.IsWithinTheTime(tbl_ptr.time_zone_type, tbl_ptr.start_at, tbl_ptr.end_at))
				{
					isCareerArea = true;
				}
				break;
			}
		}

		return isCareerArea;
	}

	public static bool IsCareerAreaEventOpen()
	{
		bool isCareerArea = false;

		foreach (CareerAreasData tbl_ptr in CareerAreasDataManager.AllData)
		{
			// Returns true as soon as any event-area row is inside its time window.
			if (tbl_ptr.area_type == (int)CareerAreasData.AREA_TYPE.EVENT)
			{
				if (GameStateManager.IsWithinTheTime(tbl_ptr.time_zone_type, tbl_ptr.start_at, tbl_ptr.end_at))
				{
					isCareerArea = true;
					break;
				}
			}
		}

		return isCareerArea;
	}
}
