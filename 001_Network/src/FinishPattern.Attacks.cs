/*
 * Plays out attack moves as coroutines: each move runs a fixed chain of duels through
 * vsFieldPlayer, then one keeper duel through vsKeeper, and writes the outcome to m_LevelOfSuccess
 * (open play), m_Result_IndirectFK or m_Result_PK (set plays). m_FinishPatternID picks the data
 * for open-play duels, while the set plays pass fixed pattern numbers 103, 104 and 105.
 * m_IsIntercepted is read after the first field duel to divert the move into Intercepted, and
 * m_ShooterID names the scorer handed to Goal. Mirrored moves set m_ReverseFlag and then run their
 * base routine, so the flag must be set before that routine starts. fieldDuelsAndShot holds the
 * common chain that the hand-written moves repeat step by step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//チャンスパターンを管理する
public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Mirrored move: setting m_ReverseFlag before starting the left-side routine makes it play
    /// with sides swapped. The flag must be set before StartCoroutine, since the duels read it as
    /// they run.
    /// </summary>
    private IEnumerator RtoC_Cross_backpass()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoC_Cross_backpass());
        // This yield of true comes only after the mirrored move has finished, so a caller waiting
        // on the wrapper finds the move's result already written. This method does not reset
        // m_ReverseFlag.
        yield return true;
    }

    /// <summary>
    /// Runs the same order of duels and checks as fieldDuelsAndShot with three field steps and a
    /// kicked keeper shot, written out by hand.
    /// </summary>
    private IEnumerator LtoC_CutInDribble()
    {
        // Field duels are numbered from 1 and the keeper duel takes the next number, here 4. The
        // number passed must match the step in the EmitStep_Offense/Deffense pair or skill data is
        // read from the wrong slot.
        bool result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }
        // Only the first duel can end the move by interception. The result of duel 2 is
        // overwritten unchecked, and only the last field duel (the one passed true) decides
        // whether the shot reaches the keeper.
        result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);
        if (!result)
        {
            // The last field duel lost means the shot never reached goal, which is recorded apart
            // from a keeper save.
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            result = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
            if (result)
            {
                // Goal and the write of Goaled happen with no yield between them, so a waiting
                // caller never sees one without the other.
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        // The coroutine ends by yielding true after m_LevelOfSuccess is set, so a caller waiting
        // on it sees the final result.
        yield return true;
    }

    private IEnumerator RtoC_CutInDribble()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoC_CutInDribble());
        yield return true;
    }

    /// <summary>
    /// Four field duels, then the keeper duel at step 5. This is the same shape as
    /// fieldDuelsAndShot(4, ShotType.Kick). Only duel 1 is checked for interception, and only duel
    /// 4's result is checked.
    /// </summary>
    private IEnumerator LtoC_CutInShot()
    {
        bool result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }
        result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (!result)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if (result)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        yield return true;
    }

    private IEnumerator RtoC_CutInShot()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoC_CutInShot());
        yield return true;
    }

    /// <summary>
    /// Uses the same duel chain as LtoC_CutInShot. The two moves differ only through the data that
    /// m_FinishPatternID selects inside vsFieldPlayer and vsKeeper.
    /// </summary>
    private IEnumerator LtoL_SideBackAttack()
    {
        bool result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }
        result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (!result)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if (result)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        yield return true;
    }

    private IEnumerator RtoR_SideBackAttack()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoL_SideBackAttack());
        yield return true;
    }

    /// <summary>
    /// Here the right-side routine is the base, and L_ShortCorner plays it mirrored. This is the
    /// reverse of most pairs in this class, where the L routine is the base.
    /// </summary>
    private IEnumerator R_ShortCorner()
    {
        bool result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }
        result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (!result)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if (result)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        yield return true;
    }

    private IEnumerator L_ShortCorner()
    {
        // Setting the flag before starting R_ShortCorner makes the base right corner play on the
        // left side.
        m_ReverseFlag = true;
        yield return StartCoroutine(R_ShortCorner());
        yield return true;
    }

    /// <summary>
    /// Three field duels, an optional foul check after duel 3, then duel 4 as the finishing field
    /// duel and the keeper duel at step 5.
    /// </summary>
    private IEnumerator LtoR_FarSideVolley()
    {
        bool result = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        if (m_IsIntercepted)
        {
            yield return StartCoroutine(Intercepted());
            yield break;
        }
        result = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        result = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        // The foul check runs only when both m_SkillEmitData[5] and [6] are null and the constant
        // FARSIDE_VOLLEY_FOUL_THRESHOLD is at least m_degreesOfSuccess[3]. Either skill slot being
        // set skips the foul and goes straight to duel 4.
        if (m_SkillEmitData[5] == null && m_SkillEmitData[6] == null && MatchConstantDataManager.Get("FARSIDE_VOLLEY_FOUL_THRESHOLD").intValue >= m_degreesOfSuccess[3])
        {
            // Worked case: with a threshold of 50, a degree of success of 40 at index 3 gives 50
            // >= 40 and reaches this check, while 60 skips it. When isFouled returns false, the
            // move goes on to duel 4 as if no check had run.
            result = isFouled(m_FinishPatternID, 3, ShotType.FreeKick);
            if (result)
            {
                // Duel 4 is skipped on a foul, so its player selection is cleared before the foul
                // scene objects are set up.
                setNoneSelectPlayer(4);
                m_LevelOfSuccess = Result.Fouled;
                // m_LevelOfSuccess is set to Fouled before the scene objects are placed and the
                // free kick starts. The free kick writes its own outcome elsewhere, so Fouled
                // stays the move's result.
                setPlayerObjectsForFoulScene();
                // Pattern ID 27 leads to the left indirect free kick and every other ID to the
                // right one, so a new ID for this move lands on the right side unless it is added
                // here.
                if (m_FinishPatternID == 27)
                {
                    yield return StartCoroutine(L_IndirectFreeKick());
                    // The yield break after the free kick ends this move, so duel 4 and the keeper
                    // duel below never run after a foul.
                    yield break;
                }
                yield return StartCoroutine(R_IndirectFreeKick());
                yield break;
            }
        }
        result = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);
        if (!result)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            result = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if (result)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        yield return true;
    }

    private IEnumerator RtoL_FarSideVolley()
    {
        // If the foul path is taken here, the pattern ID decides which free kick runs.
        // L_IndirectFreeKick does not touch m_ReverseFlag, so it keeps the true value set on this
        // line, and R_IndirectFreeKick sets it to true again.
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoR_FarSideVolley());
        yield return true;
    }

    /// <summary>
    /// Set-play reached only through a foul. Its result goes to m_Result_IndirectFK, so the
    /// m_LevelOfSuccess of Fouled set by the caller is kept.
    /// </summary>
    private IEnumerator L_IndirectFreeKick()
    {
        // The set play is counted and the log is marked before any duel, so both happen whatever
        // the free kick's outcome.
        countUpSetplay();
        m_ChanceResultLog.m_IsFouledIndirect = true;
        bool result = false;
        // Pattern 104 with steps 11 to 13 keeps the free kick's skill steps apart from the
        // open-play steps 1 to 5. Duel 11's result is overwritten and the keeper duel always runs,
        // whatever duel 12 returned.
        result = vsFieldPlayer(104, 11, ShotType.Kick, SkillEmitStep.EmitStep_Offense11, SkillEmitStep.EmitStep_Deffense11, false);
        result = vsFieldPlayer(104, 12, ShotType.Kick, SkillEmitStep.EmitStep_Offense12, SkillEmitStep.EmitStep_Deffense12, true);
        // Only this keeper duel's result picks Goaled or ShotSaved. The earlier results in the
        // variable are replaced here.
        result = vsKeeper(104, 13, ShotType.Kick, SkillEmitStep.EmitStep_Offense13, SkillEmitStep.EmitStep_Deffense13);
        if (result)
        {
            Goal(m_ShooterID);
            m_Result_IndirectFK = Result.Goaled;
        }
        else
        {
            m_Result_IndirectFK = Result.ShotSaved;
        }
        yield return true;
    }

    private IEnumerator R_IndirectFreeKick()
    {
        // Like the left free kick, this one counts the set play and marks the log before its
        // duels.
        countUpSetplay();
        m_ChanceResultLog.m_IsFouledIndirect = true;
        // The right free kick plays pattern 105 mirrored through m_ReverseFlag, where the left one
        // uses 104 unmirrored.
        m_ReverseFlag = true;
        bool result = false;
        result = vsFieldPlayer(105, 11, ShotType.Kick, SkillEmitStep.EmitStep_Offense11, SkillEmitStep.EmitStep_Deffense11, false);
        result = vsFieldPlayer(105, 12, ShotType.Kick, SkillEmitStep.EmitStep_Offense12, SkillEmitStep.EmitStep_Deffense12, true);
        // Pattern 105 uses the same step numbers 11 to 13 as the left free kick, so the two differ
        // only in pattern data and the mirror flag.
        result = vsKeeper(105, 13, ShotType.Kick, SkillEmitStep.EmitStep_Offense13, SkillEmitStep.EmitStep_Deffense13);
        if (result)
        {
            Goal(m_ShooterID);
            m_Result_IndirectFK = Result.Goaled;
        }
        else
        {
            m_Result_IndirectFK = Result.ShotSaved;
        }
        yield return true;
    }

    //  
    //  せっかくおすわりしてたのに
    //

    private IEnumerator LtoL_OneTwoThree() {

        // Four field duels, then the keeper duel at step 5: the same chain as LtoC_CutInShot under
        // a different pattern ID.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //読んで判定
        if(m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            // Ends the move so no later duel overwrites the interception outcome.
            yield break;
        }

        // The results of steps 2 and 3 are overwritten unused. A failed middle pass does not stop
        // the chain.
        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        // The true argument marks step 4 as the finishing field duel, and its result is the one
        // checked below.
        bResult = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);

        if(!bResult) {
            // A failure at the last step is recorded as ShotFailed, not BadPass, because only the
            // finishing duel is checked.
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else
        {
            bResult = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        yield return true;
    }

    //
    //  せっかくおすわりしてたのに（反転）
    //

    private IEnumerator RtoR_OneTwoThree() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        // The wrapper waits for the mirrored move to finish before it completes.
        yield return StartCoroutine(LtoL_OneTwoThree());
        yield return true;
    }

    //
    //  らいじんぐうすっぷ
    //

    private IEnumerator LtoC_TikiTaka() {

        // Follows the order of fieldDuelsAndShot(6, ShotType.Kick). Even with six field duels,
        // interception is checked only after duel 1.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //読んで判定
        if(m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        // Steps 2 to 5 are chained passes whose results are ignored. Only step 6, flagged true,
        // decides whether the keeper duel happens.
        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 6, ShotType.Kick, SkillEmitStep.EmitStep_Offense6, SkillEmitStep.EmitStep_Deffense6, true);

        if(!bResult) {
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else
        {
            // The keeper step number is one above the last field step (7 after 6). Keep this
            // numbering if steps are added.
            bResult = vsKeeper(m_FinishPatternID, 7, ShotType.Kick, SkillEmitStep.EmitStep_Offense7, SkillEmitStep.EmitStep_Deffense7);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;


        }
        yield return true;

    }

    //
    //  らいじんぐうすっぷ（反転）
    //

    private IEnumerator RtoC_TikiTaka() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        yield return StartCoroutine(LtoC_TikiTaka());
        yield return true;
    }

    //
    //  クロスへ
    //

    private IEnumerator LtoC_GrounderCross() {

        // Four field duels, with step 4 as the finishing one, then the keeper duel at step 5.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //読んで判定
        if(m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);

        if(!bResult) {
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else
        {
            bResult = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        yield return true;
    }

    //
    //  クロスへ（反転）
    //

    private IEnumerator RtoC_GrounderCross() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        yield return StartCoroutine(LtoC_GrounderCross());
        yield return true;
    }

    /// <summary>
    /// Uses the same four-field-duel chain and keeper duel at step 5 as LtoC_GrounderCross.
    /// </summary>
    private IEnumerator LtoC_Decoy() {
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //読んで判定
        if(m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);

        if(!bResult) {
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else
        {
            bResult = vsKeeper(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        
        yield return true;
    }

    //
    //  おとり（反転）
    //

    private IEnumerator RtoC_Decoy() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        // Unlike the other mirrored wrappers, this one does not wait for the started move to
        // finish.
        StartCoroutine(LtoC_Decoy());
        // StartCoroutine runs LtoC_Decoy at once up to its first yield. On the path without
        // interception, every duel and the write to m_LevelOfSuccess come before that yield, so
        // the result is already set here. Only the Intercepted path carries on after this wrapper
        // ends.
        yield return true;
    }

    //
    //  つくりあう
    //

    private IEnumerator CtoL_TwoTopCounter() {

        // Two field duels and the keeper duel at step 4. Unlike CtoC_Counter, this leaves
        // m_WhichTypeOfShot alone and asks the keeper duel with ShotType.Kick.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //読んで判定
        if (m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);

        if(!bResult) {
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else
        {
            bResult = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }

        yield return true;
    }

    //
    //  つくりあう（反転）
    //

    private IEnumerator CtoR_TwoTopCounter() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        yield return StartCoroutine(CtoL_TwoTopCounter());
        yield return true;
    }

    //
    //  ダブルヘッド
    //

    private IEnumerator LtoC_Volley() {

        // Uses the same shape as CtoL_TwoTopCounter: duel 3 is the finishing field duel, and the
        // keeper duel is at step 4.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);

        //  読んで判定
        if(m_IsIntercepted) {
            yield return StartCoroutine(Intercepted());
            yield break;
        }

        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);

        //  ヘッド失敗
        if(!bResult) {
            m_LevelOfSuccess = Result.ShotFailed;
        }

        //キーパー
        else {
            bResult = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        yield return true;

    }

    //
    //  ダブルヘッド（反転）
    //

    private IEnumerator RtoC_Volley() {

        //  スタートを逆にする
        m_ReverseFlag = true;

        // The mirror flag is set before this start, so all of LtoC_Volley's duels run with sides
        // swapped.
        yield return StartCoroutine(LtoC_Volley());
        yield return true;
    }

    /// <summary>
    /// 1番目の競り合いはインターセプトされうる. 最後の競り合い(field_steps番目)がシュートで、その次がキーパーとの勝負.
    /// 中央からの攻撃、クロス、カウンターの各パターンが共通に使う.
    /// </summary>
    private IEnumerator fieldDuelsAndShot(int field_steps, ShotType keeper_shot_type)
    {
        bool result = false;
        // With field_steps of 0 the loop never runs and result stays false, so the move is
        // recorded as ShotFailed without any duel.
        for (int step = 1; step <= field_steps; step++)
        {
            // The emit steps are derived from the step number. For example, step 3 casts 5 and 6
            // to SkillEmitStep for the offense and defense step. Only the last step passes true as
            // the finishing flag, and its result is the one left in result after the loop.
            result = vsFieldPlayer(m_FinishPatternID, step, ShotType.Kick, (SkillEmitStep)(step * 2 - 1), (SkillEmitStep)(step * 2), step == field_steps);
            // Interception is checked only after step 1. A value of m_IsIntercepted set by a later
            // step does not divert the move here.
            if (step == 1 && m_IsIntercepted)
            {
                yield return StartCoroutine(Intercepted());
                yield break;
            }
        }
        if (!result)
        {
            m_LevelOfSuccess = Result.ShotFailed;
        }
        else
        {
            // The keeper takes the next step number. With three field steps, keeper_step is 4 and
            // the emit steps are 7 and 8.
            int keeper_step = field_steps + 1;
            result = vsKeeper(m_FinishPatternID, keeper_step, keeper_shot_type, (SkillEmitStep)(keeper_step * 2 - 1), (SkillEmitStep)(keeper_step * 2));
            if (result)
            {
                Goal(m_ShooterID);
                m_LevelOfSuccess = Result.Goaled;
            }
            else
            {
                m_LevelOfSuccess = Result.ShotSaved;
            }
        }
        yield return true;
    }

    private IEnumerator CtoC_Counter()
    {
        // The shot type is set before any duel. The keeper duel is also asked with
        // ShotType.Counter, while fieldDuelsAndShot still passes ShotType.Kick to every field
        // duel.
        m_WhichTypeOfShot = ShotType.Counter;
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.Counter));
    }

    /// <summary>
    /// CtoC_Through, CtoC_Dribble, CtoC_Middle and CtoC_PostPlay make this identical call, so only
    /// m_FinishPatternID tells them apart. They need no trailing yield, because fieldDuelsAndShot
    /// ends by yielding true.
    /// </summary>
    private IEnumerator CtoC_Through()
    {
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.Kick));
    }

    private IEnumerator CtoC_Dribble()
    {
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.Kick));
    }

    private IEnumerator CtoC_Middle()
    {
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.Kick));
    }

    private IEnumerator CtoC_PostPlay()
    {
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.Kick));
    }

    private IEnumerator RtoC_Cross()
    {
        // This mirrors CtoR_Centering rather than a matching LtoC routine, and it waits for that
        // routine to end before yielding true.
        m_ReverseFlag = true;
        yield return StartCoroutine(CtoR_Centering());
        yield return true;
    }

    private IEnumerator LtoC_Cross_backpass()
    {
        yield return StartCoroutine(fieldDuelsAndShot(4, ShotType.Kick));
    }

    private IEnumerator LtoC_EarlyCross()
    {
        // The direct-shot type is set first, and the same type is passed for the keeper duel,
        // while the three field duels stay kicks.
        m_WhichTypeOfShot = ShotType.DirectShot;
        yield return StartCoroutine(fieldDuelsAndShot(3, ShotType.DirectShot));
    }

    /// <summary>
    /// The mirror flag is set before the start, so the early cross runs with sides swapped and
    /// keeps its DirectShot settings.
    /// </summary>
    private IEnumerator RtoC_EarlyCross()
    {
        m_ReverseFlag = true;
        yield return StartCoroutine(LtoC_EarlyCross());
        yield return true;
    }

    /// <summary>
    /// This routine sets no mirror flag itself. It runs four field duels, then the keeper duel at
    /// step 5 with ShotType.Counter.
    /// </summary>
    private IEnumerator RtoC_FourPlayersCounter()
    {
        m_WhichTypeOfShot = ShotType.Counter;
        yield return StartCoroutine(fieldDuelsAndShot(4, ShotType.Counter));
    }

    /// <summary>
    /// ファウルで得たPK(パターン103). 結果は m_Result_PK に入り、呼び出し側が入れた m_LevelOfSuccess(Fouled) はそのまま.
    /// </summary>
    private IEnumerator PenaltyKick()
    {
        countUpSetplay();
        m_WhichTypeOfShot = ShotType.PK;
        // The penalty has no field duel, so it cannot be intercepted. Only this keeper duel, with
        // pattern 103 and step 11, decides it.
        bool result = vsKeeper(103, 11, ShotType.PK, SkillEmitStep.EmitStep_Offense11, SkillEmitStep.EmitStep_Deffense11);
        // The shooter is copied after the keeper duel into its own field, and Goal is called with
        // that copy.
        m_Shooter_PKID = m_ShooterID;
        if (result)
        {
            Goal(m_Shooter_PKID);
            m_Result_PK = Result.Goaled;
        }
        else
        {
            m_Result_PK = Result.ShotSaved;
        }
        yield return true;
    }
}
