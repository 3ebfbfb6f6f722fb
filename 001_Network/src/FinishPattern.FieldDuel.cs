/*
 * Resolves the field-player duels of a finish pattern's attack steps. For each step it picks an
 * attacker and a defender, either by randomized ability within role groups or by whether they can
 * fire a skill, then scores the duel and carries the margin forward to the next step.
 * vsFieldPlayer drives one step through selection, energy snapshots, the skill decision and
 * calculateVsFeeldPlayerResult. All methods share the partial class's state: m_PlayerSelections,
 * the per-step energy logs, m_LastPassBonus, m_degreesOfSuccess, the four per-emit-step skill
 * arrays and m_ChanceResultLog. A step's selection pair and energies are stored before it is
 * scored, because a later base-prop-type-3 defence skill can clear lead-to-shot chains and replay
 * earlier steps through recalculationResult.
 */
using System.Collections.Generic;
using System.Linq;
using UtilityLibrary;
using UnityEngine;


public partial class FinishPattern
        : MonoBehaviour
{
    /// <summary>
    /// Returns a mental bonus only on the last chance of the second half (m_ChanceIndex equal to
    /// CHANCE_TIMES - 1), and only when the score situation sets the flag below; otherwise it
    /// returns 0. The bonus is mental times the MENTAL_TOUGHNESS_RATIO constant, truncated toward
    /// zero: with mental 80 and a ratio of 0.25 it returns 20.
    /// </summary>
    private int calculateMentalToughness(int mental, Team target_team)
    {
        // A null m_TheGame skips the whole check, so the method then yields 0.
        if(m_TheGame != null &&  m_TheGame.m_Is2ndHalf && m_ChanceIndex == TheGame.CHANCE_TIMES - 1)
        {
            // The flag is set when the team behind on the scoreboard is the one attacking, or when
            // the team ahead is defending. The score comparison uses GameResult.HomeScore against AwayScore,
            // seen from the player team's side. A draw never sets it.
            bool is_time_up_leak_shot = false;
            if(GameResult.HomeScore < GameResult.AwayScore)
            {
                if(m_IsPlayerTeamOffence && OffenseTeam == target_team)
                {
                    is_time_up_leak_shot = true;
                }
            }
            else if(GameResult.HomeScore > GameResult.AwayScore)
            {
                if(!m_IsPlayerTeamOffence && OffenseTeam != target_team)
                {
                    is_time_up_leak_shot = true;
                }
            }

            // Together with the block above, these checks set the flag whenever the home side
            // trails and m_IsPlayerTeamOffence is true, or the home side leads and it is false,
            // whichever team target_team is.
            if(GameResult.HomeScore > GameResult.AwayScore)
            {
                if(!m_IsPlayerTeamOffence && OffenseTeam == target_team)
                {
                    is_time_up_leak_shot = true;
                }
            }
            else if(GameResult.HomeScore < GameResult.AwayScore)
            {
                if(m_IsPlayerTeamOffence && OffenseTeam != target_team)
                {
                    is_time_up_leak_shot = true;
                }
            }

            if(is_time_up_leak_shot)
            {
                return (int)(mental * MatchConstantDataManager.GetConstantData("MENTAL_TOUGHNESS_RATIO").floatValue);
            }
        }
        return 0;
    }

    /// <summary>
    /// Decides which side a selection belongs to from the IsOffense flag of its role in
    /// m_playerRolesAccessor. A role of 0, or one at or above PlayerRole.Max, returns false, so
    /// callers treat such selections as defence and pick from DefenseTeam.
    /// </summary>
    private bool isOffencePlayerSelection(FinishPatternPlayerSelection player_selection)
    {
        bool result = false;
        if (player_selection.player_role > 0
            && player_selection.player_role < (int)PlayerRole.Max)
        {
            result = m_playerRolesAccessor[(PlayerRole)player_selection.player_role].IsOffense;
        }

        return result;
    }

    /// <summary>
    /// Picks a player from the selection's own role group and, if that yields nobody, retries
    /// across every role (Team.Roles.All). When the group already was All, the second pass would
    /// repeat the first, so it returns 0 straight away.
    /// </summary>
    private int selectGroup1(FinishPatternPlayerSelection player_selection, bool is_logging = true)
    {
        int result = selectGroup1(player_selection, player_selection.position_role_group1, is_logging);
        if(result == 0)
        {
            if (player_selection.position_role_group1 == (int)Team.Roles.All)
            {
                return 0;
            }
            result = selectGroup1(player_selection, (int)Team.Roles.All, is_logging);
        }

        return result;
    }

    /// <summary>
    /// Scans the role group's members in the order returned by ConvertRoleIndexesFromOrder. It
    /// keeps the unselected member whose randomized parameter is highest and strictly above
    /// gk_param. The default of -1 lets any non-negative parameter win, while selectFieldAndGK
    /// passes the keeper's parameter so that a field player must beat it. On success the player is
    /// bound to the role and logged.
    /// </summary>
    private int selectGroup1(FinishPatternPlayerSelection player_selection, int role_id, bool is_logging, int gk_param = -1)
    {
        int result = 0;

        // If the role already has a player, that player is returned as is, with no scan and no
        // logging, so once a role has a holder later calls keep it.
        if (player_selection.player_role > 0 && player_selection.player_role < (int)PlayerRole.Max)
        {
            result = m_playerRolesAccessor[(PlayerRole)player_selection.player_role].GetPlayer();
        }
        else
        {
            return 0;
        }

        if (result != 0)
        {
            return result;
        }

        // role_id indexes target_team.mRoleIndex, so values outside 0..All are rejected instead of
        // being read.
        if (role_id < 0 || role_id > (int)Team.Roles.All)
        {
            return 0;
        }

        int select_param = gk_param;
        int current_param = 0;
        int current_member_id = 0;
        Team target_team = null;

        if (isOffencePlayerSelection(player_selection))
        {
            target_team = OffenseTeam;
        }
        else
        {
            target_team = DefenseTeam;
        }

        // Falling back to every role is recorded on the result log as a flag instead of a list of
        // group members; the loop below skips group logging for All.
        if (role_id == (int)Team.Roles.All)
        {
            if (isOffencePlayerSelection(player_selection))
            {
                m_ChanceResultLog.m_IsAddAllAttacker = true;
            }
            else
            {
                m_ChanceResultLog.m_IsAddAllDefender = true;
            }
        }

        int[] target_role_indexes = FinishPatternUtil.ConvertRoleIndexesFromOrder(target_team.mRoleIndex[role_id], player_selection.position_role_group1_order);

        // A null index list yields 0, even though the All flag above may already have been set.
        if (target_role_indexes == null)
        {
            return 0;
        }

        foreach (var target_role_index in target_role_indexes)
        {
            current_member_id = target_team.GetFieldPlayerMemberID(target_role_index);

            // Every scanned member is logged as part of the group, including members already
            // selected for another role.
            if (is_logging && role_id != (int)Team.Roles.All)
            {
                if (isOffencePlayerSelection(player_selection))
                {
                    m_ChanceResultLog.m_GroupOffencePlayer.Add(current_member_id);
                }
                else
                {
                    m_ChanceResultLog.m_GroupDefencePlayer.Add(current_member_id);
                }
            }

            // A member already holding a role is never picked a second time.
            if (!isSelected(current_member_id))
            {
                Player current_player = GetPlayerData(current_member_id);

                current_param = calculatePlayerParam(current_player, player_selection);

                // ランダムをかける
                current_param = (int)RandomEx.Range(current_param, current_param * m_playerSelectRandomFactor);

                // The randomized value lies between the parameter and the parameter times
                // m_playerSelectRandomFactor, so a weaker player can overtake a stronger one. With
                // parameters 100 and 90 and a factor of 1.2, the first draws in 100..120 and the
                // second in 90..108. On a tie the earlier member is kept.
                if(current_param > select_param)
                {
                    select_param = current_param;
                    result = current_member_id;
                    // With a positive order the list acts as a priority list: the first member who
                    // clears the threshold wins, and later members are neither examined nor
                    // logged.
                    if (player_selection.position_role_group1_order > 0)
                    {
                        break;
                    }
                }
            }
        }

        if(result != 0)
        {
            setPlayerRole((PlayerRole)player_selection.player_role, result);
            if(is_logging)
            {
                updateSelectionResultLog(result, player_selection);
            }
        }

        return result;
    }

    /// <summary>
    /// Runs the same randomized scan as selectGroup1, but it does not reuse an existing role holder
    /// and does not bind or log the winner, so callers can compare candidates before committing
    /// one. Group-member entries and the All flags are still written to m_ChanceResultLog when
    /// is_logging is set.
    /// </summary>
    private int getHigherParamPlayer(FinishPatternPlayerSelection player_selection, int role_id, bool is_logging, int gk_param = -1)
    {
        if (player_selection.player_role <= 0 || player_selection.player_role >= (int)PlayerRole.Max)
        {
            return 0;
        }

        if (role_id < 0 || role_id > (int)Team.Roles.All)
        {
            return 0;
        }

        int result = 0;
        int select_param = gk_param;
        int current_param = 0;
        int current_member_id = 0;


        Team target_team = null;

        if (isOffencePlayerSelection(player_selection))
        {
            target_team = OffenseTeam;
        }
        else
        {
            target_team = DefenseTeam;
        }

        if (role_id == (int)Team.Roles.All)
        {
            if (isOffencePlayerSelection(player_selection))
            {
                m_ChanceResultLog.m_IsAddAllAttacker = true;
            }
            else
            {
                m_ChanceResultLog.m_IsAddAllDefender = true;
            }
        }

        int[] target_role_indexes = FinishPatternUtil.ConvertRoleIndexesFromOrder(target_team.mRoleIndex[role_id], player_selection.position_role_group1_order);

        if (target_role_indexes == null)
        {
            return 0;
        }

        foreach (var target_role_index in target_role_indexes)
        {
            current_member_id = target_team.GetFieldPlayerMemberID(target_role_index);

            if (is_logging && role_id != (int)Team.Roles.All)
            {
                if (isOffencePlayerSelection(player_selection))
                {
                    m_ChanceResultLog.m_GroupOffencePlayer.Add(current_member_id);
                }
                else
                {
                    m_ChanceResultLog.m_GroupDefencePlayer.Add(current_member_id);
                }
            }

            if (!isSelected(current_member_id))
            {
                Player current_player = GetPlayerData(current_member_id);

                current_param = calculatePlayerParam(current_player, player_selection);

                // ランダムをかける
                current_param = (int)RandomEx.Range(current_param, current_param * m_playerSelectRandomFactor);

                if (current_param > select_param)
                {
                    select_param = current_param;
                    result = current_member_id;
                    if (player_selection.position_role_group1_order > 0)
                    {
                        break;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the usable emitters ordered by keeper priority, then lead-to-shot, then intensity,
    /// each descending. Zero-intensity emitters are dropped. When m_VsKeeperPriority is non-zero,
    /// only emitters with a strictly higher keeper priority remain.
    /// </summary>
    private SkillEmittersData[] getEmitSkillSortData(List<SkillEmittersData> use_emit_data)
    {
        SkillEmittersData[] sorted_data = use_emit_data
            .Where(data => data.intensity > 0)
            .Where(data => m_VsKeeperPriority == 0 || data.vs_keeper_priority > m_VsKeeperPriority)
            .OrderByDescending(data => data.vs_keeper_priority)
            .ThenByDescending(data => data.prop_lead_to_shot)
            .ThenByDescending(data => data.intensity)
            .ToArray();

        // When the top two tie on all three keys, the result is cut down to only the entries equal
        // to the top one and reordered by skill sequence, descending, and every lower-ranked
        // emitter is discarded. For keys (2,1,50), (2,1,50), (1,0,30), only the first two are
        // returned.
        if(sorted_data.Length >= 2 
            && sorted_data[0].vs_keeper_priority == sorted_data[1].vs_keeper_priority
            && sorted_data[0].prop_lead_to_shot == sorted_data[1].prop_lead_to_shot
            && sorted_data[0].intensity == sorted_data[1].intensity)
        {
            int sorted_vs_keeper_priority = sorted_data[0].vs_keeper_priority;
            int sorted_prop_lead_to_shot = sorted_data[0].prop_lead_to_shot;
            int sorted_intensity = sorted_data[0].intensity;

            List<SkillEmittersData> use_emit_data_sorted_seq = new List<SkillEmittersData>();
            foreach (var sorted_value in sorted_data)
            {
                if(sorted_vs_keeper_priority == sorted_value.vs_keeper_priority
                   && sorted_prop_lead_to_shot == sorted_value.prop_lead_to_shot
                   && sorted_intensity == sorted_value.intensity)
                {
                    use_emit_data_sorted_seq.Add(sorted_value);
                }
            }

            sorted_data = use_emit_data_sorted_seq
                .OrderByDescending(dto => SkillLogicIdDataManager.GetSeqFromID(dto.skill_logic_id))
                .ToArray();
        }

        return sorted_data.ToArray();
    }

    /// <summary>
    /// Uses the same filters and keys as getEmitSkillSortData but breaks ties with skill sequence
    /// as a fourth key and keeps every emitter, so selectGroup2 can work through the whole ranked
    /// list.
    /// </summary>
    private SkillEmittersData[] getGroup2EmitSkillSortData(List<SkillEmittersData> use_emit_data)
    {
        SkillEmittersData[] sorted_data = use_emit_data
            .Where(data => data.intensity > 0)
            .Where(data => m_VsKeeperPriority == 0 || data.vs_keeper_priority > m_VsKeeperPriority)
            .OrderByDescending(data => data.vs_keeper_priority)
            .ThenByDescending(data => data.prop_lead_to_shot)
            .ThenByDescending(data => data.intensity)
            .ThenByDescending(data => SkillLogicIdDataManager.GetSeqFromID(data.skill_logic_id))
            .ToArray();

        return sorted_data;
    }

    /// <summary>
    /// Finds an unselected member of the selection's second role group who can fire a group-2 skill
    /// at this emit step, and returns that member only if a skill actually emits. Otherwise it
    /// returns 0 and binds nobody. A negative position_role_group2 disables the search.
    /// </summary>
    private int selectGroup2(FinishPatternPlayerSelection player_selection, int cut_scene_id, int skill_emit_step, Team target_team, ShotType shot_type)
    {
        if (player_selection.position_role_group2 < 0)
        {
            return 0;
        }

        List<SkillEmittersData> use_emit_data = new List<SkillEmittersData>();
        SkillEmitPositionsData[] emit_pos_datas = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(cut_scene_id, skill_emit_step);
        if(emit_pos_datas == null)
        {
            return 0;
        }

        // Emitters from every emit position of the cut scene and step are pooled, keeping those
        // that belong to group 2 and pass the decision flags for the shot type.
        foreach(var emit_pos_data in emit_pos_datas)
        {
            var emit_datas = SkillEmittersDataManager.GetSkillEmittersData(emit_pos_data.id);
            if(emit_datas != null)
            {
                foreach(var emit_data in emit_datas)
                {
                    if(isContainEmitGroup2(emit_data) && isDecisionPropFlag(emit_data, shot_type, cut_scene_id, skill_emit_step, null))
                    {
                        use_emit_data.Add(emit_data);
                    }
                }
            }
        }

        if (use_emit_data.Count == 0)
        {
            return 0;
        }

        SkillEmittersData[] sort_emit_data = getGroup2EmitSkillSortData(use_emit_data);
        if (sort_emit_data.Length == 0)
        {
            return 0;
        }

        int[] role_indexes = target_team.mRoleIndex[player_selection.position_role_group2];
        List<int> select_members = new List<int>();

        // A member qualifies if at least one ranked emitter is among their higher skill ratios and
        // that emitter allows their position type in mPropFieldPlayerGroup2; the first match is
        // enough.
        foreach (var role_index in role_indexes)
        {
            int member_id = target_team.GetFieldPlayerMemberID(role_index);
            if (!isSelected(member_id))
            {
                for (int i = 0; i < sort_emit_data.Length; i++)
                {
                    // GetHigherSkillRatios overwrites m_skillSet on every call. In the commit loop
                    // below it is evaluated again for the chosen member, in the same condition
                    // that runs isSkillEmit only after it succeeds.
                    if (FinishPatternUtil.GetHigherSkillRatios(
                        out m_skillSet, 
                        GetPlayerData(member_id), 
                        sort_emit_data[i].skill_logic_id) 
                        && sort_emit_data[i].mPropFieldPlayerGroup2[(int)GetFieldPlayerData(member_id).mPositionType] == 1)
                    {
                        select_members.Add(member_id);
                        break;
                    }
                }
            }
        }

        int current_param = 0;
        int max_param = 0;
        int select_member = 0;

        if(select_members.Count == 0)
        {
            return 0;
        }
        else if(select_members.Count > 1)
        {
            foreach (var select_member_id in select_members)
            {
                current_param = calculatePlayerParam(GetPlayerData(select_member_id), player_selection);
                // ランダムをかける
                current_param = (int)RandomEx.Range(current_param, current_param * m_playerSelectRandomFactor);
                if (current_param > max_param)
                {
                    max_param = current_param;
                    select_member = select_member_id;
                }
            }
        }
        else
        {
            select_member = select_members[0];
        }

        // Emitters are tried in rank order, and the first one that passes isSkillEmit commits the
        // member. acquire_rs_count is passed by reference, so its value carries over between
        // attempts.
        int acquire_rs_count = 0;
        for (int i = 0; i < sort_emit_data.Length; i++)
        {
            if (FinishPatternUtil.GetHigherSkillRatios(
                        out m_skillSet,
                        GetPlayerData(select_member),
                        sort_emit_data[i].skill_logic_id)
             && sort_emit_data[i].mPropFieldPlayerGroup2[(int)GetFieldPlayerData(select_member).mPositionType] == 1
             && isSkillEmit(sort_emit_data[i], skill_emit_step, GetPlayerData(select_member), ref acquire_rs_count, 0, player_selection.energy_flag))
            {
                setPlayerRole((PlayerRole)player_selection.player_role, select_member);
                updateSelectionResultLog(select_member, player_selection);
                return select_member;
            }
        }

        return 0;
    }

    /// <summary>
    /// Chooses between the kick and head selection rows of this attack step by comparing their best
    /// candidates. It then commits the winner's role, sets m_WhichTypeOfShot and returns the member
    /// id. Only the first row of each array is used.
    /// </summary>
    private int selectKickOrHead(int attack_step, out FinishPatternPlayerSelection[] player_selection)
    {
        FinishPatternPlayerSelection[] kick_selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(m_FinishPatternID, attack_step, (int)ShotType.Kick);
        FinishPatternPlayerSelection[] head_selections = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(m_FinishPatternID, attack_step, (int)ShotType.Head);
        int kick_param = 0;
        int head_param = 0;
        int kick_id = 0;
        int head_id = 0;

        // Each shot type first searches its own role group and falls back to all roles, as
        // selectGroup1 does, but without binding anyone.
        if (kick_selections != null)
        {
            kick_id = getHigherParamPlayer(kick_selections[0], kick_selections[0].position_role_group1, true);
            if(kick_id == 0)
            {
                kick_id = getHigherParamPlayer(kick_selections[0], (int)Team.Roles.All, true);
            }
        }

        if (head_selections != null)
        {
            head_id = getHigherParamPlayer(head_selections[0], head_selections[0].position_role_group1, true);
            if(head_id == 0)
            {
                head_id = getHigherParamPlayer(head_selections[0], (int)Team.Roles.All, true);
            }
        }

        int result_id = 0;
        // The comparison uses the plain parameter, without the random spread that chose each
        // candidate. A missing row scores 0, and a tie goes to the kick: kick 85 against head 85
        // picks Kick.
        kick_param = kick_selections != null ? calculatePlayerParam(GetPlayerData(kick_id), kick_selections[0]) : 0;
        head_param = head_selections != null ? calculatePlayerParam(GetPlayerData(head_id), head_selections[0]) : 0;
        if(head_selections == null || (kick_selections != null && kick_param >= head_param))
        {
            player_selection = kick_selections;
            m_WhichTypeOfShot = ShotType.Kick;
            result_id = kick_id;
        }
        else
        {
            player_selection = head_selections;
            m_WhichTypeOfShot = ShotType.Head;
            result_id = head_id;
        }

        setPlayerRole((PlayerRole)player_selection[0].player_role, result_id);
        updateSelectionResultLog(result_id, player_selection[0]);
        return result_id;

    }

    /// <summary>
    /// Lets a field player take the role only if their randomized parameter beats the offence
    /// goalkeeper's unrandomized parameter under gk_selection; an existing holder of the role is
    /// returned as it stands. Otherwise the keeper is bound to gk_selection's role and logged. The
    /// field search uses the selection's own group with no fallback to all roles.
    /// </summary>
    private int selectFieldAndGK(FinishPatternPlayerSelection fp_selection, FinishPatternPlayerSelection gk_selection, bool is_logging = true)
    {
        int result = 0;
        Player gk = OffenseTeam.GetGoalKeeperData();
        int gk_member_id = OffenseTeam.GetGoalKeeperMemberID();
        int gk_param = calculatePlayerParam(gk, gk_selection);

        int fp = selectGroup1(fp_selection, fp_selection.position_role_group1, is_logging, gk_param);

        if (fp == 0)
        {
            setPlayerRole((PlayerRole)gk_selection.player_role, gk_member_id);
            updateSelectionResultLog(gk_member_id, gk_selection);
            result = gk_member_id;
        }
        else
        {
            result = fp;
        }
        return result;
    }

    /// <summary>
    /// Single-holder roles overwrite their slot in m_ChanceResultLog. The initiator and
    /// other-attacker roles append to the offence list, and the opponent roles and the keeper
    /// append to the defence list, so repeated calls can list a member more than once.
    /// </summary>
    private void updateSelectionResultLog(int member_id, FinishPatternPlayerSelection player_selection)
    {
        switch (player_selection.player_role)
        {
            case (int)PlayerRole.LastPasser:
                m_ChanceResultLog.m_LastPasser = member_id;
                break;
            case (int)PlayerRole.Shooter:
                m_ChanceResultLog.m_Shooter = member_id;
                break;
            case (int)PlayerRole.ShooterOpponent:
                m_ChanceResultLog.m_ShooterOpponent = member_id;
                break;
            case (int)PlayerRole.Initiator:
            case (int)PlayerRole.OtherAttackerA:
            case (int)PlayerRole.OtherAttackerB:
            case (int)PlayerRole.OtherAttackerC:
            case (int)PlayerRole.OtherAttackerD:
                m_ChanceResultLog.m_OffencePlayer.Add(member_id);
                break;
            case (int)PlayerRole.InitiatorOpponent:
            case (int)PlayerRole.OtherOpponentA:
            case (int)PlayerRole.OtherOpponentB:
            case (int)PlayerRole.OtherOpponentC:
            case (int)PlayerRole.OtherOpponentD:
            case (int)PlayerRole.Keeper:
                m_ChanceResultLog.m_DefencePlayer.Add(member_id);
                break;
            default:
                // nothing to do
                break;
        }
    }

    /// <summary>
    /// Plays one attack step: it resolves the shot type and selection rows, fixes any set-piece
    /// kicker, picks the attacker and defender, and snapshots their energies. It then settles which
    /// skills fire, falling back to group-2 players, and scores the duel. It returns false for a
    /// missing selection or an interception, and otherwise returns the result of
    /// calculateVsFeeldPlayerResult.
    /// </summary>
    private bool vsFieldPlayer(int finish_pattern_id, int attack_step, ShotType shot_type, SkillEmitStep attack_skill, SkillEmitStep defence_skill, bool is_contact_play = false)
    {
        Player attacker = null;
        Player defender = null;
        FinishPatternPlayerSelection[] fp_selection;

        // For KickOrHead, the choice made by selectKickOrHead replaces shot_type for everything
        // below, including the skill decisions.
        if (shot_type == ShotType.KickOrHead)
        {
            selectKickOrHead(attack_step, out fp_selection);
            shot_type = m_WhichTypeOfShot;
        }
        else
        {
            fp_selection = FinishPatternPlayerSelectionManager.GetFinishPatternPlayerSelection(finish_pattern_id, attack_step, (int)shot_type);
        }

        if (fp_selection == null)
            return false;

        // last_passer is the offence team, and its registered set-piece roles supply the kicker.
        var last_passer = OffenseTeam;

        // Patterns 23 to 26 at step 1, and 104 and 105 at step 11, take the team's registered
        // corner-kick or short-free-kick taker as LastPasser and set m_IsUserSelectedKicker. A
        // slot of -1 means no taker is registered, and attacker stays null here.
        switch (finish_pattern_id)
        {
            case 23:
                if (attack_step == 1)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.LeftCornerKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.LeftCornerKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
            case 24:
                if (attack_step == 1)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.RightCornerKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.RightCornerKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
            case 25:
                if (attack_step == 1)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.LeftCornerKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.LeftCornerKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
            case 26:
                if (attack_step == 1)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.RightCornerKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.RightCornerKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
            case 104:
                if (attack_step == 11)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.ShortFreeKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.ShortFreeKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
            case 105:
                if (attack_step == 11)
                {
                    if (last_passer.mRolePositions[(int)Team.TeamRole.ShortFreeKick] != -1)
                    {
                        int id = last_passer.GetRolePlayerMemberID((int)Team.TeamRole.ShortFreeKick);
                        setPlayerRole(PlayerRole.LastPasser, id);
                        m_IsUserSelectedKicker = true;
                        attacker = GetPlayerData(id);
                    }
                }
                break;
        }

        getRolePlayer(fp_selection, ref attacker, ref defender);

        FinishPatternPlayerSelection attacker_selection = null;
        FinishPatternPlayerSelection defender_selection = null;
        setPlayerSelection(attacker, fp_selection, ref attacker_selection, ref defender_selection);
        // The pair is stored attacker first and defender second; calculateVsFeeldPlayerResult and
        // recalculationResult read it back by those positions.
        m_PlayerSelections[attack_step] = new FinishPatternPlayerSelection[] { attacker_selection, defender_selection};

        // Energies are recorded before any reduction at this step, so recalculationResult can
        // restore them when steps are replayed.
        if (attacker != null)
        {
            m_attackerEnergyLog[attack_step] = attacker.mEnergy;
        }
        if (defender != null)
        {
            m_defenderEnergyLog[attack_step] = defender.mEnergy;
        }

        // Contact play costs both players energy up front. Only the latest contact step is
        // remembered, and a replay reapplies the cost at that step.
        if (is_contact_play)
        {
            if (attacker != null)
            {
                reducePlayerEnergy(attacker);
            }
            if (defender != null)
            {
                reducePlayerEnergy(defender);
            }
            m_contactAttackStep = attack_step;
        }

        SkillEmittersData attacker_emt = null;
        SkillEmittersData defender_emt = null;
        
        int cut_scene_id = FinishPatternUtil.FinishPatternIDtoCutSceneID(finish_pattern_id);
        // An emit step of 0 means that side has no skill slot at this attack step.
        if((int)attack_skill != 0 && attacker_selection != null)
        {
            attacker_emt = decisionSkillEmit(cut_scene_id, (int)attack_skill, attacker, shot_type, attacker_selection.energy_flag);
        }
        if((int)defence_skill != 0 && defender_selection != null)
        {
            defender_emt = decisionSkillEmit(cut_scene_id, (int)defence_skill, defender, shot_type, defender_selection.energy_flag);
        }

        // If the chosen attacker fires no skill, a group-2 player who can fire one takes over the
        // duel. The original attacker is removed from the offence log, and the emitter stored for
        // this step is used. The defender side below works the same way.
        if(attacker != null && attacker_emt == null)
        {
            int group2_id = selectGroup2(attacker_selection, cut_scene_id, (int)attack_skill, attacker.mHisTeam, shot_type);
            if (group2_id != 0)
            {
                m_ChanceResultLog.m_OffencePlayer.Remove(attacker.mMemberID);
                attacker = GetPlayerData(group2_id);
                attacker_emt = m_SkillEmitData[(int)attack_skill];
            }
        }

        if (defender != null && defender_emt == null)
        {
            int group2_id = selectGroup2(defender_selection, cut_scene_id, (int)defence_skill, defender.mHisTeam, shot_type);
            if (group2_id != 0)
            {
                m_ChanceResultLog.m_DefencePlayer.Remove(defender.mMemberID);
                defender = GetPlayerData(group2_id);
                defender_emt = m_SkillEmitData[(int)defence_skill];
            }
        }

        if (attacker_emt != null)
        {
            skillContinuous(attacker_emt, attacker);
        }
        if (defender_emt != null)
        {
            skillContinuous(defender_emt, defender);
        }


        // A defence skill with an intercept property ends the step before any scoring. The
        // interceptor and the skill id are recorded and false is returned, so no duel result and
        // no winner's energy cost follow.
        if (defender_emt != null && defender_emt.prop_intercept > 0)
        {
            m_IsIntercepted = true;
            m_InterceptorID = defender.mMemberID;
            m_EmitInterceptSkillID = defender.GetSkillDataIDByLogicID(defender_emt.skill_logic_id);
            return false;
        }
        m_IsIntercepted = false;

        return calculateVsFeeldPlayerResult(attacker, defender, attack_step, attack_skill, defence_skill);
    }

    /// <summary>
    /// Replays steps reset_start_step..now_step after skills were cleared. Energies are restored
    /// from the per-step logs walking backwards, so a player who took part in several steps ends up
    /// with the earliest snapshot. m_LastPassBonus is reset to the margin of the step before, or 0
    /// from step 1. Each step is then scored again in order with its stored emit steps.
    /// </summary>
    private void recalculationResult(int reset_start_step, int now_step)
    {
        for (int i = now_step; i >= reset_start_step; i--)
        {
            var player_selections = m_PlayerSelections[i];
            Player attacker = null;
            Player defender = null;
            getRolePlayer(player_selections, ref attacker, ref defender);
            if(attacker != null)
            {
                attacker.mEnergy = m_attackerEnergyLog[i];
            }
            if(defender != null)
            {
                defender.mEnergy = m_defenderEnergyLog[i];
            }
        }

        // For example, a replay from step 3 starts with the margin recorded for step 2, which is
        // the same bonus step 3 saw the first time.
        m_LastPassBonus = reset_start_step > 1 ? m_degreesOfSuccess[reset_start_step - 1] : 0;

        for (int i = reset_start_step; i <= now_step; i++)
        {
            var player_selections = m_PlayerSelections[i];
            Player attacker = null;
            Player defender = null;
            getRolePlayer(player_selections, ref attacker, ref defender);

            // The contact-play energy cost is reapplied at its step, as vsFieldPlayer applied it.
            if(i == m_contactAttackStep)
            {
                if (attacker != null)
                {
                    reducePlayerEnergy(attacker);
                }
                if (defender != null)
                {
                    reducePlayerEnergy(defender);
                }
            }

            SkillEmitStep attack_skill = m_OffenseSkillEmitStepsByAttackStep[(AttackStep)i];
            SkillEmitStep defence_skill = m_DefenseSkillEmitStepsByAttackStep[(AttackStep)i];

            calculateVsFeeldPlayerResult(attacker, defender, i, attack_skill, defence_skill);
        }
    }

    /// <summary>
    /// After a foul the log covers attack steps AS_11 through AS_13. Otherwise it covers the root
    /// scene, AS_01 up to but not including AS_11.
    /// </summary>
    public void CreateEmitSkillLog()
    {
        if (m_isFouled)
        {
            createEmitSkillLog((int)AttackStep.AS_11, (int)AttackStep.AS_13 + 1);
        }
        else
        {
            createRootSceneEmitSkillLog();
        }
    }

    private void createRootSceneEmitSkillLog()
    {
        createEmitSkillLog((int)AttackStep.AS_01, (int)AttackStep.AS_11);
    }

    /// <summary>
    /// Walks the half-open range [attack_step_start, attack_step_end) and logs each player whose
    /// step still holds a fired skill. Steps with no stored selections are skipped. An attacking
    /// intercept skill is stored in the single m_UseSkillIntercept field, so a later one overwrites
    /// an earlier one.
    /// </summary>
    private void createEmitSkillLog(int attack_step_start, int attack_step_end)
    {
        for (int i = attack_step_start; i < attack_step_end; i++)
        {
            var player_selections = m_PlayerSelections[i];
            if (player_selections == null || player_selections.Length <= 0)
            {
                continue;
            }

            Player attacker = null;
            Player defender = null;
            getRolePlayer(player_selections, ref attacker, ref defender);

            SkillEmitStep attack_skill = m_OffenseSkillEmitStepsByAttackStep[(AttackStep)i];
            SkillEmitStep defence_skill = m_DefenseSkillEmitStepsByAttackStep[(AttackStep)i];

            if (attacker != null && m_SkillEmitData[(int)attack_skill] != null)
            {
                if (m_SkillEmitData[(int)attack_skill].prop_intercept == 1)
                {
                    m_ChanceResultLog.m_UseSkillIntercept = attacker.mMemberID;
                }
                else
                {
                    m_ChanceResultLog.m_UseSkill.Add(attacker.mMemberID);
                }
            }
            if (defender != null && m_SkillEmitData[(int)defence_skill] != null)
            {
                m_ChanceResultLog.m_UseSkill.Add(defender.mMemberID);
            }
        }
    }

    /// <summary>
    /// Logs the goalkeeper as a skill user whenever the offence emit slot for step 11 holds a
    /// skill.
    /// </summary>
    public void AddEmitSkillLogUnbreakable()
    {
        if(m_SkillEmitData[(int)SkillEmitStep.EmitStep_Offense11] != null)
        {
            m_ChanceResultLog.m_UseSkill.Add(m_TheGoalKeeperID);
        }
    }

    /// <summary>
    /// Maps an emit-step index back to the first attack step, from AS_01 to AS_13, whose offence or
    /// defence emit step equals it. An index that matches none yields AS_01, which pulls any
    /// minimum computed from it down to the first step.
    /// </summary>
    private AttackStep getAttackStepFromSkillStep(int skill_emit_step)
    {
        AttackStep result = AttackStep.AS_01;
        for (AttackStep i = AttackStep.AS_01; i <= AttackStep.AS_13; i++)
        {
            if((int)m_OffenseSkillEmitStepsByAttackStep[i] == skill_emit_step
               || (int)m_DefenseSkillEmitStepsByAttackStep[i] == skill_emit_step)
            {
                result = i;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Scores one duel. The attacker's parameter is scaled by two booster factors and gets the
    /// previous step's margin added, while the defender's is scaled by one booster. Both are
    /// randomized by m_randomAdjuster, skill intensities are added, and the difference becomes the
    /// bonus carried to the next step. It returns whether the attack finishes, subject to the skill
    /// overrides below.
    /// </summary>
    private bool calculateVsFeeldPlayerResult(Player attacker, Player defender, int attack_step, SkillEmitStep attack_skill, SkillEmitStep defence_skill)
    {
        int attacker_param = 0;
        int defender_param = 0;
        SkillEmittersData attack_emt = m_SkillEmitData[(int)attack_skill];
        SkillEmittersData defence_emt = m_SkillEmitData[(int)defence_skill];
        int attack_emt_param = attack_emt == null ? 0 : attack_emt.intensity;
        int defence_emt_param = defence_emt == null ? 0 : defence_emt.intensity;

        FinishPatternPlayerSelection attacker_selection = m_PlayerSelections[attack_step][0];
        FinishPatternPlayerSelection defender_selection = m_PlayerSelections[attack_step][1];

        if (attacker != null)
        {
            // The cast truncates after the multiplication and before m_LastPassBonus is added, and
            // the bonus then falls inside the random spread applied next.
            attacker_param = (int)(calculatePlayerParam(attacker, attacker_selection) * fiveBackCounterAttackBooster(attacker) * _1_1_CounterAttackBooster(attacker)) + m_LastPassBonus;
        }
        if (defender != null)
        {
            defender_param = (int)(calculatePlayerParam(defender, defender_selection) * fiveBackTikiTakaDefenseBooster(defender));
        }

        // ランダムをかける
        attacker_param = (int)RandomEx.Range(attacker_param, attacker_param * m_randomAdjuster);
        defender_param = (int)RandomEx.Range(defender_param, defender_param * m_randomAdjuster);

        // The logged attack power excludes the carried bonus and the attack skill, while the
        // logged defence power includes the defence skill.
        m_SuccessRateLog[attack_step].m_AttackPower = attacker_param - m_LastPassBonus;
        m_SuccessRateLog[attack_step].m_DefensePower = defender_param + defence_emt_param;
        m_SuccessRateLog[attack_step].m_AttackSkillIntensity = attack_emt_param;
        m_SuccessRateLog[attack_step].m_IsEmitDefenseSkill = defence_emt != null;

        attacker_param = attacker_param + attack_emt_param;
        defender_param = defender_param + defence_emt_param;

        // For example, an attacker at 130 after randomizing (bonus included) plus a skill of 20
        // makes 150, and a defender at 100 plus a skill of 30 makes 130, so the margin is 20. It
        // becomes the next step's bonus and is kept in m_degreesOfSuccess for replays. A negative
        // margin lowers the next attacker's parameter.
        m_LastPassBonus = attacker_param - defender_param;

        m_degreesOfSuccess[attack_step] = m_LastPassBonus;

        // A damaging skill hits the opponent unless the opponent's own skill avoids damage.
        if (attack_emt != null && attack_emt.prop_give_damage == 1)
        {
            if (defence_emt == null || defence_emt.prop_avoid_damage != 1)
            {
                damageBySkill(defender);
            }
        }
        if (defence_emt != null && defence_emt.prop_give_damage == 1)
        {
            if (attack_emt == null || attack_emt.prop_avoid_damage != 1)
            {
                damageBySkill(attacker);
            }
        }

        // With mIsYaocho set, the outcome depends only on whether the player team attacks. This
        // check comes after logging and damage, but before the base-prop-type-3 handling and the
        // energy costs.
        if (m_TheGame != null && m_TheGame.mIsYaocho)
        {
            if(m_IsPlayerTeamOffence)
            {
                return true;
            }
            return false;
        }

        bool finish_attack = false;
        bool is_attacker_win = false;
        // Only a strictly higher total wins; a tie goes to the defender.
        if (attacker_param > defender_param)
        {
            is_attacker_win = true;
            finish_attack = true;
        }

        // A base-prop-type-3 defence skill facing no attack skill cancels an active lead-to-shot
        // chain and replays from the earliest affected step. Without such a chain, it only forces
        // this step to fail, even if the attacker won.
        if (attack_emt == null && defence_emt != null)
        {
            if (defence_emt.GetBasePropType() == 3)
            {
                if (m_IsPropLeadToShot)
                {
                    int min_attack_step = attack_step;
                    m_IsPropLeadToShot = false;
                    clearPropLeadToShot(ref min_attack_step);
                    recalculationResult(min_attack_step, attack_step);
                    return false;
                }
                finish_attack = false;
            }
        }
        else if(attack_emt != null && defence_emt != null && defence_emt.GetBasePropType() == 3)
        {
            // When both sides fired and the defence skill is base prop type 3, the attack skill of
            // this step is cancelled in all four emit arrays, along with any lead-to-shot chain,
            // and the steps are replayed. In that replay this step has no attack skill and the
            // flag is cleared, so it takes the branch above without recursing again.
            int min_attack_step = attack_step;
            if (m_IsPropLeadToShot)
            {
                m_IsPropLeadToShot = false;
                clearPropLeadToShot(ref min_attack_step);
            }
            m_SkillEmitData[(int)attack_skill] = null;
            m_SkillEmitPosData[(int)attack_skill] = null;
            m_SkillEmitMemberIDArray[(int)attack_skill] = 0;
            m_SkillEmitSkillIDArray[(int)attack_skill] = 0;
            recalculationResult(min_attack_step, attack_step);
            return false;

        }

        // An active lead-to-shot skill forces the step to succeed even after a lost duel.
        if (m_IsPropLeadToShot)
        {
            finish_attack = true;
        }

        // The winner of the duel pays the energy cost, and the defender pays on a tie. No cost
        // applies when either side is missing.
        if (attacker != null && defender != null)
        {
            if (is_attacker_win)
            {
                reducePlayerEnergy(attacker);
            }
            else
            {
                reducePlayerEnergy(defender);
            }
        }

        return finish_attack;
    }

    /// <summary>
    /// Clears every emitted skill that has lead-to-shot, following its continuation links forward
    /// and backward. It lowers clear_min_attack_step to the earliest attack step any cleared slot
    /// maps to. The four emit arrays share the emit-step index and are cleared together at each
    /// site.
    /// </summary>
    private void clearPropLeadToShot(ref int clear_min_attack_step)
    {
        for(int i = 0; i < m_SkillEmitData.Length; i++)
        {
            if(m_SkillEmitData[i] != null && m_SkillEmitData[i].prop_lead_to_shot == 1)
            {
                if(m_SkillEmitData[i].prop_continuous_to != 0)
                {
                    clearPropLeadToSkill(m_SkillEmitData[i].prop_continuous_to, ref clear_min_attack_step);
                }
                if(m_SkillEmitData[i].prop_continuous_from != 0)
                {
                    clearPropLeadFromSkill(m_SkillEmitData[i].prop_continuous_from, ref clear_min_attack_step);
                }
                m_SkillEmitData[i] = null;
                m_SkillEmitPosData[i] = null;
                m_SkillEmitMemberIDArray[i] = 0;
                m_SkillEmitSkillIDArray[i] = 0;

                int attack_step = (int)getAttackStepFromSkillStep(i);
                if(clear_min_attack_step > attack_step)
                {
                    clear_min_attack_step = attack_step;
                }
            }
        }
    }

    /// <summary>
    /// Clears slots whose emitter id matches, after first following prop_continuous_to recursively,
    /// and lowers clear_min_attack_step the same way.
    /// </summary>
    private void clearPropLeadToSkill(int skill_emit_id, ref int clear_min_attack_step)
    {
        for (int i = 0; i < m_SkillEmitData.Length; i++)
        {
            if (m_SkillEmitData[i] != null && m_SkillEmitData[i].id == skill_emit_id)
            {
                if (m_SkillEmitData[i].prop_continuous_to != 0)
                {
                    clearPropLeadToSkill(m_SkillEmitData[i].prop_continuous_to, ref clear_min_attack_step);
                }
                m_SkillEmitData[i] = null;
                m_SkillEmitPosData[i] = null;
                m_SkillEmitMemberIDArray[i] = 0;
                m_SkillEmitSkillIDArray[i] = 0;

                int attack_step = (int)getAttackStepFromSkillStep(i);
                if (clear_min_attack_step > attack_step)
                {
                    clear_min_attack_step = attack_step;
                }
            }
        }
    }

    /// <summary>
    /// Works like clearPropLeadToSkill but follows prop_continuous_from instead.
    /// </summary>
    private void clearPropLeadFromSkill(int skill_emit_id, ref int clear_min_attack_step)
    {
        for (int i = 0; i < m_SkillEmitData.Length; i++)
        {
            if (m_SkillEmitData[i] != null && m_SkillEmitData[i].id == skill_emit_id)
            {
                if (m_SkillEmitData[i].prop_continuous_from != 0)
                {
                    clearPropLeadFromSkill(m_SkillEmitData[i].prop_continuous_from, ref clear_min_attack_step);
                }
                m_SkillEmitData[i] = null;
                m_SkillEmitPosData[i] = null;
                m_SkillEmitMemberIDArray[i] = 0;
                m_SkillEmitSkillIDArray[i] = 0;

                int attack_step = (int)getAttackStepFromSkillStep(i);
                if (clear_min_attack_step > attack_step)
                {
                    clear_min_attack_step = attack_step;
                }
            }
        }
    }
}
