/*
 * Loads the finish_patterns table and finds every finish pattern that uses a given interrupt
 * cutscene id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 決定機管理CSV データクラス取得管理クラス
/// </summary>
public class FinishPatternsDataManager : DataBase.ManagerBase<FinishPatternsDataManager, FinishPatternsData>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FinishPatternsDataManager() : base("finish_patterns", 1, false, false, false)
    {
    }

    /// <summary>
    /// カットシーンIDを指定して決定機データを取得する
    /// </summary>
    /// <param name="cut_scene_id">カットシーンID</param>
    /// <returns></returns>
    public static FinishPatternsData[] GetFinishPatternsDataFromCutSceneID(int cut_scene_id)
    {
        var data = new List<FinishPatternsData>();
        foreach (var dto in AllData)
        {
            // Every matching row is collected, not just the first. An id that no pattern uses
            // gives an empty array, never null.
            if (cut_scene_id == dto.finish_pattern_cutscene_id)
            {
                data.Add(dto);
            }
        }
        return data.ToArray();
    }
}
