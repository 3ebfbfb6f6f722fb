/*
 * Cup data classes exchanged as JSON: a head-to-head stats summary of the user against an
 * opponent, the cup currently running, a free gacha window and the result of a finished cup. The
 * stats and result classes cast cup_type to CupType. They then use target_schedule_value and
 * target_phase_id as keys into the matching schedule or phase data manager to build display names.
 * FinishedCupResult also weighs phase_ranking against phase master data to decide whether the user
 * lost or played, and reads its two award lists as one sequence.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

//一時的な対人戦ステータスデータの保持クラス
[JsonSerializable]
public class CupStats {
	/// <summary>
	/// Defaults of 1 let a freshly built instance resolve names before server data arrives;
	/// cup_type is cast to CupType in the name lookups.
	/// </summary>
	public int cup_type = 1;
	/// <summary>
	/// Every CupType case in GetCupName reads target_schedule_value through .Value, and the
	/// SCHEDULE and REGULATION cases of GetCupPhaseName read target_phase_id the same way, so a
	/// null in either throws InvalidOperationException there.
	/// </summary>
	public int? target_schedule_value = 1;
	public int? target_phase_id = 1;

	public OtherUser other_user = new OtherUser();

	public int user_score = 0;
	public int opponent_score = 0;
	public int user_formation = 0;
	public int opponent_formation = 0;
	public int user_possession = 0;
	public int opponent_possession = 0;
	public int user_skill = 0;
	public int opponent_skill = 0;
	public int user_shoot = 0;
	public int opponent_shoot = 0;
	public int user_set_play = 0;
	public int opponent_set_play = 0;
	/// <summary>
	/// The scorer and rating lists start null rather than empty, so readers must check for null
	/// before iterating.
	/// </summary>
	public List<ScorerFootballer> user_scorer_footballers = null;
	public List<ScorerFootballer> opponent_scorer_footballers = null;
	public List<Rating> user_rating_footballers = null;
	public List<Rating> opponent_rating_footballers = null;

	/// <summary>
	/// Returns the schedule record's name; a missing record or a cup_type outside the three cases
	/// leaves the result as string.Empty.
	/// </summary>
	public string GetCupName()
	{
		string str = string.Empty;
		switch((CupType)cup_type) {
		case CupType.SCHEDULE:
			CupScheduleData cupScheduleData = CupScheduleDataManager.Get(target_schedule_value.Value);
			if(cupScheduleData != null) {
				str = cupScheduleData.name;
			}
			break;
		case CupType.REGULATION:
			RegulationCupScheduleData recsd = RegulationCupScheduleDataManager.Get(target_schedule_value.Value);
			if(recsd != null) {
				str = recsd.name;
			}
			break;
		case CupType.CHALLENGE:
			ChallengeCupScheduleData ccsd = ChallengeCupScheduleDataManager.Get(target_schedule_value.Value);
			if(ccsd != null) {
				str = ccsd.name;
			}
			break;
		}
		return str;
	}

	/// <summary>
	/// SCHEDULE and REGULATION use the phase record's GetPhaseName; CHALLENGE does no phase lookup
	/// and returns the cup name, so both getters give the same text for that type.
	/// </summary>
	public string GetCupPhaseName()
	{
		string str = string.Empty;
		switch((CupType)cup_type) {
		case CupType.SCHEDULE:
			CupPhaseData cupPhaseData = CupPhaseDataManager.Get(target_phase_id.Value);
			if(cupPhaseData != null) {
				str = cupPhaseData.GetPhaseName();
			}
			break;
		case CupType.REGULATION:
			RegulationCupPhaseData recpd = RegulationCupPhaseDataManager.Get(target_phase_id.Value);
			if(recpd != null) {
				str = recpd.GetPhaseName();
			}
			break;
		case CupType.CHALLENGE:
			str = GetCupName();
			break;
		}
		return str;
	}

	public int GetUserScore()
	{
		return user_score;
	}

	public int GetOpponentScore()
	{
		return opponent_score;
	}

	//ポゼッション値の取得
	public int GetUserPossession() {
		return user_possession;
	}

	//ポゼッション値の取得
	public int GetOpponentPossession() {
		return opponent_possession;
	}

	//スキル値の取得
	public int GetUserSkills() {
		return user_skill;
	}

	//スキル値の取得
	public int GetOpponentSkills() {
		return opponent_skill;
	}

	//シュート値の取得
	public int GetUserShoots() {
		return user_shoot;
	}

	//シュート値の取得
	public int GetOpponentShoots() {
		return opponent_shoot;
	}

	//セットプレー値の取得
	public int GetUserSetPlay() {
		return user_set_play;
	}

	//セットプレー値の取得
	public int GetOpponentSetPlay() {
		return opponent_set_play;
	}
}

/// <summary>
/// 現在実行中のカップ.
/// </summary>
[JsonSerializable]
public class CurrentCup {
	public int cup_type = 0;
	public int? target_schedule_value;
	public int? target_phase_id;
	public int rank_group = 0;
	public int? is_halfway = null;

	//ステータス
	public int status = (int)STATUS.INVALID;

	/// <summary>
	/// status stores one of these values as a plain int, so it is compared through a cast such as
	/// (int)STATUS.READY; new instances start at INVALID.
	/// </summary>
	public enum STATUS: int {
		//不正な値
		INVALID = 0,

		//試合受け取り可
		READY = 1,

		//試合計算済み
		CALCULATE = 2,

		//参加済み
		ALREADY = 3
	};

	//WebAPIから取得したかのフラグ
	[JsonNonSerializedAttribute]
	public bool is_login_api = false;

	/// <summary>
	/// 途中入場したか.
	/// </summary>
	/// <returns>The middle entry.</returns>
	public bool IsMiddleEntry() {
		// Only is_halfway equal to 1 counts as a middle entry; null, 0 or any other value gives
		// false.
		if(is_halfway != null) {
			return is_halfway.Value == 1;
		}
		return false;
	}
}

/// <summary>
/// フリー引力ガチャデータクラス.
/// </summary>
[JsonSerializable]
public class DayFreeGachaData {
	/// <summary>
	/// Index.
	/// </summary>
	public enum Index {
		None = 0, // クライアント側で使用中(currentは無い)
		Today,	// 今日中
		NextDay,	// 明日(になったという情報も含める)
	};
	public int is_free;
	public string start_at;
	public string end_at;
}

/// <summary>
/// 終了したカップの結果.
/// </summary>
[JsonSerializable]
public class FinishedCupResult {
	public int cup_type;
	public int? target_schedule_value;
	public int? target_phase_id;
	public int phase_ranking;
	public int rank_group;
	public List<AwardItem> cup_award_items;
	public List<AwardItem> cup_phase_award_items;

	[JsonNonSerializedAttribute]
	public bool is_win_without_playing = false;

	public string GetCupName()
	{
		string str = string.Empty;
		switch((CupType)cup_type) {
		case CupType.SCHEDULE:
			CupScheduleData cupScheduleData = CupScheduleDataManager.Get(target_schedule_value.Value);
			if(cupScheduleData != null) {
				str = cupScheduleData.name;
			}
			break;
		case CupType.REGULATION:
			RegulationCupScheduleData recsd = RegulationCupScheduleDataManager.Get(target_schedule_value.Value);
			if(recsd != null) {
				str = recsd.name;
			}
			break;
		case CupType.CHALLENGE:
			ChallengeCupScheduleData ccsd = ChallengeCupScheduleDataManager.Get(target_schedule_value.Value);
			if(ccsd != null) {
				str = ccsd.name;
			}
			break;
		}
		return str;
	}

	public string GetCupPhaseName()
	{
		string str = string.Empty;
		switch((CupType)cup_type) {
		case CupType.SCHEDULE:
			CupPhaseData cupPhaseData = CupPhaseDataManager.Get(target_phase_id.Value);
			if(cupPhaseData != null) {
				str = cupPhaseData.GetPhaseName();
			}
			break;
		case CupType.REGULATION:
			RegulationCupPhaseData recpd = RegulationCupPhaseDataManager.Get(target_phase_id.Value);
			if(recpd != null) {
				str = recpd.GetPhaseName();
			}
			break;
		case CupType.CHALLENGE:
			str = GetCupName();
			break;
		}
		return str;
	}

	/// <summary>
	/// 負けた状態で終了しているかどうかをチェックする.
	/// </summary>
	/// <returns>false：終了していない or 勝ち / true：負けて終了</returns>
	public bool IsLost() {
		// Starts false, so a missing schedule or phase record, an unmatched cup type and every
		// CHALLENGE result all report not lost.
		bool result = false;
		switch((CupType)cup_type) {
		case CupType.SCHEDULE:	// 国内
			CupScheduleData cupScheduleData = CupScheduleDataManager.Get(target_schedule_value.Value);
			if(cupScheduleData != null && cupScheduleData.world_cup_type == 1) {
				CupPhaseData cupPhaseData = CupPhaseDataManager.Get(target_phase_id.Value);
				// Only schedule cups with world_cup_type 1 are checked, and only in phases below
				// CupScene.FINAL_PHASE_IN_COUNTRY. There a phase_ranking of 0 or above
				// upper_user_count means a loss: with upper_user_count 4, ranking 5 or 0 gives
				// true and ranking 3 gives false.
				if(cupPhaseData != null && cupPhaseData.phase_number < CupScene.FINAL_PHASE_IN_COUNTRY) {
					// 国内ラウンド以外
					// 勝ち抜け対象ではないので負けてなければ終了
					if(phase_ranking == 0 || phase_ranking > cupPhaseData.upper_user_count) {
						result = true;
					}
				}
			}
			break;
		case CupType.REGULATION:	// レギュレーション
			RegulationCupScheduleData recsd = RegulationCupScheduleDataManager.Get(target_schedule_value.Value);
			RegulationCupPhaseData recpd = RegulationCupPhaseDataManager.Get(target_phase_id.Value);
			// Regulation cups apply the same ranking rule in every phase numbered below
			// GetPhaseMax; the top phase never reports a loss.
			if(recsd != null && recpd != null && recpd.phase_number < recsd.GetPhaseMax()) {
				// 最高フェイズ以外
				// 勝ち抜け対象ではないので負けてなければ終了
				if(phase_ranking == 0 || phase_ranking > recpd.upper_user_count) {
					result = true;
				}
			}
			break;
		case CupType.CHALLENGE:	// 挑戦
			break;
		}

		return result;
	}

	public int GetAwardNum()
	{
		int awardCount = 0;
		if(cup_award_items != null) {
			awardCount += cup_award_items.Count;
		}
		if(cup_phase_award_items != null) {
			awardCount += cup_phase_award_items.Count;
		}
		return awardCount;
	}

	/// <summary>
	/// Indexes cup_award_items and then cup_phase_award_items as if concatenated, matching the
	/// total from GetAwardNum. With 2 cup items and 3 phase items, id 3 returns phase item 1. With
	/// only one list present, id indexes it directly; with both null the result is null, and an id
	/// out of range throws from the List indexer.
	/// </summary>
	public AwardItem GetAwardItem(int id)
	{
		AwardItem item = null;
		if(cup_award_items != null && cup_phase_award_items != null) {
			if(id < cup_award_items.Count) {
				item = cup_award_items[id];
			} else {
				item = cup_phase_award_items[id - cup_award_items.Count];
			}
		} else if(cup_award_items != null) {
			item = cup_award_items[id];
		} else if(cup_phase_award_items != null) {
			item = cup_phase_award_items[id];
		}
		return item;
	}

	/// <summary>
	/// For CHALLENGE, a phase_ranking of 0 with at least one award means a win without a match:
	/// is_win_without_playing is set and true is returned, while no awards returns false. Other cup
	/// types return false only for phase_ranking 0. The flag is only ever set to true here, never
	/// reset.
	/// </summary>
	public bool IsPlayMatch()
	{
		bool result = true;
		if(cup_type == (int)CupType.CHALLENGE) {
			if(phase_ranking == 0) {
				if(GetAwardNum() != 0) {
					// 勝利で確定
					is_win_without_playing = true;
				} else {
					// 参加していないので負けで確定
					result = false;
				}
			}
		} else {
			if(phase_ranking == 0) {
				result = false;
			}
		}

		return result;
	}
}
