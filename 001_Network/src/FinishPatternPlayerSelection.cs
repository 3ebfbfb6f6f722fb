/*
 * Holds one row of the finish_pattern_player_selections table. It records which finish pattern,
 * attack step and shot type the row belongs to, which role and position groups to choose from, and
 * a weight for each player stat. AfterSetup gathers the 18 stat weights into referenceAbilitys in
 * ParameterType order, so that code can index the array with that enum. The array is not
 * serialized and exists only after AfterSetup has run. The nested enums name the stat order and
 * the values of the int selection columns, and the manager compares scene_type with
 * SceneType.IncludeGK.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 決定機選手選択条件CSV データクラス
/// </summary>
[Serializable]
public class FinishPatternPlayerSelection : DataBase.DataBasis
{
    public readonly int id;                        // ID
    public readonly int finish_pattern_id;         // 決定機パターンID
    public readonly int attack_step;               // アタックステップ
    public readonly int player_role;               // 選手役割
    public readonly int position_role_group1;      // 役割番号グループ1
    public readonly int position_role_group2;      // 役割番号グループ2
    public readonly int position_role_group1_order; // 役割番号グループ1 順序区分
    public readonly int scene_type;                // 交代時条件
    public readonly int player_type;               // 選手種別
    public readonly int shot_type;                 // シュートタイプ
    public readonly int energy_flag;               // エナジー条件フラグ
    public readonly float talent_mental_toughness; // 要素：メンタルタフネス
    public readonly float ability_finish;          // 要素：決定力
    public readonly float ability_heading;         // 要素：ヘディング
    public readonly float ability_control;         // 要素：トラップ
    public readonly float ability_assist;          // 要素：アシスト
    public readonly float ability_vision;          // 要素：空間認識
    public readonly float ability_defense;         // 要素：守備（対人）
    public readonly float ability_tackle;          // 要素：タックル
    public readonly float ability_kick_power;      // 要素：キック力
    public readonly float ability_kick_accuracy;   // 要素：キック精度
    public readonly float ability_speed;           // 要素：速さ
    public readonly float ability_toughness;       // 要素：体の強さ
    public readonly float ability_stamina;         // 要素：体力
    public readonly float ability_saving;          // 要素：キャッチング
    public readonly float ability_jump;            // 要素：ジャンプ
    public readonly float ability_positioning;     // 要素：位置取り（対スペース）
    public readonly float ability_reaction;        // 要素：反応
    public readonly float ability_coaching;        // 指示

    /// <summary>
    /// This array is built by AfterSetup, not by deserialization, so it is null until AfterSetup
    /// has run.
    /// </summary>
    [NonSerialized]
    [JsonNonSerialized()]
    public float[] referenceAbilitys;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FinishPatternPlayerSelection()
    {
        // Every column is zeroed except scene_type and player_type. Those two still start at the
        // int default of zero.
        this.id = 0;
        this.finish_pattern_id = 0;
        this.attack_step = 0;
        this.player_role = 0;
        this.position_role_group1 = 0;
        this.position_role_group2 = 0;
        this.position_role_group1_order = 0;
        this.shot_type = 0;
        this.energy_flag = 0;
        this.talent_mental_toughness = 0f;
        this.ability_finish = 0f;
        this.ability_heading = 0f;
        this.ability_control = 0f;
        this.ability_assist = 0f;
        this.ability_vision = 0f;
        this.ability_defense = 0f;
        this.ability_tackle = 0f;
        this.ability_kick_power = 0f;
        this.ability_kick_accuracy = 0f;
        this.ability_speed = 0f;
        this.ability_toughness = 0F;
        this.ability_stamina = 0f;
        this.ability_saving = 0f;
        this.ability_jump = 0f;
        this.ability_positioning = 0f;
        this.ability_reaction = 0f;
        this.ability_coaching = 0f;
    }

    /// <summary>
    /// デシリアライズコンストラクタ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected FinishPatternPlayerSelection(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary>
    /// CSV 読み込み後の処理
    /// </summary>
    public override void AfterSetup()
    {
        // The order must stay aligned with ParameterType. talent_mental_toughness comes before the
        // abilities in the table but is placed last here, matching MentalToughness as the final
        // entry before Max. For example, referenceAbilitys[(int)ParameterType.Jump] is index 13,
        // which is ability_jump.
        this.referenceAbilitys = new float[] {
            this.ability_finish,
            this.ability_heading,
            this.ability_control,
            this.ability_assist,
            this.ability_vision,
            this.ability_defense,
            this.ability_tackle,
            this.ability_kick_power,
            this.ability_kick_accuracy,
            this.ability_speed,
            this.ability_toughness,
            this.ability_stamina,
            this.ability_saving,
            this.ability_jump,
            this.ability_positioning,
            this.ability_reaction,
            this.ability_coaching,
            this.talent_mental_toughness,
        };
    }

    /// <summary>
    /// 選手ステータスの並び順
    /// </summary>
    public enum ParameterType
    {
        Finish,         // 決定力
        Heading,        // ヘディング
        Control,        // トラップ
        Assist,         // アシスト
        Vision,         // 空間認識
        Defense,        // 守備（対人）
        Tackle,         // タックル
        KickPower,      // キック力
        KickAccuracy,   // キック精度
        Speed,          // 速さ
        Toughness,      // 体の強さ
        Stamina,        // 体力
        Saving,         // キャッチング
        Jump,           // ジャンプ
        Positioning,    // 位置取り（対スペース）
        Reaction,       // 反応
        Coaching,       // 指示
        MentalToughness, // メンタルタフネス

        /// <summary>
        /// Max equals 18, which is both the number of stats and the length of referenceAbilitys.
        /// </summary>
        Max, // 最大数
    }

    /// <summary>
    /// These values correspond to the ints 0 and 1 of the player_type column.
    /// </summary>
    public enum PlayerType
    {
        FieldPlayer, // フィールドプレイヤー検索
        GoalKeeper,  // ゴールキーパー検索
    }

    /// <summary>
    /// IsCanAttackGK in the manager checks scene_type against IncludeGK, whose value is 1.
    /// </summary>
    public enum SceneType
    {
        Normal, // 通常検索
        IncludeGK, // GKを含む検索（ドリブル、シュート）
    }

    /// <summary>
    /// These values correspond to the ints 0 to 2 of the position_role_group1_order column.
    /// </summary>
    public enum PositionRoleGroup1Order
    {
        None,      // なし
        LowIndex,  // 番号が小さい選手を優先で取得
        HighIndex, // 番号が大きい選手を優先で取得
    }
}
