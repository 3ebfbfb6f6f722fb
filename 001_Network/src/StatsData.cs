/*
 * A lazily created singleton that holds one Result of match statistics. Its arrays are indexed by
 * Result.Type, with Player at 0 and Opponent at 1, and each array has Type.Num entries. The
 * constructor fills preset values for the player side only.
 */
using System;
using UnityEngine;

public class StatsData
{
    /// <summary>フォーメーション ID（formations の id）</summary>
    public enum FORMATION
    {
        FORMATION_442_SANDTW = 1,   // 4-4-2
    }

    private static StatsData m_Instance = null;
    public Result m_Result = new Result();

    /// <summary>
    /// Creates the instance on first call and returns the same object afterwards.
    /// </summary>
    public static StatsData GetInstance()
    {
        if (StatsData.m_Instance == null)
        {
            StatsData.m_Instance = new StatsData();
        }

        return StatsData.m_Instance;
    }

    #region Public Class Definition

    public class Result
    {
        public enum Type : int
        {
            Player = 0,
            Opponent,
            /// <summary>
            /// Entry count used to size every per-side array, which is 2 here.
            /// </summary>
            Num,
        }

        /// <summary>
        /// Readonly, so it can only be set in the constructor, which sets it to 40.
        /// </summary>
        public readonly int m_PossessionBorder;

        public int[] m_Formation = new int[(int)Type.Num];          // フォーメーションタイプ
        public int[] m_Score = new int[(int)Type.Num];              // 得点
        public int[] m_Possession = new int[(int)Type.Num];         // ポゼッション
        public int[] m_SkillActivation = new int[(int)Type.Num];    // スキル発動
        public int[] m_ShootNum = new int[(int)Type.Num];           // シュート
        public int[] m_SetPlay = new int[(int)Type.Num];            // セットプレーの得点数

        public bool m_IsWin;
        public bool m_IsDraw;

        /// <summary>
        /// Opponent entries and both scores keep their default 0; only the player side is preset,
        /// and the result starts as a win.
        /// </summary>
        public Result()
        {
            this.m_PossessionBorder = 40;
            m_IsWin = true;
            m_IsDraw = false;

            m_Formation[(int)Type.Player] = (int)FORMATION.FORMATION_442_SANDTW;
            m_Possession[(int)Type.Player] = 70;
            m_SkillActivation[(int)Type.Player] = 20;
            m_ShootNum[(int)Type.Player] = 3;
            m_SetPlay[(int)Type.Player] = 3;
        }
    }

    #endregion Public Class Definition
}
