/*
 * Runs one finishing move for the match: FinishPatternMain waits a frame, switches on
 * m_FinishPatternID and starts the matching move coroutine. Each move chains vsFieldPlayer duels
 * and a final vsKeeper duel, passing a step number, a shot type and the offense and defense
 * skill-emit steps for each duel. After a duel fails, a move stops early. Moves that reach the end
 * store their outcome in m_LevelOfSuccess and m_WhichTypeOfShot, and call Goal with the scorer
 * when they score. m_ReverseFlag is shared with the duel code, so each dispatcher case usually
 * clears it and some moves set it before their first duel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フィニッシュパターンをごった煮にして表示させるやつのメイン
/// </summary>
public partial class FinishPattern :MonoBehaviour
{
    // ====================================================================
    // Enum定義
    
    /// <summary>
    /// スキル画像の表示位置
    /// </summary>
    private enum SkillEmitStep {
        /// <summary>
        /// Emit step for the keeper at the start of a sequence; its value 0 is also what a literal
        /// 0 converts to when passed where a SkillEmitStep is expected.
        /// </summary>
        EmitStep_KeeperStart    = 0,

        /// <summary>
        /// Offense steps are multiples of ten and defense steps sit five above them, so by value
        /// Offense n comes before Deffense n, which comes before Offense n+1: for example, Offense2
        /// is 20, Deffense2 is 25 and Offense3 is 30.
        /// </summary>
        EmitStep_Offense1 = 10,
        EmitStep_Offense2 = 20,
        EmitStep_Offense3 = 30,
        EmitStep_Offense4 = 40,
        EmitStep_Offense5 = 50,
        EmitStep_Offense6 = 60,
        EmitStep_Offense7 = 70,
        EmitStep_Offense8 = 80,
        EmitStep_Offense9 = 90,
        EmitStep_Offense10 = 100,
        EmitStep_Offense11 = 110,
        /// <summary>
        /// Each defense step n equals 10 * n + 5, so Deffense1 is 15 and Deffense11 is 115, all
        /// below KeeperEnd.
        /// </summary>
        EmitStep_Deffense1 = 15,
        EmitStep_Deffense2 = 25,
        EmitStep_Deffense3 = 35,
        EmitStep_Deffense4 = 45,
        EmitStep_Deffense5 = 55,
        EmitStep_Deffense6 = 65,
        EmitStep_Deffense7 = 75,
        EmitStep_Deffense8 = 85,
        EmitStep_Deffense9 = 95,
        EmitStep_Deffense10 = 105,
        EmitStep_Deffense11 = 115,

        /// <summary>
        /// Highest emit step, at 200; it sits above all offense and defense values, the largest of
        /// which is Deffense11 at 115.
        /// </summary>
        EmitStep_KeeperEnd      = 200,
    }

    // ====================================================================
    // 定数

    /// <summary>
    /// フィニッシュパターンステータス
    /// </summary>
    public enum Status {
        /// <summary>
        /// Status values take implicit numbers from 0 upward in the order written, so reordering
        /// them changes their stored values.
        /// </summary>
        FinishPattern_none,
        FinishPattern_PlayerPosInit,        //  プレイヤー初期配置
        FinishPattern_PlayerFormationInit,  //  プレイヤー布陣
        FinishPattern_PlayerPass,           //  プレイヤーパス
        FinishPattern_SkillCheck,           //  アクティブスキルをチェック
        FinishPattern_SkillAction,          //  フィニッシュアクション
        FinishPattern_PassTry,              //  フィニッシュパスを試行
        FinishPattern_SuccessLevelCheck,    //  成功レベル判定
        FinishPattern_EventIndex,           //  イベントインデックスを取得試行
        FinishPattern_WaitEvent,            //  イベント終了待機
        FinishPattern_End,                  //  シーケンス終了
        FinishPattern_Retry,                //  シーケンスリトライ
    }

    /// <summary>
    /// シュートの種別
    /// </summary>
    private enum ShotType {
        /// <summary>
        /// Explicit values 0 to 3; the moves pass these to vsFieldPlayer and vsKeeper to pick the
        /// shot or header motion of a duel.
        /// </summary>
        Kick = 0,           //  通常キック
        Head1 = 1,          //  攻撃側ヘディング
        Head2 = 2,        //  守備側ヘディング
        DivingHead = 3,     //  ダイビングヘッダー
    }

    /// <summary>
    /// 成功判定パターン
    /// </summary>
    private enum Result {
        /// <summary>
        /// As a field's default value, NotPassed (0) is what m_LevelOfSuccess holds until a move
        /// assigns an outcome.
        /// </summary>
        NotPassed = 0,
        BadPass,            //  ボールが出た
        Intercept,          //  奪取された
        ShotFailed,         //  シュートが打てなかった
        ShotSaved,          //  シュートをキーパーに止められた
        Goaled,             //  ゴール
    }

    // ====================================================================
    // 変数

    private Status  m_Status;       //  フィニッシュ判定ステータス
    /// <summary>
    /// Pattern level of the sequence.
    /// </summary>
    private int m_Level;             //  パターンレベル
    /// <summary>
    /// Facing direction, typed by the Formation class.
    /// </summary>
    private Formation.Direct    m_Direct;   //  向き
    /// <summary>
    /// Outcome of the last move: BadPass, ShotFailed, ShotSaved or Goaled as assigned by the moves
    /// in this file, or the Intercepted path.
    /// </summary>
    private Result  m_LevelOfSuccess;       //  成功度

    // ====================================================================
    // 関数

    /// <summary>
    /// フィニッシュパターンの実行
    /// </summary>
    public IEnumerator FinishPatternMain() {

        // Waits one frame before choosing a move, so the move starts no earlier than the frame
        // after FinishPatternMain is started.
        yield return null;

        
        // An ID with no matching case starts nothing, and the coroutine ends right after the first
        // frame.
        switch((FinishPatternID)m_FinishPatternID) {

        // ====================================================================

        //
        //  こんたくとざ～んど
        //

        case FinishPatternID.FinishPattern_KC_Zandojunbi:
            // Clears the reverse flag before the move, because some moves set it to true and never
            // reset it.
            m_ReverseFlag = false;

            // The move coroutine is started but not waited on; Unity runs it at once up to its
            // first yield, so its duels run now, and FinishPatternMain ends on the next frame no
            // matter what the move is still doing.
            StartCoroutine(CtoC_Grounder());
            yield return null;
            break;
        // ====================================================================

        case FinishPatternID.FinishPattern_KC_Zandokoro:
            // Same move as the case above; both IDs run CtoC_Grounder with the flag cleared.
            m_ReverseFlag = false;

            StartCoroutine(CtoC_Grounder());
            yield return null;
            break;

        // ====================================================================
        //
        //  リターンズ
        //

        case FinishPatternID.FinishPattern_LR_Kasaneyaku:
            // Clears the flag; LtoR_Kasaneyaku does not set it itself.
            m_ReverseFlag = false;
            StartCoroutine(LtoR_Kasaneyaku());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LR_Revivals:
            // This case does not touch m_ReverseFlag, so the move runs with whatever value an
            // earlier move left.
            StartCoroutine(LtoR_Revivals());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LR_Return:
            // The flag is left as it was here too.
            StartCoroutine(LtoR_Return());
            yield return null;
            break;

        // ====================================================================
        // 
        //  らいじんぐぶれい
        // 

        case FinishPatternID.FinishPattern_LL_Grounder:
            // No flag reset here either, so after a move that set m_ReverseFlag to true this
            // grounder runs reversed.
            StartCoroutine(LtoL_Grounder());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LL_OneTwoThree:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(LtoL_OneTwoThree());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LL_TikiTaka:
            // Cleared here, but LtoL_TikiTaka sets it to true again before its first duel.
            m_ReverseFlag = false;
            StartCoroutine(LtoL_TikiTaka());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LC_TikiTaka:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(LtoC_TikiTaka());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LC_Grounder:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(LtoC_GrounderCross());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LC_Yokopass:
            // Cleared here; LtoC_Yokopass then sets it to true.
            m_ReverseFlag = false;
            StartCoroutine(LtoC_Yokopass());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LC_Decoy:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(LtoC_Decoy());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_CL_TwoTopCounter:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(CtoL_TwoTopCounter());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LL_Volley:
            // Cleared here; LtoL_Volley then sets it to true.
            m_ReverseFlag = false;
            StartCoroutine(LtoL_Volley());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_LC_Volley:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(LtoC_Volley());
            yield return null;
            break;

        // ====================================================================

        case FinishPatternID.FinishPattern_CL_ChornerHernding:
            // Cleared before the move starts.
            m_ReverseFlag = false;
            StartCoroutine(CtoL_ChornerHernding());
            yield return null;
            break;

        // ====================================================================
        //
        //  Debug
        //
        case FinishPatternID.FinishPattern_Debug_Louis:
            // Debug formation run, cleared first like the others.
            m_ReverseFlag = false;
            StartCoroutine(DebugFormation());
            yield return null;
            break;

        // ====================================================================
        //
        //  Debug
        //
        case FinishPatternID.FinishPattern_Debug_Hol:
            // Second debug formation run, with more steps passed as true and one more step in
            // total.
            m_ReverseFlag = false;
            StartCoroutine(DebugHolFormation());
            yield return null;
            break;

        // ====================================================================

        }
    }

    // ====================================================================
    //
    //  ごった煮
    //

    // ====================================================================

    //
    //  センタリング→ダイレクトシュート
    //

    private IEnumerator CtoC_Grounder() {
        // Two duels: a pass duel at step 1, then a keeper duel at step 2 only when the pass
        // succeeds.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        // The shot type is recorded as Kick before the pass result is checked, so it is set even
        // when the pass fails.
        m_WhichTypeOfShot = ShotType.Kick;
        // Inside this branch bResult is false, so the conditional below always stores BadPass and
        // the keeper duel is skipped.
        if(!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
          			m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
          		}
        //キーパー
        else {
            // Keeper duel at step 2; true means the shot beat the keeper.
            bResult = vsKeeper(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);
           			m_WhichTypeOfShot = ShotType.Kick;

            if(bResult) {
                // Credits the goal to m_ShooterID before recording Goaled.
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;

        }
        // Both the BadPass and keeper paths reach this single yield, so the move yields true once
        // and ends.
        yield return true;
    }

    // ====================================================================


    //
    //  重ね役
    //

    private IEnumerator LtoR_Kasaneyaku() {
        // Pass duel with a diving-header shot type, then either an automatic diving goal or a
        // kicked keeper duel.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.DivingHead, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        // A failed pass stores BadPass, since bResult is false here, and the keeper section is
        // skipped.
        if(!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
        }

        //キーパー
        else
        {
            //  ダイヴしたら得点、ヘッドを選択したら失敗
            if (GameObjectManager.instance.GetPlayer().GetPlayerData(m_Shooter).GetBasePropType() == 1) {

                // When the shooter's base prop type is 1, step 2 gets no selected player through
                // setNoneSelectPlayer and no keeper duel runs.
                setNoneSelectPlayer(2);

                // The diving path records DivingHead and Goaled directly, without any duel at step
                // 2.
                m_WhichTypeOfShot = ShotType.DivingHead;
                m_LevelOfSuccess = Result.Goaled;

                // The shot counter is raised here because no vsKeeper call is made on this path.
                countUpShot();
                // The goal goes to m_OtherAttackerAID, not m_ShooterID as on the keeper path
                // below.
                Goal(m_OtherAttackerAID);
                // Ends the coroutine without yielding a value, so the yield return true at the end
                // is not reached on the diving path.
                yield break;
               			}

            // The keeper duel runs only when the diving branch above did not score.
            bResult = vsKeeper(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);
            // Overwrites the DivingHead shot type from the pass duel with Kick for the keeper
            // duel.
            m_WhichTypeOfShot = ShotType.Kick;

            // True scores for m_ShooterID; false records ShotSaved.
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;

        }
        // Reached on the BadPass path and the keeper path; the diving path has already ended.
        yield return true;
    }

    // ====================================================================

    //
    //  復刻レベル
    //

    private IEnumerator LtoR_Revivals() {
        // Three phases: a pass at step 1, a diving-header duel at step 2, then header duels
        // against the keeper at step 3.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, true);   //  直線パス
        // A failed opening pass stores BadPass and ends the move through the yield break below.
        if (!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
            // Yielding a value does not end a coroutine. Only yield break does, so the move
            // ends here.
            yield return true;
            // Stops the move before the attacker's choice data is reset and before the header duel
            // runs.
            yield break;
        }

        //  ヘディングでモーション選択データリセット
        
        //  おおげさかな
        GameObjectManager.instance.GetPlayer().GetPlayer(m_Attacker).ResetChooseData();

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.DivingHead, 0, 0, true);   //  直線パス
        // Step 2 passes a literal 0 for both emit steps; C# converts 0 to SkillEmitStep, which
        // equals EmitStep_KeeperStart.
        if (!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
            // After this yield the else block is skipped and the method yields true again at its
            // end, so this path yields twice.
            yield return true;
        }

        //  キーパー
        else {

            //  ヘディングはモーション一個変えます
            bResult = vsKeeper(m_FinishPatternID, 3, ShotType.Head1, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);

            //  ここは、Keeperが突っ込んだ方に動くのが濃厚なので
            //  Deffense側の成功判定データを入れておきます
            if(!bResult) {
                // When the Head1 keeper duel fails, the flag is set just for three extra kick
                // duels at step 3 that use only defense steps and discard their results.
                m_ReverseFlag = true;
                vsKeeper(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Deffense4, SkillEmitStep.EmitStep_Deffense5);
                vsKeeper(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Deffense5, SkillEmitStep.EmitStep_Deffense6);
                vsKeeper(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Deffense6, SkillEmitStep.EmitStep_Deffense7);
                // Cleared again so the Head2 duel below and later moves do not run reversed.
                m_ReverseFlag = false;
            }

            // This Head2 duel always runs and alone decides the outcome; the Head1 result above
            // only decides whether the extra duels run.
            bResult = vsKeeper(m_FinishPatternID, 3, ShotType.Head2, SkillEmitStep.EmitStep_Deffense3, SkillEmitStep.EmitStep_Deffense4);

            // A headed goal is credited to m_OtherAttackerAID; a failure records ShotSaved.
            if(bResult) {
                Goal(m_OtherAttackerAID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;

        }
        // Final yield on the BadPass-at-step-2 and keeper paths.
        yield return true;

    }



    // ====================================================================

    //
    //  囮～インターセプトリターン
    //
    private IEnumerator LtoR_Return() {

        // Decoy pass at step 1, finishing duel at step 2, keeper duel at step 3; only an
        // interception can end it early.
        bool    jResult;

        //  囮
        jResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, true);

        //  読んでだ
        if(m_IsIntercepted) {
            // Ends the move so the finishing duel and the keeper duel do not run after an
            // interception.
            yield return StartCoroutine(Intercepted());
            // Stops after the Intercepted coroutine finishes, which this move waits on by yielding
            // its StartCoroutine.
            yield break;
        }

        //フィニッシュプレイヤー
        jResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);

        //キーパー
        jResult = vsKeeper(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3);
        // The step-1 and step-2 results are overwritten, so after the interception check only this
        // keeper duel decides the outcome.
        m_WhichTypeOfShot = ShotType.Kick;

        // A true keeper result scores for m_ShooterID; false records ShotSaved.
        if(jResult) {
            Goal(m_ShooterID);
            m_LevelOfSuccess = Result.Goaled;
        }
        else {
            m_LevelOfSuccess = Result.ShotSaved;
        }

        // Single final yield; the interception path has already ended above.
        yield return true;
    }

    // ====================================================================
    //
    //  らいじんぐぶれい
    //
    // ====================================================================

    //
    //  うにょーん
    //

    private IEnumerator LtoL_Grounder() {
        // Same two-duel shape as CtoC_Grounder; its dispatcher case leaves m_ReverseFlag
        // unchanged.
        bool bResult;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        // A failed pass stores BadPass, since bResult is false in this branch.
        if(!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
        }

        //キーパー
        else
        {
            // Keeper duel at step 2, reached only after a successful pass.
            bResult = vsKeeper(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);
            // Shot type is set only on the keeper path, so after a bad pass it keeps its earlier
            // value.
            m_WhichTypeOfShot = ShotType.Kick;

            // Scoring credits m_ShooterID and records Goaled; otherwise ShotSaved.
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        // Every path through this move ends at this yield.
        yield return true;
    }

    // ====================================================================




    // ====================================================================

    //
    //  こんびにえんすで3がっぽ
    //

    private IEnumerator LtoL_TikiTaka() {
        // Two-duel move run with the start reversed; the flag stays true after the move ends.
        bool bResult;

        //  スタートを逆にする
        m_ReverseFlag = true;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        // A failed pass stores BadPass and skips the keeper.
        if(!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
        }

        //キーパー
        else
        {
            // Keeper duel at step 2, reached only after a successful pass.
            bResult = vsKeeper(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);
            // Shot type is recorded only on the keeper path.
            m_WhichTypeOfShot = ShotType.Kick;
            // True scores for m_ShooterID; false records ShotSaved.
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        // Single final yield for both paths.
        yield return true;

    }

    // ====================================================================
    //
    //  らいじんぐシザース
    //

    // ====================================================================



    // ====================================================================



    // ====================================================================

    //
    //  くろすおーばー
    //

    private IEnumerator LtoC_Yokopass() {
        // Same two-duel shape as LtoL_TikiTaka, also run reversed, with the flag left true at the
        // end.
        bool bResult;

        //  スタートを逆にする
        m_ReverseFlag = true;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        // A failed pass stores BadPass and skips the keeper.
        if(!bResult) {
            //  enum式の三項演算子が定義できないので念のためifで切っておきます
            m_LevelOfSuccess = bResult ? Result.ShotFailed : Result.BadPass;
        }

        //キーパー
        else
        {
            // Keeper duel at step 2, reached only after a successful pass.
            bResult = vsKeeper(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2);
            // Shot type is recorded only on the keeper path.
            m_WhichTypeOfShot = ShotType.Kick;
            // True scores for m_ShooterID; false records ShotSaved.
            if(bResult) {
                Goal(m_ShooterID);
                m_LevelOfSuccess    = Result.Goaled;
            }
            else
                m_LevelOfSuccess    = Result.ShotSaved;
        }
        // Single final yield for both paths.
        yield return true;
    }

    // ====================================================================

    //
    //  おとり
    //
    



    // ====================================================================



    // ====================================================================

    //
    //  ボレー読み
    //

    private IEnumerator LtoL_Volley() {

        // Reversed four-step move: a pass, two field duels, then a keeper duel, with an
        // interception check after step 1.
        bool bResult;

        //  スタートを逆にする
        m_ReverseFlag = true;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス

        //読んで判定
        if(m_IsIntercepted) {
            // Ends the move so the bResult check below does not run after an interception.
            yield return StartCoroutine(Intercepted());
            // Ends only after Intercepted completes, so m_LevelOfSuccess is left to that
            // coroutine.
            yield break;
        }

        //ok
        if(bResult) {
            

            //キーパー
            vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
            // The step-2 duel's result above is discarded; this step-3 duel's result decides
            // whether the keeper duel runs.
            bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);
            
            // This checks the step-3 result, so the ShotFailed branch below is reached when
            // step 3 fails.
            if(bResult) {
                // Keeper duel at step 4, reached only when steps 1 and 3 succeed.
                bResult = vsKeeper(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4);
                // Shot type is recorded only when the keeper duel runs.
                m_WhichTypeOfShot = ShotType.Kick;
                // Goal is credited to m_ShooterID before the outcome is stored below.
                if(bResult) {
                    Goal(m_ShooterID);
                }

                // Set from the same keeper result: true gives Goaled, false gives ShotSaved.
                m_LevelOfSuccess    = bResult ? Result.Goaled : Result.ShotSaved;

            }
            else
                m_LevelOfSuccess    = Result.ShotFailed;
        }
        else
            m_LevelOfSuccess = Result.BadPass;

        // Final yield for the BadPass, ShotFailed and keeper paths.
        yield return true;
    }

    // ====================================================================



    // ====================================================================

    //
    //  スカうちミサイル
    //  

    private IEnumerator CtoL_ChornerHernding() {

        // Four field duels, a diving-header duel at step 5, then either an automatic diving goal
        // or a step-6 duel and a keeper duel.
        bool bResult;

        // Kick is recorded up front, so a ShotFailed outcome below reports Kick.
        m_WhichTypeOfShot = ShotType.Kick;

        //プレイヤー
        bResult = vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, false);
        // Each duel overwrites bResult, so the results of steps 1 to 4 are not used.
        bResult = vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, false);
        // Step 3 of the build-up; its result is dropped like the others.
        bResult = vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, false);
        // Step 4, the last build-up duel before the header step.
        bResult = vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, false);

        //  ヘディングに行く
        bResult = vsFieldPlayer(m_FinishPatternID, 5, ShotType.DivingHead, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5, false);

        //  ダイヴしたら得点
        if(m_SkillEmitData[9] != null && m_SkillEmitData[9].GetBasePropType() == 1) {

            // The diving check reads slot 9 of m_SkillEmitData and skips it when that slot is
            // null; on a diving match, step 6 gets no selected player.
            setNoneSelectPlayer(6);

            // The diving path records DivingHead and Goaled without a keeper duel.
            m_WhichTypeOfShot = ShotType.DivingHead;
            m_LevelOfSuccess = Result.Goaled;

            // The shot is counted here because vsKeeper is not called on this path.
            countUpShot();
            // The goal goes to m_OtherAttackerAID, not m_ShooterID.
            Goal(m_OtherAttackerAID);
        }
        else {
            // Step-6 duel; its result decides whether the keeper is faced at step 7.
            bResult = vsFieldPlayer(m_FinishPatternID, 6, ShotType.Kick, SkillEmitStep.EmitStep_Offense6, SkillEmitStep.EmitStep_Deffense6, true);

            // A failed step 6 records ShotFailed, with the shot type still Kick.
            if(bResult) {

                //キーパー
                bResult = vsKeeper(m_FinishPatternID, 7, ShotType.Kick, SkillEmitStep.EmitStep_Offense7, SkillEmitStep.EmitStep_Deffense7);

                // A keeper-beating shot is credited to m_ShooterID.
                if(bResult) {
                    Goal(m_ShooterID);
                }
                // True gives Goaled, false gives ShotSaved.
                m_LevelOfSuccess    = bResult ? Result.Goaled : Result.ShotSaved;


            }

            //  ヘッド失敗
            else
                m_LevelOfSuccess = Result.ShotFailed;

            // This yield is inside the else block, so the diving path ends the coroutine without
            // yielding any value.
            yield return true;
        }
    }

    // ====================================================================
    //
    //  Debug
    //

    private IEnumerator DebugFormation() {

        //プレイヤー
        GameObjectManager.instance.GetPlayer().m_IsFormationCheck = false;
        // Steps 1 to 5 pass true as the last argument and steps 6 to 10 pass false; every result
        // is discarded and m_LevelOfSuccess is not set.
        vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1,true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5, true);   //  直線パス
        // The step-6 to step-10 calls pass false as the last argument.
        vsFieldPlayer(m_FinishPatternID, 6, ShotType.Kick, SkillEmitStep.EmitStep_Offense6, SkillEmitStep.EmitStep_Deffense6, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 7, ShotType.Kick, SkillEmitStep.EmitStep_Offense7, SkillEmitStep.EmitStep_Deffense7, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 8, ShotType.Kick, SkillEmitStep.EmitStep_Offense8, SkillEmitStep.EmitStep_Deffense8, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 9, ShotType.Kick, SkillEmitStep.EmitStep_Offense9, SkillEmitStep.EmitStep_Deffense9, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 10, ShotType.Kick, SkillEmitStep.EmitStep_Offense10, SkillEmitStep.EmitStep_Deffense10, false);   //  直線パス

        // Single yield after all ten duels have run in the same frame.
        yield return true;
    }

    /// <summary>
    /// Debug run of eleven field duels that, unlike DebugFormation, leaves m_IsFormationCheck as it
    /// is.
    /// </summary>
    private IEnumerator DebugHolFormation() {

        // Steps 1 to 7 pass true as the last argument and steps 8 to 11 pass false; no result is
        // kept.
        vsFieldPlayer(m_FinishPatternID, 1, ShotType.Kick, SkillEmitStep.EmitStep_Offense1, SkillEmitStep.EmitStep_Deffense1, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 2, ShotType.Kick, SkillEmitStep.EmitStep_Offense2, SkillEmitStep.EmitStep_Deffense2, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 3, ShotType.Kick, SkillEmitStep.EmitStep_Offense3, SkillEmitStep.EmitStep_Deffense3, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 4, ShotType.Kick, SkillEmitStep.EmitStep_Offense4, SkillEmitStep.EmitStep_Deffense4, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 5, ShotType.Kick, SkillEmitStep.EmitStep_Offense5, SkillEmitStep.EmitStep_Deffense5, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 6, ShotType.Kick, SkillEmitStep.EmitStep_Offense6, SkillEmitStep.EmitStep_Deffense6, true);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 7, ShotType.Kick, SkillEmitStep.EmitStep_Offense7, SkillEmitStep.EmitStep_Deffense7, true);   //  直線パス
        // The step-8 to step-11 calls pass false as the last argument.
        vsFieldPlayer(m_FinishPatternID, 8, ShotType.Kick, SkillEmitStep.EmitStep_Offense8, SkillEmitStep.EmitStep_Deffense8, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 9, ShotType.Kick, SkillEmitStep.EmitStep_Offense9, SkillEmitStep.EmitStep_Deffense9, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 10, ShotType.Kick, SkillEmitStep.EmitStep_Offense10, SkillEmitStep.EmitStep_Deffense10, false);   //  直線パス
        vsFieldPlayer(m_FinishPatternID, 11, ShotType.Kick, SkillEmitStep.EmitStep_Offense11, SkillEmitStep.EmitStep_Deffense11, false);   //  直線パス

        // Single yield after all eleven duels have run in the same frame.
        yield return true;
    }
}
