/*
 * Holds the state for scoring a coach's match: the player's chance count, a chance-result table
 * and fifteen point values, plus constants sized from TheGame's per-team chance count.
 */
namespace A
{
    public class CoachEvaluation
    {
        public int m_playerChanceNum;
        float[] m_resultChance;
        float m_resultPoint1;
        float m_resultPoint2;
        float m_resultPoint3;
        float m_resultPoint4;
        float m_resultPoint5;
        float m_resultPoint6;
        float m_resultPoint7;
        float m_resultPoint8;
        float m_resultPoint9;
        float m_resultPoint10;
        float m_resultPoint11;
        float m_resultPoint12;
        float m_resultPoint13;
        float m_resultPoint14;
        float m_resultPoint15;

        /// <summary>
        /// Doubles the per-team chance count so one range can cover both teams' chances.
        /// </summary>
        static readonly int CHANCE_TIMES = TheGame.CHANCE_TIMES * 2; // 両チーム分

        /// <summary>
        /// Based on one team's count, not the doubled CHANCE_TIMES, so it is the last index of a
        /// single team's run of chances.
        /// </summary>
        static readonly int CHANCE_LAST_INDEX = TheGame.CHANCE_TIMES - 1; // 最後の添え字

        static readonly int PK_KICKER_NUM = 10; // PK人数

        static readonly int MINIMUM_SCORE_DEFFERENCE = 1;

        static readonly float INITIAL_EVALUATION = 0.5f; // 開始時の評価値（仮）
    }
}
