/*
 * Defines the enums shared by the partial FinishPattern class: outcomes, shot types, attack steps,
 * player roles and skill emission steps. It also holds the dispatcher that turns m_FinishPatternID
 * into the coroutine that plays and scores that attack. Mirrored patterns set m_ReverseFlag and
 * then run their counterpart. Intercepted swaps attack and defence, picks a follow-up pattern from
 * cutscene data, moves skill-emission slot 2 into slot 1 and calls the dispatcher again.
 * FinishPatternUtil supplies a skill-ratio lookup wrapped in SKillSet, set-play ID constants and
 * role-index reversal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using DataBase;
using UtilityLibrary;

/// <summary>
/// フィニッシュパターン、当たり判定、成功アニメーション選択
/// </summary>
public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Only the first three members have explicit values, so the rest count on from 2: ShotFailed
    /// is 3, ShotSaved 4, Goaled 5, Fouled 6 and Offside 7.
    /// </summary>
    public enum Result
    {
        InitiateFailed = 0,				//攻撃開始失敗
        AssistFailed = 1,				//アシスト失敗
        KeeperCaughtLastPass = 2,		//キーパーにアシストカットされた
        ShotFailed,						//シュート失敗
        ShotSaved,						//キーパーセーブ
        Goaled,							//ゴール成功
        Fouled,                         //PKシュートファウル
        Offside,                        //オフサイド
    }
        
	/// <summary>
	/// Only Kick is numbered, so the others follow on in order from 0 to 11 (ShortRangeFK).
	/// </summary>
	public enum ShotType
	{
		Kick = 0,		// 足シュート
		Head,			// ヘディングシュート
		DiveToCross,	// ダイビングクロス
		DivingHead, 	// ダイビングヘッド
		DirectShot,		// ダイレクトシュート
		ControlShot,	// トラップシュート
		Counter,		// 無人のゴールにトラップ無しシュート
		KickOrHead,		// キック、ヘディング共用シュート
		FreeKick,		// フリーキック
        PK,             // PK
        OneOnOne,       // 1対1
        ShortRangeFK,   // ショートレンジFK

	};

    /// <summary>
    /// AS_MAX is an alias of AS_14, not a separate value, and INVALID (-1) lies outside the 1 to 14
    /// range.
    /// </summary>
    public enum AttackStep
    {
        AS_01 = 1,
        AS_02 = 2,
        AS_03 = 3,
        AS_04 = 4,
        AS_05 = 5,
        AS_06 = 6,
        AS_07 = 7,
        AS_08 = 8,
        AS_09 = 9,
        AS_10 = 10,
        AS_11 = 11,
        AS_12 = 12,
        AS_13 = 13,
        AS_14 = 14,
        AS_MAX = AS_14,
        INVALID = -1,
    }

    /// <summary>
    /// Max (17) is one past the last real role, OtherOpponentD (16).
    /// </summary>
    public enum PlayerRole
    {
        // 参加選手
        Dummy = 0,
        Keeper = 1,		//キーパー
        Initiator = 2,           //お膳立て役				:0
        InitiatorOpponent = 3,   //妨害役					:1
        LastPasser = 4,          //最後にパスを出す役		:2
        LastPasserOpponent = 5,  //最後にパスをカットする役	:3
        Shooter = 6,             //シュートを撃つ役			:4
        ShooterOpponent = 7,     //シュートを妨害する役		:5
        SecondFreeKicker = 8,
        OtherAttackerA = 9,
        OtherOpponentA = 10,
        OtherAttackerB = 11,
        OtherOpponentB = 12,
        OtherAttackerC = 13,
        OtherOpponentC = 14,
        OtherAttackerD = 15,
        OtherOpponentD = 16,
        Max = 17,
    }
    
    /// <summary>
    /// The per-way numbering jumps from way 7 to way 11, but the values stay consecutive: odd
    /// values 1 to 19 are attack steps and even values 2 to 20 are defence steps.
    /// </summary>
    public enum SkillEmitStep
    {
        None = 0,															//指定しない
        EmitStep_Offense1 = 1,   											//1waye目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense1 = 2,  											//1way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense2 = 3,												//2way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense2 = 4,  											//2way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense3 = 5,												//3way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense3 = 6,  											//3way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense4 = 7,    											//4way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense4 = 8,   											//4way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense5 = 9,    											//5way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense5 = 10,  											//5way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense6 = 11,												//6way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense6 = 12,											//6way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense7 = 13,												//7way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense7 = 14,											//7way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense11 = 15,											//11way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense11 = 16,  								           	//11way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense12 = 17,   								           	//12way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense12 = 18,  								           	//12way目迎撃(1対1の対決情報の入手はここで行う)
        EmitStep_Offense13 = 19,   								           	//13way目攻撃(1対1の対決情報などはここで変動しない)
        EmitStep_Deffense13 = 20,  								           	//13way目迎撃(1対1の対決情報の入手はここで行う)
        Unbreakable = 21,     											    //このステップは、影響を受けない
        Max = 22,
    }

	//オッズやデバックログに利用する情報
	[System.Serializable]
	[JsonSerializable]
	public struct SuccessRateLog
	{
		public int m_AttackPower;			//攻撃力 + 評価(攻撃) + 意欲
		public int m_AttackSkillIntensity;  //攻撃スキルの強度 
		public int m_DefensePower;			//防御力 + 評価(守備) + 意欲
		public bool m_IsEmitDefenseSkill; 	//守備側がスキルを発動したかどうか 
	}

    //成功率算出に重み付けされた計算に使われるパラメータタイプ
    public enum SuccessRateType
    {
        /// <summary>
        /// 攻撃側が使う通常の能力値
        /// </summary>
        ATTACK_PARAM = 0,
        
        /// <summary>
        /// 攻撃がスキルの場合、成功率算出にスキルレベルも加味される
        /// </summary>
        ATTACK_SKILL,
        
        /// <summary>
        /// 防御側が使う通常の能力値
        /// </summary>
        DEFENSE_PARAM,
    }

    /// <summary>
    /// 右からの4人カウンターを反転して再生する
    /// </summary>
    private IEnumerator LtoC_FourPlayersCounter()
    {
        // The flag must be set before the right-side pattern starts, so that it plays mirrored.
        m_ReverseFlag = true;
        // Waits until the whole right-side pattern, including its result, has finished.
        yield return StartCoroutine(RtoC_FourPlayersCounter());
        yield return true;
    }

    /// <summary>
    /// 左から右へのサイドチェンジ攻撃
    /// </summary>
    private IEnumerator LtoR_SideChangeAttack()
    {
        m_WhichTypeOfShot = ShotType.Kick;

        // Each duel overwrites is_success, so only the fifth duel decides the branch below. Duel n
        // is paired with EmitStep_Offense n and EmitStep_Deffense n, and only the fifth call
        // passes true as its last argument.
        bool is_success = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        is_success = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        is_success = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        is_success = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, false);
        is_success = vsFieldPlayer(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5, true);

        //スキルが発動していなければファウル判定
        if (m_SkillEmitData[9] == null && m_SkillEmitData[10] == null
            && MatchConstantDataManager.Get("SIDECHANGE_ATTACK_FOUL_THRESHOLD").intValue >= m_degreesOfSuccess[5])
        {
            // Reached only when skill slots 9 and 10 are both empty (9 and 10 are the values of
            // EmitStep_Offense5 and EmitStep_Deffense5) and m_degreesOfSuccess[5] is at or below
            // the constant SIDECHANGE_ATTACK_FOUL_THRESHOLD.
            bool is_fouled = isFouled(m_FinishPatternID, 5, ShotType.PK);
            if (is_fouled)
            {
                setNoneSelectPlayer(6);
                m_LevelOfSuccess = Result.Fouled;
                yield return StartCoroutine(PenaltyKick());
                // Ends here so that the keeper duel and result below never run after a penalty
                // kick.
                yield break;
            }
        }

        if (is_success)
        {
            // Runs only when the fifth duel succeeded. Step 6 is the shot against the keeper, and
            // its result alone decides Goaled or ShotSaved.
            is_success = vsKeeper(m_FinishPatternID, 6, ShotType.Kick, SkillEmitStep.EmitStep_Offense6, SkillEmitStep.EmitStep_Deffense6);
            m_LevelOfSuccess = is_success ? Result.Goaled : Result.ShotSaved;
            if (is_success)
            {
                // Goal is credited to m_ShooterID only on a goal, not on a save.
                Goal(m_ShooterID);
            }
        }
        else
        {
            // A failed fifth duel ends the attack before the keeper is involved.
            m_LevelOfSuccess = Result.ShotFailed;
        }
        yield return true;
    }

    /// <summary>
    /// 左から右へのサイドチェンジ攻撃を反転して再生する
    /// </summary>
    private IEnumerator RtoL_SideChangeAttack()
    {
        // Same mirroring as the four-player counter: flag first, then the left-to-right pattern.
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoR_SideChangeAttack());
        yield return true;
    }

    /// <summary>
    /// インターセプト後、攻守を入れ替えて次のフィニッシュパターンを再生する
    /// </summary>
    private IEnumerator Intercepted()
    {
        // Clears the six field roles of the old attack so no player keeps a role in the new one.
        setPlayerRole(PlayerRole.Initiator, 0);
        setPlayerRole(PlayerRole.InitiatorOpponent, 0);
        setPlayerRole(PlayerRole.LastPasser, 0);
        setPlayerRole(PlayerRole.LastPasserOpponent, 0);
        setPlayerRole(PlayerRole.Shooter, 0);
        setPlayerRole(PlayerRole.ShooterOpponent, 0);
        // Reset because the follow-up pattern is chosen fresh and plays unmirrored unless it sets
        // the flag itself.
        m_ReverseFlag = false;

        //攻守交代
        if (m_IsPlayerTeamOffence)
        {
            // The side that was attacking now defends, so its own goalkeeper takes the Keeper
            // role.
            m_IsPlayerTeamOffence = false;
            setPlayerRole(PlayerRole.Keeper, m_PlayerTeam.GetGoalKeeperMemberID());
        }
        else
        {
            m_IsPlayerTeamOffence = true;
            setPlayerRole(PlayerRole.Keeper, m_OpposingTeam.GetGoalKeeperMemberID());
        }

        // The current pattern's cutscene names the cutscene to play after the interception, and
        // the next pattern is drawn from that cutscene's patterns.
        int cutscene_id = FinishPatternUtil.FinishPatternIDtoCutSceneID(m_FinishPatternID);
        FinishPatternCutScenesData cutscene_data = FinishPatternCutScenesDataManager.GetCutSceneData(cutscene_id);
        FinishPatternsData[] next_patterns = FinishPatternsDataManager.GetFinishPatternsDataFromCutSceneID(cutscene_data.cutscene_id_after_intercept);
        // A roll of 0 to 99 modulo the count picks the index. With 3 patterns, index 0 gets 34 of
        // the 100 rolls and indexes 1 and 2 get 33 each. An empty array makes the modulo throw
        // DivideByZeroException.
        int next_pattern_id = next_patterns[RandomEx.Range(0, 100) % next_patterns.Length].id;
        m_FinishPatternID = next_pattern_id;

        // Clears the chance log so the new attack is logged from scratch.
        m_ChanceResultLog.m_Shooter = 0;
        m_ChanceResultLog.m_LastPasser = 0;
        m_ChanceResultLog.m_ShooterOpponent = 0;
        m_ChanceResultLog.m_OffencePlayer = new List<int>();
        m_ChanceResultLog.m_DefencePlayer = new List<int>();
        m_ChanceResultLog.m_GroupOffencePlayer = new List<int>();
        m_ChanceResultLog.m_GroupDefencePlayer = new List<int>();

        //インターセプト時のスキル発動情報を1番目に移す
        m_SkillEmitData[1] = m_SkillEmitData[2];
        // Unlike the other slot-1 values, the position data is not copied from slot 2. It is read
        // from the first step-1 entry of the post-intercept cutscene, because the play continues
        // in a different cutscene.
        m_SkillEmitPosData[1] = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(cutscene_data.cutscene_id_after_intercept, 1)[0];
        m_SkillEmitMemberIDArray[1] = m_SkillEmitMemberIDArray[2];
        m_SkillEmitSkillIDArray[1] = m_SkillEmitSkillIDArray[2];
        // Slot 2 is emptied so the interception's skill is not counted again at step 2 of the new
        // pattern.
        m_SkillEmitData[2] = null;
        m_SkillEmitPosData[2] = null;
        m_SkillEmitMemberIDArray[2] = 0;
        m_SkillEmitSkillIDArray[2] = 0;

        // The interceptor takes the first attacking role among the first two step-1 selections. If
        // neither is an attacking selection, the interceptor gets no role.
        FinishPatternPlayerSelection[] selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(next_pattern_id, 1, 0);
        if (selections.Length > 0)
        {
            if (isOffencePlayerSelection(selections[0]))
            {
                setPlayerRole((PlayerRole)selections[0].player_role, m_InterceptorID);
                updateSelectionResultLog(m_InterceptorID, selections[0]);
            }
            else if (selections.Length > 1 && isOffencePlayerSelection(selections[1]))
            {
                setPlayerRole((PlayerRole)selections[1].player_role, m_InterceptorID);
                updateSelectionResultLog(m_InterceptorID, selections[1]);
            }
        }

        // Re-enters the dispatcher with the new ID. If that pattern is intercepted too, this path
        // runs again.
        yield return StartCoroutine(CalculateCutSceneResult());
    }

    /// <summary>
    /// フィニッシュパターンIDに応じた攻撃を再生する
    /// </summary>
    public IEnumerator CalculateCutSceneResult()
    {
        // Kept in step with m_FinishPatternID before dispatch, including in the fallback below.
        m_refTacticsSkillFinishPatternID = m_FinishPatternID;
        switch (m_FinishPatternID)
        {
            case 0: yield return StartCoroutine(CtoC_Counter()); break;
            case 1: yield return StartCoroutine(CtoC_Through()); break;
            case 2: yield return StartCoroutine(CtoC_Dribble()); break;
            case 3: yield return StartCoroutine(CtoC_Middle()); break;
            case 4: yield return StartCoroutine(CtoC_PostPlay()); break;
            case 5: yield return StartCoroutine(CtoR_Centering()); break;
            case 6: yield return StartCoroutine(RtoC_Cross()); break;
            case 7: yield return StartCoroutine(LtoC_Cross_backpass()); break;
            case 8: yield return StartCoroutine(RtoC_Cross_backpass()); break;
            case 9: yield return StartCoroutine(LtoC_EarlyCross()); break;
            case 10: yield return StartCoroutine(RtoC_EarlyCross()); break;
            case 11: yield return StartCoroutine(LtoL_ShortPass()); break;
            case 12: yield return StartCoroutine(RtoR_ShortPass()); break;
            case 13: yield return StartCoroutine(CtoR_Direct()); break;
            case 14: yield return StartCoroutine(CtoR_OneTwo()); break;
            case 15: yield return StartCoroutine(CtoL_PostPlay()); break;
            case 16: yield return StartCoroutine(CtoR_PostPlay()); break;
            case 17: yield return StartCoroutine(LtoC_CutInDribble()); break;
            case 18: yield return StartCoroutine(RtoC_CutInDribble()); break;
            case 19: yield return StartCoroutine(LtoC_CutInShot()); break;
            case 20: yield return StartCoroutine(RtoC_CutInShot()); break;
            case 21: yield return StartCoroutine(LtoL_SideBackAttack()); break;
            case 22: yield return StartCoroutine(RtoR_SideBackAttack()); break;
            case 23: yield return StartCoroutine(L_CornerKick()); break;
            case 24: yield return StartCoroutine(R_CornerKick()); break;
            case 25: yield return StartCoroutine(L_ShortCorner()); break;
            case 26: yield return StartCoroutine(R_ShortCorner()); break;
            case 27: yield return StartCoroutine(LtoR_FarSideVolley()); break;
            case 28: yield return StartCoroutine(RtoL_FarSideVolley()); break;
            case 29: yield return StartCoroutine(LtoC_GrounderCross()); break;
            case 30: yield return StartCoroutine(RtoC_GrounderCross()); break;
            case 31: yield return StartCoroutine(LtoC_Volley()); break;
            case 32: yield return StartCoroutine(RtoC_Volley()); break;
            case 33: yield return StartCoroutine(LtoL_OneTwoThree()); break;
            case 34: yield return StartCoroutine(RtoR_OneTwoThree()); break;
            case 35: yield return StartCoroutine(CtoL_TwoTopCounter()); break;
            case 36: yield return StartCoroutine(CtoR_TwoTopCounter()); break;
            case 37: yield return StartCoroutine(LtoC_TikiTaka()); break;
            case 38: yield return StartCoroutine(RtoC_TikiTaka()); break;
            case 39: yield return StartCoroutine(LtoC_Decoy()); break;
            case 40: yield return StartCoroutine(RtoC_Decoy()); break;
            case 41: yield return StartCoroutine(RtoC_FourPlayersCounter()); break;
            case 42: yield return StartCoroutine(LtoC_FourPlayersCounter()); break;
            case 43: yield return StartCoroutine(LtoR_SideChangeAttack()); break;
            case 44: yield return StartCoroutine(RtoL_SideChangeAttack()); break;
            default:
                //未知のIDはカウンターとして扱う
                m_FinishPatternID = 0;
                // Both IDs are reset together so that tactics-skill lookups match the counter
                // pattern that actually plays.
                m_refTacticsSkillFinishPatternID = m_FinishPatternID;
                yield return StartCoroutine(CtoC_Counter());
                break;
        }
    }

}

public static class FinishPatternUtil
{
    /// <summary>
    /// Builds a SKillSet from the player's use ratio for the given logic skill. It returns false
    /// when the ratio is 0 or less; in that case Value and Id read 0.
    /// </summary>
    public static bool GetHigherSkillRatios(out SKillSet skill_set, Player player, int base_logic_skill_id)
    {
        skill_set = new SKillSet(GetHigherSkillValues(base_logic_skill_id, player.GetSkillUseRatioByLogicID));
        return skill_set.IsExist;
    }

    private static SkillValue[] GetHigherSkillValues(int base_logic_skill_id, Func<int, int> function)
    {
        List<SkillValue> skill_values = PoolSkillValues(base_logic_skill_id, function);
        // Sorted by value in descending order. PoolSkillValues yields at most one entry, so the
        // order has no effect yet.
        SkillValue[] top_skill_values = skill_values.OrderByDescending(dto => dto.skillValue).ToArray();
        return top_skill_values;
    }

    private static List<SkillValue> PoolSkillValues(int base_logic_skill_id, Func<int, int> function)
    {
        List<SkillValue> skill_values = new List<SkillValue>();
        int skill_value = 0;
        if (function != null)
        {
            skill_value = function(base_logic_skill_id);
        }

        // A ratio of 0 or less drops the skill. With no function, the skill is still added with a
        // value of 0, so IsExist is true but Value is 0.
        if (skill_value > 0 || function == null)
        {
            SkillValue skill_value_dto = new SkillValue(base_logic_skill_id, skill_value);
            skill_values.Add(skill_value_dto);
        }
        return skill_values;
    }

    /// <summary>
    /// Index accessors return 0 for a null array or an out-of-range index instead of throwing.
    /// Value and Id read index 0.
    /// </summary>
    public class SKillSet
    {
        private SkillValue[] skillValues;
        internal SKillSet(SkillValue[] skill_values)
        {
            skillValues = skill_values;
        }

        public bool IsExist
        {
            get { return skillValues != null && skillValues.Length > 0; }
        }
        public int Count
        {
            get { return skillValues != null ? skillValues.Length : 0; }
        }
        public int Value { get { return Values(0); } }
        public int Values(int index)
        {
            if (skillValues != null && index >= 0 && index < skillValues.Length)
            {
                return skillValues[index].skillValue;
            }
            return 0; 
        }


        public int Id { get { return Ids(0); } }
        public int Ids(int index)
        {
            if (skillValues != null && index >= 0 && index < skillValues.Length)
            {
                return skillValues[index].logicSkillId;
            }
            return 0; 
        }
    }

    /// <summary>
    /// Pairs a logic skill ID with the ratio or value read for it.
    /// </summary>
    internal class SkillValue
    {
        internal int logicSkillId;
        internal int skillValue;

        internal SkillValue(int skill_logic_id, int skill_value)
        {
            logicSkillId = skill_logic_id;
            skillValue = skill_value;
        }
    }

    /// <summary>
    /// 反則とセットプレーのフィニッシュパターンID (反則は 200+n、それに続くフリーキックは 100+n)
    /// </summary>
    public static class FinishPatternType
    {
        public const int Foul = 200 + 1;                // サイドでの反則
        public const int FoulNearPenaltyArea = 200 + 2; // ペナルティエリア付近での反則
        public const int IndirectFKShot = 104;          // 間接フリーキック
    }

    /*##########################################################################
     * フィニッシュパターン用ユーティリティメソッド集
     * ##########################################################################*/
    public static int FinishPatternIDtoCutSceneID(int finish_pattern_id)
    {
        //フィニッシュパターン毎に必ず一つのカットシーンが対応づけられている
        return FinishPatternsDataManager.Get(finish_pattern_id).finish_pattern_cutscene_id;
    }

    /// <summary>
    /// チーム内の配置を順序に応じて反転する
    /// このメソッドは1-2個目のキックオフの場合のみ利用される
    /// 新しい順序が付け加わった場合は修正が必要
    /// </summary>
    /// <returns>The role indexes from order.</returns>
    /// <param name="team_role_index">Team role index.</param>
    /// <param name="order">Order.</param>
    public static int[] ConvertRoleIndexesFromOrder(int[] team_role_index ,int order) 
    {
        if (team_role_index == null)
        {
            return null;
        }
        // The array is cloned so that the caller's array is never reordered.
        int[] converted_role_index = (int[])team_role_index.Clone();
        // Only order 2 reverses the copy, for example [1,2,3] becomes [3,2,1]. Any other order
        // returns an unchanged copy.
        if (order > 0 && order == 2)
        {
            Array.Reverse(converted_role_index);
        }
        return converted_role_index;
    }

}
