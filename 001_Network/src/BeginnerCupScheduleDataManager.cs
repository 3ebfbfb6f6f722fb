/*
 * Binds beginner cup schedule rows to the beginner_cup_schedules table and picks the schedule that
 * is currently running for a division.
 */
using UnityEngine;

public class BeginnerCupScheduleDataManager : DataBase.ManagerBase<BeginnerCupScheduleDataManager, BeginnerCupScheduleData>
{
	public BeginnerCupScheduleDataManager()
		: base("beginner_cup_schedules",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				true,//リーダブルフラグ
				true//オフラインフラグ
		  )
	{

	}

	/// <summary>
	/// 開催中のカップ大会データの取得
	/// </summary>
	/// <param name="_division_id">ディビジョンID</param>
	public static BeginnerCupScheduleData GetHeldPeriodData(int _division_id)
	{
		BeginnerCupScheduleData data = null;

		foreach (BeginnerCupScheduleData dt in BeginnerCupScheduleDataManager.AllData)
		{
			bool holding = dt.IsOkRegionGroup();
			bool isGoodDivisionId = false;
			// A row with division_id 0 matches every division; otherwise its division_id must
			// equal the argument. The first row in AllData order that also passes IsOkRegionGroup
			// and the time-window check is returned, or null when no row does.
			if (dt.division_id == 0 || dt.division_id == _division_id)
			{
				isGoodDivisionId = true;
			}

			//現在開催中期間
			if (holding && isGoodDivisionId && GameStateManager.IsWithinTheTime(dt.time_zone_type, dt.start_at, dt.end_at))
			{
				data = dt;
				break;
			}
		}

		return data;
	}
}
