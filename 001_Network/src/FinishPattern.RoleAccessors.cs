/*
 * Wraps each player-role id field of FinishPattern in a private setter and getter whose signatures
 * match Action<int> and Func<int>, so they can be bound as method groups into the nested
 * PlayerRoleDesc. A role can then be read or written through that object instead of by naming its
 * field. Each accessor only assigns or returns one field with no checks, so any int, including the
 * same id in two roles, is stored as given. In-foul accessors use their own SceneID fields, kept
 * apart from the plain ID fields.
 */
using UnityEngine;
using System;

public partial class FinishPattern : MonoBehaviour 
{

    /// <summary>
    /// Groups one role's accessors as delegates: a plain id pair, an in-foul id pair, and the
    /// IsOffense flag stored beside them.
    /// </summary>
    private class PlayerRoleDesc {
        public Action<int> SetPlayer;
        public Func<int> GetPlayer;
        public Action<int> SetPlayerInFoul;
        public Func<int> GetPlayerInFoul;
        public bool IsOffense;
    }

    /// <summary>
    /// Writes only the in-foul scene id, leaving the plain shooter-opponent and attacker fields
    /// untouched.
    /// </summary>
    private void setShooterInFoul(int member_id)
    {
        m_ShooterInFoulSceneID = member_id;
    }

    private int getShooterInFoul()
    {
        return m_ShooterInFoulSceneID;
    }

    private void setShooterOpponent(int member_id)
    {
        m_ShooterOpponentID = member_id;
    }

    private int getShooterOpponent()
    {
        return m_ShooterOpponentID;
    }

    private void setShooterOpponentInFoul(int member_id)
    {
        m_ShooterOpponentInFoulSceneID = member_id;
    }

    private int getShooterOpponentInFoul()
    {
        return m_ShooterOpponentInFoulSceneID;
    }

    /// <summary>
    /// The second free kicker and attackers and opponents B to D have only plain ID pairs here,
    /// with no in-foul pair.
    /// </summary>
    private void setSecondFreeKicker(int member_id)
    {
        m_SecondFreeKickerID = member_id;
    }

    private int getSecondFreeKicker()
    {
        return m_SecondFreeKickerID;
    }

    private void setOtherAttackerA(int member_id)
    {
        m_OtherAttackerAID = member_id;
    }

    private int getOtherAttackerA()
    {
        return m_OtherAttackerAID;
    }

    private void setOtherAttackerAInFoul(int member_id)
    {
        m_OtherAttackerAInFoulSceneID = member_id;
    }

    private int getOtherAttackerAInFoul()
    {
        return m_OtherAttackerAInFoulSceneID;
    }

    private void setOtherOpponentA(int member_id)
    {
        m_OtherOpponentAID = member_id;
    }

    private int getOtherOpponentA()
    {
        return m_OtherOpponentAID;
    }

    private void setOtherOpponentAInFoul(int member_id)
    {
        m_OtherOpponentAInFoulSceneID = member_id;
    }

    private int getOtherOpponentAInFoul()
    {
        return m_OtherOpponentAInFoulSceneID;
    }

    private void setOtherAttackerB(int member_id)
    {
        m_OtherAttackerBID = member_id;
    }

    private int getOtherAttackerB()
    {
        return m_OtherAttackerBID;
    }

    private void setOtherOpponentB(int member_id)
    {
        m_OtherOpponentBID = member_id;
    }

    private int getOtherOpponentB()
    {
        return m_OtherOpponentBID;
    }

    private void setOtherAttackerC(int member_id)
    {
        m_OtherAttackerCID = member_id;
    }

    private int getOtherAttackerC()
    {
        return m_OtherAttackerCID;
    }

    private void setOtherOpponentC(int member_id)
    {
        m_OtherOpponentCID = member_id;
    }

    private int getOtherOpponentC()
    {
        return m_OtherOpponentCID;
    }

    private void setOtherAttackerD(int member_id)
    {
        m_OtherAttackerDID = member_id;
    }

    private int getOtherAttackerD()
    {
        return m_OtherAttackerDID;
    }

    private void setOtherOpponentD(int member_id)
    {
        m_OtherOpponentDID = member_id;
    }

    /// <summary>
    /// Returns whatever was last stored, with no reset or default applied.
    /// </summary>
    private int getOtherOpponentD()
    {
        return m_OtherOpponentDID;
    }
}
