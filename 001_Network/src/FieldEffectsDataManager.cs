/*
 * Loads the field_effects table and answers group-based queries over it. Both query methods start
 * from GetFieldEffectsByGroup. GetFieldEffectSizeForFormation sums PLAYER_POWER sizes whose
 * condition is a FORMATION condition listing the given formation. GetEnableFieldEffects asks each
 * row's TryGetEffect and totals the sizes per effect type. Only the formation method loads both
 * tables itself before reading them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// (en) Manager that handles the data imported from FieldEffects.csv.
/// (ja) FieldEffects.csv から取り込んだデータを扱うマネージャー
/// </summary>
public class FieldEffectsDataManager : DataBase.ManagerBase<FieldEffectsDataManager, FieldEffectsData>
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FieldEffectsDataManager() : base("field_effects", 1, false, false, false)
    {
    }

    /// <summary>
    /// CSVのセットアップ直後に処理される関数。
    /// 別テーブルとのデータの依存関係があると起動に支障が出るので、遅延で行う
    /// </summary>
    public override void AfterSetup()
    {
    }

    /// <summary>
    /// グループによるフィールド効果取得
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public static FieldEffectsData[] GetFieldEffectsByGroup(int group)
    {
        // This is a linear scan over all rows, and it returns an empty array when no row has the
        // group.
        var fieldEffects = Array.FindAll(FieldEffectsDataManager.AllDataToArray, dto => dto.group == group);
        return fieldEffects;
    }

    /// <summary>
    /// フィールド効果による編成時の補正値を取得
    /// </summary>
    /// <param name="group">グループ</param>
    /// <param name="formation_id">編成ID</param>
    /// <returns></returns>
    public static int GetFieldEffectSizeForFormation(int group, int formation_id)
    {
        var effectSize = 0;
        
        // Both tables are loaded if empty, because the loop reads effect rows and then their
        // condition rows.
        FieldEffectsDataManager.LoadIfEmpty();
        FieldEffectConditionsDataManager.LoadIfEmpty();

        var fieldEffects = GetFieldEffectsByGroup(group);
        
        foreach (var fieldEffect in fieldEffects)
        {
            // The condition row is read directly from the conditions manager here, not through the
            // effect row's own cached lookup.
            var conditionData = FieldEffectConditionsDataManager.Get(fieldEffect.condition_id);

            if (conditionData.condition_type == FieldEffectConditionsData.ConditionType.FORMATION)
            {
                var targetValues = conditionData.GetTargetValues();
                var isTargetEffectType = fieldEffect.effect_type == FieldEffectsData.EffectType.PLAYER_POWER;
                // Target values are longs, so the formation id is widened before Contains. For
                // example, formation 3 matches target values {3, 5}.
                var isTargetFormation = targetValues.Contains((long)formation_id);
                
                if (isTargetEffectType && isTargetFormation)
                {
                    // For example, two PLAYER_POWER rows of sizes 5 and -2 that both target the
                    // formation give a total of 3. Rows of other effect types or other condition
                    // types add nothing.
                    effectSize += fieldEffect.effect_size;
                }
            }
        }

        return effectSize;
    }

    /// <summary>
    /// 該当グループで発動条件を満たしたフィールド効果を取得
    /// </summary>
    /// <returns></returns>
    public static Dictionary<FieldEffectsData.EffectType, FieldEffectResultData> GetEnableFieldEffects(int group, PcFootballerData footballerData, TeamData teamData)
    {
        // The dictionary holds one entry per effect type, and it is returned empty when no row's
        // condition is met.
        var results = new Dictionary<FieldEffectsData.EffectType, FieldEffectResultData>();

        var fieldEffects = GetFieldEffectsByGroup(group);

        foreach (var fieldEffect in fieldEffects)
        {
            FieldEffectsData.EffectType effectType;
            int effectSize;

            // 発動条件を満たした場合、フィールド効果種別と補正値が返ってくる
            if (fieldEffect.TryGetEffect(footballerData, teamData, out effectType, out effectSize))
            {
                // すでに効果種別が追加済みの場合、取得済みのデータに効果量加算
                FieldEffectResultData t_data = null;
                // A second row of an already-seen type is merged into the existing result through
                // AddValue rather than replacing it. For example, two SKILL_LEVEL rows of 2 and 1
                // give a single SKILL_LEVEL entry built from 2, with 1 added.
                if (results.TryGetValue(effectType, out t_data))
                {
                    t_data.AddValue(effectSize);
                }
                // 存在しない場合、効果種別、効果量を設定
                else
                {
                    t_data = new FieldEffectResultData(effectType, effectSize);
                    results.Add(effectType, t_data);
                }
            }
        }

        return results;
    }
}
