using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 育成レベルマスタのデータ
/// </summary>
[Serializable]
public class FootballerLevelData : DataBase.DataBasis
{
    public readonly int id;                 // ID
    public readonly int rarity_id;          // レアリティ別テーブルID
    public readonly int level;              // 育成レベル
    public readonly int experience;         // 必要経験値
    public readonly int bonus_point;        // ボーナスポイント
    public readonly int bonus_addexp;       // ボーナス経験値
    public readonly int add_sell_price;     // 売却価格増加量
    /// <summary>
    /// Used together with rarity_id to find the highest level for a limit-break step.
    /// </summary>
    public readonly int limit_break_number; // リミットブレイク順位
    public readonly float ability_rise_ratio;// 基本能力上昇比率

    /// <summary>
    /// デフォルトコンストラクタ（利用禁止）
    /// </summary>
    private FootballerLevelData() { }

    /// <summary>
    /// デシリアライズ用コンストラクタ（利用禁止）
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    protected FootballerLevelData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
}
