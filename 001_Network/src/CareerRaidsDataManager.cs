/*
 * Binds raid rows to the career_raids table. MakeList copies all rows, and
 * GetOpeningDataInside1Year picks the first running raid whose end time falls less than one year
 * after the current time.
 */
using System;
using System.Collections.Generic;

public class CareerRaidsDataManager : DataBase.ManagerBase<CareerRaidsDataManager, CareerRaidsData>
{
	public CareerRaidsDataManager()
		: base("career_raids",
				1,
				false,
				false,
				true
		  )
	{

	}

	public static CareerRaidsData[] MakeList()
	{
		List<CareerRaidsData> array = new List<CareerRaidsData>();

		foreach (CareerRaidsData data in CareerRaidsDataManager.AllData)
		{
			array.Add(data);
		}

		return array.ToArray();
	}

	/// <summary>
	/// 開催中のレイドデータを取得する
	/// そしてサーバー時間から1年後よりも先日付ではないかをチェック
	/// </summary>
	public static CareerRaidsData GetOpeningDataInside1Year()
	{
		foreach (CareerRaidsData data in CareerRaidsDataManager.AllData)
		{
			//サーバーの日時を取得、大会の開催日時よりもサーバー日時が後かどうかをチェック
			if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
			{
				DateTime serverTime = GameStateManager.GetTimeZoneTypeTime(data.time_zone_type);
				// serverTime is the current time in the row's time zone. With the server at time
				// T, a row ending at T plus 11 months passes, while rows ending exactly at T plus
				// one year or later are skipped. DateTime.Parse throws if end_at is not a readable
				// date.
				DateTime plus1year = serverTime.AddYears(1);
				//サーバー日付の1年後よりもはやい
				if ((DateTime.Parse(data.end_at) - plus1year).TotalSeconds < 0)
				{
					return data;
				}
			}//if end
		}//for end
		return null;
	}
}
