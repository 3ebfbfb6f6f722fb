/*
 * Resolves finishing plays and set pieces as Unity coroutines, each a fixed sequence of duels
 * against field players and then a duel against the keeper, all keyed by m_FinishPatternID and a
 * step number. Except R_CornerKick, each pattern that runs its own duels checks m_IsIntercepted
 * right after the first duel and hands off to Intercepted. The field-player duel called with a
 * trailing true is the shot: false records ShotFailed, otherwise the keeper duel chooses between
 * Goal with Goaled and ShotSaved in m_LevelOfSuccess. Mirrored patterns set m_ReverseFlag and
 * delegate to their counterpart, and some patterns branch into a free kick or penalty kick when a
 * foul check succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour {

    /// <summary>
    /// Runs the CtoR_OneTwo sequence with m_ReverseFlag set, so everything downstream sees the
    /// mirrored side.
    /// </summary>
    IEnumerator CtoR_Direct()
    {

        m_ReverseFlag = true;

        //味方ACTIONシュート（ステップ１）
        yield return StartCoroutine(CtoR_OneTwo());

        yield return true;

    }



    /// <summary>
    /// Crossing pattern with three field-player duels and a keeper duel; the keeper duel uses
    /// m_WhichTypeOfShot instead of a fixed kick.
    /// </summary>
    IEnumerator CtoR_Centering()
    {

        bool _result;

        //味方ACTIONシュート（ステップ１）
        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        // Only the first duel can end the play by interception; a later interception is not
        // checked here.
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        // Step 3 is the shot attempt, allowing either a kick or a header; only its result decides
        // whether the keeper is faced.
        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.KickOrHead, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            // The shot type for the keeper duel is whatever the previous run of this pattern left
            // in m_WhichTypeOfShot.
            _result = vsKeeper(m_FinishPatternID, 4, m_WhichTypeOfShot, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
            if (_result == true)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }

        // Toggles the header type after every non-intercepted run, so consecutive runs alternate:
        // DivingHead now means DirectShot next time, and any other value becomes DivingHead.
        if (m_WhichTypeOfShot == ShotType.DivingHead)
        {
            m_WhichTypeOfShot = ShotType.DirectShot;
        }
        else
        {
            m_WhichTypeOfShot = ShotType.DivingHead;
        }
        yield return true;

    }

    /// <summary>
    /// Two passing duels, an optional foul branch, then the shot at step 3 and the keeper at step
    /// 4.
    /// </summary>
    IEnumerator CtoR_OneTwo()
    {

        bool _result;

        //味方ACTIONシュート（ステップ１）
        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        //ステップ３までにパスが決まっていた場合
        if (m_SkillEmitData[3] == null && m_SkillEmitData[4] == null && MatchConstantDataManager.Get("NEAR_FOUL_THRESHOLD").intValue >= m_degreesOfSuccess[2])
        {
            // Reached only when m_SkillEmitData holds nothing at indices 3 and 4 and the step-2
            // success degree does not exceed NEAR_FOUL_THRESHOLD; for example, a threshold of 30
            // with a degree of 25 allows the check, while a degree of 31 skips it.
            _result = isFouled(200 + 2, 1, ShotType.Kick);
            if (_result == true)
            {
                // The pattern ID becomes 102 (matching the 202 passed to isFouled), so every duel
                // inside ShortRange_FreeKick uses the free-kick pattern's step data instead of
                // this one's.
                m_FinishPatternID = 100 + 2;
                yield return StartCoroutine(ShortRange_FreeKick());
                yield break; //倒されました
            }
        }
        //味方ロングシュート（ステップ３＆４）
        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);
        // A failed shot still yields true before stopping, so the caller sees the same final yield
        // as on the other endings.
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        _result = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }

        yield return true;

    }



    /// <summary>
    /// Side attack with five steps: two passing duels, an optional foul check, another duel, the
    /// shot at step 4 and the keeper at step 5.
    /// </summary>
    IEnumerator LtoL_Direct()
    {

        bool _result;

        //味方ACTIONシュート（ステップ１）
        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        //味方ロングシュート（ステップ２＆３）
        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        //ステップ３までにパスが決まっていた場合
        if (m_SkillEmitData[3] == null && m_SkillEmitData[4] == null && MatchConstantDataManager.Get("SIDE_FOUL_THRESHOLD").intValue >= m_degreesOfSuccess[2])
        {
            // Same gating as the central one-two, but compared against SIDE_FOUL_THRESHOLD and
            // using pattern 201.
            _result = isFouled(200 + 1, 1, ShotType.Kick);
            if (_result == true)
            {
                // Switching to pattern 101 makes L_FreeKick read that pattern's step data.
                m_FinishPatternID = 100 + 1;
                yield return StartCoroutine(L_FreeKick());
                yield break; //倒されました
            }
        }

        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);

        // Step 3's result is overwritten without being read; only step 4, the shot, decides the
        // outcome.
        _result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        // The keeper duel is step 5 here because this pattern has one more field-player duel
        // before the shot.
        _result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }

        yield return true;

    }


    /// <summary>
    /// Post play in which a lob pass at the stage tracked in m_SkillEmitData[5] scores outright,
    /// before any foul check or shot.
    /// </summary>
    IEnumerator CtoL_PostPlay()
    {

        bool _result;

        //味方ACTIONシュート（ステップ１）
        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        //味方ロングシュート（ステップ３＆４）
        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);

        //ステップ４でループパスが決まっていた場合
        if (m_SkillEmitData[5] != null && m_SkillEmitData[5].GetBasePropType() == 1)
        {
            // The goal is credited to m_LastPasserID rather than m_ShooterID, and countUpShot
            // records the shot here because no shot duel runs. This branch ends without the final
            // yield true that the other endings produce.
            Goal(m_LastPasserID);
            m_LevelOfSuccess = Result.Goaled;
            setNoneSelectPlayer(4);
            countUpShot();
            yield break;
        }
        //ステップ６までにパスが決まっていた場合
        else if (m_SkillEmitData[5] == null && m_SkillEmitData[6] == null && MatchConstantDataManager.Get("SHORT_PASS_FOUL_THRESHOLD").intValue >= m_degreesOfSuccess[3])
        {
            // Entered only when m_SkillEmitData[5] and [6] are both empty and the step-3 degree is
            // at most SHORT_PASS_FOUL_THRESHOLD; unlike the side foul checks, this keeps the
            // current pattern ID and marks the foul as a penalty.
            _result = isFouled(m_FinishPatternID, 3, ShotType.PK);
            if (_result == true)
            {
                setNoneSelectPlayer(4);
                // Fouled is recorded before the penalty starts, so it stands as the result unless
                // PenaltyKick changes m_LevelOfSuccess.
                m_LevelOfSuccess = Result.Fouled;
                yield return StartCoroutine(PenaltyKick());
                yield break; //倒されました
            }
        }

        _result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        _result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }

        yield return true;

    }

    /// <summary>
    /// Mirror of CtoL_PostPlay: the flag is set before delegating so all of its steps run reversed.
    /// </summary>
    IEnumerator CtoR_PostPlay()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(CtoL_PostPlay());
        yield return true;
    }



    /// <summary>
    /// Runs LtoC_EarlyCross with the reverse flag set.
    /// </summary>
    IEnumerator LtoL_ShortPass()
    {

        m_ReverseFlag = true;
        //味方ACTIONシュート（ステップ１）
        yield return StartCoroutine(LtoC_EarlyCross());
        yield return true;
    }

    /// <summary>
    /// Setting the flag here is repeated by LtoL_ShortPass, so the final LtoC_EarlyCross run is
    /// reversed either way.
    /// </summary>
    IEnumerator RtoR_ShortPass()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoL_ShortPass());
        yield return true;
    }

    /// <summary>
    /// Left corner reuses the right corner sequence with the reverse flag, which changes the role
    /// R_CornerKick treats as the taker.
    /// </summary>
    IEnumerator L_CornerKick()
    {
        m_ReverseFlag = true;
        //ブラインドサイド
        yield return StartCoroutine(R_CornerKick());
        yield return true;
    }

    /// <summary>
    /// Corner kick: one delivery duel, a shot at step 2 and the keeper at step 3, with no
    /// interception check.
    /// </summary>
    IEnumerator R_CornerKick()
    {

        // Counted before any duel, so every corner counts as a set play whatever its result.
        countUpSetplay();
        // The taker is role 2 normally and role 3 when reversed; a role position of -1 means no
        // one fills it, and m_LastPasserID keeps its earlier value.
        if (m_ReverseFlag == false)
        {
            if (OffenseTeam.mRolePositions[2] != -1)
            {
                m_LastPasserID = OffenseTeam.GetRolePlayerMemberID(2);
            }
        }
        else if (OffenseTeam.mRolePositions[3] != -1)
        {
            m_LastPasserID = OffenseTeam.GetRolePlayerMemberID(3);
        }
        bool _result = false;

        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        _result = vsKeeper(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }
        yield return true;
    }


    /// <summary>
    /// Reached from CtoR_OneTwo after a foul, with m_FinishPatternID already changed to the
    /// free-kick pattern.
    /// </summary>
    IEnumerator ShortRange_FreeKick()
    {

        bool _result;


        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        //味方ロングシュート（ステップ３＆４）
        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        _result = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }
        yield return true;
    }

    /// <summary>
    /// Reached from LtoL_Direct after a foul; it has one more field-player duel than the
    /// short-range free kick before the shot.
    /// </summary>
    IEnumerator L_FreeKick()
    {

        bool _result;

        _result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        _result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);

        _result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);

        _result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (_result == false)
        {
            m_LevelOfSuccess = Result.ShotFailed;
            yield return true;
            yield break;//シュート失敗
        }

        // The keeper duel is step 5, continuing the numbering after the step-4 shot.
        _result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
        if (_result == true)
        {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else
        {
            m_LevelOfSuccess = Result.ShotSaved;
        }
        yield return true;
    }

}
