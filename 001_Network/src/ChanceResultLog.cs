//----------------------------------------------------------------------------
/*!
\file EvaluationLog.cs
*/
//----------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collects who took part in one scoring chance and, in LogUpdate, turns those roles and the result
/// into per-player evaluation counters. Fill the role fields and lists first, call AddGroup1Players
/// if whole-team recording is wanted, then call LogUpdate once, because each call adds one to every
/// counter again. A member ID of 0 means no player and is never counted.
/// </summary>
public class ChanceResultLog
{
	public FinishPattern.Result m_Result; // シュートの結果
	public FinishPattern.Result m_PKResult; // PKの結果
	public FinishPattern.Result m_IndirectResult; // Indirectの結果
	public int m_Shooter; // シューター
	public int m_ShooterPK; // シューター(Goal or Saved時のPK)
	public int m_LastPasser; // ラストパス出し手
	public int m_GK; // GK
	public int m_GKPK; // GK(Goal or Saved時のPK)
	public int m_ShooterOpponent; // シューター敵
	public int m_FKFoul; // FK時の敵
	public int m_PKFoul; // PK時の敵
	public int m_ShooterBeforeFoul; // ファール前のシューター
	public int m_LastPassBeforeFoul; // ファール前のラストパス出し手
	public int m_UseSkillIntercept; // 使用したスキル(ラストパスカットを使用したか)
	public bool m_IsFouledIndirect; // (直前にIndirectによるファールがあったかどうか)
	public bool m_IsAddAllAttacker; // (出場していいる攻撃プレイヤー全員に記録するかどうか)
	public bool m_IsAddAllDefender; // (出場していいる守備プレイヤー全員に記録するかどうか)
	public List<int> m_OffencePlayer = new List<int>(); // ラストパスに関係した攻撃プレイヤー
	public List<int> m_GroupOffencePlayer = new List<int>(); // 出場している攻撃プレイヤー
	/// <summary>
	/// Derived by LogUpdate and private, so it stays empty while m_GroupOffencePlayer is empty.
	/// </summary>
	private List<int> m_outOfOffence = new List<int>(); // 関係者以外の攻撃プレイヤー
	public List<int> m_DefencePlayer = new List<int>(); // ラストパスに関係した守備プレイヤー
	public List<int> m_GroupDefencePlayer = new List<int>(); // 出場している守備プレイヤー
	public List<int> m_OutOfDefence = new List<int>(); // 関係者以外の守備プレイヤー
	public List<int> m_OffencePlayerInFoul = new List<int>(); // ラストパスに関係した攻撃プレイヤー(ファール前の記録)
	public List<int> m_DefencePlayerInFoul = new List<int>(); // ラストパスに関係した守備プレイヤー(ファール前の記録)
	public List<int> m_OutOfOffenceInFoul = new List<int>(); // 関係者以外の攻撃プレイヤー(ファール前の記録)
	public List<int> m_OutOfDefenceInFoul = new List<int>(); // 関係者以外の守備プレイヤー(ファール前の記録)
	public List<int> m_GroupOffencePlayerInFoul = new List<int>(); // 出場している攻撃プレイヤー(ファール前の記録)
	public List<int> m_GroupDefencePlayerInFoul = new List<int>(); // 出場している守備プレイヤー(ファール前の記録)
	/// <summary>
	/// Despite the label, entries are passed to countUp as member IDs, so this holds the IDs of
	/// players to credit with SKILL_COMMON; LogUpdate removes repeats before counting.
	/// </summary>
	public List<int> m_UseSkill = new List<int>(); // 使用したスキル種別

	/**
	 * 記録の作成
	 */
	public void LogUpdate(FinishPattern pattern)
	{
		// Each out-of list is the distinct group members minus the named roles and the
		// related-player list. Example: group {5, 7, 7, 9}, shooter 5, last passer 7 and an empty
		// m_OffencePlayer give {9}. When a group is empty, the matching out-of list keeps whatever
		// it held before.
		if(m_GroupOffencePlayer.Count > 0)
		{
			m_outOfOffence = m_GroupOffencePlayer.Distinct().Where(obj => (obj != m_Shooter && obj != m_ShooterPK && obj != m_LastPasser && !m_OffencePlayer.Contains(obj))).ToList();
		}
		if(m_GroupDefencePlayer.Count > 0)
		{
			m_OutOfDefence = m_GroupDefencePlayer.Distinct().Where(obj => (obj != m_ShooterOpponent && obj != m_GK && obj != m_GKPK && !m_DefencePlayer.Contains(obj))).ToList();
		}
		// The before-foul out-of lists are counted right away, whatever the result; the other
		// out-of lists wait for the result switch below.
		if(m_GroupOffencePlayerInFoul.Count > 0)
		{
			m_OutOfOffenceInFoul = m_GroupOffencePlayerInFoul.Distinct().Where(obj => (obj != m_ShooterBeforeFoul && obj != m_LastPassBeforeFoul && !m_OffencePlayerInFoul.Contains(obj))).ToList();
			countUpList(pattern, m_OutOfOffenceInFoul, PlayerEvaluationLog.Log.FOULED_OUT_OF_OFFENCE);
		}
		if(m_GroupDefencePlayerInFoul.Count > 0)
		{
			m_OutOfDefenceInFoul = m_GroupDefencePlayerInFoul.Distinct().Where(obj => (obj != m_FKFoul && obj != m_PKFoul && !m_DefencePlayerInFoul.Contains(obj))).ToList();
			countUpList(pattern, m_OutOfDefenceInFoul, PlayerEvaluationLog.Log.FOULED_OUT_OF_DEFENCE);
		}
		
		// These four foul roles are counted whenever set, independent of m_Result.
		if(m_ShooterBeforeFoul != 0)
		{
			countUp(pattern, m_ShooterBeforeFoul, PlayerEvaluationLog.Log.FOULED_SHOOTER);
		}
		if(m_LastPassBeforeFoul != 0)
		{
			countUp(pattern, m_LastPassBeforeFoul, PlayerEvaluationLog.Log.FOULED_LAST_PASS);
		}
		if(m_FKFoul != 0)
		{
			countUp(pattern, m_FKFoul, PlayerEvaluationLog.Log.FOULED_FK);
		}
		if(m_PKFoul != 0)
		{
			countUp(pattern, m_PKFoul, PlayerEvaluationLog.Log.FOULED_PK);
		}

		// Overwrites the field itself, so after this call m_Result holds the indirect result and
		// the switch below grades the chance by it.
		if(m_IsFouledIndirect)
		{
			m_Result = m_IndirectResult;
		}

		switch(m_Result)
		{
		// Goal and save credit the goalkeeper; a missed shot does not count m_GK.
		case FinishPattern.Result.Goaled: // ゴールの場合
			countUp(pattern, m_Shooter, PlayerEvaluationLog.Log.GOAL_SHOOTER);
			countUp(pattern, m_LastPasser, PlayerEvaluationLog.Log.GOAL_LAST_PASS);
			countUpList(pattern, m_OffencePlayer, PlayerEvaluationLog.Log.GOAL_OFFENCE_PLAYER);
			countUpList(pattern, m_outOfOffence, PlayerEvaluationLog.Log.GOAL_OUT_OF_OFFENCE);
			countUp(pattern, m_GK, PlayerEvaluationLog.Log.GOAL_GK);
			countUp(pattern, m_ShooterOpponent, PlayerEvaluationLog.Log.GOAL_SHOOTER_OPPONENT);
			countUpList(pattern, m_DefencePlayer, PlayerEvaluationLog.Log.GOAL_DEFENCE_PLAYER);
			countUpList(pattern, m_OutOfDefence, PlayerEvaluationLog.Log.GOAL_OUT_OF_DEFENCE);
			break;

		case FinishPattern.Result.ShotFailed: // シュートミスの場合
			countUp(pattern, m_Shooter, PlayerEvaluationLog.Log.SHOT_FAILED_SHOOTER);
			countUp(pattern, m_LastPasser, PlayerEvaluationLog.Log.SHOT_FAILED_LAST_PASS);
			countUpList(pattern, m_OffencePlayer, PlayerEvaluationLog.Log.SHOT_FAILED_OFFENCE_PLAYER);
			countUpList(pattern, m_outOfOffence, PlayerEvaluationLog.Log.SHOT_FAILED_OUT_OF_OFFENCE);
			countUp(pattern, m_ShooterOpponent, PlayerEvaluationLog.Log.SHOT_FAILED_SHOOTER_OPPONENT);
			countUpList(pattern, m_DefencePlayer, PlayerEvaluationLog.Log.SHOT_FAILED_DEFENCE_PLAYER);
			countUpList(pattern, m_OutOfDefence, PlayerEvaluationLog.Log.SHOT_FAILED_OUT_OF_DEFENCE);
			break;

		case FinishPattern.Result.ShotSaved: // シュートセーブの場合
			countUp(pattern, m_Shooter, PlayerEvaluationLog.Log.SHOT_SAVED_SHOOTER);
			countUp(pattern, m_LastPasser, PlayerEvaluationLog.Log.SHOT_SAVED_LAST_PASS);
			countUpList(pattern, m_OffencePlayer, PlayerEvaluationLog.Log.SHOT_SAVED_OFFENCE_PLAYER);
			countUpList(pattern, m_outOfOffence, PlayerEvaluationLog.Log.SHOT_SAVED_OUT_OF_OFFENCE);
			countUp(pattern, m_GK, PlayerEvaluationLog.Log.SHOT_SAVED_GK);
			countUp(pattern, m_ShooterOpponent, PlayerEvaluationLog.Log.SHOT_SAVED_SHOOTER_OPPONENT);
			countUpList(pattern, m_DefencePlayer, PlayerEvaluationLog.Log.SHOT_SAVED_DEFENCE_PLAYER);
			countUpList(pattern, m_OutOfDefence, PlayerEvaluationLog.Log.SHOT_SAVED_OUT_OF_DEFENCE);
			break;

		// Only the PK taker and PK goalkeeper are counted here; any m_PKResult other than Goaled,
		// including ShotFailed, is logged as a save.
		case FinishPattern.Result.Fouled: // ペナルティキックの場合
			if(m_PKResult == FinishPattern.Result.Goaled) // ゴールの場合
			{
				countUp(pattern, m_ShooterPK, PlayerEvaluationLog.Log.GOAL_SHOOTER_PK);
				countUp(pattern, m_GKPK, PlayerEvaluationLog.Log.GOAL_GKPK);
			}
			else // シュートセーブの場合
			{
				countUp(pattern, m_ShooterPK, PlayerEvaluationLog.Log.SHOT_SAVED_SHOOTER_PK);
				countUp(pattern, m_GKPK, PlayerEvaluationLog.Log.SHOT_SAVED_GKPK);
			}
			break;

		// Other results add no role counters, though the foul and skill counts still apply.
		default:
			break;
		}

		// m_UseSkillIntercept is counted inside this block, so it is credited only when m_UseSkill
		// is not null.
		if(m_UseSkill != null)
		{
			m_UseSkill = m_UseSkill.Distinct().ToList();
			countUpList(pattern, m_UseSkill, PlayerEvaluationLog.Log.SKILL_COMMON);
			countUp(pattern, m_UseSkillIntercept, PlayerEvaluationLog.Log.SKILL_INTERCEPT);
		}
	}

	/// <summary>
	/// A null list counts nothing; duplicates are not removed here, so an ID that appears twice in
	/// m_OffencePlayer is counted twice.
	/// </summary>
	private void countUpList(FinishPattern pattern, List<int> list, PlayerEvaluationLog.Log type)
	{
		if(list != null)
		{
			foreach(int ml in list)
			{
				countUp(pattern, ml, type);
			}
		}
	}

	/// <summary>
	/// Adds 1 to the counter at index (int)type of the player found through pattern.GetPlayerData;
	/// an ID of 0 or one with no matching player is skipped silently, and the player's log is
	/// created on first use.
	/// </summary>
	private void countUp(FinishPattern pattern, int member_id, PlayerEvaluationLog.Log type)
	{
		if(member_id == 0)
		{
			return;
		}
		Player player = pattern.GetPlayerData(member_id);
		if(player == null)
		{
			return;
		}
		if(player.IsCreatedEvaluationLog == false)
		{
			player.CreateEvaluationLog();
		}
		player.AddLogCount((int)type, 1);
	}

	/*
	 * アタッカーか守備かで全員記録するかどうかで使用するメンバー
	 */
	public void AddGroup1Players(FinishPattern pattern)
	{
		Team offence;
		Team defence;
		
		// m_IsPlayerTeamOffence decides the sides, so the player's team fills the offence group
		// when it attacks and the defence group otherwise.
		if(pattern.m_IsPlayerTeamOffence)
		{
			offence = pattern.m_PlayerTeam;
			defence = pattern.m_OpposingTeam;
		}
		else
		{
			defence = pattern.m_PlayerTeam;
			offence = pattern.m_OpposingTeam;
		}
		
		
		// Field player IDs are appended to whatever the group already holds and then deduplicated;
		// set m_IsAddAllAttacker and m_IsAddAllDefender before this call, and call it before
		// LogUpdate, which derives the out-of lists from these groups.
		if(m_IsAddAllAttacker)
		{
			m_GroupOffencePlayer.AddRange(offence.GetFieldPlayersMemberIDs());
			m_GroupOffencePlayer = m_GroupOffencePlayer.Distinct().ToList();
		}
		if(m_IsAddAllDefender)
		{
			m_GroupDefencePlayer.AddRange(defence.GetFieldPlayersMemberIDs());
			m_GroupDefencePlayer = m_GroupDefencePlayer.Distinct().ToList();
		}
	}
}
