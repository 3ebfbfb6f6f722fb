/*
 * Describes one league schedule: its entry window, reward groups, rule id and roster limits, with
 * region-group filtering coming from the DataBasisRegionGroup base. Its name is personalised with
 * the user's hometown, area and nationality names. Its phase count comes from the phase table, and
 * entry checks use time_zone_type with the entry start and end strings.
 */
using DataBase;
using System;

[Serializable]
public class RegulationCupScheduleData : DataBasisRegionGroup
{
	//ID
	public readonly int id;

	//一部リーグID
	public readonly int division_id;

	//リーグ戦日程グループ
	public readonly int cup_schedule_group;

	//リーグ戦名称
	public readonly string name;

	//リーグ戦案内文
	public string description;

	//必要人数
	public readonly int required_user_count;

	//適用ルールID
	public readonly int regulation_id;

	//セントラル順位報酬
	public readonly int regulation_cup_award_group;

	//参加報酬（キャンペーン報酬）
	public readonly int cup_entry_campaign_award_group;

	//試合参加報酬
	public readonly int cup_games_campaign_award_group;

	//勝利報酬
	public readonly int cup_wins_campaign_award_group;

	//部分制限:フットボーラー
	public readonly string have_limit_footballer_ids;

	//部分制限:☆☆☆以上
	public readonly int have_limit_rarity_5;

	//部分制限:☆☆☆☆以上
	public readonly int have_limit_rarity_6;

	//部分制限:☆☆☆☆☆以上
	public readonly int have_limit_rarity_7;

	//タイムゾーンタイプ
	public readonly int time_zone_type;

	//エントリー開始
	public readonly string entry_start_at;

	//エントリー終了
	public readonly string entry_end_at;

	private RegulationCupScheduleData()
	{
	}

	protected RegulationCupScheduleData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// リーグ戦名前取得
	/// </summary>
	public string GetRegulationCupName()
	{
		string _regulation_cup_name = name;
		// A null or empty name, or missing user data, returns the name as stored, placeholders
		// intact.
		if (!string.IsNullOrEmpty(_regulation_cup_name))
		{
			UserData _user_data = GameStateManager.mUserData.mValue;
			if (_user_data != null)
			{
				// Each lookup feeds the next: the user's hometown gives area_id, and that area
				// gives nationality_id.
				HometownData _hometown_data = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(_user_data.hometown_id);

				AreaData _area_data = DataBase.ManagerBase<AreaDataManager, AreaData>.Get(_hometown_data.area_id);

				NationalityData _nationality_data = NationalityDataManager.Get(_area_data.nationality_id);

				// Each placeholder takes a different level's name: hometown, then area, then
				// nationality.
				_regulation_cup_name = _regulation_cup_name.Replace("$hometown_name", _hometown_data.name);	//地域名
				_regulation_cup_name = _regulation_cup_name.Replace("$area_name", _area_data.name);			//エリア名
				_regulation_cup_name = _regulation_cup_name.Replace("$block_name", _nationality_data.name);	//ブロック名
			}
		}
		return _regulation_cup_name;
	}

	//フェイズ総数取得
	public int GetPhaseMax()
	{
		// Counts phase rows whose regulation_cup_schedule_id equals this schedule's id, giving
		// zero when none match.
		return System.Linq.Enumerable.Count
			(
				DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.AllData
				, delegate (RegulationCupPhaseData phase)
				{
					return phase.regulation_cup_schedule_id == id;
				}
			);
	}

	//エントリーか？
	public bool IsEntryPeriod()
	{
		//イベント期間の終了チェック
		if (GameStateManager.IsWithinTheTime(time_zone_type, entry_start_at, entry_end_at))
			return true;
		else
			return false;
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// description is not readonly so this step can rewrite it. Each literal backslash-n pair
		// in the stored text becomes a real line break.
		if (description != null)
		{
			description = description.Replace("\\n", "\n");
		}
	}
}
