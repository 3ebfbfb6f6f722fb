using UnityEngine;

/// <summary>
/// 練習試合マスタデータ取得管理クラス
/// </summary>
public class FriendMatchDataManager : DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FriendMatchDataManager() : base(fileName: "friendly_matches", version: 1, recalculateId: false, useName: false, sortByPriority: false)
    {
    }
}
