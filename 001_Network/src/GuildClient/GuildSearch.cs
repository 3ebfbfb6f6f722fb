/*
 * Runs the guild search screen as a two-level state machine. Update moves through the STATE
 * values, and for each one a proc_ method runs an INIT step once, stays in MAIN each frame, and
 * cleans up in TERM before the next state starts. Button handlers only set m_next_state and send
 * Messanger requests. Update skips whole frames while a fade is running or IsConnect() is true, so
 * the INIT or MAIN step that follows reads the messenger's lists or status code only after that
 * flag clears. In SEARCH mode the list and m_select_guild refer to mGuildJoinCandidates, in APPLY
 * mode to the guilds inside mGuildStatuses, and dialogs report back through the static
 * m_dialog_result.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Network;

namespace GuildClient
{
    public class GuildSearch : MonoBehaviour
    {
        /// <summary>
        /// Phase within the current STATE: INIT runs once on entry, MAIN repeats every frame, and
        /// TERM runs before Update switches to m_next_state.
        /// </summary>
        private enum INTERNAL_STATE
        {
            INIT,
            MAIN,
            TERM,
            NUM,
        };

        /// <summary>
        /// OnButtonClickReturn compares these values by order, treating states after IDLE and
        /// before APPLY_CONFIRM as "step back", so inserting or reordering entries changes which
        /// states the return button can leave.
        /// </summary>
        private enum STATE
        {
            CONDITION,      //条件選択中
            IDLE,           //通常状態
            DETAIL,         //個別詳細表示中
            TROPHY,         //ギルド戦成績
            HISTORIES,      //活動履歴
            MEMBER,         //メンバー
            PERSON,         //メンバー詳細
            APPLY_CONFIRM,  //申請確認中
            APPLY,          //申請
            APPLY_COMPLETE, //申請完了
            CANCEL_CONFIRM, //キャンセル確認中
            CANCEL,         //取り消し
            CANCEL_COMPLETE,//取り消し完了
            NUM,
        };

        /// <summary>
        /// Selects the list source: SEARCH shows the results of a candidate search, APPLY (entered
        /// through ClickWait) shows the guilds held in mGuildStatuses.
        /// </summary>
        private enum MODE
        {
            SEARCH,
            APPLY,
            NUM,
        };

        //シーン
        public GuildScene eGuildScene;
        //ギルド検索条件
        public GuildSearchSet eGuildSearchSet;
        //ギルド検索リスト
        public GuildSearchList eGuildSearchList;

        //ギルド情報
        public GuildOffer eGuildOffer;
        //ギルド戦成績
        public GuildTrophyRoom eTrophyRoom;
        public GuildTrophyInfo eTrophyInfo;
        //活動履歴
        public GuildActiveLog eActiveLog;
        //ギルドメンバー
        public GuildMemberList eGuildMemberList;

        /// <summary>
        /// Optional; campaign() checks it for null before use.
        /// </summary>
        public CampaignTelopScroll eCampaign;
        //ヘルプ
        public HelpOpenButton eHelpOpenButton;

        //ギルドベースウィンドウ
        public Image eBaseWindow;
        //通知待ちボタン
        public Button eBtnWait;
        //タイトルテキスト
        public Text eTitleText;
        //インフォテキスト
        public Text eInfoText;
        //通知待ちボタンテキスト
        public Text eBtnWaitText;
    
        //現在の状態
        private STATE m_now_state;
        //次の状態
        private STATE m_next_state;
        //前の状態
        private STATE m_prev_state;
        //内部状態
        private INTERNAL_STATE m_internal_state;
        //リストモード
        private MODE m_mode;
        //検索リスト更新フラグ
        private bool m_list_refresh;
        //閲覧ギルドID
        private int m_view_guild_id;
        //選択ギルド
        private int m_select_guild = -1;

        /// <summary>
        /// Name of the guild targeted by the last apply or cancel, saved before the request so the
        /// completion dialog can still show it afterward.
        /// </summary>
        private string m_name_backup;
        /// <summary>
        /// Last value passed to CallBackDialogCommon; being static, it is shared by every instance.
        /// Each step that opens a dialog first sets it to -1, so a value left by an earlier dialog
        /// is not read as the new answer.
        /// </summary>
        private static int m_dialog_result = 0;

        void OnApplicationQuit()
        {
            GameObject.Destroy(this);
        }

        /// <summary>
        /// Resets the screen on every activation and asks the server for the user's APPLY
        /// proposals. The wait button is shown only while mGuild is null.
        /// </summary>
        void OnEnable()
        {
            // 遷移ごとのメニュー変更
            MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

            localize();
            campaign();

            // With now, next and prev all IDLE no transition is pending, so the first Update runs
            // proc_idle's INIT; with m_list_refresh false that INIT leaves the list untouched and
            // only updates the wait button.
            m_now_state = STATE.IDLE;
            m_next_state = STATE.IDLE;
            m_prev_state = STATE.IDLE;
            m_internal_state = INTERNAL_STATE.INIT;
            m_mode = MODE.SEARCH;
            m_list_refresh = false;

            eGuildSearchList.SetTitleText(TextDataManager.Change("MSG_COMMON_T_NOTHING"));

            eGuildScene.mMessanger.GetGuildUserProposals(Messanger.GUILD_PROPOSALS_TYPE.APPLY);

            if (eGuildScene.mMessanger.mGuild == null)
            {
                eBtnWait.gameObject.SetActive(true);
            }
            else
            {
                eBtnWait.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Per-frame driver. Example: while IDLE is in MAIN, ClickDetail sets m_next_state to
        /// DETAIL. On the next frame that is not skipped, the phase becomes TERM and proc_idle's
        /// TERM runs; then IDLE is copied into m_prev_state, DETAIL into m_now_state and the phase
        /// into INIT. proc_detail's INIT runs on the frame after that.
        /// </summary>
        void Update()
        {
            //メニュー制御
            if (m_internal_state <= INTERNAL_STATE.MAIN)
            {
                // Re-registered on every frame whose phase is INIT or MAIN; TERM frames skip it.
                MenuCommon.Instance.SetOnButtonClickReturnCallback(this.OnButtonClickReturn);
            }

            //フェード中、取得中は入力を受け付けない
            if (Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect())
            {
                // Returning here pauses both the back button and the state machine. This is why
                // MAIN steps that read mStatusCode, and INIT steps that read messenger lists, only
                // run after IsConnect() is false.
                return;
            }

            //バックボタン
            BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickReturn);

            //状態が変化したら内部状態を初期化
            if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN)
            {
                // Only a state that has reached MAIN is moved to TERM here; a proc that sets TERM
                // itself skips this step.
                m_internal_state = INTERNAL_STATE.TERM;
            }

            switch (m_now_state)
            {
                case STATE.CONDITION:
                    {
                        proc_condition();
                        break;
                    }
                case STATE.IDLE:
                    {
                        proc_idle();
                        break;
                    }
                case STATE.DETAIL:
                    {
                        proc_detail();
                        break;
                    }
                case STATE.TROPHY:
                    {
                        proc_trophy();
                        break;
                    }
                case STATE.HISTORIES:
                    {
                        proc_histories();
                        break;
                    }
                case STATE.MEMBER:
                    {
                        proc_member();
                        break;
                    }
                case STATE.PERSON:
                    {
                        proc_person();
                        break;
                    }
                case STATE.APPLY_CONFIRM:
                    {
                        proc_apply_confirm();
                        break;
                    }
                case STATE.APPLY:
                    {
                        proc_apply();
                        break;
                    }
                case STATE.APPLY_COMPLETE:
                    {
                        proc_apply_complete();
                        break;
                    }
                case STATE.CANCEL_CONFIRM:
                    {
                        proc_cancel_confirm();
                        break;
                    }
                case STATE.CANCEL:
                    {
                        proc_cancel();
                        break;
                    }
                case STATE.CANCEL_COMPLETE:
                    {
                        proc_cancel_complete();
                        break;
                    }
            }

            //状態が変化したら状態を更新
            if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM)
            {
                // The switch happens in the same frame as the TERM check. A proc that sets a new
                // m_next_state together with TERM during INIT or MAIN switches at the end of that
                // frame, and its TERM case never runs.
                m_prev_state = m_now_state;
                m_now_state = m_next_state;
                m_internal_state = INTERNAL_STATE.INIT;
            }
        }

        public void ClickSearchSet()
        {
            m_next_state = STATE.CONDITION;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Lists the guilds the user has applied to. It requests the APPLY proposals again,
        /// switches to APPLY mode and forces IDLE's INIT. Writing INIT directly reruns proc_idle's
        /// INIT even when the screen is already IDLE, and since Update skips frames while
        /// connected, the rebuild from mGuildStatuses waits for the request.
        /// </summary>
        public void ClickWait()
        {
            eGuildScene.mMessanger.GetGuildUserProposals(Messanger.GUILD_PROPOSALS_TYPE.APPLY);

            eGuildSearchList.SetTitleText(TextDataManager.Change("MSG_GUILD_B_GUILDAPPLY"));
            m_next_state = STATE.IDLE;
            m_internal_state = INTERNAL_STATE.INIT;
            m_mode = MODE.APPLY;
            m_list_refresh = true;
            Sound.PlayDecideSE();
        }

        /// <summary>
        /// Runs a search with the conditions set in eGuildSearchSet. The search flag is taken from
        /// the mode before it is reset: SCOUT when the list was in APPLY mode, FREE otherwise. The
        /// mode then returns to SEARCH, and IDLE's INIT rebuilds the list from mGuildJoinCandidates
        /// once IsConnect() clears.
        /// </summary>
        public void ClickOK()
        {
            Messanger.GUILD_SEARCH l_search = Messanger.GUILD_SEARCH.FREE;
            if (m_mode == MODE.APPLY)
            {
                l_search = Messanger.GUILD_SEARCH.SCOUT;
            }

            switch (eGuildSearchSet.GetGuildSearchType())
            {
                case MessageGetGuildCandidates.SEARCH_TYPE.NATIONALITY:
                    {
                        // For each type the title shows the display text of the chosen value while
                        // the request carries the value's ToString(); for WORD both are the free
                        // word itself.
                        eGuildSearchList.SetTitleText(eGuildSearchSet.GetNationalityText());
                        eGuildScene.mMessanger.GetGuildCandidates(null,
                            MessageGetGuildCandidates.SEARCH_TYPE.NATIONALITY,
                            eGuildSearchSet.GetNationality().ToString(),
                            l_search,
                            null);
                        break;
                    }
                case MessageGetGuildCandidates.SEARCH_TYPE.STANCE:
                    {
                        eGuildSearchList.SetTitleText(eGuildSearchSet.GetStanceText());
                        eGuildScene.mMessanger.GetGuildCandidates(null,
                             MessageGetGuildCandidates.SEARCH_TYPE.STANCE,
                             eGuildSearchSet.GetStance().ToString(),
                             l_search,
                             null);
                        break;
                    }
                case MessageGetGuildCandidates.SEARCH_TYPE.LANGUAGE:
                    {
                        eGuildSearchList.SetTitleText(eGuildSearchSet.GetLanguageText());
                        eGuildScene.mMessanger.GetGuildCandidates(null,
                             MessageGetGuildCandidates.SEARCH_TYPE.LANGUAGE,
                             eGuildSearchSet.GetLanguage().ToString(),
                             l_search,
                             null);
                        break;
                    }
                case MessageGetGuildCandidates.SEARCH_TYPE.WORD:
                    {
                        eGuildSearchList.SetTitleText(eGuildSearchSet.GetFreeWord());
                        eGuildScene.mMessanger.GetGuildCandidates(null,
                             MessageGetGuildCandidates.SEARCH_TYPE.WORD,
                             eGuildSearchSet.GetFreeWord(),
                             l_search,
                             null);
                        break;
                    }
            }

            m_next_state = STATE.IDLE;
            m_mode = MODE.SEARCH;
            m_list_refresh = true;
            Sound.PlayDecideSE();
        }

        public void ClickClose()
        {
            m_next_state = STATE.IDLE;
            Sound.PlayCancelSE();
        }

        /// <summary>
        /// index is a position in the list GetGuilds() returns for the current mode, the same list
        /// given to eGuildSearchList.Generate. It stays in m_select_guild for the detail, member,
        /// apply and cancel steps. The member request is sent here because DETAIL's INIT reads
        /// mGuildMembers.
        /// </summary>
        public void ClickDetail(int index)
        {
            m_select_guild = index;
            eGuildScene.mMessanger.GetGuildUsers(GetGuilds()[m_select_guild].guild_id);
            m_next_state = STATE.DETAIL;
            Sound.PlayDecideSE();
        }

        public void ClickMember()
        {
            m_next_state = STATE.MEMBER;
            Sound.PlayDecideSE();
        }

        public void ClickTrophy()
        {
            // m_view_guild_id is written only here, so ClickActiveLog asks for the notices of the
            // guild last opened in the trophy view.
            m_view_guild_id = GetGuilds()[m_select_guild].guild_id;
            eGuildScene.mMessanger.GetGuildAchievements(m_view_guild_id);
            m_next_state = STATE.TROPHY;
            Sound.PlayDecideSE();
        }

        public void ClickActiveLog()
        {
            eGuildScene.mMessanger.GetGuildNotices(m_view_guild_id, null, null);
            m_next_state = STATE.HISTORIES;
            Sound.PlayDecideSE();
        }

        public void ClickOffer()
        {
            // The NG-word check in APPLY_CONFIRM runs before any proposal is sent.
            m_next_state = STATE.APPLY_CONFIRM;
            Sound.PlayDecideSE();
        }

        public void ClickCancel()
        {
            m_next_state = STATE.CANCEL_CONFIRM;
            Sound.PlayCancelSE();
        }

        public void ClickHelp()
        {
            // Each mode opens its own help page; any other mode value opens nothing.
            if (m_mode == MODE.SEARCH)
            {
                eHelpOpenButton.OnClick((int)HelpManager.HELP_INDEX.GUILD_FREE_SEARCH);
            }
            else if (m_mode == MODE.APPLY)
            {
                eHelpOpenButton.OnClick((int)HelpManager.HELP_INDEX.GUILD_WAIT_APPLY);
            }
        }

        /// <summary>
        /// Behaviour depends on the state's position in STATE. From IDLE it leaves the screen: to
        /// the free top when the user has no guild, otherwise to the guild top. From DETAIL through
        /// PERSON it returns to m_prev_state. From CONDITION and the apply and cancel states it
        /// does nothing, but the cancel sound still plays.
        /// </summary>
        public void OnButtonClickReturn()
        {
            if (m_now_state == STATE.IDLE)
            {
                if (eGuildScene.mMessanger.mGuild == null)
                {
                    eGuildScene.GoToFreeTop();
                }
                else
                {
                    eGuildScene.GoToGuildTop();
                }
            }
            else if (m_now_state > STATE.IDLE && m_now_state < STATE.APPLY_CONFIRM)
            {
                // proc_detail sets m_prev_state to IDLE on entry and proc_trophy sets it to
                // DETAIL, so back from these two always reaches the list or the detail view; for
                // MEMBER, HISTORIES and PERSON it is simply the state left last.
                m_next_state = m_prev_state;
            }
            else
            {
                //何もしない
            }
            Sound.PlayCancelSE();
        }

        /// <summary>
        /// Shows the condition panel in GUILD mode and hides it on leaving; ClickOK or ClickClose
        /// end this state.
        /// </summary>
        private void proc_condition()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        eGuildSearchSet.SetMode(GuildSearchSet.MODE.GUILD);

                        eGuildSearchSet.gameObject.SetActive(true);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        eGuildSearchSet.gameObject.SetActive(false);
                        break;
                    }
            }
        }

        private void proc_idle()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // Panels are rebuilt only when a search, ClickWait or a completed apply or
                        // cancel set the flag, so returning from a detail view keeps the existing
                        // list. The flag is cleared after one rebuild.
                        if (m_list_refresh == true)
                        {
                            eGuildSearchList.Reset();
                            eGuildSearchList.Generate(GetGuilds(), eGuildScene.mMessanger.mGuildStatuses);
                            m_list_refresh = false;
                        }

                        // Wait button visibility is rechecked every time IDLE is entered, since
                        // joining state can change while the screen is open.
                        if (eGuildScene.mMessanger.mGuild == null)
                        {
                            eBtnWait.gameObject.SetActive(true);
                        }
                        else
                        {
                            eBtnWait.gameObject.SetActive(false);
                        }

                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the guild info view for m_select_guild. Whether the user has already applied
        /// decides the offer type when they have no guild: Cancel if applied, Apply otherwise. A
        /// user who already belongs to a guild gets the Infomation type with no status.
        /// </summary>
        private void proc_detail()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        bool l_is_apply = false;
                        GuildStatus l_status = null;
                        
                        // In SEARCH mode the candidate counts as applied when its guild_id matches
                        // a guild in mGuildStatuses; the loop stops at the first match and keeps
                        // that status. If either list is null, the guild counts as not applied.
                        if (m_mode == MODE.SEARCH)
                        {
                            //加入申請済み？
                            if (eGuildScene.mMessanger.mGuildJoinCandidates != null && eGuildScene.mMessanger.mGuildStatuses != null)
                            {
                                for (int i = 0; i < eGuildScene.mMessanger.mGuildStatuses.Count; i++)
                                {
                                    if (eGuildScene.mMessanger.mGuildJoinCandidates[m_select_guild].guild_id == eGuildScene.mMessanger.mGuildStatuses[i].guild.guild_id)
                                    {
                                        l_is_apply = true;
                                        l_status = eGuildScene.mMessanger.mGuildStatuses[i];
                                        break;
                                    }
                                }
                            }
                        }
                        else if (m_mode == MODE.APPLY)
                        {
                            // In APPLY mode the list itself was built from mGuildStatuses, so the
                            // selected entry is always an application and its status sits at the
                            // same index.
                            l_is_apply = true;
                            l_status = eGuildScene.mMessanger.mGuildStatuses[m_select_guild];
                        }
                        

                        if (eGuildScene.mMessanger.mGuild == null)
                        {
                            eGuildOffer.Generate(
                            m_mode == MODE.SEARCH ? eGuildScene.mMessanger.mGuildJoinCandidates[m_select_guild] : eGuildScene.mMessanger.mGuildStatuses[m_select_guild].guild,
                            l_status,
                            eGuildScene.mMessanger.mGuildMembers,
                            l_is_apply == true ? GuildOffer.Type.Cancel : GuildOffer.Type.Apply
                            );
                        }
                        else
                        {
                            // With a guild, APPLY mode shows mGuild rather than the selected
                            // entry.
                            eGuildOffer.Generate(
                            m_mode == MODE.SEARCH ? eGuildScene.mMessanger.mGuildJoinCandidates[m_select_guild] : eGuildScene.mMessanger.mGuild,
                            null,
                            eGuildScene.mMessanger.mGuildMembers,
                            GuildOffer.Type.Infomation
                            );
                        }

                        eGuildOffer.gameObject.SetActive(true);
                        // Forcing IDLE makes the return button go back to the list even when
                        // DETAIL was re-entered from TROPHY, MEMBER or a failed request.
                        m_prev_state = STATE.IDLE;
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        eGuildOffer.gameObject.SetActive(false);
                        break;
                    }
            }
        }

        private void proc_trophy()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // The trophy room replaces the base window while it is shown.
                        eTrophyRoom.gameObject.SetActive(true);
                        eBaseWindow.gameObject.SetActive(false);
                        // Back from the trophy view always leads to DETAIL, wherever it was
                        // entered from.
                        m_prev_state = STATE.DETAIL;
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        eTrophyRoom.gameObject.SetActive(false);
                        // The base window is restored only when leaving toward DETAIL; moving on
                        // to another state such as HISTORIES leaves it hidden.
                        if (m_next_state == STATE.DETAIL)
                        {
                            eBaseWindow.gameObject.SetActive(true);
                        }
                        break;
                    }
            }
        }

        private void proc_histories()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        eActiveLog.gameObject.SetActive(true);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        eActiveLog.gameObject.SetActive(false);
                        break;
                    }
            }
        }

        private void proc_member()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // Uses the selected guild from GetGuilds() and mGuildMembers from the
                        // request sent in ClickDetail.
                        eGuildMemberList.Generate(GuildMemberList.Type.Member, GetGuilds()[m_select_guild], eGuildScene.mMessanger.mGuildMembers);
                        eGuildMemberList.gameObject.SetActive(true);
                        eBaseWindow.gameObject.SetActive(false);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        eGuildMemberList.gameObject.SetActive(false);
                        // Unlike the trophy view, leaving the member list always restores the base
                        // window.
                        eBaseWindow.gameObject.SetActive(true);
                        break;
                    }
            }
        }

        private void proc_person()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // PERSON has no panel of its own; its phases only advance.
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }

        private void proc_apply_confirm()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    //NGチェック
                    if (apply_check() == true)
                    {
                        // Passing the check skips MAIN. The next frame runs the TERM case below,
                        // which sets APPLY, and Update switches at the end of that frame.
                        m_internal_state = INTERNAL_STATE.TERM;
                    }
                    else
                    {
                        m_internal_state = INTERNAL_STATE.MAIN;
                    }
                    break;
                case INTERNAL_STATE.MAIN:
                    {
                        // Once the dialog reports 0, setting DETAIL together with TERM makes
                        // Update switch at the end of this frame. The TERM case, which would
                        // continue to APPLY, is therefore not reached.
                        if (m_dialog_result == 0)
                        {
                            //申請文編集に戻す
                            m_next_state = STATE.DETAIL;
                            m_internal_state = INTERNAL_STATE.TERM;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        m_next_state = STATE.APPLY;
                        break;
                    }
            }
        }


        private void proc_apply()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // The name is saved before sending, for use in the completion dialog.
                        m_name_backup = GetGuilds()[m_select_guild].guild_name;
                        // 申請を送る（検索結果から申請）
                        eGuildScene.mMessanger.ProposeGuildJoins(GetGuilds()[m_select_guild].guild_id, eGuildOffer.eInputMessage.text);

                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        // MAIN is first reached on a frame after the proposal is sent, and Update
                        // returns early while IsConnect() is true, so this check runs only once
                        // the flag clears. A failure returns to DETAIL, whose INIT rebuilds the
                        // offer view.
                        if ((StatusCode)eGuildScene.mMessanger.mStatusCode == StatusCode.Success)
                        {
                            m_next_state = STATE.APPLY_COMPLETE;
                        }
                        else
                        {
                            m_next_state = STATE.DETAIL;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }
        private void proc_apply_complete()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        //ダイアログ
                        m_dialog_result = -1;
                        // The saved guild name fills the message; only an OK button is offered.
                        DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH4"), m_name_backup),
                            BaseDialog.ButtonType.Ok, CallBackDialogCommon);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        // The list is refreshed on return so the new application shows in its
                        // panels and counters.
                        if (m_dialog_result == 0)
                        {
                            m_next_state = STATE.IDLE;
                            m_list_refresh = true;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }
        
        private void proc_cancel_confirm()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        //ダイアログ
                        m_name_backup = GetGuilds()[m_select_guild].guild_name;
                        // A YesNo dialog is opened. A result of 1 continues to CANCEL, 2 goes back
                        // to DETAIL, and while it stays -1 the screen keeps waiting.
                        m_dialog_result = -1;
                        DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH2"), m_name_backup),
                            BaseDialog.ButtonType.YesNo, CallBackDialogCommon);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        if (m_dialog_result == 1)
                        {
                            m_next_state = STATE.CANCEL;
                        }
                        else if (m_dialog_result == 2)
                        {
                            m_next_state = STATE.DETAIL;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }

        private void proc_cancel()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        // ギルド加入申請をキャンセル
                        eGuildScene.mMessanger.WithdrawGuildJoinProposals(GetGuilds()[m_select_guild].guild_id);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        //ギルド加入申請をキャンセル
                        if ((StatusCode)eGuildScene.mMessanger.mStatusCode == StatusCode.Success)
                        {
                            m_next_state = STATE.CANCEL_COMPLETE;
                        }
                        else
                        {
                            m_next_state = STATE.DETAIL;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }
        
        private void proc_cancel_complete()
        {
            switch (m_internal_state)
            {
                case INTERNAL_STATE.INIT:
                    {
                        //ダイアログ
                        m_dialog_result = -1;
                        // Uses the name saved in proc_cancel_confirm; on 0 the list is rebuilt as
                        // after an application.
                        DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSEARCH3"), m_name_backup),
                            BaseDialog.ButtonType.Ok, CallBackDialogCommon);
                        m_internal_state = INTERNAL_STATE.MAIN;
                        break;
                    }
                case INTERNAL_STATE.MAIN:
                    {
                        if (m_dialog_result == 0)
                        {
                            m_next_state = STATE.IDLE;
                            m_list_refresh = true;
                        }
                        break;
                    }
                case INTERNAL_STATE.TERM:
                    {
                        break;
                    }
            }
        }



        private void localize()
        {
            // Without a guild the title depends on m_mode; with a guild it is fixed.
            if(eGuildScene.mMessanger.mGuild == null)
            {
                if (m_mode == MODE.SEARCH)
                {
                    eTitleText.text = TextDataManager.Change("MSG_GUILD_T_SEARCH_TITLE");
                }
                else
                {
                    eTitleText.text = TextDataManager.Change("MSG_GUILD_T_OFFERCHECK_TITLE");
                }
            }
            else
            {
                eTitleText.text = TextDataManager.Change("MSG_GUILD_T_GUILDCHECK_TITLE");
            }

            eBtnWaitText.text = TextDataManager.Change("MSG_GUILD_B_GUILDAPPLY");
        }

        private void campaign()
        {
            if (eCampaign != null)
            {
                eCampaign.AllClear();
                // The fallback line is added only when the telop is empty after clearing and a
                // TextDataManager instance exists.
                if ((eCampaign.Count() < 1) && (TextDataManager.IsExistInstance == true))
                {
                    eCampaign.AddString(TextDataManager.Change("MSG_GUILD_T_PLEASE01"));
                }
                eCampaign.startTelop(0);
            }
        }

        /// <summary>
        /// Returns the list that panel indices and m_select_guild refer to. In SEARCH mode it is
        /// mGuildJoinCandidates itself; in APPLY mode a new list is built on each call, in
        /// mGuildStatuses order, so index i matches mGuildStatuses[i].
        /// </summary>
        private System.Collections.Generic.List<Guild> GetGuilds()
        {
            System.Collections.Generic.List<Guild> l_guilds;
            if (m_mode == MODE.SEARCH)
            {
                l_guilds = eGuildScene.mMessanger.mGuildJoinCandidates;
            }
            else
            {
                l_guilds = GetGuildStatusesGuildList();
            }
            return l_guilds;
        }

        private System.Collections.Generic.List<Guild> GetGuildStatusesGuildList()
        {
            // Stays null when mGuildStatuses is null, and callers then receive null.
            System.Collections.Generic.List<Guild> l_guilds = null;
            if (eGuildScene.mMessanger.mGuildStatuses != null)
            {
                l_guilds = new System.Collections.Generic.List<Guild>();
                for (int i = 0; i < eGuildScene.mMessanger.mGuildStatuses.Count; i++)
                {
                    l_guilds.Add(eGuildScene.mMessanger.mGuildStatuses[i].guild);
                }
            }
            return l_guilds;
        }

        private bool apply_check()
        {
            //NGチェック
            if (eGuildOffer.eInputMessage.text != null && eGuildOffer.eInputMessage.text.Length > 0 &&
                NgWordDataManager.IsValid(eGuildOffer.eInputMessage.text.Replace("\r", string.Empty).Replace("\n", string.Empty)) == false)
            {
                m_dialog_result = -1;
                DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_NGWORD"), new object[0]),
                    BaseDialog.ButtonType.Ok, CallBackDialogCommon);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared by every dialog on this screen; it only stores the result, which the waiting MAIN
        /// steps poll each frame.
        /// </summary>
        public static void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialog_result = _result;
        }
    }
}
