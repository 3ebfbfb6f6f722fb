/*
 * Debug driver that plays a chase scene by sending one animation command to seven animators at
 * once from UI buttons. Each button maps to an AnimState whose name is used as a bool, trigger or
 * state name; for SAVE the ball and keeper animators get "Save" while the others get "Shot". With
 * ePositionSetting on, Update keeps recording the running object's local position and, after a
 * sliding or clear press, moves eMove there once. Every frame eAnimCheck shows whether the
 * attacker and defender are both in their chase states.
 */
using UnityEngine;

// ハードチェイサーのデバッグクラス

public class HardChaserTest : MonoBehaviour {
    /// <summary>
    /// Order matches animName; MAX is the count used to loop over the states and has no name.
    /// </summary>
    enum AnimState {
        START,
        CHASE,
        PRESS,
        SLIDING,
        CLEAR,
        SHOT,
        SAVE,
        MAX
    };

    static string[] animName = new string[]{
        "Start", "Chase", "Press", "Sliding", "Clear", "Shot", "Save"
    };

    public Animator eMove;
    public Animator eCamera;
    public Animator eBall;
    public Animator eAttacker;
    public Animator eDefender;
    public Animator eKeeperMove;
    public Animator eKeeper;
    public GameObject eRunning;
    public bool ePositionSetting;
    public bool eAnimCheck;
    bool m_clearFlag;
    int m_moveCount;
    Vector3 m_clearPosition;

    void Awake(){
        if (ePositionSetting) {
            m_clearFlag = false;
            var initPosition = new Vector3(0, 0, 0);
            m_clearPosition = initPosition;
            eMove.transform.position = initPosition;
        }
    }

    /// <summary>
    /// Until a sliding or clear press sets m_clearFlag, the running object's local position is
    /// copied every frame; afterwards the counter rises each frame and only its second frame
    /// applies the last copy to eMove, so the move happens once.
    /// </summary>
    void Update(){
        // スライディングフラグ
        if (ePositionSetting) {
            Vector3 position = eRunning.transform.localPosition;
            if (!m_clearFlag) {
                m_clearPosition = position;
            } else {
                m_moveCount++;
                if (m_moveCount == 2) {
                    // クリアした時だけ移動する
                    eMove.transform.localPosition = m_clearPosition;
                }
            }
        }

        // アニメーションチェック
        eAnimCheck = AnimStartPressCheck();

    }

    // タイトルボタン
    public void ClickRestartButton() {
        
        // Clears the bool for each of the seven states before replaying the start state.
        for (int i = 0; i < (int)AnimState.MAX; i++) {
            SetAnimSceneBool((AnimState)i, false);
        }

        SetAnimScenePlay(AnimState.START);

        // Undoes the clear state so position tracking restarts from the origin.
        if (ePositionSetting) {
            m_clearFlag = false;
            m_moveCount = 0;
            var initPosition = new Vector3(0, 0, 0);
            m_clearPosition = initPosition;
            eMove.transform.position = initPosition;
        }
    }

    // チェイスボタン
    public void ClickChaseButton() {
        SetAnimScenePlay(AnimState.CHASE);
    }

    // プレスボタン
    public void ClickPressButton() {
        SetAnimSceneTrigger(AnimState.PRESS);
    }

    // スライディングボタン
    public void ClickSlidingButton() {
        
        if (ePositionSetting) {
            m_clearFlag = true;
            m_moveCount = 0;
        }

        SetAnimSceneTrigger(AnimState.SLIDING);
    }
    
    // クリアボタン
    public void ClickClearButton() {

        if (ePositionSetting) {
            m_clearFlag = true;
            m_moveCount = 0;
        }

        SetAnimSceneTrigger(AnimState.CLEAR);
    }

    // セーブボタン
    public void ClickSaveButton() {
        SetAnimSceneTrigger(AnimState.SAVE);
    }

    // シュートボタン
    public void ClickShotButton() {
        SetAnimSceneTrigger(AnimState.SHOT);
    }

    /// <summary>
    /// Compares full path hashes on layer 0; true only when the attacker is in the dribble state
    /// and the defender in the run state at the same time.
    /// </summary>
    bool AnimStartPressCheck() {

        AnimatorStateInfo attackerInfo = eAttacker.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo defenderInfo = eDefender.GetCurrentAnimatorStateInfo(0);

        int checkCount = 0;
        int dribbleHash = Animator.StringToHash("Base Layer.(Chase)Dribble");
        int invasionHash = Animator.StringToHash("Base Layer.(Chase)Run");
        if (attackerInfo.fullPathHash == dribbleHash) {
            checkCount++;
        }

        if (defenderInfo.fullPathHash == invasionHash) {
            checkCount++;
        }

        return checkCount == 2;
    }

    /// <summary>
    /// Bool, trigger and play all use the same name split: ball, keeper move and keeper get the
    /// state's own name, and the other four get "Shot" in place of "Save".
    /// </summary>
    void SetAnimSceneBool(AnimState state, bool sw) {
        string name = animName[(int)state];
        eBall.SetBool(name, sw);
        eKeeperMove.SetBool(name, sw);
        eKeeper.SetBool(name, sw);
        if (state == AnimState.SAVE) {
            name = animName[(int)AnimState.SHOT];
        }

        eAttacker.SetBool(name, sw);
        eDefender.SetBool(name, sw);
        eMove.SetBool(name, sw);
        eCamera.SetBool(name, sw);
    }

    void SetAnimSceneTrigger(AnimState state) {
        string name = animName[(int)state];
        eBall.SetTrigger(name);
        eKeeperMove.SetTrigger(name);
        eKeeper.SetTrigger(name);
        if (state == AnimState.SAVE) {
            name = animName[(int)AnimState.SHOT];
        }

        eAttacker.SetTrigger(name);
        eDefender.SetTrigger(name);
        eMove.SetTrigger(name);
        eCamera.SetTrigger(name);
    }

    void SetAnimScenePlay(AnimState state) {
        string name = animName[(int)state];
        eBall.Play(name);
        eKeeperMove.Play(name);
        eKeeper.Play(name);
        if (state == AnimState.SAVE) {
            name = animName[(int)AnimState.SHOT];
        }

        eAttacker.Play(name);
        eDefender.Play(name);
        eMove.Play(name);
        eCamera.Play(name);
    }

}
