/*
 * Shows one union member, applicant or scout candidate as a list row and passes its taps back to
 * the owning list. One of the two DataSet overloads stores the row number and a GuildScoutUser.
 * DataSetOtherUser then fills the emblem, nationality, leader icon, names, level, nickname and
 * division, and setButtonTypeAll picks up to three action buttons. Those buttons depend on the
 * display type, the local user's union position and the shown user's position. setRegisterTime
 * picks a time caption for the display type and shows the parsed time. The click handlers hand the
 * stored GuildScoutUser and row number to the delegates set through SetPanelButtonEvent and
 * SetActionButtonEvent, and do nothing with them when no delegate is set.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

namespace UnionClient
{
    public class UnionMemberPanel : MonoBehaviour
    {
        public Button e_PanelButton = null;
        public RawImage e_ClubEmblemImage = null;
        public RawImage e_ClubNationalityImage = null;
        public GameObject e_UnionLeaderIcon = null;
        public Text e_ClubNameText = null;
        public Text e_ChatNameText = null;
        public Text e_ClubLevelText = null;

        public NickNamePanel e_NickNamePanel = null;

        public GameObject e_DivisionBase = null;
        public Text e_DivisionText = null;
        public Text e_RegisterTimeTitle = null;
        public Text e_RegisterTimeText = null;

        public GameObject e_PendingIcon = null;

        public Texture e_LeaderIconImageTex = null;
        public Texture e_SubLeaderIconImageTex = null;

        /// <summary>
        /// One action slot. m_ButtonType is rewritten by setButtonTypeAll on every data set and
        /// read back by ClickButtonAction through the slot index.
        /// </summary>
        [Serializable]
        public class ActionButton
        {
            public Button m_Button = null;
            public Text m_ButtonText = null;

            public ButtonType m_ButtonType;
        }
        /// <summary>
        /// Indexed by ButtonName, so it has three slots. Null entries are skipped when buttons are
        /// set up, but m_Button and m_ButtonText of a non-null slot are used without a check.
        /// </summary>
        public ActionButton[] e_ActionButton = new ActionButton[(int)ButtonName.NUM];

        /// <summary>
        /// Payload passed to both callbacks. It stays null, or keeps the previous row's data, when
        /// DataSet is called with null.
        /// </summary>
        private GuildScoutUser m_guildScoutUserData;

        /// <summary>
        /// Slot positions, one per action button. NUM is the slot count and sizes every per-slot
        /// array.
        /// </summary>
        public enum ButtonName
        {
            BULE = 0,
            RED_L,
            RED_R,
            NUM
        };

        /// <summary>
        /// The action a slot performs when tapped. Its integer value indexes m_buttonTypeString,
        /// and NUM is only a count.
        /// </summary>
        public enum ButtonType
        {
            NONE = 0,

            APPOINT_LEADER,
            DISMISS_LEADER,
            APPOINT_SUB_LEADER,
            DISMISS_SUB_LEADER,
            DISCHAGE,
            APPROVAL,
            DENIAL,

            OFFER,
            CANCEL,

            NUM
        };

        /// <summary>
        /// Row number given by the owning list and passed back unchanged to the action callback. It
        /// stays -1 until DataSet or ResetupListNo runs.
        /// </summary>
        private int m_listNo = -1;

        /// <summary>
        /// Button table with one row per display type, picked by the display type's integer value,
        /// and one ButtonType per slot. The rows marked MEMBER and OTHER_MEMBER are left at their
        /// default, all NONE, so they show no action buttons. Row 7, for example, offers APPROVAL
        /// in slot 0 and DENIAL in slot 1. A display type value of 9 or more would run past the
        /// nine rows.
        /// </summary>
        private ButtonType[][] m_ButtoTypeList =  {
            new ButtonType[(int)ButtonName.NUM] , //MEMBER
            new ButtonType[(int)ButtonName.NUM] , //OTHER_MEMBER
            new ButtonType[(int)ButtonName.NUM] {ButtonType.APPOINT_SUB_LEADER , ButtonType.DISMISS_SUB_LEADER     , ButtonType.NONE       },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.APPOINT_LEADER     , ButtonType.NONE                    , ButtonType.NONE       },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.NONE               , ButtonType.NONE                    , ButtonType.DISCHAGE   },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.NONE               , ButtonType.NONE                    , ButtonType.CANCEL     },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.OFFER              , ButtonType.NONE                    , ButtonType.NONE       },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.APPROVAL           , ButtonType.DENIAL                  , ButtonType.NONE       },
            new ButtonType[(int)ButtonName.NUM] {ButtonType.NONE               , ButtonType.NONE , ButtonType.DISMISS_LEADER}, 
        };

        /// <summary>
        /// Caption text keys in ButtonType order from NONE to CANCEL, ten entries. Appointing and
        /// dismissing share keys whether the target is leader or sub-leader. A new ButtonType needs
        /// its key at the matching position.
        /// </summary>
        private string[] m_buttonTypeString = {
            string.Empty,
            "MSG_GUILD_B_APPOINTMENT",
            "MSG_GUILD_B_DISMISS",      //解任
            "MSG_GUILD_B_APPOINTMENT",  //任命
            "MSG_GUILD_B_DISMISS",      //解任
            "MSG_GUILD_B_KICK",         //脱会
            "MSG_GUILD_B_ENTER2",       //加入を許可
            "MSG_GUILD_B_CANCEL03",     //加入を拒否
            "MSG_GUILD_B_OFFER",        //加入要請
            "MSG_GUILD_B_CANCEL04"      //要請を取消す
        };
        #region call back func

        /// <summary>
        /// Callback for a tap on the panel itself, given the row's stored GuildScoutUser.
        /// </summary>
        public delegate void buttonEvent(GuildScoutUser data);
        private buttonEvent m_button_event = null;

        public void SetPanelButtonEvent(buttonEvent eventMethod)
        {
            m_button_event = eventMethod;
        }

        /// <summary>
        /// Callback for an action button, given the slot's ButtonType, the stored GuildScoutUser
        /// and the row number.
        /// </summary>
        public delegate void actionButtonEvent(ButtonType type, GuildScoutUser data, int no);
        private actionButtonEvent m_action_button_event = null;

        public void SetActionButtonEvent(actionButtonEvent eventMethod)
        {
            m_action_button_event = eventMethod;
        }

        #endregion

        /// <summary>
        /// Fills the row from a GuildMember. The row number is stored even when data is null, but
        /// then the panel is neither activated nor redrawn and keeps its previous content.
        /// </summary>
        public void DataSet(int no, GuildMember data, UnionMember.DispType disptype = UnionMember.DispType.MEMBER)
        {
            m_listNo = no;

            if (data == null)
            {
                return;
            }

            // A new GuildScoutUser is built so both callbacks get the same type from either
            // overload. Only other_user and the comment come from the member.
            m_guildScoutUserData = new GuildScoutUser();
            m_guildScoutUserData.other_user = data.other_user;

            // The hope fields are fixed at 1 rather than taken from the member.
            m_guildScoutUserData.hope_stance         = 1;
            m_guildScoutUserData.hope_nationality_id = 1;
            m_guildScoutUserData.hope_language_id    = 1;

            m_guildScoutUserData.message = data.comment;

            this.gameObject.SetActive(true);

            // プレイヤー情報をパネルに表示
            DataSetOtherUser(data.other_user, disptype);

            // 登録・申請・オファー送信日
            string timestr = string.Empty;
            // Offer and join lists show when the request was made; every other list shows the
            // user's last play time.
            if (( disptype == UnionMember.DispType.OFFER ) ||
               ( disptype == UnionMember.DispType.TO_OFFER )||
               ( disptype == UnionMember.DispType.TO_JOIN))
            {
                timestr = data.propose_time;
            }
            else
            {
                timestr = data.other_user.played_at;
            }
            setRegisterTime(timestr, disptype);

            if (e_PendingIcon != null)
            {
                // The pending icon is shown only for the OFFER display type.
                bool disp = disptype == UnionMember.DispType.OFFER ? true : false;
                e_PendingIcon.SetActive(disp);
            }
        }

        /// <summary>
        /// Fills the row from a scout entry, storing it as given. Unlike the GuildMember overload,
        /// it leaves the pending icon untouched and always uses set_time.
        /// </summary>
        public void DataSet(int no, GuildScoutUser data, UnionMember.DispType disptype = UnionMember.DispType.TO_OFFER)
        {
            m_listNo = no;

            if (data == null)
            {
                return;
            }

            m_guildScoutUserData = data;

            this.gameObject.SetActive(true);

            // プレイヤー情報をパネルに表示
            DataSetOtherUser(data.other_user, disptype);

            // 登録・申請・オファー送信日
            setRegisterTime(data.set_time, disptype);
        }

        /// <summary>
        /// Changes only the row number sent with action callbacks, without redrawing the panel.
        /// </summary>
        public void ResetupListNo(int no)
        {
            m_listNo = no;
        }

        /// <summary>
        /// Sets the caption for the display type, then shows caption and time only if timestr
        /// parses as a DateTime. For a null, empty or unparsable string, both are hidden.
        /// </summary>
        private void setRegisterTime(string timestr,UnionMember.DispType disptype)
        {
            if (e_RegisterTimeTitle != null)
            {
                bool disp_data = false;
                string text_temp = string.Empty;

                if ((disptype == UnionMember.DispType.OFFER) || (disptype == UnionMember.DispType.TO_JOIN))
                {
                    text_temp = TextDataManager.Change("MSG_GUILD_T_APPLYTIME2");
                }
                else if (disptype == UnionMember.DispType.TO_OFFER)
                {
                    text_temp = TextDataManager.Change("MSG_GUILD_T_OFFERENTRYTIME2");
                }
                else
                {
                    text_temp = TextDataManager.Change("MSG_COMMON_T_FINALPLAYTIME");
                }

                e_RegisterTimeTitle.text = text_temp;

                // If no time text field is assigned, disp_data stays false and the caption is
                // hidden too.
                if (e_RegisterTimeText != null)
                {
                    DateTime dateTemp;
                    bool disp = false;
                    if (DateTime.TryParse(timestr, out dateTemp) == true)
                    {
                        // The parsed time is converted to the local time zone and formatted with
                        // the game's year-to-second pattern.
                        text_temp = LocalTimeZone.ConvertToLocalTime(dateTemp).ToString(GameCommonManager.GetYMDHMS());
                        e_RegisterTimeText.text = text_temp;

                        disp = true;
                        disp_data = true;
                    }

                    e_RegisterTimeText.gameObject.SetActive(disp);
                }

                e_RegisterTimeTitle.gameObject.SetActive(disp_data);
            }
        }

        /// <summary>
        /// Draws the user's details into whichever fields are assigned. A null other_user leaves
        /// the panel and its buttons as they were.
        /// </summary>
        public void DataSetOtherUser(OtherUser other_user, UnionMember.DispType disptype)
        {
            if (other_user != null)
            {
                string str_temp = string.Empty;

                if (e_ClubEmblemImage != null)
                {
                    int emblem_id = other_user.emblem_item_id;
                    GameCommonManager.SetEmblemItemImage(e_ClubEmblemImage.gameObject, emblem_id, true);
                }

                if (e_ClubNationalityImage != null)
                {
                    int nationality_id = other_user.nationality_id;
                    GameCommonManager.SetNationalityImage(e_ClubNationalityImage.gameObject, nationality_id, true);
                }

                if (e_UnionLeaderIcon != null)
                {
                    // setLeaderIconImage swaps the icon texture and returns whether the icon
                    // should be visible.
                    bool disp = setLeaderIconImage(other_user.user_id, disptype);
                    e_UnionLeaderIcon.SetActive(disp);
                }

                if (e_ClubNameText != null)
                {
                    str_temp = other_user.club_name;
                    str_temp = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_CLUBNAME"), str_temp);
                    e_ClubNameText.text = str_temp;
                }
                if (e_ChatNameText != null)
                {
                    str_temp = other_user.short_club_name;
                    str_temp = A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_T_CHATNAME"), str_temp);
                    e_ChatNameText.text = str_temp;
                }
                if (e_ClubLevelText != null)
                {
                    str_temp = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), other_user.level);
                    e_ClubLevelText.text = str_temp;
                }

                if (e_NickNamePanel != null)
                {
                    NickNameData nickdata = NickNameDataManager.Get(other_user.nickname_id);
                    e_NickNamePanel.Init(nickdata);
                }

                if (e_DivisionBase != null)
                {
                    // The division is shown only when GameStateManager.DisableDivision is false; otherwise the
                    // whole division base is hidden.
                    bool global = (GameStateManager.DisableDivision == true) ? false : true;

                    if (global == true)
                    {
                        if (e_DivisionText != null)
                        {
                            str_temp = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_DIVISION"), other_user.division_id);
                            e_DivisionText.text = str_temp;
                        }
                    }
                    e_DivisionBase.SetActive(global);
                }


                // Buttons are rebuilt last, on every data set, because they depend on the shown
                // user's id.
                setButtonTypeAll(other_user.user_id, disptype);
            }
        }

        /// <summary>
        /// Returns true only when the user holds a leader or sub-leader post and the texture change
        /// reports success. Offer and join lists never show the icon.
        /// </summary>
        private bool setLeaderIconImage(int user_id, UnionMember.DispType disptype)
        {
            bool ret = false;

            if (( disptype == UnionMember.DispType.OFFER ) ||
                (disptype == UnionMember.DispType.TO_OFFER) ||
                (disptype == UnionMember.DispType.TO_JOIN))
            {
                return ret;
            }

            UnionUtility.UnionPosition _pos;
            // OTHER_MEMBER looks the user up in UnionMessenger.Instance.mScoutGuildData. The other
            // display types use the lookup that takes only the user id.
            if (disptype != UnionMember.DispType.OTHER_MEMBER)
            {
                _pos = UnionUtility.CheckUnionPosition(user_id);
            }
            else
            {
                _pos = UnionUtility.CheckUnionPosition(UnionMessenger.Instance.mScoutGuildData, user_id);
            }

            Texture tex = null;

            switch (_pos)
            {
                case UnionUtility.UnionPosition.LEADER:
                    tex = e_LeaderIconImageTex;
                    break;

                case UnionUtility.UnionPosition.SUB_LEADER1:
                case UnionUtility.UnionPosition.SUB_LEADER2:
                    tex = e_SubLeaderIconImageTex;
                    break;
            }

            // Any other position leaves tex null, so the icon is hidden without its image being
            // changed.
            if (tex != null)
            {
                ret = GameCommonManager.ChangeImage(e_UnionLeaderIcon, tex, false);
            }

            return ret;
        }

        /// <summary>
        /// Sets each slot's type, caption and visibility. A slot's type is stored even when its
        /// button ends up hidden.
        /// </summary>
        private void setButtonTypeAll(int user_id, UnionMember.DispType disptype)
        {
            string strTemp = string.Empty;

            for (int i = 0; i < (int)ButtonName.NUM; ++i)
            {
                if (e_ActionButton[i] != null)
                {
                    bool disp = false;

                    ButtonType type = m_ButtoTypeList[(int)disptype][i];

                    // 組合員解任ボタン以外は操作出来ないので
                    // NONEに置き換え
                    UnionUtility.UnionPosition pos_myself = UnionUtility.CheckUnionPosition(GameStateManager.mUserData.mValue.user_id);

                    // A local user with no union post keeps only DISMISS_LEADER. For example, the
                    // row {APPROVAL, DENIAL, NONE} becomes all NONE and all three buttons are
                    // hidden.
                    if ((pos_myself == UnionUtility.UnionPosition.NO_POSITION) && (type != ButtonType.DISMISS_LEADER))
                    {
                        type = ButtonType.NONE;
                    }

                    if (type != ButtonType.NONE)
                    {
                        strTemp = TextDataManager.Change(m_buttonTypeString[(int)type]);
                        e_ActionButton[i].m_ButtonText.text = strTemp;

                        // The rules below check the shown user's position with the lookup that
                        // takes only the user id.
                        UnionUtility.UnionPosition pos = UnionUtility.CheckUnionPosition(user_id);

                        switch (type)
                        {
                            // Appointing a leader is offered only on a sub-leader.
                            case ButtonType.APPOINT_LEADER:
                                if ((pos == UnionUtility.UnionPosition.SUB_LEADER1) ||
                                    (pos == UnionUtility.UnionPosition.SUB_LEADER2))
                                {
                                    disp = true;
                                }
                                break;
                            case ButtonType.DISMISS_SUB_LEADER:
                                if ((pos == UnionUtility.UnionPosition.SUB_LEADER1) ||
                                    (pos == UnionUtility.UnionPosition.SUB_LEADER2))
                                {
                                    disp = true;
                                }
                                break;

                            case ButtonType.DISMISS_LEADER:
                                if (pos == UnionUtility.UnionPosition.LEADER)
                                {
                                    disp = true;
                                }
                                break;

                            case ButtonType.APPOINT_SUB_LEADER:

                                // A sub-leader appointment is offered only to a user with no post,
                                // and only while GetBlankSubLeaderPosition does not return the
                                // LEADER value.
                                if ((pos == UnionUtility.UnionPosition.NO_POSITION) &&
                                    (UnionUtility.GetBlankSubLeaderPosition() != (int)UnionUtility.UnionPosition.LEADER))
                                {
                                    disp = true;
                                }
                                break;

                            // Removal is offered to anyone but the leader, and never to the local
                            // user.
                            case ButtonType.DISCHAGE:
                                if (pos != UnionUtility.UnionPosition.LEADER)
                                {
                                    disp = true;
                                    if (user_id == GameStateManager.UserId)
                                    {
                                        disp = false;
                                    }
                                }
                                break;
                            case ButtonType.NONE:
                            // These types are shown whenever the table and the position filter
                            // leave them in place.
                            case ButtonType.APPROVAL:
                            case ButtonType.DENIAL:
                            case ButtonType.OFFER:
                            case ButtonType.CANCEL:
                                disp = true;
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        disp = false;
                    }

                    e_ActionButton[i].m_ButtonType = type;

                    e_ActionButton[i].m_Button.gameObject.SetActive(disp);
                }
            }
        }

        #region button

        /// <summary>
        /// ofs is the slot index, 0 to 2. The type sent is whatever setButtonTypeAll stored, even
        /// for a hidden slot. No sound plays here, unlike a panel tap.
        /// </summary>
        public void ClickButtonAction(int ofs)
        {
            ButtonType result_type = e_ActionButton[ofs].m_ButtonType;

            if (m_action_button_event != null)
            {
                m_action_button_event(result_type, m_guildScoutUserData, m_listNo);
            }
        }

        public void ClickButtonPanel()
        {
            if (m_button_event != null)
            {
                m_button_event(m_guildScoutUserData);
            }

            // The decide sound plays even when no panel callback is set.
            Sound.PlayDecideSE();
        }

        #endregion
    }
}
