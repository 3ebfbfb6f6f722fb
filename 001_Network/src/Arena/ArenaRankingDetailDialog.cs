/*
 * Shows the details of one of three arena ranking schedules (current, next and the one after),
 * chosen by three toggles, and closes itself on any data error. Init reads the three schedule ids
 * from the arena info response and stores them and their schedule data in parallel lists indexed
 * by BTN_INDEX. It then selects the entry for the requested id. ShowData fills the title, period,
 * limit tab and field effect tab from the chosen entry and resizes the scroll content; m_currBtnId
 * tracks which entry is shown, and the reward button uses it. OnClose unregisters the back button,
 * finishes with COMPLETE and calls the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Arena {
    public class ArenaRankingDetailDialog : Dialog {

        #region データ
        //ランキングデータ
        private List<int> m_scheduleIds;
        /// <summary>
        /// Parallel to m_scheduleIds: entry i holds the schedule data for BTN_INDEX i, or null when
        /// the lookup found none, which later locks that toggle.
        /// </summary>
        private List<ArenaRankingScheduleData> m_scheduleDatas;
        /// <summary>
        /// Starts at MAX, which matches no toggle, so the first OnClickToggle for any index passes
        /// its change check.
        /// </summary>
        private BTN_INDEX m_currBtnId = BTN_INDEX.MAX; //現在表示中のボタンId
        /// <summary>
        /// Stored only at the end of a successful Init; error paths inside Init close the dialog
        /// before this is set, so OnClose then calls no callback.
        /// </summary>
        private Dialog.Callback m_endCallback;
        #endregion

        #region 外部設定データ
        public List<ArenaRankingDetailDialogTab> eTabs;   //タブ
        public int ePageContentBottomPadding = 0;    //コンテントとコンテンツの下部スペース

        /// <summary>
        /// Set by Init when it selects a non-current toggle; OnClickToggle skips one decide sound
        /// while it is set and then clears it.
        /// </summary>
        public bool m_noSound = false;   //音を鳴らすかどうか。初回ダイアログ表示時は再生しない。
        /// <summary>
        /// Set before every error close; OnClose still finishes with COMPLETE, so a callback
        /// receiver that gets this dialog must read this flag to tell an error apart.
        /// </summary>
        public bool m_isError;  //エラー表示中

        public Text eTitleText;  //タイトル
        public Text eStartTimeText; //開始時間
        public RectTransform ePageContentTrans; //ページコンテント本体
        public LayoutElement eTitleLayout;  //タイトル要素コンポーネント
        public RectTransform eTipMessageTrans;    //説明メッセージのサイズを取る用

        public LayoutElement eTipMessageBgLayout;    //説明メッセージのサイズを取る用
        public Text eTipMessageText; //説明メッセージテキスト
        #endregion

        #region ラベル
        public enum TAB_TYPE {

            LIMIT = 0,          //リミット
            FIELD_EFFECT,       //フィールドエフェクト
            CHALLENGE,          //挑戦者

            NUM,                //Tab数
        }
        #endregion

        #region ボタン

        //ボタン種別
        public enum BTN_INDEX {

            BTN_CURR = 0,      //今回挑戦できる
            BTN_NEXT,          //次回挑戦できる
            BTN_NEXT_NEXT,     //次の次に挑戦できる

            MAX,
        }

        /// <summary>
        /// All three button arrays are sized MAX and indexed by BTN_INDEX, the same order as the
        /// schedule lists.
        /// </summary>
        public LabelToggle[] e_LabelToggles = new LabelToggle[(int)BTN_INDEX.MAX];
        public LockImage[] e_toggleImages = new LockImage[(int)BTN_INDEX.MAX];
        public Toggle[] e_btnToggles = new Toggle[(int)BTN_INDEX.MAX];
        #endregion

        #region enum
        public enum Result
        {
            COMPLETE = 1,
            INCOMPLETE,
            ERROR,
        };
        #endregion

        #region 初期化メソッド
        /// <summary>
        /// Order: unregister from back-button handling, finish with COMPLETE, call the caller's
        /// callback, then play the cancel sound. Every error path in this class ends here as well.
        /// </summary>
        public void OnClose()
        {
            BackButtonManager.Instance.DeleteList(gameObject);
            Finish((int)Result.COMPLETE);

            if (m_endCallback != null)
            {
                m_endCallback(this, (int)Result.COMPLETE);
            }

            Sound.PlayCancelSE();
        }

        private void Update()
        {
            // Polled every frame; the manager gets OnClose as the handler for this object's
            // back-button press.
            BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClose);
        }

        //起動開始時
        public override void Start()
        {
            // Registers this dialog for back-button handling; OnClose removes it with DeleteList.
            BackButtonManager.Instance.AddList(gameObject, false);
        }

        //トグルをクリック
        public void OnClickToggle(int index)
        {
            // Acts only when this toggle turned on and differs from the one shown, so off events
            // and re-selecting the shown entry are ignored.
            if (e_btnToggles[index].isOn && (int)m_currBtnId != index)
            {
                m_currBtnId = (BTN_INDEX)index; //現在表示項目として指定（地味に必要）
                //ラベルトグルの見た目を更新
                for (int i = 0; i < e_LabelToggles.Length; i++)
                {
                    e_LabelToggles[i].UpdateView();
                }

                // Swallows exactly one decide sound after Init selects a non-current toggle, then
                // clears the flag so later clicks play it.
                if (m_noSound) {
                    m_noSound = false;
                }
                else {
                    Sound.PlayDecideSE();
                }

                try {
                    // Any exception while filling the view marks the error and closes the dialog.
                    ShowData(m_currBtnId);
                }
                catch (Exception e) {
                    m_isError = true;
                    OnClose();
                }
            }
        }
        
        public void Init(int scheduleId, Dialog.Callback callback)
        {
            // Returns at once while any dialog is open; the lists and callback stay unset in that
            // case.
            if (DialogManager.mInstance.IsExistDialogAll)
            {
                return;
            }

            //スケジュールIDを切り替える
            int currentId = ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId;
            int nextId = ArenaDataManager.Instance.mResponseArenaInfo.m_NextRankingId;
            int afterNextId = ArenaDataManager.Instance.mResponseArenaInfo.m_AfterNextRankingId;

            ArenaRankingScheduleData currentScheduleData = ArenaRankingScheduleDataManager.Get(currentId);
            ArenaRankingScheduleData nextData = ArenaRankingScheduleDataManager.Get(nextId);
            ArenaRankingScheduleData afterNextData = ArenaRankingScheduleDataManager.Get(afterNextId);

            // Indices 0, 1 and 2 of both lists match BTN_CURR, BTN_NEXT and BTN_NEXT_NEXT, which
            // is how toggle indices map to schedules.
            m_scheduleIds = new List<int>() { currentId, nextId, afterNextId };
            m_scheduleDatas = new List<ArenaRankingScheduleData>() { currentScheduleData, nextData, afterNextData };

            //inDataのIdを探す
            var index = (BTN_INDEX)m_scheduleIds.IndexOf(scheduleId);
            // IndexOf gives -1 when scheduleId is none of the three; an id equal to nextId gives 1
            // (BTN_NEXT). An unknown id, or a match whose data is null, closes with an error.
            if ((int)index < 0 || m_scheduleDatas[(int)index] == null) {
                m_isError = true;
                OnClose();
                return;
            }
            
            //表示を切り替えるため今回の場合はonValueChangedの影響が出ない
            if ((int)index != (int)BTN_INDEX.BTN_CURR) {
                //表示するトグルをisOnし、トグルのActionにより表示が変更される
                m_noSound = true;
                // ShowData isn't called here; the view is left to the toggle's change handling,
                // m_currBtnId stays at MAX so OnClickToggle passes its check, and m_noSound keeps
                // that first selection silent.
                e_btnToggles[(int)index].isOn = true;
            }
            else {
                //表示するトグルがONであったらそのまま表示を変えてよい

                //更新する
                m_currBtnId = index;

                // For BTN_CURR the view is filled directly, with m_currBtnId set first, so a later
                // OnClickToggle for index 0 is ignored as already shown.
                try {
                    ShowData(index);
                }
                catch (Exception e) {
                    m_isError = true;
                    OnClose();
                    return;
                }

            }

            // Runs after the selected entry is shown: each schedule with null data gets a locked
            // image and its Toggle component disabled.
            for (int i = 0; i < (int)BTN_INDEX.MAX; i++) {
                if (m_scheduleDatas[i] == null) {
                    e_toggleImages[i].mLocked = true;
                    e_btnToggles[i].enabled = false;
                }
            }

            m_endCallback = callback;
        }

        //データを表示する
        private void ShowData(BTN_INDEX btnId)
        {
            // btnId must be 0 to 2; a null entry is treated as an error and closes the dialog.
            ArenaRankingScheduleData scheduleData = m_scheduleDatas[(int)btnId];
            if (scheduleData == null) {
                //例外
                m_isError = true;
                OnClose();
                return;
            }
            //タイトル
            eTitleText.text = scheduleData.name;

            //期間
            DateTime startAt, finishAt;
            try {
                // Both times go through ArenaUtility; a failure in either closes with an error
                // after only the title has changed.
                startAt = ArenaUtility.GetLocalTimeZone(scheduleData.day1_start_at);
                finishAt = ArenaUtility.GetLocalTimeZone(scheduleData.end_at);
            }
            catch (Exception _e) {
                //例外
                m_isError = true;
                OnClose();
                return;
            }
            // The start shows year through minute and the end shows month through minute; minutes
            // are padded with "00", so 5 becomes "05".
            eStartTimeText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_TIME"),
                startAt.Year, startAt.Month, startAt.Day, startAt.Hour, startAt.Minute.ToString("00"), 
                finishAt.Month, finishAt.Day, finishAt.Hour, finishAt.Minute.ToString("00"));

            //制限項目データ
            List<string> limitList = new List<string>();
            // Each limit is listed only when its value is positive, so zero means no limit; for
            // example, a rarity max of 4 alone gives a one-item list.
            if (scheduleData.pitch_limit_rarity_max > 0) limitList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_MAX_RARITY_LIMIT"), scheduleData.pitch_limit_rarity_max));
            if (scheduleData.pitch_limit_total_rarity_max > 0) limitList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_TOTAL_RARITY_LIMIT"), scheduleData.pitch_limit_total_rarity_max));
            if (scheduleData.pitch_limit_total_weight_max > 0) limitList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_TOTAL_WEIGHT_LIMIT"), scheduleData.pitch_limit_total_weight_max));

            //ランキングの制限値のタブコンポーネントに項目を渡す
            if (limitList.Count > 0) {
                eTabs[(int)TAB_TYPE.LIMIT].Init(limitList);
            }
            else {
                // With no limits, the tab shows the no-regulation message instead of rows.
                eTabs[(int)TAB_TYPE.LIMIT].Init(TextDataManager.Change("MSG_ARENA_T_NO_REGULATION"));
            }

            //コンテントの座標を上に戻しスクロールする
            ePageContentTrans.localPosition = new Vector3(ePageContentTrans.localPosition.x, 0, 0);

            //フィールドエフェクト
            List<string> fieldEffectList = new List<string>();
            int fieldEffectGroupId = scheduleData.field_effect_group;
            FieldEffectsData[] fieldEffectDatas = FieldEffectsDataManager.GetFieldEffectsByGroup(fieldEffectGroupId);
            // Each effect in the group is compared, by localized condition text, with the common
            // "nothing" text. A match becomes the dedicated no-effect line; any other effect shows
            // its condition and size.
            foreach (FieldEffectsData datas in fieldEffectDatas) {
                //「なし」の場合は専用の文章にする
                if (datas.GetConditionText() == TextDataManager.Change("MSG_COMMON_T_FIELDEFFECT_CONDITION_NOTHING")) {
                    fieldEffectList.Add(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_FIELD_EFFECT_NOTHING"));
                }
                else {
                    fieldEffectList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_FIELD_EFFECT_ITEM"), datas.GetConditionText(), datas.GetEffectSizeText()));
                }
                
            }

            if (fieldEffectList.Count > 0) {
                eTabs[(int)TAB_TYPE.FIELD_EFFECT].Init(fieldEffectList);
            }
            else {
                eTabs[(int)TAB_TYPE.FIELD_EFFECT].Init(TextDataManager.Change("MSG_ARENA_T_NO_FIELD_EFFECT"));
            }

            //補足説明メッセージ（固定）
            eTipMessageText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_DETAIL_DETAIL_EXPLANATION_CONTENT");
            //自動折返ししたテキストの高さを取得し、メッセージ欄の高さを変更する
            float explain_message_height = eTipMessageText.preferredHeight;
            //現在の欄の高さを取得する
            float current_explain_message_height = eTipMessageTrans.sizeDelta.y;
            //差分をコンテント位置調節に利用する
            float dif = (explain_message_height - current_explain_message_height);
            // For example, a preferred height of 120 and a current height of 80 give dif 40, so
            // the message rect becomes 120 and the background layout grows by 40; a second call
            // with the same text gives dif 0.
            eTipMessageTrans.sizeDelta = new Vector2(eTipMessageTrans.sizeDelta.x, explain_message_height);
            eTipMessageBgLayout.minHeight += dif;

            //ページコンテント高さを更新
            float height = eTitleLayout.minHeight + eTabs[(int)TAB_TYPE.LIMIT].eTabLayout.minHeight + 
                eTabs[(int)TAB_TYPE.FIELD_EFFECT].eTabLayout.minHeight + 
                eTipMessageBgLayout.minHeight + ePageContentBottomPadding;
            // Content height is the title, the limit and field effect tabs, the message background
            // and the padding added together, for example 60 + 100 + 150 + 160 + 0 = 470; the
            // challenger tab isn't counted.
            ePageContentTrans.sizeDelta = new Vector2(ePageContentTrans.sizeDelta.x, height);
        }

        #endregion


        #region ボタン処理
        //画面下　報酬一覧ボタンを押したとき
        public void OnClickButtonRewardList()
        {
            // Keeps a second reward list dialog from opening over an existing one.
            if (DialogManager.mInstance.IsExistArenaLeagueAwardListDialog) {
                return;
            }

            // The reward dialog gets the id of the schedule now shown, through m_currBtnId; its
            // result is ignored.
            Sound.PlayDecideSE();
            //報酬表示ダイアログを呼ぶ
            ArenaUtility.ShowRankingRewardDialog(m_scheduleIds[(int)m_currBtnId], (d, r) => { });
        }
        #endregion
    }
}
