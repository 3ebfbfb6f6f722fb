using UnityEngine;

/// <summary>
/// 練習試合マスタデータ取得管理クラス
/// </summary>
public class FriendMatchDataManager : DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FriendMatchDataManager() : base("friendly_matches", 1, false, false, false)
    {
    }
}
