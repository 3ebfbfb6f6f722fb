/*
 * Binds league rows to the career_leagues table and returns them as new arrays, either every row
 * or only those of one career area.
 */
using System.Collections.Generic;

public class CareerLeaguesDataManager : DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>
{
	public CareerLeaguesDataManager()
		: base("career_leagues",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				false,//リーダブルフラグ
				true//オフラインフラグ
		  )
	{

	}

	/// <summary>
	/// キャリアIDに一致したリーグテーブルのレコードを返す
	/// </summary>
	public static CareerLeaguesData[] MakeList(int career_area_id)
	{
		List<CareerLeaguesData> array = new List<CareerLeaguesData>();

		foreach (CareerLeaguesData tbl_ptr in CareerLeaguesDataManager.AllData)
		{
			// No time-window check is made here, unlike the area lists. Rows come back in AllData
			// order, and an unknown area id gives an empty array.
			if (tbl_ptr.career_area_id == career_area_id)
			{
				array.Add(tbl_ptr);
			}
		}

		return array.ToArray();
	}

	/// <summary>
	/// 全てのリーグテーブルのレコードを返す
	/// </summary>
	public static CareerLeaguesData[] MakeListAll()
	{
		List<CareerLeaguesData> array = new List<CareerLeaguesData>();

		foreach (CareerLeaguesData tbl_ptr in CareerLeaguesDataManager.AllData)
		{
			array.Add(tbl_ptr);
		}

		return array.ToArray();
	}
}
