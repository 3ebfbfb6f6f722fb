using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 練習試合マスタのデータ
/// </summary>
[Serializable]
public class FriendMatchData : DataBase.DataBasis
{
    public readonly int id;                        // ID
    public readonly int match_point_cost;          // 所要時間
    public readonly int award_win_club_exp;        // 勝利クラブ経験値
    public readonly int award_lose_club_exp;       // 敗北クラブ経験値
    public readonly int award_draw_club_exp;       // 引き分けクラブ経験値
    public readonly int award_win_footballer_exp;  // 勝利経験値
    public readonly int award_lose_footballer_exp; // 敗北経験値
    public readonly int award_draw_footballer_exp; // 引き分け経験値
    public readonly int award_win_club_money;      // 勝利クラブ資金
    public readonly int award_lose_club_money;     // 敗北クラブ資金
    public readonly int award_draw_club_money;     // 引き分けクラブ資金
    /// <summary>
    /// Kept as the raw column string; this class does not parse it.
    /// </summary>
    public readonly string drop_guild_point_list;  // ギルド経験値ドロップ量リスト
    public readonly int drop_guild_point_rate;     // ギルド経験値ドロップ率

    /// <summary>
    /// デフォルトコンストラクタ（利用禁止）
    /// </summary>
    private FriendMatchData() { }

    /// <summary>
    /// デシリアライズ用コンストラクタ（利用禁止）
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    protected FriendMatchData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
}
