using UnityEngine;

/// <summary>
/// 編成CSVデータアクセスクラス
/// </summary>
public class FormationDataManager : DataBase.ManagerBase<FormationDataManager, FormationData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FormationDataManager() : base("formations", 1, false, false, false)
    {
    }
}
