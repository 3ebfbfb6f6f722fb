/*
 * Holds one row of the field-effects table: an effect type and a signed amount that belong to a
 * group, gated by a condition row found through condition_id. The condition row is fetched from
 * FieldEffectConditionsDataManager the first time it is needed and kept in a non-serialized field,
 * so the condition text and the effect check share the same lookup. GetConditionText and
 * GetEffectSizeText build display strings from TextDataManager message keys. TryGetEffect reports
 * whether the condition holds for a given footballer and team, and hands back this row's type and
 * amount.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// (en) Structure with data imported from FieldEffects.csv
/// (ja) FieldEffects.csv から取り込んだデータを格納する構造体
/// </summary>
[Serializable]
public class FieldEffectsData : DataBase.DataBasis
{
    /// <summary>
    /// 存在しないグループ番号を示す
    /// </summary>
    public static int NONEXISTENT_GROUP;

    //-------------------------------------------------------------------------------
    //  Table定義順で記述
    //-------------------------------------------------------------------------------
    public readonly int id;                 // フィールド効果ID
    public readonly int group;              // 所属グループ
    public readonly int condition_id;       // 適応条件ID
    public readonly EffectType effect_type; // 効果種別
    public readonly int effect_size;        // 効果量

    /// <summary>
    /// 効果の種別
    /// </summary>
    public enum EffectType
    {
        PLAYER_POWER = 1, // プレイヤー基本能力加算値
        SKILL_LEVEL = 2,  // スキル効果
    }

    /// <summary>
    /// フィールド効果適用条件データ
    /// </summary>
    [NonSerialized]
    private FieldEffectConditionsData m_conditionData = null;

    /// <summary>
    /// デフォルトコンストラクタ（利用禁止）
    /// </summary>
    private FieldEffectsData() { }

    /// <summary>
    /// デシリアライズ用コンストラクタ（利用禁止）
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    protected FieldEffectsData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary>
    /// CSVのセットアップ直後に処理される関数。
    /// 別テーブルとのデータの依存関係があると起動に支障が出るので、遅延で行う
    /// </summary>
    public override void AfterSetup()
    {
    }

    /// <summary>
    /// 条件テーブルデータ取得
    /// </summary>
    /// <returns></returns>
    private FieldEffectConditionsData getConditionData()
    {
        // A null field means the row has not been fetched yet or the lookup found nothing. A null
        // result is not remembered, so a missing condition row is looked up again on every call.
        if (this.m_conditionData == null)
        {
            this.m_conditionData = FieldEffectConditionsDataManager.Get(this.condition_id);
        }

        return this.m_conditionData;
    }

    /// <summary>
    /// 条件IDから条件テキストを取得
    /// </summary>
    /// <returns></returns>
    public string GetConditionText()
    {
        var data = this.getConditionData();
        // When no condition row exists for condition_id, the no-field-effect message is shown in
        // place of condition text.
        if (data == null)
        {
            return TextDataManager.Change("MSG_ARENA_T_NO_FIELD_EFFECT");
        }

        return data.text;
    }

    /// <summary>
    /// 効果種別、効果量からテキストを取得
    /// </summary>
    /// <returns></returns>
    public string GetEffectSizeText()
    {
        // The text stays null for any effect_type other than the two handled cases, so callers can
        // receive null.
        string text = null;

        switch (this.effect_type)
        {
            // プレイヤーの基本能力効果
            case EffectType.PLAYER_POWER:
                // Only sizes above zero take the plus-sign key. Zero and negative sizes both take
                // the minus-sign key.
                string base_sign = this.effect_size > 0 ? "MSG_COMMON_T_FIELDEFFECT_PLUS_SIGN" : "MSG_COMMON_T_FIELDEFFECT_MINUS_SIGN";
                string sign = TextDataManager.Change(base_sign);
                // The templates nest three deep. The sign template is given the raw size through
                // Fmt, the unit template wraps that result, and the type-01 template wraps the
                // whole. For example, effect_size 3 goes through the plus-sign text, then unit 01,
                // then type 01.
                text = TextDataManager.Change("MSG_COMMON_T_FIELDEFFECT_EFFECT_TYPE_01").Fmt(TextDataManager.Change("MSG_COMMON_T_FIELDEFFECT_SIZE_UNIT_01").Fmt(sign.Fmt(this.effect_size)));
                break;

            // スキルレベル効果
            case EffectType.SKILL_LEVEL:
                string base_sign2 = this.effect_size > 0 ? "MSG_COMMON_T_FIELDEFFECT_PLUS_SIGN" : "MSG_COMMON_T_FIELDEFFECT_MINUS_SIGN";
                string sign2 = TextDataManager.Change(base_sign2);
                // This uses the same nesting as the PLAYER_POWER case, but with the type-02 and
                // unit-02 keys.
                text = TextDataManager.Change("MSG_COMMON_T_FIELDEFFECT_EFFECT_TYPE_02").Fmt(TextDataManager.Change("MSG_COMMON_T_FIELDEFFECT_SIZE_UNIT_02").Fmt(sign2.Fmt(this.effect_size)));
                break;
        }

        return text;
    }

    /// <summary>
    /// 条件に合致する場合のフィールド効果取得
    /// </summary>
    /// <param name="footballerData">所属選手</param>
    /// <param name="teamData">所属チーム</param>
    /// <param name="effectType">フィールド効果タイプ</param>
    /// <param name="effectSize">フィールド効果値</param>
    /// <returns>条件合致した場合のフィールド効果種別と効果値</returns>
    public bool TryGetEffect(PcFootballerData footballerData, TeamData teamData, out EffectType effectType, out int effectSize)
    {
        // Both out values are set before the condition check, so they hold this row's type and
        // size even when false is returned.
        effectType = this.effect_type;
        effectSize = this.effect_size;

        var conditionData = this.getConditionData();
        if (conditionData == null)
        {
            // A row whose condition row cannot be found never applies.
            return false;
        }

        return conditionData.CheckEffectEnabled(footballerData, teamData);
    }
}
