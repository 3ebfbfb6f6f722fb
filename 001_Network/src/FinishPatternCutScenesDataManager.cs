/*
 * Loads the finish_pattern_cutscenes table and looks up a cutscene row by its id.
 */
using UnityEngine;

/// <summary>
/// 決定機演出管理CSV データクラス取得管理クラス
/// </summary>
public class FinishPatternCutScenesDataManager : DataBase.ManagerBase<FinishPatternCutScenesDataManager, FinishPatternCutScenesData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FinishPatternCutScenesDataManager() : base("finish_pattern_cutscenes", 1, false, false, false)
    {
    }

    /// <summary>
    /// カットシーンデータ取得
    /// </summary>
    /// <param name="cut_scene_id">カットシーンID</param>
    /// <returns></returns>
    public static FinishPatternCutScenesData GetCutSceneData(int cut_scene_id)
    {
        // This is a linear scan that returns the first row whose id matches. If ids repeat, later
        // rows are never returned, and null comes back when nothing matches.
        foreach (var dto in AllData)
        {
            if (cut_scene_id == dto.id)
            {
                return dto;
            }
        }
        return null;
    }
}
