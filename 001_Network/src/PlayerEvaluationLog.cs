/*
 * Counts, per player, how often each kind of match event happened, using one int slot per Log
 * value. It can snapshot and restore those counts together with the starting-member flag.
 * SetBackUp copies the live state into private fields and sets mHasBackUp. RestoreBackUp copies
 * the snapshot back only once one exists and leaves it in place, so it can be restored again.
 */
using UnityEngine;

[JsonSerializable]
public class PlayerEvaluationLog
{
    public bool mIsStartingMember;  // スタメンにいるかどうか
    public bool mHasBackUp;         // バックアップが取られているかどうか
    private bool m_backupIsStartingMember;  // バックアップのスタメンかどうか

    ////////////////////////////
    public enum Log
    {
        GOAL_SHOOTER = 0,
        GOAL_SHOOTER_PK,
        GOAL_LAST_PASS,
        GOAL_OFFENCE_PLAYER,
        GOAL_OUT_OF_OFFENCE,    // 攻撃戦術範囲外
        GOAL_GK,
        GOAL_GKPK,
        GOAL_SHOOTER_OPPONENT,
        GOAL_DEFENCE_PLAYER,
        GOAL_OUT_OF_DEFENCE,    // 守備戦術範囲外

        SHOT_FAILED_SHOOTER,
        SHOT_FAILED_LAST_PASS,
        SHOT_FAILED_OFFENCE_PLAYER,
        SHOT_FAILED_OUT_OF_OFFENCE,    // 攻撃戦術範囲外
        SHOT_FAILED_SHOOTER_OPPONENT,
        SHOT_FAILED_DEFENCE_PLAYER,
        SHOT_FAILED_OUT_OF_DEFENCE,    // 守備戦術範囲外

        SHOT_SAVED_SHOOTER,
        SHOT_SAVED_SHOOTER_PK,
        SHOT_SAVED_LAST_PASS,
        SHOT_SAVED_OFFENCE_PLAYER,
        SHOT_SAVED_OUT_OF_OFFENCE,    // 攻撃戦術範囲外
        SHOT_SAVED_GK,
        SHOT_SAVED_GKPK,
        SHOT_SAVED_SHOOTER_OPPONENT,
        SHOT_SAVED_DEFENCE_PLAYER,
        SHOT_SAVED_OUT_OF_DEFENCE,    // 守備戦術範囲外

        FOULED_SHOOTER,
        FOULED_LAST_PASS,
        FOULED_OFFENCE_PLAYER,
        FOULED_OUT_OF_OFFENCE,     // 攻撃戦術範囲外
        FOULED_FK,
        FOULED_PK,
        FOULED_DEFENCE_PLAYER,
        FOULED_OUT_OF_DEFENCE,    // 守備戦術範囲外

        SKILL_COMMON,
        SKILL_INTERCEPT,

        ////////////////////////////
        // 数えてるだけ
        MAX,
    };

    /// <summary>
    /// Indexed by (int)Log; for example, mCount[(int)Log.GOAL_GK] holds the GOAL_GK count.
    /// </summary>
    public int[] mCount = new int[(int)Log.MAX];     // カウント
    private int[] m_backupCount = new int[(int)Log.MAX];     // カウント
    ////////////////////////////

    // 初期化
    public PlayerEvaluationLog()
    {
        for (int i = 0; i < mCount.Length; ++i)
        {
            mCount[i] = 0;
        }
    }

    // バックアップ
    public void SetBackUp()
    {
        // Both arrays have length MAX, so the copy covers every Log entry.
        for(int i = 0; i < mCount.Length; ++i)
        {
            m_backupCount[i] = mCount[i];
        }

        m_backupIsStartingMember = mIsStartingMember;
        mHasBackUp = true;  // バックアップを取っているという事実
    }

    // バックアップから戻す
    public void RestoreBackUp()
    {
        // Without an earlier SetBackUp the call does nothing, so the counts are never overwritten
        // by an empty snapshot.
        if (mHasBackUp)
        {
            for(int i = 0; i < mCount.Length; ++i)
            {
                mCount[i] = m_backupCount[i];
            }

            mIsStartingMember = m_backupIsStartingMember;
        }
    }
}
