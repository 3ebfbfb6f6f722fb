/*
 * Loads the finish_pattern_player_selections table and filters its rows by finish pattern, either
 * to get the selection rows for one step or to ask whether a pattern can involve the goalkeeper.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 決定機選手選択条件CSV データクラス取得管理クラス
/// </summary>
public class FinishPatternPlayerSelectionManager : DataBase.ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FinishPatternPlayerSelectionManager() : base("finish_pattern_player_selections", 1, false, false, false)
    {
    }

    /// <summary>
    /// 決定機パターンに紐づいた選手選択条件データを取得
    /// </summary>
    /// <param name="finish_pattern_id">決定機パターンID</param>
    /// <param name="attack_step">アタックステップ</param>
    /// <returns></returns>
    public static FinishPatternPlayerSelection[] GetFinishPatternPlayerSelection(int finish_pattern_id, int attack_step, int shot_type)
    {
        // A row is kept only when all three of pattern id, attack step and shot type match. The
        // result keeps the order of AllData.
        var result = AllData.Where(dto =>
        {
            if (dto.finish_pattern_id != finish_pattern_id)
                return false;
            if (dto.attack_step != attack_step)
                return false;
            if (dto.shot_type != shot_type)
                return false;

            return true;
        }).ToArray();

        // No match returns null rather than an empty array, so callers must check for null.
        if (result.Length == 0)
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// GK参加判定
    /// </summary>
    /// <param name="finish_pattern_id">決定機パターンID</param>
    /// <returns>1件でも判定が true の時はtrue</returns>
    public static bool IsCanAttackGK(int finish_pattern_id)
    {
        // The loop returns true as soon as any row of the pattern has scene_type IncludeGK. It
        // returns false when none do or when the pattern has no rows at all.
        foreach (var dto in AllData)
        {
            if (dto.finish_pattern_id != finish_pattern_id)
                continue;

            if (dto.scene_type == (int)FinishPatternPlayerSelection.SceneType.IncludeGK)
            {
                return true;
            }
        }
        return false;
    }
}
