/*
 * Picks which skill emitter, if any, fires at each skill-emit step of a finish-pattern cut scene,
 * and records each pick in four parallel per-step arrays: emitter, position, member id and skill
 * id. decisionSkillEmit gathers candidates from the position and emitter tables and filters them
 * by skill ratio, position group and prop rules through isDecisionPropFlag. It then runs up to two
 * weighted random draws through the two isSkillEmit overloads, and the goalkeeper gets an extra
 * remediesUnbreakable pass for damage-avoiding emitters. The shared m_skillSet field is
 * overwritten by every GetHigherSkillRatios call and read afterwards, so call order matters, and
 * updatePropFlag only ever raises flags. GetFinishPatternData and LoadFinishPatternData turn these
 * arrays and role ids into id-based data and back, and smaller helpers serve player selections,
 * energy logs, stat counters and booster multipliers.
 */
using DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilityLibrary;
using UnityEngine;

/// <summary>
/// フィニッシュパターン.
/// </summary>
public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// プロップのフラグ判定
    /// </summary>
    /// <param name="emit_data"></param>
    /// <param name="shot_type"></param>
    /// <param name="cut_scene_id"></param>
    /// <param name="skill_emit_step"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    private bool isDecisionPropFlag(SkillEmittersData emit_data, FinishPattern.ShotType shot_type, int cut_scene_id, int skill_emit_step, Player player)
    {
        // Under integer division prop_type / 10 == 1 holds for 10 through 19, so those emitters
        // are refused for a head shot.
        if (emit_data.prop_type / 10 == 1 && shot_type == FinishPattern.ShotType.Head)
        {
            return false;
        }

        // prop_type / 20 == 1 holds for 20 through 39 (10 through 19 give 0 here), so those
        // emitters are refused for a kick.
        if (emit_data.prop_type / 20 == 1 && shot_type == FinishPattern.ShotType.Kick)
        {
            return false;
        }

        // A continuation emitter qualifies only when the emitter whose id it names in
        // prop_continuous_from is already stored in some step slot of m_SkillEmitData.
        if (emit_data.prop_continuous_from > 0 &&
            m_SkillEmitData.Where(data => data != null).Select(data => data.id).Contains(emit_data.prop_continuous_from))
        {

            // This branch commits the emitter to the step slot without any random draw, as a side
            // effect of what looks like a filter check. decisionSkillEmit relies on that at its
            // m_SkillEmitData[skill_emit_step] != null check, which returns the committed
            // continuation ahead of the draws.
            updatePropFlag(emit_data, player);
            m_SkillEmitPosData[skill_emit_step] = SkillEmitPositionsDataManager.GetSkillEmitPositionsDataFromPositionID(emit_data.skill_emit_position_id);
            m_SkillEmitData[skill_emit_step] = emit_data;
            m_SkillEmitMemberIDArray[skill_emit_step] = player.mMemberID;
            m_SkillEmitSkillIDArray[skill_emit_step] = player.GetSkillDataIDByLogicID(emit_data.skill_logic_id);
            return true;
        }
        else
        {
            // A continuation whose predecessor was not chosen is never a candidate.
            if (emit_data.prop_continuous_from > 0)
            {
                return false;
            }



            // An intercept emitter is allowed only once: not yet intercepted, the cut scene exists
            // and is marked interceptable with the same value (1), and no interceptor id has been
            // assigned.
            if (emit_data.prop_intercept == 1)
            {
                if (!m_IsIntercepted)
                {
                    FinishPatternCutScenesData data = FinishPatternCutScenesDataManager.GetCutSceneData(cut_scene_id);
                    if (data != null && data.interceptable == emit_data.prop_intercept && m_InterceptorID == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Emitters with no continuation and no intercept property pass once the shot-type checks
        // above are cleared.
        return true;
    }

    /// <summary>
    /// フィニッシュパターン進行
    /// </summary>
    /// <param name="cut_scene_id"></param>
    /// <param name="skill_emit_step"></param>
    /// <param name="player"></param>
    /// <param name="shot_type"></param>
    /// <param name="energy_flag"></param>
    /// <returns></returns>
    private SkillEmittersData decisionSkillEmit(int cut_scene_id, int skill_emit_step, Player player, FinishPattern.ShotType shot_type, int energy_flag)
    {
        // A slot already holding an emitter with a positive id is reused as is; skillContinuous
        // and LoadFinishPatternData can fill it before this call. Only its flags are reapplied, so
        // the result for a step stays the same on repeated calls.
        if (m_SkillEmitData[skill_emit_step] != null && m_SkillEmitData[skill_emit_step].id > 0)
        {
            updatePropFlag(m_SkillEmitData[skill_emit_step], player);
            return m_SkillEmitData[skill_emit_step];
        }

        // This flag becomes true once a tried keeper candidate avoids damage. It then tells
        // remediesUnbreakable to skip its first phase, even when that draw failed.
        bool avoid_damage_flag = false;

        // No position rows for this cut scene and step means no emitter can fire here, so the
        // method returns null without touching any state.
        SkillEmitPositionsData[] positions_data = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(cut_scene_id, skill_emit_step);
        if (positions_data == null)
        {
            return null;
        }

        List<SkillEmittersData> emitters_data = new List<SkillEmittersData>();
        foreach (SkillEmitPositionsData positions_data_item in positions_data)
        {
            SkillEmittersData[] emitters_data_item = SkillEmittersDataManager.GetSkillEmittersData(positions_data_item.id);
            if (emitters_data_item == null)
            {
                continue;
            }
            foreach (SkillEmittersData emitter_data_item in emitters_data_item)
            {
                // The out target is the shared m_skillSet field, so after the loop it holds the
                // ratio of the last emitter checked, not of any chosen one.
                if (!FinishPatternUtil.GetHigherSkillRatios(out m_skillSet, player, emitter_data_item.skill_logic_id))
                {
                    continue;
                }
                if (!isContainEmitGroup1(emitter_data_item, player))
                {
                    continue;
                }
                // Besides filtering, this call can commit a continuation emitter into
                // m_SkillEmitData[skill_emit_step].
                if (!isDecisionPropFlag(emitter_data_item, shot_type, cut_scene_id, skill_emit_step, player))
                {
                    continue;
                }
                emitters_data.Add(emitter_data_item);
            }
        }
        // If a continuation was committed during the scan it wins outright: no sorting, no draw
        // and no keeper fallback.
        if (m_SkillEmitData[skill_emit_step] != null)
        {
            return m_SkillEmitData[skill_emit_step];
        }
        // getEmitSkillSortData decides the order; only the first two entries of its result are
        // ever drawn for.
        SkillEmittersData[] sorted_data = getEmitSkillSortData(emitters_data);

        // With no candidates the keeper still gets the fallback pass. Here emitters_data is empty
        // too, so remediesUnbreakable finds nothing to try.
        if (sorted_data.Length == 0)
        {
            if (player.mMemberID == m_TheGoalKeeperID)
            {
                remediesUnbreakable(player, avoid_damage_flag, emitters_data, energy_flag);
            }
            return null;
        }

        // skill_ratios is passed by ref through both draws, and each draw subtracts the previous
        // one's value, so the second draw only covers the chance the first did not.
        int skill_ratios = 0;
        int before_skill_ratio = 0;

        if (player.mMemberID == m_TheGoalKeeperID && sorted_data[0].prop_avoid_damage == 1)
        {
            avoid_damage_flag = true;
        }

        // The first draw uses a before_skill_ratio of 0, so any candidate with a positive ratio is
        // drawn for.
        if (isSkillEmit(sorted_data[0], skill_emit_step, player, ref skill_ratios, before_skill_ratio, energy_flag))
        {
            // Even after a successful pick the keeper may still lack a damage-avoiding skill, so
            // the fallback runs unless updatePropFlag already set m_isKeeperUnbreakable.
            if (player.mMemberID == m_TheGoalKeeperID && !m_isKeeperUnbreakable)
            {
                remediesUnbreakable(player, avoid_damage_flag, emitters_data, energy_flag);
            }
            return sorted_data[0];
        }

        // After the first isSkillEmit call, m_skillSet holds the first candidate's ratio, and the
        // second candidate is drawn only if its own ratio is strictly higher.
        before_skill_ratio = m_skillSet.Value;

        if (sorted_data.Length >= 2)
        {
            if (player.mMemberID == m_TheGoalKeeperID && sorted_data[1].prop_avoid_damage == 1)
            {
                avoid_damage_flag = true;
            }

            // Example with no tactics effects and possibility_scale 100 at full energy: the first
            // candidate computes 30, fails, and leaves skill_ratios at 30. A second candidate with
            // ratio 50 then computes 50 - 30 = 20, so its draw must land below 20.
            if (isSkillEmit(sorted_data[1], skill_emit_step, player, ref skill_ratios, before_skill_ratio, energy_flag))
            {
                if (player.mMemberID == m_TheGoalKeeperID && !m_isKeeperUnbreakable)
                {
                    remediesUnbreakable(player, avoid_damage_flag, emitters_data, energy_flag);
                }
                return sorted_data[1];
            }
        }

        // Both draws failed or there was only one candidate; the keeper fallback still gets a
        // chance before null is returned.
        if (player.mMemberID == m_TheGoalKeeperID && !m_isKeeperUnbreakable)
        {
            remediesUnbreakable(player, avoid_damage_flag, emitters_data, energy_flag);
        }

        return null;
    }

    /// <summary>
    /// Gives the goalkeeper a further chance at a damage-avoiding emitter from the step's filtered
    /// candidates. Phase one tries positive-intensity ones unless decision_unbreakable is set;
    /// phase two tries zero-intensity ones if the keeper is still not unbreakable. Both phases
    /// record into slot 21 instead of the caller's step.
    /// </summary>
    private void remediesUnbreakable(Player keeper, bool decision_unbreakable, List<SkillEmittersData> emitters_data, int energy_flag)
    {
        int skill_ratios = 0;
        // The do { } while (false) block lets break jump straight to phase two when phase one does
        // not apply.
        do
        {
            if (m_isKeeperUnbreakable)
            {
                break;
            }
            // decision_unbreakable is true when a candidate the caller already tried avoided
            // damage, so phase one is not repeated.
            if (decision_unbreakable)
            {
                break;
            }
            // ①強度が適正なパターンを優先
            List<SkillEmittersData> has_suitable_intensity_unbreakable_datas = emitters_data.Where(data => data.intensity > 0 && data.prop_avoid_damage == 1).ToList();
            if (has_suitable_intensity_unbreakable_datas.Count > 0)
            {
                SkillEmittersData emitters_data_item = null;
                int skill_ratio = 0;
                // Picks the candidate with the highest ratio. The strict > against a start of 0
                // skips ratios of 0 or less, and on a tie the earlier entry wins.
                foreach (SkillEmittersData data in has_suitable_intensity_unbreakable_datas)
                {
                    FinishPatternUtil.SKillSet skill_set;
                    if (FinishPatternUtil.GetHigherSkillRatios(out skill_set, keeper, data.skill_logic_id))
                    {
                        if (skill_set.Value > skill_ratio)
                        {
                            skill_ratio = skill_set.Value;
                            emitters_data_item = data;
                        }
                    }
                }
                // A successful phase-one draw returns immediately, so the zero-intensity phase
                // never runs.
                if (emitters_data_item != null && isSkillEmit(emitters_data_item, 21, keeper, ref skill_ratios, 0, energy_flag))
                {
                    return;
                }
            }
        }
        // ②強度が０のパターンも戻しておく。Keeper
        while (false);

        // This is true when phase one was skipped or failed, unless some earlier updatePropFlag
        // call set the flag.
        if (!m_isKeeperUnbreakable)
        {
            List<SkillEmittersData> zero_intensity_unbreakable_datas = emitters_data.Where(data => data.intensity == 0 && data.prop_avoid_damage == 1).ToList();
            if (zero_intensity_unbreakable_datas.Count > 0)
            {
                SkillEmittersData emitters_data_item = null;
                int skill_ratio = 0;
                // The ref accumulator is reset so phase two's chance is not reduced by phase one's
                // computed ratio.
                skill_ratios = 0;
                foreach (SkillEmittersData data in zero_intensity_unbreakable_datas)
                {
                    FinishPatternUtil.SKillSet skill_set;
                    if (FinishPatternUtil.GetHigherSkillRatios(out skill_set, keeper, data.skill_logic_id))
                    {
                        if (skill_set.Value > skill_ratio)
                        {
                            skill_ratio = skill_set.Value;
                            emitters_data_item = data;
                        }
                    }
                }
                if (emitters_data_item != null)
                {
                    // The result is ignored: phase two is the last attempt either way.
                    isSkillEmit(emitters_data_item, 21, keeper, ref skill_ratios, 0, energy_flag);
                }
            }
        }
    }

    /// <summary>
    /// 確率計算
    /// </summary>
    /// <param name="emitter_data"></param>
    /// <param name="skill_emit_step"></param>
    /// <param name="player"></param>
    /// <param name="skill_ratio"></param>
    /// <param name="before_skill_ratio"></param>
    /// <param name="energy_flag"></param>
    /// <returns></returns>
    private bool isSkillEmit(SkillEmittersData emitter_data, int skill_emit_step, Player player, ref int skill_ratio, int before_skill_ratio, int energy_flag)
    {
        // Refreshes the shared m_skillSet for this emitter; the overload called below reads
        // m_skillSet.Value, so this call must come first.
        if (FinishPatternUtil.GetHigherSkillRatios(out m_skillSet, player, emitter_data.skill_logic_id))
        {
            // In a match flagged mIsEmitShotAndGoal, an emitter of base prop type 1 used by a
            // player on the player team is committed without a draw. This path does not call
            // updatePropFlag, so priority, lead-to-shot and unbreakable flags stay as they were.
            if (m_TheGame.mIsEmitShotAndGoal &&
                player.mHisTeam == m_PlayerTeam &&
                emitter_data.GetBasePropType() == 1) // (ShotModeがシュートで、かつプレイヤーチームの得点の場合、FinkshPatternデータに依存しない)
            {
                // The four arrays are parallel and indexed by skill_emit_step; every commit in
                // this file writes all four together.
                m_SkillEmitData[skill_emit_step] = emitter_data;
                m_SkillEmitPosData[skill_emit_step] = SkillEmitPositionsDataManager.GetSkillEmitPositionsDataFromPositionID(emitter_data.skill_emit_position_id);
                m_SkillEmitMemberIDArray[skill_emit_step] = player.mMemberID;
                m_SkillEmitSkillIDArray[skill_emit_step] = player.GetSkillDataIDByLogicID(emitter_data.skill_logic_id);
                return true;
            }
            else if (before_skill_ratio < m_skillSet.Value
                && isSkillEmit(emitter_data, ref skill_ratio, player, energy_flag))
            {
                // Flags are updated before the slot is written, and only when the ratio beats
                // before_skill_ratio and the random draw succeeds.
                updatePropFlag(emitter_data, player);
                m_SkillEmitData[skill_emit_step] = emitter_data;
                m_SkillEmitPosData[skill_emit_step] = SkillEmitPositionsDataManager.GetSkillEmitPositionsDataFromPositionID(emitter_data.skill_emit_position_id);
                m_SkillEmitMemberIDArray[skill_emit_step] = player.mMemberID;
                m_SkillEmitSkillIDArray[skill_emit_step] = player.GetSkillDataIDByLogicID(emitter_data.skill_logic_id);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 確率計算
    /// </summary>
    /// <param name="emitter_data"></param>
    /// <param name="skill_ratio"></param>
    /// <param name="player"></param>
    /// <param name="energy_flag"></param>
    /// <returns></returns>
    private bool isSkillEmit(SkillEmittersData emitter_data, ref int skill_ratio, Player player, int energy_flag)
    {
        // The draw is taken before the mIsNoneSkill check, so it is consumed even when skills are
        // disabled. That early return also leaves the ref skill_ratio unchanged.
        int random_num = RandomEx.Range(0, 100); // 抽選
        if (m_TheGame != null && m_TheGame.mIsNoneSkill)
        {
            return false;
        }

        float weight_by_energy = 1f;

        // With energy_flag 0 the weight stays 1 and energy has no effect on the chance.
        if (energy_flag != 0)
        {
            // This starting value is always replaced by one of the two match constants below;
            // field players use one and every other player type uses the _GK one.
            float threshold = player.mMaxEnergy;
            if (player is FieldPlayer)
            {
                threshold = MatchConstantDataManager.GetFloatValue("STAMINA_USE_SKILLS_THRESHOLD");
            }
            else
            {
                threshold = MatchConstantDataManager.GetFloatValue("STAMINA_USE_SKILLS_THRESHOLD_GK");
            }

            // Example: max 100, threshold 40, energy 70 gives 1 - 30 / 60 = 0.5. Energy at the
            // threshold gives 0, and energy 10 gives -0.5, which makes the ratio negative. A
            // threshold at or above max energy leaves the weight at 1.
            if (threshold < player.mMaxEnergy)
            {
                weight_by_energy -= (player.mMaxEnergy - player.mEnergy) / (player.mMaxEnergy - threshold);
            }
        }

        // Example: ratio 60, weight 0.5, possibility_scale 100 gives (int)30 minus the incoming
        // skill_ratio. The int cast truncates toward zero, and the subtraction is how the second
        // draw in decisionSkillEmit is reduced.
        skill_ratio = (int)((m_skillSet.Value) * weight_by_energy * (emitter_data.possibility_scale / 100f)) - skill_ratio;

        // Tactics gains are applied after the subtraction, and the adjusted value is what the
        // caller's ref variable keeps for a later draw.
        setTacticsSkillParam2SkillRatio(player, ref skill_ratio, emitter_data);

        // The skill fires when the draw falls below the final ratio, so a higher ratio means a
        // higher chance.
        if (random_num < skill_ratio)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 戦術スキル参照による実行確率の上昇・減少
    /// </summary>
    /// <param name="player"></param>
    /// <param name="skill_ratio"></param>
    private void setTacticsSkillParam2SkillRatio(Player player, ref int skill_ratio, SkillEmittersData emitter_data)
    {
        // Without a game there are no team tactics to consult, and the ratio is left as computed.
        if (m_TheGame == null)
        {
            return;
        }

        // The trigger type comes from the cut scene of m_refTacticsSkillFinishPatternID, not from
        // m_FinishPatternID.
        FinishPatternsData fp_data = FinishPatternsDataManager.Get(m_refTacticsSkillFinishPatternID);
        FinishPatternCutScenesData cut_scene_data = FinishPatternCutScenesDataManager.Get(fp_data.finish_pattern_cutscene_id);
        TacticsSkillData.TriggerTacticsType trigger_tactics_type = cut_scene_data.trigger_tactics_type;
        bool is_offense = m_IsPlayerTeamOffence;

        // True when the player is one of the player team's owned footballers; it is passed as-is
        // to the player team and inverted for the opposing team.
        bool is_inside_skill = m_PlayerTeam.CheckBelongOwnedFootballer(player.OwnedFootballerID);

        // The player team is queried with the attack side and ownership as they stand, the
        // opposing team with both inverted, and the gains of both lists are summed into one ratio.
        List<List<TacticsSkillData>> active_tactics_skill_list_list = new List<List<TacticsSkillData>>()
        {
            m_PlayerTeam.FindActiveTacticsSkillList(trigger_tactics_type, is_offense, is_inside_skill),
            m_OpposingTeam.FindActiveTacticsSkillList(trigger_tactics_type, !is_offense, !is_inside_skill),
        };

        foreach (List<TacticsSkillData> active_tactics_skill_list in active_tactics_skill_list_list)
        {
            foreach (TacticsSkillData tactics_skill in active_tactics_skill_list)
            {
                // Only the ADD and SUB effect types change the ratio; any other effect type in the
                // lists is ignored here.
                if (tactics_skill.effect_type == TacticsSkillData.EffectType.SKILL_RATIO_ADD)
                {
                    skill_ratio += tactics_skill.gain;
                }
                else if (tactics_skill.effect_type == TacticsSkillData.EffectType.SKILL_RATIO_SUB)
                {
                    skill_ratio -= tactics_skill.gain;
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーからグループ１に該当するかのチェック
    /// </summary>
    /// <param name="emitter_data"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    private bool isContainEmitGroup1(SkillEmittersData emitter_data, Player player)
    {
        // Position category 4 is handled only through the group1_GK column, and every other
        // category goes through the field-player table below.
        if (emitter_data.group1_GK == 1 && player.mPositionCategory == 4)
        {
            return true;
        }
        else if (player.mPositionCategory == 4)
        {
            return false;
        }

        // The field player's mPositionType indexes the emitter's group-one array, where a value of
        // 1 marks the position as allowed.
        FieldPlayer field_player_data = GetFieldPlayerData(player.mMemberID);

        if (emitter_data.mPropFieldPlayerGroup1[(int)field_player_data.mPositionType] == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// グループ2に該当するかのチェック（とりあえずEMPTYか否か）
    /// </summary>
    /// <param name="emitter_data"></param>
    /// <returns></returns>
    private bool isContainEmitGroup2(SkillEmittersData emitter_data)
    {
        // True as soon as any of the first 18 group-two entries equals 1, and false when none
        // does.
        for (int count = 0; count < 18; ++count)
        {
            if (emitter_data.mPropFieldPlayerGroup2[count] == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pre-fills the slot of the follow-on emitter named by prop_continuous_to, so
    /// decisionSkillEmit at that step returns it directly through its id &gt; 0 check. A missing
    /// emitter or position row leaves every slot unchanged.
    /// </summary>
    private void skillContinuous(SkillEmittersData emit_data, Player player)
    {
        if (emit_data.prop_continuous_to != 0)
        {
            SkillEmittersData skill_continuous_data = SkillEmittersDataManager.GetSkillEmittersDataFromID(emit_data.prop_continuous_to);
            if (skill_continuous_data != null)
            {
                SkillEmitPositionsData positions_data = SkillEmitPositionsDataManager.GetSkillEmitPositionsDataFromPositionID(skill_continuous_data.skill_emit_position_id);
                if (positions_data != null)
                {
                    // The target slot is the follow-on emitter's own position step, not the
                    // current step, and the same player is recorded as its user.
                    m_SkillEmitData[positions_data.skill_emit_step] = skill_continuous_data;
                    m_SkillEmitPosData[positions_data.skill_emit_step] = SkillEmitPositionsDataManager.GetSkillEmitPositionsDataFromPositionID(skill_continuous_data.skill_emit_position_id);
                    m_SkillEmitMemberIDArray[positions_data.skill_emit_step] = player.mMemberID;
                    m_SkillEmitSkillIDArray[positions_data.skill_emit_step] = player.GetSkillDataIDByLogicID(skill_continuous_data.skill_logic_id);
                }
                else
                {
                }
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// Returns the first selection at attack_step whose offence side matches is_offensive_team, or
    /// null when the step has no array or no match.
    /// </summary>
    public FinishPatternPlayerSelection GetPlayerSelection(int attack_step, bool is_offensive_team)
    {
        FinishPatternPlayerSelection[] player_selection_array = m_PlayerSelections[attack_step];
        if (player_selection_array != null)
        {
            foreach (FinishPatternPlayerSelection player_selection in player_selection_array)
            {
                if (isOffencePlayerSelection(player_selection))
                {
                    if (is_offensive_team)
                    {
                        return player_selection;
                    }
                }
                else
                {
                    if (!is_offensive_team)
                    {
                        return player_selection;
                    }
                }
            }
        }
        return null;
    }

    public int GetPlayerEnergy(int attack_step, bool is_offensive_team)
    {
        if (is_offensive_team)
        {
            // The logged energy is truncated to an int; attack_step indexes the attacker or
            // defender log directly.
            return (int)m_attackerEnergyLog[attack_step];
        }
        else
        {
            return (int)m_defenderEnergyLog[attack_step];
        }
    }

    /// <summary>
    /// Credits the set-play count to whichever side m_IsPlayerTeamOffence says is attacking.
    /// </summary>
    private void countUpSetplay()
    {
        if (m_IsPlayerTeamOffence)
        {
            GameResult.PlayerTeamResult.mSetPlayCount++;
        }
        else
        {
            GameResult.OpposingTeamResult.mSetPlayCount++;
        }
    }

    /// <summary>
    /// Credits the shot count to the attacking side in the same way as countUpSetplay.
    /// </summary>
    private void countUpShot()
    {
        if (m_IsPlayerTeamOffence)
        {
            GameResult.PlayerTeamResult.mShootCount++;
        }
        else
        {
            GameResult.OpposingTeamResult.mShootCount++;
        }
    }

    /// <summary>
    /// 各成功率ログ等を更新
    /// </summary>
    /// <param name="emitter_data"></param>
    /// <param name="player"></param>
    private void updatePropFlag(SkillEmittersData emitter_data, Player player)
    {
        // Null is tolerated because decisionSkillEmit can pass an empty slot here.
        if (emitter_data == null)
        {
            return;
        }
        // Keeps the highest vs_keeper_priority seen so far; this and the two flags below are only
        // raised here, never lowered.
        if (m_VsKeeperPriority < emitter_data.vs_keeper_priority)
        {
            m_VsKeeperPriority = emitter_data.vs_keeper_priority;
        }
        if (emitter_data.prop_lead_to_shot == 1)
        {
            m_IsPropLeadToShot = true;
        }
        // Only the keeper identified by m_TheGoalKeeperID using a damage-avoiding emitter makes
        // the keeper unbreakable; this flag is what remediesUnbreakable checks.
        if (player != null && player.mMemberID == m_TheGoalKeeperID && emitter_data.prop_avoid_damage == 1)
        {
            m_isKeeperUnbreakable = true;
        }
    }

    /// <summary>
    /// Scans every entry and lets later matches overwrite earlier ones, so the last qualifying
    /// offence entry and the last defence entry win. The ref outputs are untouched when nothing
    /// qualifies.
    /// </summary>
    private void setPlayerSelection(Player attacker, FinishPatternPlayerSelection[] new_selection, ref FinishPatternPlayerSelection attacker_selection, ref FinishPatternPlayerSelection defender_selection)
    {
        for (int count = 0; count < new_selection.Length; ++count)
        {
            if (isOffencePlayerSelection(new_selection[count]))
            {
                // scene_type 0 offence entries apply to any attacker, including a null one.
                if (new_selection[count].scene_type == 0)
                {
                    attacker_selection = new_selection[count];
                }
                else if ((new_selection[count].scene_type == 1) && attacker != null)
                {
                    // scene_type 1 entries need a known attacker and match on player_type: 0 for a
                    // FieldPlayer, 1 for a GoalKeeper.
                    if (attacker is FieldPlayer && new_selection[count].player_type == 0)
                    {
                        attacker_selection = new_selection[count];
                    }
                    else if (attacker is GoalKeeper && new_selection[count].player_type == 1)
                    {
                        attacker_selection = new_selection[count];
                    }
                }
            }
            else
            {
                // Every non-offence entry is taken for the defender regardless of scene or player
                // type.
                defender_selection = new_selection[count];
            }
        }
    }

    /// <summary>
    /// Maps an offence skill-emit step back to its attack step through the static offence table.
    /// </summary>
    public static int GetAttackStepFromOffenseSkillEmitStep(int skill_emit_step)
    {
        return getAttackStepFromSkillEmitStep(skill_emit_step, m_OffenseSkillEmitStepsByAttackStep);
    }

    /// <summary>
    /// 5バックボーナスを考慮したカウンターアタックブースター値を返します。
    /// </summary>
    /// <param name="player"></param>
    private float fiveBackCounterAttackBooster(Player player)
    {
        // Returns 1.0 unless the finish pattern id is in the listed set and the team's
        // mRoleIndex[13] count equals the 5_BACK_LAST_LINE_NUMBER constant.
        float counter_attack_booster = 1.0f;

        if (m_FinishPatternID == 00 || m_FinishPatternID == 35 || m_FinishPatternID == 36)
        {
            int positions_player = player.mHisTeam.mRoleIndex[13].Length;
            if (positions_player == MatchConstantDataManager.Get("5_BACK_LAST_LINE_NUMBER").intValue)
            {
                // The constant is a percentage, so a stored 120 gives a multiplier of 1.2.
                counter_attack_booster = MatchConstantDataManager.Get("5_BACK_COUNTER_ATTACK_BOOSTER").floatValue / 100f;
            }
        }

        return counter_attack_booster;
    }

    public static int GetAttackStepFromDefenseSkillEmitStep(int skill_emit_step)
    {
        return getAttackStepFromSkillEmitStep(skill_emit_step, m_DefenseSkillEmitStepsByAttackStep);
    }

    /// <summary>
    /// Linear search over attack steps from AS_01 up to, but not including, 14; the first step
    /// whose mapped emit step matches wins. It returns 0 when none does, and the dictionary indexer
    /// throws if an attack step in that range has no entry.
    /// </summary>
    private static int getAttackStepFromSkillEmitStep(int skill_emit_step, Dictionary<FinishPattern.AttackStep, FinishPattern.SkillEmitStep> dic)
    {
        for (FinishPattern.AttackStep attack_step = FinishPattern.AttackStep.AS_01; (int)attack_step < 14; ++attack_step)
        {
            if ((int)dic[attack_step] == skill_emit_step)
            {
                return (int)attack_step;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 1.0 unless the finish pattern id is in the listed set and the team's selected
    /// formation index is 8 or 26, in which case the percentage constant is divided by 100.
    /// </summary>
    private float _1_1_CounterAttackBooster(Player player)
    {
        float counter_attack_booster = 1.0f;

        if (m_FinishPatternID == 00 || m_FinishPatternID == 35 || m_FinishPatternID == 36)
        {
            int formation_category_id = player.mHisTeam.SelectedFormationIndex;
            if (formation_category_id == 8 || formation_category_id == 26)
            {
                counter_attack_booster = MatchConstantDataManager.Get("X_X_1_1_COUNTER_ATTACK_BOOSTER").floatValue / 100f;
            }
        }

        return counter_attack_booster;
    }


    /// <summary>
    /// Same shape as fiveBackCounterAttackBooster, but for a different pair of finish pattern ids
    /// and with the tiki-taka defense constant.
    /// </summary>
    private float fiveBackTikiTakaDefenseBooster(Player player)
    {
        float tiki_taka_defense_booster = 1.0f;

        if (m_FinishPatternID == 37 || m_FinishPatternID == 38)
        {
            int positions_player = player.mHisTeam.mRoleIndex[13].Length;
            if (positions_player == MatchConstantDataManager.Get("5_BACK_LAST_LINE_NUMBER").intValue)
            {
                tiki_taka_defense_booster = MatchConstantDataManager.Get("5_BACK_TIKI_TAKA_DEFENSE_BOOSTER").floatValue / 100f;
            }
        }

        return tiki_taka_defense_booster;
    }

    /// <summary>
    /// The flag is true only when pattern data exists and its reverser_flag is nonzero; a missing
    /// row clears it.
    /// </summary>
    public void ResetReverseFlag()
    {
        FinishPatternsData fp_data = FinishPatternsDataManager.Get(m_FinishPatternID);
        if (fp_data != null && fp_data.reverser_flag != 0)
        {
            m_ReverseFlag = true;
        }
        else
        {
            m_ReverseFlag = false;
        }
    }

    /// <summary>
    /// フィニッシュパターン情報取得
    /// </summary>
    /// <returns></returns>
    public FinishPatternData GetFinishPatternData()
    {
        // Builds an id-only snapshot that LoadFinishPatternData can turn back into live state.
        FinishPatternData pattern_data = new FinishPatternData();

        pattern_data.chance_index = m_ChanceIndex;
        pattern_data.finish_pattern_id = m_FinishPatternID;
        pattern_data.when_it_happend = m_WhenItHappend;
        pattern_data.is_player_team_offence = m_IsPlayerTeamOffence;
        pattern_data.is_secondkickers_shot = m_IsSecondKickersShot;
        pattern_data.which_type_of_shot = (int)m_WhichTypeOfShot;
        pattern_data.level_of_success = (int)m_LevelOfSuccess;
        pattern_data.result_pk = (int)m_Result_PK;
        pattern_data.result_indirect_fk = (int)m_Result_IndirectFK;
        pattern_data.is_intercepted = m_IsIntercepted;
        pattern_data.emit_intercept_skill_id = m_EmitInterceptSkillID;
        pattern_data.reverse_flag = m_ReverseFlag;

        // Emitter and position objects are stored by id, with empty slots written as 0, so the
        // list keeps the array's length and slot order.
        if (m_SkillEmitData != null)
        {
            pattern_data.skill_emit_data = new List<int>();
            for (int count = 0; count < m_SkillEmitData.Length; ++count)
            {
                SkillEmittersData data = m_SkillEmitData[count];
                pattern_data.skill_emit_data.Add(data != null ? data.id : 0);
            }
        }
        if (m_SkillEmitPosData != null)
        {
            pattern_data.skill_emit_pos_data = new List<int>();
            for (int count = 0; count < m_SkillEmitPosData.Length; ++count)
            {
                SkillEmitPositionsData data = m_SkillEmitPosData[count];
                pattern_data.skill_emit_pos_data.Add(data != null ? data.id : 0);
            }
        }

        if (m_SkillEmitMemberIDArray != null)
        {
            pattern_data.skill_emit_member_id = new List<int>();
            pattern_data.skill_emit_member_id.AddRange(m_SkillEmitMemberIDArray);
        }
        if (m_SkillEmitSkillIDArray != null)
        {
            pattern_data.skill_emit_skill_id = new List<int>();
            pattern_data.skill_emit_skill_id.AddRange(m_SkillEmitSkillIDArray);
        }

        if (m_SuccessRateLog != null)
        {
            pattern_data.success_rate_log = new List<FinishPattern.SuccessRateLog>();
            pattern_data.success_rate_log.AddRange(m_SuccessRateLog);
        }

        // One string per attack step for all 14 steps; a step with no selections gives an empty
        // string.
        pattern_data.player_selections = new List<string>();
        for (int j = 0; j < 14; ++j)
        {
            string str = string.Empty;
            if (m_PlayerSelections[j] != null)
            {
                int count = m_PlayerSelections[j].Length;
                for (int i = 0; i < count; ++i)
                {
                    FinishPatternPlayerSelection data = m_PlayerSelections[j][i];
                    // Ids are joined with commas and null entries become 0; for example, a
                    // selection with id 5 followed by a null gives "5,0".
                    str += ((i > 0) ? ",": string.Empty) + (data != null ? data.id : 0);
                }
            }
            pattern_data.player_selections.Add(str);
        }

        pattern_data.initiator_id = m_InitiatorID;
        pattern_data.initiator_in_foul_scene_id = m_InitiatorInFoulSceneID;
        pattern_data.initiator_opponent_id = m_InitiatorOpponentID;
        pattern_data.initiator_opponent_in_foul_scene_id = m_InitiatorOpponentInFoulSceneID;
        pattern_data.last_passer_id = m_LastPasserID;
        pattern_data.last_passer_in_foul_scene_id = m_LastPasserInFoulSceneID;
        pattern_data.last_passer_opponent_id = m_LastPasserOpponentID;
        pattern_data.last_passer_opponent_in_foul_scene_id = m_LastPasserOpponentInFoulSceneID;
        pattern_data.shooter_id = m_ShooterID;
        pattern_data.shooter_pk_id = m_Shooter_PKID;
        pattern_data.shooter_in_foul_scene_id = m_ShooterInFoulSceneID;
        pattern_data.previous_shooter_id = m_PreviousShooterID;
        pattern_data.second_freekicker_id = m_SecondFreeKickerID;
        pattern_data.shooter_opponent_id = m_ShooterOpponentID;
        pattern_data.shooter_opponent_in_foul_scene_id = m_ShooterOpponentInFoulSceneID;
        pattern_data.the_goalkeeper_id = m_TheGoalKeeperID;
        pattern_data.other_attacker_a_id = m_OtherAttackerAID;
        pattern_data.other_attacker_b_id = m_OtherAttackerBID;
        pattern_data.other_attacker_c_id = m_OtherAttackerCID;
        pattern_data.other_attacker_d_id = m_OtherAttackerDID;
        pattern_data.other_opponent_a_id = m_OtherOpponentAID;
        pattern_data.other_opponent_b_id = m_OtherOpponentBID;
        pattern_data.other_opponent_c_id = m_OtherOpponentCID;
        pattern_data.other_opponent_d_id = m_OtherOpponentDID;
        pattern_data.other_attacker_a_in_foul_scene_id = m_OtherAttackerAInFoulSceneID;
        pattern_data.other_opponent_a_in_foul_scene_id = m_OtherOpponentAInFoulSceneID;
        pattern_data.interceptor_id = m_InterceptorID;

        return pattern_data;
    }

    /// <summary>
    /// Restores state written by GetFinishPatternData; a null argument leaves everything unchanged.
    /// </summary>
    public void LoadFinishPatternData(FinishPatternData data)
    {
        if (data != null)
        {
            this.m_ChanceIndex = data.chance_index;
            this.m_FinishPatternID = data.finish_pattern_id;
            this.m_WhenItHappend = data.when_it_happend;
            this.m_IsPlayerTeamOffence = data.is_player_team_offence;
            this.m_IsSecondKickersShot = data.is_secondkickers_shot;
            this.m_WhichTypeOfShot = (ShotType)data.which_type_of_shot;
            this.m_LevelOfSuccess = (Result)data.level_of_success;
            this.m_Result_PK = (Result)data.result_pk;
            this.m_Result_IndirectFK = (Result)data.result_indirect_fk;
            this.m_IsIntercepted = data.is_intercepted;
            this.m_EmitInterceptSkillID = data.emit_intercept_skill_id;
            this.m_ReverseFlag = data.reverse_flag;

            // Arrays are allocated with 22 slots only when missing, so slots beyond the saved list
            // keep whatever they held before.
            if (this.m_SkillEmitData == null)
            {
                this.m_SkillEmitData = new SkillEmittersData[22];
            }
            if (data.skill_emit_data != null)
            {
                for (int count = 0; count < data.skill_emit_data.Count; ++count)
                {
                    int emit_data_id = data.skill_emit_data[count];
                    // Ids of 0 or less become null slots, the inverse of the 0 written for empty
                    // slots when saving.
                    m_SkillEmitData[count] = emit_data_id > 0 ? SkillEmittersDataManager.Get(emit_data_id) : null;
                }
            }

            if (this.m_SkillEmitPosData == null)
            {
                this.m_SkillEmitPosData = new SkillEmitPositionsData[22];
            }
            if (data.skill_emit_pos_data != null)
            {
                for (int count = 0; count < data.skill_emit_pos_data.Count; ++count)
                {
                    int emit_pos_id = data.skill_emit_pos_data[count];
                    m_SkillEmitPosData[count] = emit_pos_id > 0 ? SkillEmitPositionsDataManager.Get(emit_pos_id) : null;
                }
            }

            // The member and skill id arrays are replaced wholesale, so their length follows the
            // saved list rather than the 22-slot default.
            if (data.skill_emit_member_id != null)
            {
                this.m_SkillEmitMemberIDArray = data.skill_emit_member_id.ToArray();
            }
            else if (this.m_SkillEmitMemberIDArray == null)
            {
                this.m_SkillEmitMemberIDArray = new int[22];
            }

            if (data.skill_emit_skill_id != null)
            {
                this.m_SkillEmitSkillIDArray = data.skill_emit_skill_id.ToArray();
            }
            else if (this.m_SkillEmitSkillIDArray == null)
            {
                this.m_SkillEmitSkillIDArray = new int[22];
            }

            if (data.success_rate_log != null)
            {
                this.m_SuccessRateLog = data.success_rate_log.ToArray();
            }
            else if (this.m_SuccessRateLog == null)
            {
                this.m_SuccessRateLog = new SuccessRateLog[14];
            }

            if (this.m_PlayerSelections == null)
            {
                this.m_PlayerSelections = new FinishPatternPlayerSelection[14][];
            }
            // data.player_selections must have at least 14 entries, because it is indexed for
            // every attack step.
            for (int i = 0; i < 14; ++i)
            {
                // An empty string leaves that step's current selections in place; they are not
                // cleared.
                if (data.player_selections[i] != null && !string.IsNullOrEmpty(data.player_selections[i]))
                {

                    string[] split_PlayerSelections_ID = data.player_selections[i].Split(',');
                    int count = split_PlayerSelections_ID.Length;

                    if (count > 0)
                    {
                        m_PlayerSelections[i] = new FinishPatternPlayerSelection[count];
                        for (int j = 0; j < count; ++j)
                        {
                            // int.Parse throws on a token that is not a number; a 0 token becomes
                            // a null entry, matching what saving writes for null.
                            int pop = int.Parse(split_PlayerSelections_ID[j]);
                            this.m_PlayerSelections[i][j] = pop != 0
                                ? FinishPatternPlayerSelectionManager.Get(pop)
                                : null;
                        }
                    }
                }
            }

            this.m_InitiatorID = data.initiator_id;
            this.m_InitiatorInFoulSceneID = data.initiator_in_foul_scene_id;
            this.m_InitiatorOpponentID = data.initiator_opponent_id;
            this.m_InitiatorOpponentInFoulSceneID = data.initiator_opponent_in_foul_scene_id;
            this.m_LastPasserID = data.last_passer_id;
            this.m_LastPasserInFoulSceneID = data.last_passer_in_foul_scene_id;
            this.m_LastPasserOpponentID = data.last_passer_opponent_id;
            this.m_LastPasserOpponentInFoulSceneID = data.last_passer_opponent_in_foul_scene_id;
            this.m_ShooterID = data.shooter_id;
            this.m_Shooter_PKID = data.shooter_pk_id;
            this.m_ShooterInFoulSceneID = data.shooter_in_foul_scene_id;
            this.m_PreviousShooterID = data.previous_shooter_id;
            this.m_SecondFreeKickerID = data.second_freekicker_id;
            this.m_ShooterOpponentID = data.shooter_opponent_id;
            this.m_ShooterOpponentInFoulSceneID = data.shooter_opponent_in_foul_scene_id;
            this.m_TheGoalKeeperID = data.the_goalkeeper_id;
            this.m_OtherAttackerAID = data.other_attacker_a_id;
            this.m_OtherAttackerBID = data.other_attacker_b_id;
            this.m_OtherAttackerCID = data.other_attacker_c_id;
            this.m_OtherAttackerDID = data.other_attacker_d_id;
            this.m_OtherOpponentAID = data.other_opponent_a_id;
            this.m_OtherOpponentBID = data.other_opponent_b_id;
            this.m_OtherOpponentCID = data.other_opponent_c_id;
            this.m_OtherOpponentDID = data.other_opponent_d_id;
            this.m_OtherAttackerAInFoulSceneID = data.other_attacker_a_in_foul_scene_id;
            this.m_OtherOpponentAInFoulSceneID = data.other_opponent_a_in_foul_scene_id;
            this.m_InterceptorID = data.interceptor_id;
        }
    }

    /// <summary>
    /// Forwards to the game's result record, so the countUp methods need m_TheGame to be set.
    /// </summary>
    public A.GameResultRecord GameResult { get { return m_TheGame.m_GameResult; } }

    /// <summary>
    /// 選手配置をフリーキック前に戻す
    /// </summary>
    private void setPlayerObjectsForFoulScene()
    {
        // Walks roles from Initiator up to, but not including, 17.
        for (FinishPattern.PlayerRole role = FinishPattern.PlayerRole.Initiator; (int)role < 17; ++role)
        {
            // The current role id must be copied into the foul-scene role before the role is
            // cleared to 0, or the id would be lost.
            setPlayerRoleInFoul(role, GetPlayerRoleID(role));
            setPlayerRole(role, 0);
        }
    }

    /// <summary>
    /// ステップ内で発動可能なスキルの最大発動率を取得
    /// </summary>
    /// <param name="cut_scene_id"></param>
    /// <param name="skill_emit_step"></param>
    /// <param name="player"></param>
    /// <param name="shot_type"></param>
    /// <returns></returns>
    private int getMaxSkillRatioOnTheStep(int cut_scene_id, int skill_emit_step, Player player, FinishPattern.ShotType shot_type)
    {
        // Finds the highest skill ratio among emitters that could fire at this step, without
        // changing any state and without a random draw; 0 means none qualify or the step has no
        // positions.
        int max_skill_ratio = 0;

        SkillEmitPositionsData[] positions_data = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(cut_scene_id, skill_emit_step);
        if (positions_data == null)
        {
            return 0;
        }

        foreach (SkillEmitPositionsData positions_data_item in positions_data)
        {
            SkillEmittersData[] emitters_data_item = SkillEmittersDataManager.GetSkillEmittersData(positions_data_item.id);
            if (emitters_data_item == null)
            {
                continue;
            }
            foreach (SkillEmittersData emitter_data_item in emitters_data_item)
            {
                // A local SKillSet is used here, so the shared m_skillSet is left untouched.
                FinishPatternUtil.SKillSet skill_set;
                if (!FinishPatternUtil.GetHigherSkillRatios(out skill_set, player, emitter_data_item.skill_logic_id))
                {
                    continue;
                }
                if (!isContainEmitGroup1(emitter_data_item, player))
                {
                    continue;
                }
                // Continuation emitters are checked inline instead of through isDecisionPropFlag,
                // because that method would commit a qualifying continuation into its step slot.
                // Non-continuation emitters never reach its committing branch.
                if (emitter_data_item.prop_continuous_from > 0)
                {
                    if ((emitter_data_item.prop_type / 10 == 1 && shot_type == FinishPattern.ShotType.Head) ||
                        (emitter_data_item.prop_type / 20 == 1 && shot_type == FinishPattern.ShotType.Kick) ||
                        !m_SkillEmitData.Where(data => data != null).Select(data => data.id).Contains(emitter_data_item.prop_continuous_from))
                    {
                        continue;
                    }
                }
                else if (!isDecisionPropFlag(emitter_data_item, shot_type, cut_scene_id, skill_emit_step, player))
                {
                    continue;
                }
                // Emitters with equal ratios make no difference here; only the largest value is
                // returned.
                if (skill_set.Value > max_skill_ratio)
                {
                    max_skill_ratio = skill_set.Value;
                }
            }
        }

        return max_skill_ratio;
    }
}
