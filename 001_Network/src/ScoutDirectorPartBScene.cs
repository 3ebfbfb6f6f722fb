/*
 * Plays the second stage of the scout presentation. On Awake the component registers itself with
 * SceneChanger under a scene name picked from ePartB and eTarget. Init then prepares the
 * footballer, coach, trainer, mob or item-image objects for the scouted target. Enabling the
 * component resets the clock, sets the state to INIT and brings up the 2D director scene when it
 * is not already active. Update advances m_time while not paused and steps the state machine, and
 * callers poll IsChangeTiming and IsEnd. SetActive shows only the objects that match the target
 * category and, when deactivating with m_destroy set, deletes the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// シーン:スカウト演出.PartB.
public class ScoutDirectorPartBScene : SceneBaseInMenuCommon {
    //=========================================================================
    // 定数・列挙型.
    //=========================================================================
    // PartBタイプ.
    public enum PartB {
        /// <summary>
        /// Used as the row index into PART_B_TABLE in Awake and SetActive, and passed as an int to
        /// the 2D director scene's Init; NUM is not a valid row.
        /// </summary>
        NORMAL = 0, // ノーマル.
        RARE,       // レア.
        NUM,
    };

    // 対象タイプ.
    public enum Target {
        /// <summary>
        /// Used as the column index into PART_B_TABLE, where each row holds four entries, one per
        /// value before NUM.
        /// </summary>
        FOOTBALLER = 0, // 選手.
        ITEM,           // アイテム.
        COACH,          // コーチ変身.
        TRAINER,        // トレーナー変身.
        NUM,
    };

    // ステップ.
    enum State {
        /// <summary>
        /// OnEnable sets INIT and each Update moves at most one step: INIT becomes MAIN on the next
        /// frame, MAIN becomes TERM once eTotalTime has passed, and TERM sets the end flag and
        /// returns to IDLE.
        /// </summary>
        IDLE = 0,   // 待機.
        INIT,       // 初期化.
        MAIN,       // メイン.
        TERM,       // 終了.
    };

    // PartBタイプ・対象タイプ別のシーン名.
    private readonly SceneChanger.SceneName[][] PART_B_TABLE = new SceneChanger.SceneName[][] {
        new SceneChanger.SceneName[] {
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_01,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_02,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_03,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_04,
        },
        new SceneChanger.SceneName[] {
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_02_01,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_02,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_03,
            SceneChanger.SceneName.SCOUT_DIRECTOR_B_01_04,
        },
    };

    //=========================================================================
    // public変数.
    //=========================================================================
    public PartB    ePartB = PartB.NORMAL;  // Shader切り替え用.
    public Target   eTarget = Target.FOOTBALLER; // ターゲットタイプ.
    public Scout.Footballer[]   eFootballer = null; // 選手オブジェクト.
    public Scout.MobPlayer[]    eMobPlayer = null;  // モブ選手オブジェクト.
    public Scout.Coach[]        eCoach = null;      // コーチオブジェクト.
    public Scout.Trainer[]      eTrainer = null;    // トレーナーオブジェクト.
    public RawImage             eImageItem = null;  // アイテム画像.

    /// <summary>
    /// Compared with m_time in procMain; with the default 4.5, the iTweens are paused and the state
    /// leaves MAIN on the first frame where accumulated unpaused time reaches 4.5 seconds.
    /// </summary>
    public float eTotalTime = 4.5f;     // 遷移タイミングの合計時間.
    /// <summary>
    /// Base threshold for IsChangeTiming, to which mLoopExtendedTime is added; it is also the value
    /// m_time jumps to when SetLoopExtendedTime is called with to_end.
    /// </summary>
    public float eChangeTime = 3.5f;   // 切替までの時間.

    public GameObject eTestData = null;

    //=========================================================================
    // Private変数.
    //=========================================================================
    private int m_targetType = 0;       // ターゲットタイプ.
    /// <summary>
    /// Both target fields are written only by Init and read by SetActive and initialize, so they
    /// decide which object group is shown and what the 2D director scene receives.
    /// </summary>
    private int m_targetValue = 1;      // ターゲット値.
    private float m_time = 0.0f;        // 進行時間.
    private State m_state = State.IDLE; // ステップ.
    /// <summary>
    /// Read only when SetActive(false) runs; when true, that call stops coroutines, clears the flag
    /// and deletes this scene.
    /// </summary>
    private bool m_destroy = false;     // 終了 : 消滅させていいか.
    /// <summary>
    /// Set by procTerm and cleared by initialize; IsEnd reports it.
    /// </summary>
    private bool m_term = false;        // 終了フラグ.

    //=========================================================================
    // プロパティ
    //=========================================================================
    // ポーズ切り替え.
    public bool IsPause {
        // When true, Update stops accumulating m_time and IsChangeTiming returns false regardless
        // of elapsed time.
        get;
        set;
    }

    //=========================================================================
    // publicメソッド     
    //=========================================================================
    // 演畜伸ばし時間を積む.
    private float mLoopExtendedTime = 0.0f;
    /// <summary>
    /// Replaces the extra time used by IsChangeTiming rather than adding to it; with eChangeTime
    /// 3.5, an extension of 1.0 with to_end moves m_time to 3.5, so the change timing arrives after
    /// one more unpaused second, and with 0 it is true at once.
    /// </summary>
    public void SetLoopExtendedTime(float extend_time, bool to_end = false) {
        mLoopExtendedTime = extend_time;
        if (to_end) {
            // Jumping the clock also shortens the wait in procMain, which compares the same m_time
            // with eTotalTime; with the defaults 3.5 and 4.5, one unpaused second then remains
            // before TERM.
            m_time = eChangeTime;
        }
    }

    // 初期化.
    public IEnumerator Init(int target_type, int target_value) {
        // Coroutine whose stored type and value are read later by SetActive and initialize, so
        // what they show depends on Init having run first; when GameConstantDataManager has no
        // instance, nothing else is prepared.
        m_targetType = target_type;
        m_targetValue = target_value;

        // スカウト画面の場合.
        if(GameConstantDataManager.IsExistInstance) {
            // Footballer path: the first footballer is initialized from the target value and kept
            // hidden, then the coroutine waits until its avatar model is built before the rest
            // copy it; mob players are hidden.
            if(ScoutScene.IsCategoryFootballer(m_targetType)) {
                // モデルの生成.
                if(null != eFootballer) {
                    if(0 < eFootballer.Length && null != eFootballer[0]) {
                        // Animatorを持つオブジェクトは先に判定してセットしておく.
                        eFootballer[0].eAnimator = eFootballer[0].gameObject.GetComponent<Animator>();
                        eFootballer[0].Init(m_targetValue);
                        eFootballer[0].gameObject.SetActive(false);
                    }

                    // 外見に変更があってもなくても、モデルビルドされるまで次の処理(ファーストパーソン用データ作成)には行かない.
                    yield return new WaitUntil( () => eFootballer[0].GetAvatar().IsBuiltModel == true );

                    // Index 0 is the source avatar; entries from 1 copy it and take their own
                    // Animator, staying hidden until SetActive or initialize turns them on.
                    for(int i = 1; i < eFootballer.Length; ++i) {
                        if(null != eFootballer[i]) {
                            eFootballer[i].CopyAvatar(eFootballer[0].GetAvatar());
                            eFootballer[i].eAnimator = eFootballer[i].gameObject.GetComponent<Animator>();
                            eFootballer[i].gameObject.SetActive(false);
                        }
                    }
                }
                // モブ.
                if(null != eMobPlayer) {
                    for(int i = 0; i < eMobPlayer.Length; ++i) {
                        if(null != eMobPlayer[i]) {
                            eMobPlayer[i].SetActive(false);
                        }
                    }
                }
            }
            // アイテムの場合.
            else if(ScoutScene.IsCategoryItem(m_targetType)) {
                // アイテム種別取得.
                var item_data = ItemDataManager.Get(m_targetValue);

                // アイテム画像の読み込み.
                if(null != item_data && null != eImageItem) {
                    // The image is enabled only when LoadIcon returned a texture, so a missing
                    // icon leaves it hidden.
                    eImageItem.texture = item_data.LoadIcon();
                    eImageItem.enabled = (null != eImageItem.texture);
                }

                // コーチの場合.
                if(ScoutScene.IsCategoryCoach(ref item_data)) {
                    if(null != eCoach) {
                        if(0 < eCoach.Length && null != eCoach[0]) {
                            eCoach[0].eAnimator = eCoach[0].gameObject.GetComponent<Animator>();
                            eCoach[0].Init(m_targetValue);
                            eCoach[0].gameObject.SetActive(true);
                        }

                        // Suspends once after initializing the first coach, so the copies below
                        // read its model on a later frame; the trainer and mob branches do the
                        // same.
                        yield return false;

                        for(int i = 1; i < eCoach.Length; ++i) {
                            if(null != eCoach[i]) {
                                eCoach[i].CopyModel(eCoach[0].GetModel());
                                eCoach[i].eAnimator = eCoach[i].gameObject.GetComponent<Animator>();
                                eCoach[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                // トレーナーの場合.
                else if(ScoutScene.IsCategoryTrainer(ref item_data)) {
                    if(null != eTrainer) {
                        if(0 < eTrainer.Length && null != eTrainer[0]) {
                            eTrainer[0].eAnimator = eTrainer[0].gameObject.GetComponent<Animator>();
                            eTrainer[0].Init(m_targetValue);
                            eTrainer[0].gameObject.SetActive(true);
                        }

                        yield return false;

                        for(int i = 1; i < eTrainer.Length; ++i) {
                            if(null != eTrainer[i]) {
                                eTrainer[i].CopyModel(eTrainer[0].GetModel());
                                eTrainer[i].eAnimator = eTrainer[i].gameObject.GetComponent<Animator>();
                                eTrainer[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
                // モブ.
                else {
                    if(null != eMobPlayer) {
                        if(0 < eMobPlayer.Length && null != eMobPlayer[0]) {
                            eMobPlayer[0].eAnimator = eMobPlayer[0].gameObject.GetComponent<Animator>();
                            // Item that is neither coach nor trainer: the first mob player is
                            // initialized with fixed arguments and shown, and the others copy its
                            // model.
                            eMobPlayer[0].Init(false, Scout.MobPlayer.SHOES_TEX.NORMAL, true);
                            eMobPlayer[0].gameObject.SetActive(true);
                        }

                        yield return false;

                        for(int i = 1; i < eMobPlayer.Length; ++i) {
                            if(null != eMobPlayer[i]) {
                                eMobPlayer[i].CopyModel(eMobPlayer[0].GetModel());
                                eMobPlayer[i].eAnimator = eMobPlayer[i].gameObject.GetComponent<Animator>();
                                eMobPlayer[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
        yield break;
    }

    // 変化タイミングかどうかを取得.
    public bool IsChangeTiming() {
        // With eChangeTime 3.5 and an extension of 0.5, this is true from m_time 4.0 on, but only
        // while IsPause is false.
        return (false == this.IsPause && m_time >= (this.eChangeTime + this.mLoopExtendedTime));
    }

    // 終了判定.
    public bool IsEnd() {
        // Becomes true two Updates after the frame on which m_time reaches eTotalTime, and stays
        // true until the next OnEnable.
        return m_term;
    }

    //=========================================================================
    // Unity関係.
    //=========================================================================
    // シーン設定をする関係で一度はシーンを生成してもらわないと行けなく、Start中で非アクティブ化すると、Initが前倒せない.
    // 生成はするが、見えない位置に退避させておく.
    void Awake() {
        // シーン設定.
        SceneChanger.Instance.SetSceneObject( PART_B_TABLE[(int)ePartB][(int)eTarget], this );

        // 一回目は弾かれるため、一旦アクティブにする.
        ActivateScene( false, false );
        
        // Test data and mob players are hidden at startup, so none show before Init or SetActive
        // choose a group.
        if( null != eTestData )
        {
            eTestData.SetActive( false );
        }

        if ( eMobPlayer != null )
        {
            for ( int i = 0; i < eMobPlayer.Length; ++i )
            {
                if ( eMobPlayer[ i ] != null )
                {
                    eMobPlayer[ i ].SetActive( false );
                }
            }
        }
    }
    void Start() {
    }

    // Component有効時.
    void OnEnable() {
        // 初期化.
        initialize();
    }

    // Behaviour有効/無効フラグ値切り替え.
    public override void SetActive(bool active) {
        // ベースのSetActive.
        base.gameObject.SetActive(active);

        // 表示とかの調整.
        bool is_model = false;
        // Footballer objects are shown only when active is true and the target is a footballer
        // category; otherwise they are hidden, even on activation.
        if(GameConstantDataManager.IsExistInstance && ScoutScene.IsCategoryFootballer(m_targetType)) {
            is_model = active;
        }
        if(null != eFootballer) {
            for(int i = 0; i < eFootballer.Length; ++i) {
                if(null != eFootballer[i]) {
                    eFootballer[i].gameObject.SetActive(is_model);
                }
            }
        }
 
        // モブ.
        bool is_mob_player = false;
        bool is_coach = false;
        bool is_trainer = false;
        // Coach, trainer and mob groups are each shown only for an item target of their own kind;
        // if the item lookup returns null, all three stay hidden.
        if(GameConstantDataManager.IsExistInstance && ScoutScene.TargetTypeItem == m_targetType) {
            // アイテム種別取得.
            var item_data = ItemDataManager.Get(m_targetValue);
            if(null != item_data) {
                // コーチの場合.
                if(ScoutScene.IsCategoryCoach(ref item_data)) {
                    is_coach = active;
                }
                // トレーナーの場合.
                else if(ScoutScene.IsCategoryTrainer(ref item_data)) {
                    is_trainer = active;
                }
                // モブ.
                else {
                    is_mob_player = active;
                }
            }
        }
        if(null != eMobPlayer) {
            for(int i = 0; i < eMobPlayer.Length; ++i) {
                if(null != eMobPlayer[i]) {
                    eMobPlayer[i].gameObject.SetActive(is_mob_player);
                }
            }
        }
        if(null != eCoach) {
            for(int i = 0; i < eCoach.Length; ++i) {
                if(null != eCoach[i]) {
                    eCoach[i].gameObject.SetActive(is_coach);
                }
            }
        }
        if(null != eTrainer) {
            for(int i = 0; i < eTrainer.Length; ++i) {
                if(null != eTrainer[i]) {
                    eTrainer[i].gameObject.SetActive(is_trainer);
                }
            }
        }

        // 使われなくなったため、バンドルを破棄.
        if (!active && m_destroy)
        {
            // Pending coroutines such as Init are stopped before the scene is deleted, and the
            // flag is cleared so a repeated deactivation does not delete again.
            StopAllCoroutines();
            m_destroy = false;
            SceneChanger.Instance.DeleteScene( PART_B_TABLE[(int)ePartB][(int)eTarget] );
        }
    }

    // 破棄を許可.
    public void SuicidePermit() {
        // Lets the next SetActive(false) delete the scene.
        m_destroy = true;
    }

    // 毎フレーム更新処理.
    void Update() {
        // Time accrues only while not paused, so a pause delays both IsChangeTiming and the end
        // check in procMain.
        if( false == IsPause )
        {
            m_time += Time.deltaTime;
        }

        // Because this runs on every frame, after any one Update the next SetActive(false) deletes
        // the scene, whether or not SuicidePermit was called.
        m_destroy = true;

        // 処理分け.
        switch(m_state) {
        // Only one state handler runs per frame, so each transition takes effect on the following
        // Update.
        case State.IDLE:
            break;
        case State.INIT:
            procInit();
            break;
        case State.MAIN:
            procMain();
            break;
        case State.TERM:
            procTerm();
            break;
        }
    }

    //=========================================================================
    // Private関数.
    //=========================================================================
    // 初期化.
    private void initialize() {
        // Called from OnEnable, so each re-enable restarts the clock at zero and clears the end
        // flag; mLoopExtendedTime is not reset here.
        m_time = 0.0f;
        m_state = State.INIT;
        m_term = false;

        // The 2D director scene is initialized and activated only when it is not already active;
        // it receives the current target fields and the PartB type as an int.
        if( false == SceneChanger.Instance.IsActive( SceneChanger.SceneName.SCOUT_DIRECTOR_2D ) ) {
            GameObject obj = SceneChanger.Instance.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_2D);
            if(null != obj) {
                var scout_director_2d = obj.GetComponent<ScoutDirector2DScene>();

                if(null != scout_director_2d) {
                    scout_director_2d.Init(m_targetType, m_targetValue, (int)ePartB);
                }
            }
            SceneChanger.Instance.SceneSetActive( SceneChanger.SceneName.SCOUT_DIRECTOR_2D, true );
        }

        // スケール調整.
        if(null != eFootballer) {
            // When enabling through SetActive, OnEnable runs inside the base activation call, so
            // all footballers are shown and rescaled here first, then SetActive hides them again
            // unless the target is a footballer.
            for(int i = 0; i < eFootballer.Length; ++i) {
                if(null != eFootballer[i]) {
                    eFootballer[i].gameObject.SetActive(true);
                    eFootballer[i].ChangeScale(1.0f);
                }
            }
        }
    }

    // 初期化処理.
    private void procInit() {
        m_state = State.MAIN;
    }

    // メイン処理.
    private void procMain() {
        // 進行時間を経過した.
        if(eTotalTime <= m_time) {
            // 全てのアニメーションを停止.
            allPause();

            // Pausing happens once, on the frame the threshold is reached; the state then leaves
            // MAIN, so it is not repeated.
            m_state = State.TERM;
        }
    }

    // 終了処理.
    private void procTerm() {
        // IsEnd reports true from now on; the state returns to IDLE and stays there until the next
        // enable.
        m_term = true;

        m_state = State.IDLE;
    }

    // 全てのアニメーションを停止.
    private void allPause() {
        // Each active iTween on this object or its children has its object paused, so
        // iTween-driven movement freezes at the point where the total time ran out.
        iTween[] itweens = GetComponentsInChildren<iTween>();
        if(null != itweens) {
            for(int i = 0; i < itweens.Length; ++i) {
                if(null != itweens[i]) {
                    iTween.Pause(itweens[i].gameObject);
                }
            }
        }
    }

}
