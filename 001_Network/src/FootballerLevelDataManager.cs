/*
 * Loads the footballer_levels table and answers level queries per rarity group. AfterSetup scans
 * all rows twice to build LevelMax, which holds the highest level per rarity_id and is indexed
 * directly by rarity_id. The static helpers scan AllData on each call instead. Get throws when a
 * group and level pair is missing, while GetLevelMax falls back to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 育成レベルマスタデータ取得管理クラス
/// </summary>
public class FootballerLevelDataManager : DataBase.ManagerBase<FootballerLevelDataManager, FootballerLevelData>
{
    /// <summary>
    /// This is the highest rarity_id seen in the table, and it is set in AfterSetup.
    /// </summary>
    private int m_groupMax;
    /// <summary>
    /// This array is indexed directly by rarity_id and has length GroupMax + 1. Ids absent from the
    /// table leave a 0 in their slot.
    /// </summary>
    private int[] m_levelMax;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FootballerLevelDataManager() : base("footballer_levels", 1, false, false, false)
    {
    }

    /// <summary>
    /// レアリティ別テーブルグループの最大数
    /// </summary>
    private int GroupMax
    {
        get { return this.m_groupMax; }
        set { this.m_groupMax = value; }
    }

    /// <summary>
    /// レアリティ別最大レベルのリスト
    /// </summary>
    public int[] LevelMax
    {
        get { return this.m_levelMax; }
        set { this.m_levelMax = value; }
    }

    /// <summary>
    /// 上限を考慮しないレベルの最大値
    /// </summary>
    public int[] UnlimitedLevelMax
    {
        // This returns the same array instance as LevelMax, not a separate copy or a differently
        // computed value.
        get { return this.LevelMax; }
    }

    /// <summary>
    /// CSVを読み込んだ後の処理
    /// </summary>
    public override void AfterSetup()
    {
        // The count starts at 0, so an empty table leaves GroupMax at 0 and LevelMax with a length
        // of 1.
        this.GroupMax = 0;
        foreach (var dto in AllData)
        {
            if (this.GroupMax < dto.rarity_id)
            {
                this.GroupMax = dto.rarity_id;
            }
        }

        // The + 1 makes the largest rarity_id a valid index. For example, ids 1 to 5 give a length
        // of 6. Rows must carry non-negative rarity_id values to be indexed here.
        this.LevelMax = new int[this.GroupMax + 1];
        foreach (var dto in AllData)
        {
            int group = dto.rarity_id;
            // The maximum level is kept whatever the row order. Levels at or below zero leave the
            // slot at 0.
            if (this.LevelMax[group] < dto.level)
            {
                this.LevelMax[group] = dto.level;
            }
        }
    }

    /// <summary>
    /// 指定のレアリティ別グループIDから指定のレベルに該当するデータを取得してくる。
    /// </summary>
    /// <param name="group">グループ</param>
    /// <param name="level">レベル</param>
    /// <returns></returns>
    public static FootballerLevelData Get(int group, int level)
    {
        foreach (var dto in AllData)
        {
            if (dto.rarity_id == group && dto.level == level)
            {
                return dto;
            }
        }

        // A missing combination raises an exception instead of returning null, so callers must
        // pass an existing group and level.
        throw new System.Exception("not found data. group=" + group + " level=" + level);
    }

    /// <summary>
    /// レアリティ別グループIDを指定して、指定したレアリティのグループに含まれるレベルデータをリストにして返す。
    /// </summary>
    /// <param name="group">グループ</param>
    public static List<FootballerLevelData> MakeList(int group)
    {
        var result = new List<FootballerLevelData>();
        foreach (var dto in AllData)
        {
            if (dto.rarity_id == group)
            {
                result.Add(dto);
            }
        }

        return result;
    }

    /// <summary>
    /// 指定したレアリティのリミットブレイク最大レベルを取得する
    /// </summary>
    public static int GetLevelMax(int rarity_id, int limit_break_number = 0)
    {
        // Only rows with exactly the given limit_break_number count, and that number defaults to
        // 0.
        var dtos = FootballerLevelDataManager.AllData.Where(dto =>
        {
            if (dto.rarity_id != rarity_id)
                return false;

            if (dto.limit_break_number != limit_break_number)
                return false;

            return true;
        });

        // The highest level among the matching rows is taken. When no row matches, the method
        // returns 1.
        var result = dtos.OrderByDescending(dto => dto.level).FirstOrDefault();
        if (result == null)
        {
            return 1;
        }

        return result.level;
    }

    /// <summary>
    /// ボーナスポイント累計取得する
    /// </summary>
    public static int GetTotalBonusPoint(int rarity_id, int limit_level = -1)
    {
        var dtos = FootballerLevelDataManager.AllData.Where(dto =>
        {
            // A limit_level of -1 means all levels. Otherwise only levels strictly below it count.
            // For example, limit_level 5 sums the bonus points of levels below 5, and no matching
            // rows give a sum of 0.
            return dto.rarity_id == rarity_id && (limit_level == -1 || dto.level < limit_level);
        });

        var point_list = dtos.ToList();
        return point_list.Sum(x => { return x.bonus_point; });
    }
}
