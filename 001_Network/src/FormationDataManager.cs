using UnityEngine;

/// <summary>
/// 編成CSVデータアクセスクラス
/// </summary>
public class FormationDataManager : DataBase.ManagerBase<FormationDataManager, FormationData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FormationDataManager() : base(fileName: "formations", version: 1, recalculateId: false, useName: false, sortByPriority: false)
    {
    }
}
