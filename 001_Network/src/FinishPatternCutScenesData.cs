/*
 * Holds one row of the finish_pattern_cutscenes table: a cutscene's name, an interruptible flag,
 * the cutscene to play after an interruption request, and its trigger tactics type.
 * SerializeHelper fills all of these during deserialization.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 決定機演出管理CSV データクラス
/// </summary>
[Serializable]
public class FinishPatternCutScenesData : DataBase.DataBasis
{
    public readonly int id;                                                // カットシーンID
    public readonly string scene_name;                                     // カットシーン名
    public readonly int interceptable;                                     // 途中割込可能フラグ
    public readonly int cutscene_id_after_intercept;                       // 途中割込要求後再生カットシーンID
    public readonly TacticsSkillData.TriggerTacticsType trigger_tactics_type; // トリガー戦術種別
    private FinishPatternCutScenesData() { }
    protected FinishPatternCutScenesData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
}
