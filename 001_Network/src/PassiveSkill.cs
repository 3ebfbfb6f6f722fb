/*
 * Tracks a percentage boost gain for one footballer's passive skill and decides, from the match
 * situation, whether to raise the gain of skills on the pitch. The owner is known either through a
 * live Player or through server-side OwnedFootballerData, and OwnerFootballerID reads whichever is
 * present. Gains are percentages where NEUTRAL_BOOST_GAIN (100) means no effect, and Boosted
 * scales integer values by the current gain. ApplyIfConditionsAreMet reads this skill's pattern
 * data, tests its trigger, and pushes the skill's gain onto matching owners through
 * SetGreaterBoostGain, which only ever raises a gain, so the highest effect wins. Unboost or Init
 * returns a skill to neutral between evaluations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class PassiveSkill {
    //パッシブスキルが影響しない場合の成長率。
    public const int NEUTRAL_BOOST_GAIN = 100;

    /// <summary>
    /// Owner reference when the skill belongs to a live Player; when it is null the owner must come
    /// from m_footballer_data.
    /// </summary>
    Player m_player;
    OwnedFootballerData m_footballer_data;
    /// <summary>
    /// Current gain in percent; 100 is neutral, 130 means values are scaled to 130%.
    /// </summary>
    int m_boostGain = NEUTRAL_BOOST_GAIN;

    // ソース上の実質的な基本コンストラクタ
    public PassiveSkill(int id = 0,
                        Player player = null,
                        Player.Category owner_position = default(Player.Category)) {
        Init(id, player, owner_position);
    }

    // サーバから渡されたObjectからの初期化用コンストラクタ。
    public PassiveSkill(OwnedFootballerData footballer) {
        // Position ids not matched below leave the default Category (NONE, 0), so such owners
        // match no specific position in applyToPositions.
        var position = default(Player.Category);
        switch ((PositionId)footballer.commonData.position_id) {
        case PositionId.FW: position = Player.Category.FW; break;
        case PositionId.MF: position = Player.Category.MF; break;
        case PositionId.DF: position = Player.Category.DF; break;
        case PositionId.GK: position = Player.Category.GK; break;
        }

        // Init clears m_footballer_data, so the footballer data has to be stored after Init, not
        // before.
        Init(footballer.passive_skill_id, null, position);
        m_footballer_data = footballer;
    }

    // パッシブスキルID。
    public int ID { get; private set; }

    // 所有者の選手ID。
    public OwnedFootballerID OwnerFootballerID {
        get {
            // One of m_player or m_footballer_data must be set, because the other branch is
            // dereferenced without a null check.
            return m_player != null ? m_player.OwnedFootballerID :
                                      m_footballer_data.OwnedFootballerID;
        }
    }

    // 所有者のポジション。
    public Player.Category OwnerPosition { get; private set; }

    public void Init(
        int id = 0,
        Player player = null,
        Player.Category owner_position = default(Player.Category))
    {
        ID = id;
        m_player = player;
        m_footballer_data = null;
        OwnerPosition = owner_position;
        // Reinitialising always drops any boost left from a previous owner or evaluation.
        Unboost();
    }

    // ブーストを解除する。
    public void Unboost() {
        m_boostGain = NEUTRAL_BOOST_GAIN;
    }

    // ブーストゲイン（%値）。
    public int BoostGain {
        get {
            return m_boostGain;
        }
    }

    public int ExtraBoostGain {
        get {
            // Difference from neutral, for example gain 130 gives 30 and gain 90 gives -10; Player
            // adds this to its field-effect rate.
            return BoostGain - NEUTRAL_BOOST_GAIN;
        }
    }

    // 何らかのスキルが発動中かどうか。
    public bool IsBoosting {
        get {
            return BoostGain != NEUTRAL_BOOST_GAIN;
        }
    }

    public int Boosted(int val) {
        // Multiplies before dividing so integer precision is kept: val 57 at gain 130 gives 7410 /
        // 100 = 74, truncated toward zero.
        return val * BoostGain / NEUTRAL_BOOST_GAIN;
    }

    // ブーストゲインを設定する。
    public void SetBoostGain(int gain) {
        m_boostGain = gain;
    }

    // 引数のほうが大きい場合のみブーストゲインを設定する。
    public void SetGreaterBoostGain(int gain) {
        // Only raises the gain, so several skills hitting the same owner do not stack; the largest
        // gain wins, and a gain below the current value is ignored.
        if (gain > m_boostGain) { m_boostGain = gain; }
    }

    public static PassiveSkillData GetData(int passive_skill_id)
    {
        // Makes sure the master table is loaded before the lookup.
        PassiveSkillDataManager.LoadIfEmpty();
        var data = PassiveSkillDataManager.Get(passive_skill_id);
        // Id 0 means no passive skill and quietly yields null; any other id without data goes to
        // Debug.BreakOrThrow.
        if (passive_skill_id != 0 && data == null) {
            Debug.BreakOrThrow(
                "No such PassiveSkillData: id = " + passive_skill_id);
        }
        return data;

    }

    public PassiveSkillData GetData()
    {
        return GetData(ID);
    }

    public string Name {
        // Looks the data up twice per read; an absent skill gives an empty name instead of null.
        get { return GetData() == null ? string.Empty : GetData().name; }
    }

    public string ShortName {
        get { return GetData() == null ? string.Empty : GetData().short_name; }
    }

    // 条件を満たしていれば自身の効果を他選手へ適用する。
    public void ApplyIfConditionsAreMet(
        IEnumerable<PassiveSkill> skills_on_the_pitch,
        int formation_id,
        bool is_substitute,
        bool is_halftime,
        int my_goals,
        int opponent_goals)
    {
        var mine = GetData();
        // A player without a passive skill (id 0) affects nobody.
        if (mine == null) { return; }

        var can_apply = false;

        // 条件判定
        var pattern = mine.GetPassiveSkillPatternData();
        // Trigger types not handled here leave can_apply false, so the skill does nothing.
        switch (pattern.trigger_type) {
        case PassiveSkillPatternData.TRIGGER_TYPE.FORMATION:
            can_apply = pattern.IsSpecifiedFormation(formation_id);
            break;
        case PassiveSkillPatternData.TRIGGER_TYPE.FORMATION_TYPE:
            can_apply = pattern.IsFormationTypeThatCovers(formation_id);
            break;
        case PassiveSkillPatternData.TRIGGER_TYPE.SUBSTITUTION:
            // Substitution triggers fire only at half time and only for a substitute.
            can_apply = is_halftime && is_substitute;
            break;
        case PassiveSkillPatternData.TRIGGER_TYPE.SUBSTITUTION_ON_GOAL_DIFF:
            var on_goal_diff = pattern.IsInSpecifiedGoalDiffRange(
                my_goals, opponent_goals);
            can_apply = is_halftime && is_substitute && on_goal_diff;
            break;
        }

        // 効果計算。
        if (can_apply) {
            // Saved so that, after the skill is pushed to the chosen positions, it can be seen
            // whether this skill's own gain was raised too.
            var gain_backup = BoostGain;
            var applicable_positions = pattern.ApplicablePositions();
            applyToPositions(skills_on_the_pitch, applicable_positions, mine);

            // どのポジションにも効果が適用されなかった場合には、
            // 条件を満たしていれば自分自身に効果を適用する。(apply_oneself == 1)
            var positions_do_not_include_me = BoostGain == gain_backup;
            // Example: own gain 100, skill gain 120, positions cover only DF while this owner is
            // FW; the gain stays 100, so with apply_oneself 1 it becomes 120. It also stays
            // unchanged if it was already at least 120.
            if (positions_do_not_include_me &&
                pattern.apply_oneself == 1)
            {
                SetGreaterBoostGain(mine.gain);
            }
        }
    }

    void applyToPositions(
        IEnumerable<PassiveSkill> skills_on_the_pitch,
        IEnumerable<Player.Category> positions,
        PassiveSkillData skill)
    {
        // Player.TYPED_CATEGORY_ALL in the position list makes every skill on the pitch a target,
        // whatever its owner's position.
        var applies_to_all = positions.Contains(Player.TYPED_CATEGORY_ALL);
        foreach (var another in skills_on_the_pitch) {
            var can_apply = applies_to_all ||
                            positions.Contains(another.OwnerPosition);
            if (can_apply) {
                // 効果は最大のものを採用（競合しない）。
                another.SetGreaterBoostGain(skill.gain);
            }
        }
    }

}
