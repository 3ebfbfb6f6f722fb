/*
 * Decides whether to show a three-button review prompt after certain game events and records the
 * player's answer in save data. ShowReviewPrompt builds the text for the event kind and passes it
 * to the base showDialog. That method runs checkVersion, isReviewed and isExecutable in that
 * order, and shows the dialog only if all three allow it. The dialog's callback sends the pressed
 * index through close to the store page, the support page or the refusal path. Each of those sets
 * a save flag and saves. While this component's dialog is open, Update keeps the back button bound
 * to a handler that does nothing.
 */
using UnityEngine;
using DataBase;

/// <summary>
/// 【レビュー促し管理クラス】
/// </summary>
public class BelleVoReviewPrompt : ReviewPrompt<BelleVoReviewPrompt> {
    /// <summary>
    /// バージョン
    /// 
    /// 1,変更するときは 0回以上実行されても促しを継続するフラグ管理を追加する
    /// </summary>
    public static int VERSION = 3;

    /// <summary>
    /// These indices match the order btn1, btn2, btn3 are handed to ThreeButtonDialog, and close
    /// maps them: 0 opens the store, 1 opens support, 2 records a refusal, and any other index does
    /// nothing.
    /// </summary>
    private const int BUTTON_INDEX_DOREVIEW = 0;
    private const int BUTTON_INDEX_SUPPORT = 1;
    private const int BUTTON_INDEX_NEVERREVIEW = 2;

    //エリア戦クリアの特定ID
    private static int EXCELLENCE_AREA_ID = 4;

    //スカウト結果促し条件レアリティ
    public static int TARGET_RARITY = 6;

    /** レビュー処理条件判定種別 */
    public enum ReviewEventKind : int
    {
        /// <summary>
        /// These values are cast to int, passed through the base showDialog, and compared against
        /// the same casts in isExecutable.
        /// </summary>
        AREA_END = 0,         //エリア戦終了時
        CUP_END,              //カップ戦終了時
        SCOUT_RESULT,         //スカウト結果表示時
    }

    /** マスタデータ判定Key */
    public enum ReviewTrigger : int
    {
        /// <summary>
        /// loadMasterData uses each member's name from ToString() as the GameConstantDataManager
        /// key, so renaming a member changes the constant that is read.
        /// </summary>
        INVALID = 0,
        ENABLE_REVIEW_PROMPT_POINT_1,
        ENABLE_REVIEW_PROMPT_POINT_2,
        ENABLE_REVIEW_PROMPT_POINT_3,
        ENABLE_REVIEW_PROMPT_POINT_4,
    }

    /// <summary>
    /// ボタンを押したときに操作できなくするよう制御する
    /// </summary>
    private bool m_activeWindow = false;

    public BelleVoReviewPrompt () {
    }

    /// <summary>
    /// BackMenu
    /// </summary>
    void Update ()
    {
        // Both conditions are needed because IsExistDialog reflects any ThreeButtonDialog.
        // m_activeWindow limits the blocking to dialogs opened by showDialog here.
        if (IsExistDialog && m_activeWindow) {
            backButtonDisabled ();
        }
    }
    
    /// <summary>
    /// BackButton処理
    /// </summary>
    void backButtonDisabled ()
    {
        // Runs every frame while the prompt is open, registering a handler that returns
        // immediately so a back press has no effect.
        BackButtonManager.Instance.BackButtonProc (gameObject, () => {
            // 何もしない。
            return;
        });
    }

    /// <summary>
    /// ジャンル別ダイアログ表示
    /// </summary>
    private void showReviewPrompt(ReviewEventKind kind, int val, string title, string msg, string btn1, string btn2, string btn3, bool tapWait)
    {
        // The int cast lets the generic base run its checks, and the base may return without
        // showing anything.
        showDialog((int)kind, val, title, msg, btn1, btn2, btn3, tapWait);
    }

    /// <summary>
    /// レビュー促しイベントを表示
    /// </summary>
    /// <param name="kind">レビュー処理条件判定種別</param>
    /// <param name="val">ID, 0</param>
    public void ShowReviewPrompt(ReviewEventKind kind, int val, int exVal = -1)
    {
        // Older callers get tapWait = false.
        ShowReviewPrompt(kind, false, val, exVal);
    }

    /// <summary>
    /// レビュー促しイベントを表示（新仕様）
    /// </summary>
    public void ShowReviewPrompt(ReviewEventKind kind, bool tapWait, int val, int exVal = -1)
    {
        string title, msg, btn1, btn2, btn3;

        //テキストマスタの取得
        switch (kind)
        {
            //エリア戦終了時
            case ReviewEventKind.AREA_END:
                // The area ID is not checked here; isExecutable rejects every area except
                // EXCELLENCE_AREA_ID later.
                title = TextDataManager.Change("MSG_REVIEW_PROMPT_01");
                msg = TextDataManager.Change("MSG_REVIEW_PROMPT_06");
                btn1 = TextDataManager.Change("MSG_REVIEW_PROMPT_03");
                btn2 = TextDataManager.Change("MSG_REVIEW_PROMPT_04");
                btn3 = TextDataManager.Change("MSG_REVIEW_PROMPT_05");
                break;

            //カップ戦終了時
            case ReviewEventKind.CUP_END:
                // 実装は一旦見送り
                return;

            //スカウト結果表示時
            case ReviewEventKind.SCOUT_RESULT:
                //レアリティが指定以下ダイアログを表示しない
                if (val <= 0)
                {
                    return;
                }

                //レア選手を引いた回数が足りない場合、ダイアログを表示しない（★1.1.1から追加）
                if (SaveDataManager.Data.m_RarePlayerScoutNum < GameConstantDataManager.Get("REVIEW_PROMPT_SCOUT_NUM").intValue)
                {
                    // This runs before checkVersion, which is only called inside the base
                    // showDialog. For example, with the constant at 3 and a saved count of 2, no
                    // dialog is shown.
                    return;
                }

                // These defaults are what get formatted into the message when no footballer
                // matches exVal, which is -1 if the caller omitted it.
                int raryVal = 0;            //レアリティ
                string specialityName = ""; //特殊能力名
                string football = "";       //選手名
                string playing_year = "";   //選手生年月日

                PcFootballerData footballerData = PcFootballerDataManager.Get(exVal);
                if (footballerData != null)
                {
					raryVal = footballerData.rarity_id;
					specialityName = PcFootballerSpecialtiesDataManager.Get(footballerData.other_pc_footballers_specialty_id).name;

					//特殊能力名が空じゃなければ括弧追加
					if (!string.IsNullOrEmpty(specialityName))
					{
						// Example: "Dribble" becomes "[Dribble]", while an empty name stays empty
						// so the message shows no brackets.
						specialityName = string.Format("[{0}]", specialityName);
					}

                    football = footballerData.name;
                    playing_year = footballerData.playing_year;
                }

				title = TextDataManager.Change("MSG_REVIEW_PROMPT_01");
                // The format arguments fill placeholders 0 to 3 in this order: rarity, bracketed
                // specialty, name, playing_year.
                msg = string.Format(TextDataManager.Change("MSG_REVIEW_PROMPT_09"), raryVal, specialityName, football, playing_year);
                btn1 = TextDataManager.Change("MSG_REVIEW_PROMPT_03");
                btn2 = TextDataManager.Change("MSG_REVIEW_PROMPT_04");
                btn3 = TextDataManager.Change("MSG_REVIEW_PROMPT_05");
                break;
		
            //上記以外はなにもしない
            default:
                return;
        }

        //レビュー促しポップアップ表示
        showReviewPrompt(kind, val, title, msg, btn1, btn2, btn3, tapWait);
    }

    /// <summary>
    /// バージョンチェック
    /// バージョンが異なれば実行履歴データの更新
    /// </summary>
    public void CheckVersion()
    {
        // Lets callers reset the stored flags for a new VERSION without going through a prompt.
        checkVersion();
    }

    /// <summary>
    /// レビュー済みかどうか
    /// </summary>
    /// <returns><c>true</c>,レビュー済み、<c>false</c>,まだレビューしていない</returns>
    protected override bool isReviewed()
    {
        //レビュー拒否さてたら実行しない
        if (SaveDataManager.Data.m_RejectedReview)
        {
            // Any one of these three flags stops every future prompt until checkVersion clears
            // them.
            return true;
        }

        //すでにレビューをした
        if (SaveDataManager.Data.m_AlreadyReviewed)
        {
            return true;
        }

        //サポートを選択した
        if (SaveDataManager.Data.m_SelectedSupport)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 実行可能状態か
    /// </summary>
    protected override bool isExecutable(int kind, int val)
    {
        //種別に紐づいたキーを取得
        ReviewTrigger key = ReviewTrigger.INVALID;
        switch (kind)
        {
            case (int)ReviewEventKind.AREA_END:
                // Only area 4 qualifies. For example, val 3 leaves key at INVALID, so the method
                // returns false.
                if (val != EXCELLENCE_AREA_ID)
                {
                    //指定以外ならNG
                    break;
                }
                key = ReviewTrigger.ENABLE_REVIEW_PROMPT_POINT_1;
                break;

            case (int)ReviewEventKind.SCOUT_RESULT:
                // val is not checked here because ShowReviewPrompt already filtered scout results
                // by val and by rare-scout count.
                key = ReviewTrigger.ENABLE_REVIEW_PROMPT_POINT_4;
                break;
        }

        //有効なキーでなければNG
        if (key == ReviewTrigger.INVALID)
        {
            // CUP_END, any unknown kind, and non-matching areas end up here.
            return false;
        }

        //キーからマスタ取得
        return loadMasterData(key);
    }

    /// <summary>
    /// アラートダイアログ表示
    /// </summary>
    protected override void showDialog(string title, string msg, string btn1, string btn2, string btn3, bool tapWait)
    {
        // Set before the dialog opens so Update starts blocking the back button from the next
        // frame.
        m_activeWindow = true;

        //BackButton制御
        BackButtonManager.Instance.AddList(gameObject, false);

        ThreeButtonDialog.Show(new ThreeButtonDialog.stThreeButtonDialogParam(
            title,
            msg,
            btn1,
            btn2,
            btn3,
            tapWait,
            (int idx)=>
            {
                //ボタンのインデックスに応じて分けて処理
                close(idx);

                // Cleared only after close has run the chosen action.
                m_activeWindow = false;

                //BackButton制御
                BackButtonManager.Instance.DeleteList(gameObject);

                return true;
            }
        ));
    }

    public bool IsExistDialog
    {
        get
        {
            //表示されてなかったらfalseを返す。
            return ThreeButtonDialog.s_IsExistDialog;
        }
    }

    /// <summary>
    /// バージョンチェック処理
    /// </summary>
    protected override void checkVersion()
    {
        //バージョンが違ったら実行ログデータをクリア
        if (SaveDataManager.Data.m_ReviewVersion != VERSION)
        {
            //バージョンが変わったのでフラグを戻す。
            SaveDataManager.Data.m_AlreadyReviewed = false;
            // All three refusal and done flags and the rare-scout count are reset. Storing VERSION
            // makes this reset happen once per version change.
            SaveDataManager.Data.m_RejectedReview = false;
            SaveDataManager.Data.m_SelectedSupport = false;
            SaveDataManager.Data.m_RarePlayerScoutNum = 0;
            SaveDataManager.Data.m_ReviewVersion = VERSION;
            updateExecLogData();
        }
    }

    /// <summary>
    /// 実行履歴データ更新処理
    /// </summary>
    protected override void updateExecLogData()
    {
        // Every flag change calls this so the choice is written to storage immediately.
        SaveDataManager.Save ();
    }

    /// <summary>
    /// レビュー用ストアページを開く
    /// </summary>
    protected override void openStorePage()
    {
        //リンク先を開く
        GameCommonManager.OpenUpdateURL();

		//レビューしたので戻る
		SaveDataManager.Data.m_AlreadyReviewed = true;
		updateExecLogData();
	}

    /// <summary>
    /// サポートページを表示
    /// ※実際の運用ではお問い合わせ画面を開くとかマニュアルページに誘導するなどしてください
    /// </summary>
    protected override void openSupportPage()
    {
        //ゲーム内問い合わせ
        ZendeskManager<BelleVoZendeskManager>.Instance.CreateTicket(BelleVoZendeskManager.TicketType.REVIEW);

        //サポートページに飛んだので戻る
        SaveDataManager.Data.m_SelectedSupport = true;
        updateExecLogData();
    }

    /// <summary>
    /// ボタンによって処理を分岐する
    /// </summary>
    /// <param name="index"></param>
    protected override void close(int index)
    {
        switch (index)
        {
            //レビュー用ストアページを開く
            case BUTTON_INDEX_DOREVIEW:
                openStorePage();
                break;

            //サポートページを表示する
            case BUTTON_INDEX_SUPPORT:
                openSupportPage();
                break;
            //レビューをしないを選びました
            case BUTTON_INDEX_NEVERREVIEW:
                //追加処理
                onExecExtra();
                break;
            //何もしない
            default:
                break;
        }
    }

    /// <summary>
    /// 追加処理
    /// </summary>
    protected override void onExecExtra()
    {
        //レビュー拒否時は実行しない
        SaveDataManager.Data.m_RejectedReview = true;
        updateExecLogData();
    }

    private bool loadMasterData(ReviewTrigger val)
    {
		// The constant must be exactly 1 to enable a trigger; any other value disables it.
		int value = GameConstantDataManager.Get(val.ToString()).intValue;
		return value == 1;
	}
}
