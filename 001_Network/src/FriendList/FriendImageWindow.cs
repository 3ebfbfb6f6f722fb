/*
 * Fills one friend entry from an OtherUser record, then uses the owning CanvasFriend's mode and
 * the user's friendship value to choose which action buttons, status icons and texts appear. The
 * owner calls SetCanvasFriend and SetMode before SetUserData, because SetUserData redraws at once
 * using m_mode, and the click handlers pass m_userInfo back to the canvas only once a canvas is
 * set. The redraw stores the chosen yes and no button modes in fields, so OnClickYes and OnClickNo
 * later call the matching CanvasFriend action. Emblem textures go through a static cache keyed by
 * item id, shared by every instance and released by ClearImageCache.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace FriendList
{
    public class FriendImageWindow : MonoBehaviour
    {
        public GameObject   e_ObjButtonYes;        // はいボタン
        public GameObject   e_ObjButtonNo;          // 拒否ボタン
        public GameObject   e_ObjButtonNo2;         // はいの後に出てくる拒否ボタン
        public GameObject   e_ObjApplyingIcon;      // 申請中マーク
        public GameObject   e_ObjTradingIcon;       // 取引中マーク

        public GameObject   e_ObjImageEmblem;       // エンブレム画像
        public GameObject   e_ObjImageFlag;         // 国籍画像
        public GameObject   e_ObjDivision;          // ディビジョン

        public Text         e_TextClubName;         // クラブ名
        public Text         e_TextChatName;         // チャット名
        public Text         e_TextClubLevel;        // クラブLv
        public Text         e_TextLastTime;         // 最終対戦
        /// <summary>
        /// Receives the formatted local date and time of the last match; e_TextLastTime only holds
        /// the fixed label set in OnEnable.
        /// </summary>
        public Text         e_TextLastTimeValue;
        public Text         e_TextButtonYes;        // はいボタン用テキスト
        public Text         e_TextButtonNo;         // 拒否ボタン用テキスト
        public Text         e_TextButtonNo2;        // はいの後に出てくる拒否ボタン用テキスト
        public Text         eTextInviteState;       // 招待状態表示用テキスト
        /// <summary>
        /// フレンド数表示エリア
        /// </summary>
        public Text         eTextFriendCount;
        public NickNamePanel e_NickNamePanel;       // ニックネームパネル
        /// <summary>
        /// Action of the yes button, chosen by updateUserInfoDisp and read back by OnClickYes; NONE
        /// hides the button.
        /// </summary>
        private enum YesButtonMode
        {
            NONE = 0,
            APPLICATION,    // フレンド申請
            APPROVAL,       // フレンド承認
            TRADE,          // 取引
            COMPETITION,    // 対人試合
        }

        /// <summary>
        /// Action of the no button: DENIAL uses e_ObjButtonNo, CANCEL uses e_ObjButtonNo2, and NONE
        /// hides both.
        /// </summary>
        private enum NoButtonMode
        {
            NONE = 0,
            DENIAL,     // フレンド拒否
            CANCEL,     // フレンド申請取消
        }

        /// <summary>
        /// Screen mode of the owning canvas; set it through SetMode before SetUserData, since the
        /// redraw branches on it.
        /// </summary>
        private CanvasFriend.Mode m_mode;
        private YesButtonMode m_yesButtonMode;
        private NoButtonMode m_noButtonMode;

        /// <summary>
        /// Starts as an empty record so the click handlers have a non-null user before the first
        /// SetUserData.
        /// </summary>
        private OtherUser m_userInfo = new OtherUser();

        private Color m_baseColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
        /// <summary>
        /// Grey, 125 of 255 per channel (about 0.49), applied to the yes button and its text when a
        /// friend request is blocked by the friend limit.
        /// </summary>
        private Color m_lockedColor = new Color( 125 / 255.0f, 125 / 255.0f, 125 / 255.0f, 1.0f );

        private CanvasFriend    m_canvasFriend;

        /// <summary>
        /// Static, so loaded emblem textures are shared by every window and kept until
        /// ClearImageCache; the dictionary is created lazily on the first load.
        /// </summary>
        static Dictionary<int, UnityEngine.Texture> s_emblemTextureCache = null;
        /// <summary>
        /// False until this instance first sets an emblem, so only its first ChangeImage call
        /// passes true as the third argument and later redraws pass false.
        /// </summary>
        private bool m_isUsedCachedImage;

        /// <summary>
        /// エンブレム画像読み込み
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private Texture loadEmblemItemImage( int id )
        {
            // A cached texture is reused only when it is non-null, so an id whose earlier load
            // produced nothing is tried again on every call.
            if (s_emblemTextureCache == null)
            {
                s_emblemTextureCache = new Dictionary<int, UnityEngine.Texture>();
            }
            Texture texture = null;
            if (s_emblemTextureCache.ContainsKey(id) && s_emblemTextureCache[id] != null)
            {
                texture = s_emblemTextureCache[id];
            }
            else
            {
                // On a miss, any open asset bundle in AssetBundleLoader is unloaded, then the
                // item's icon is loaded; an unknown id is stored with a null texture.
                var itemData = ItemDataManager.Get( id );
                if (itemData != null)
                {
                    var loader = AssetBundleLoader.mInstance;
                    if ( loader != null )
                    {
                        loader.UnLoadAssetBundle();
                    }
                    texture = itemData.LoadIcon();
                }
                s_emblemTextureCache[id] = texture;
            }
            return texture;
        }

        /// <summary>
        /// エンブレム画像設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="id"></param>
        private void setEmblemItemImage( GameObject obj, int id )
        {
            // エンブレム画像読み込み
            Texture texture = loadEmblemItemImage( id );
            // ImageFromAssetBundleで使用しているので、必ずChangeImageで登録してください。
            bool ret = GameCommonManager.ChangeImage( obj, texture, !m_isUsedCachedImage || false );
            m_isUsedCachedImage = true;
            // The emblem object is shown only when ChangeImage reports success, so a failed or
            // missing image hides it.
            if( obj != null )
            {
                obj.SetActive( ret );
            }
        }

        /// <summary>
        /// Unloads each cached texture through Resources.UnloadAsset and drops the dictionary, so
        /// the next load starts a fresh one; FriendScene calls this on exit.
        /// </summary>
        public static void ClearImageCache()
        {
            if (s_emblemTextureCache != null)
            {
                foreach (var item in s_emblemTextureCache.Values)
                {
                    Resources.UnloadAsset(item);
                }
                s_emblemTextureCache.Clear();
                s_emblemTextureCache = null;
            }
        }

        /// <summary>
        /// Sets the localised label for the last-match line each time the window is enabled.
        /// </summary>
        void OnEnable()
        {
            // 最終プレイ
            if ( e_TextLastTime != null )
            {
                e_TextLastTime.text = TextDataManager.Change( "MSG_COMMON_T_FINALPLAY" );
            }
        }

        // テクスチャ消去（LoadではAssetBundleを使用していないためAssetBundleを解放しない)
        public void DestroyTexture()
        {
            // 画像を消去
            GameCommonManager.ImageDestroy( e_ObjImageEmblem );
            GameCommonManager.ImageDestroy( e_ObjImageFlag );
            GameCommonManager.ImageDestroy( e_ObjDivision );
        }

        // プロフィールボタンを押した場合
        public void OnClickProfile()
        {
            // Clicks are ignored until SetCanvasFriend has supplied an owner.
            if( m_canvasFriend != null )
            {
                // 決定音再生
                Sound.PlayDecideSE();

                // Passes the whole stored user to the canvas, which opens that user's profile.
                m_canvasFriend.DispProfileFriendship( m_userInfo );
            }
        }

        // はいボタンを押した場合
        public void OnClickYes()
        {
            if( m_canvasFriend != null )
            {
                // 決定音再生
                Sound.PlayDecideSE();

                // Dispatches on the mode stored by the last setYesButton call; NONE matches no
                // case and does nothing.
                switch( m_yesButtonMode )
                {
                    case YesButtonMode.APPLICATION:
                        m_canvasFriend.ApplicationFriendship( m_userInfo );
                        break;

                    case YesButtonMode.APPROVAL:
                        m_canvasFriend.ApprovalFriendship( m_userInfo );
                        break;

                    case YesButtonMode.TRADE:
                        m_canvasFriend.TradeFriendship( m_userInfo );
                        break;

                    case YesButtonMode.COMPETITION:
                        m_canvasFriend.CompetitionFriendship( m_userInfo );
                        break;
                }
            }
        }

        // いいえボタンを押した場合
        public void OnClickNo()
        {
            if( m_canvasFriend != null )
            {
                // 決定音再生
                Sound.PlayDecideSE();

                // Dispatches on the mode stored by setNoButton, calling DenialFriendship or
                // CancelFriendship; NONE does nothing.
                switch( m_noButtonMode )
                {
                    case NoButtonMode.DENIAL:
                        m_canvasFriend.DenialFriendship( m_userInfo );
                        break;

                    case NoButtonMode.CANCEL:
                        m_canvasFriend.CancelFriendship( m_userInfo );
                        break;
                }
            }
        }

        public void SetCanvasFriend( CanvasFriend canvas_friend )
        {
            m_canvasFriend = canvas_friend;
        }

        public void SetMode( CanvasFriend.Mode mode )
        {
            m_mode = mode;
        }

        /// <summary>
        /// Replaces the stored user and redraws at once with the current m_mode.
        /// </summary>
        public void SetUserData( OtherUser user_info )
        {
            m_userInfo = user_info;

            updateUserInfoDisp();
        }

        /// <summary>
        /// Redraws every field from m_userInfo, then works out the buttons and icons. Example: in
        /// FRIENDS mode with friendship 2, the yes button approves and e_ObjButtonNo denies; with
        /// friendship 1, only e_ObjButtonNo2 (cancel) and the applying icon are shown.
        /// </summary>
        private void updateUserInfoDisp()
        {
            OtherUser user_info = m_userInfo;

            // クラブ名
            setClubName( user_info.club_name );

            // チャット名
            setChatName( user_info.short_club_name );

            // ニックネーム
            setNickname( user_info.nickname_id );

            // クラブLv
            setClubLv( user_info.level );

            // ディビジョン
            setDivision( user_info.division_id );

            // 最終対戦日時
            setLastTime( user_info.played_at );

            // エンブレム画像
            setEmblemItemImage( e_ObjImageEmblem, user_info.emblem_item_id );

            // 国籍画像
            GameCommonManager.SetNationalityImage( e_ObjImageFlag, user_info.nationality_id, true );

            // 状態別

            int fs = m_userInfo.friendship;

            // These defaults leave every button, icon and invite label hidden unless a case below
            // turns them on.
            YesButtonMode       yes_mode = YesButtonMode.NONE;
            NoButtonMode        no_mode = NoButtonMode.NONE;
            bool                applying = false;
            bool                trading = false;
            bool                invite_state = false;

            switch( m_mode )
            {
                // Friendship 0 offers a request; 1 shows the applying icon and a cancel button; 2
                // offers approve and deny; 3 shows only the trading icon, and only if
                // OtherUserUtil.IsTrading says so. Any other value shows nothing.
                case CanvasFriend.Mode.FRIENDS:
                    if( fs == 0 )
                    {
                        yes_mode = YesButtonMode.APPLICATION;
                    }
                    else if( fs == 1 )
                    {
                        no_mode = NoButtonMode.CANCEL;
                        applying = true;
                    }
                    else if( fs == 2 )
                    {
                        yes_mode = YesButtonMode.APPROVAL;
                        no_mode = NoButtonMode.DENIAL;
                    }
                    else if( fs == 3 )
                    {
                        trading = OtherUserUtil.IsTrading( m_userInfo );
                    }
                    break;

                // Every user gets the match button here. Friendship 1 or 2 adds the inviting or
                // invited status text, and 3 may show the trading icon.
                case CanvasFriend.Mode.FRIENDLY_MATCH:
                    yes_mode = YesButtonMode.COMPETITION;
                    if( fs == 3 )
                    {
                        trading = OtherUserUtil.IsTrading( m_userInfo );
                    }
                    // 対人待機中
                    if( fs == 1 )
                    {
                        invite_state = true;
                        setInviteStateText( TextDataManager.Change( "MSG_FRIENDSHIP_T_STATUS_INVITING" ) );
                    }
                    if( fs == 2 )
                    {
                        invite_state = true;
                        setInviteStateText( TextDataManager.Change( "MSG_FRIENDSHIP_T_STATUS_INVITED" ) );
                    }

                    break;

                // The trade button appears only when TradeUtil.IsCanTrade allows it, but the
                // trading icon is checked for every user.
                case CanvasFriend.Mode.TRADE:
                    if( TradeUtil.IsCanTrade( m_userInfo ) )
                    {
                        yes_mode = YesButtonMode.TRADE;
                    }

                    trading = OtherUserUtil.IsTrading( m_userInfo );
                    break;

                default:
                    break;
            }

            // The modes stored here are what OnClickYes and OnClickNo read later.
            setYesButton( yes_mode );
            setNoButton( no_mode );

            if( e_ObjApplyingIcon != null )
            {
                e_ObjApplyingIcon.SetActive( applying );
            }

            if( e_ObjTradingIcon != null )
            {
                e_ObjTradingIcon.SetActive( trading );
            }

            if ( eTextInviteState != null )
            {
                // The invite label is hidden whenever no status text was set in this redraw, so
                // text from an earlier user is not shown.
                eTextInviteState.gameObject.SetActive( invite_state );
            }

            // フレンド数
            if (eTextFriendCount != null)
            {
                // The limit comes from the club level data of the displayed user's level.
                var clubLevelData = ClubLevelDataManager.Get(user_info.level);
                var friendsMax = clubLevelData.friend_cnt_max;
                // A null friend_count is shown as 0.
                eTextFriendCount.text = StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_FRIENDCOUNT"),
                        new object[] { user_info.friend_count ?? 0, friendsMax });
                // フレンド数が上限ならフレンド申請ボタンをロック
                if (e_ObjButtonYes != null && e_TextButtonYes != null)
                {
                    // Only a request button is locked. For example, friend_count 30 with a limit
                    // of 30 greys it out and disables it, while 29 restores it; a null count never
                    // locks it. The else branch resets colour and interactivity so that a lock
                    // from an earlier SetUserData does not carry over.
                    if (yes_mode == YesButtonMode.APPLICATION &&
                        user_info.friend_count != null && user_info.friend_count >= friendsMax)
                    {
                        e_ObjButtonYes.GetComponent<Image>().color = m_lockedColor;
                        e_TextButtonYes.color = m_lockedColor;
                        e_ObjButtonYes.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        e_ObjButtonYes.GetComponent<Image>().color = m_baseColor;
                        e_TextButtonYes.color = m_baseColor;
                        e_ObjButtonYes.GetComponent<Button>().interactable = true;
                    }
                }
                // フレンド申請ならフレンド数カウント表示
                if (yes_mode == YesButtonMode.APPLICATION)
                {
                    this.eTextFriendCount.gameObject.SetActive(true);
                }
                else
                {
                    this.eTextFriendCount.gameObject.SetActive(false);
                }
            }
        }

        // クラブ名
        private void setClubName( string name )
        {
            if( e_TextClubName != null )
            {
                e_TextClubName.text = StringUtil.Format( TextDataManager.Change( "MSG_FRIENDSHIP_T_CLUBNAME" ), new object[]{ name } );
            }
        }

        // チャット名
        private void setChatName( string name )
        {
            if( e_TextChatName != null )
            {
                e_TextChatName.text = StringUtil.Format( TextDataManager.Change( "MSG_FRIEND_T_CHATNAME" ), new object[]{ name } );
            }
        }

        // ニックネーム
        private void setNickname( int id )
        {
            if( e_NickNamePanel != null )
            {
                e_NickNamePanel.Init( NickNameDataManager.Get( id ) );
            }
        }

        // クラブLv
        private void setClubLv( int lv )
        {
            if( e_TextClubLevel != null )
            {
                e_TextClubLevel.text = StringUtil.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), new object[]{ lv } );
            }
        }

        // ディビジョン
        private void setDivision( int division_id )
        {
            if( e_ObjDivision != null )
            {
                // The division image is set and shown only when divisions are not disabled and
                // more than one division is defined; otherwise the object is hidden.
                bool prog = !GameStateManager.DisableDivision && DivisionDataManager.Count > 1;
                if( prog )
                {
                    GameCommonManager.SetDivisionImage( e_ObjDivision, division_id );
                }
                e_ObjDivision.SetActive( prog );
            }
        }

        // 最終対戦
        private void setLastTime( string utc_time )
        {
            // UTCをローカルに変換
            System.DateTime dt = LocalTimeZone.ConvertToLocalTime( DateTime.Parse( utc_time ) );

            // 年月日時分
            string ymd = dt.ToString( GameCommonManager.GetYMD( GameCommonManager.YMDType.NORMAL ) );

            // The time part uses GameCommonManager.GetHMS(false). Together with the date part it
            // fills the two slots of the last-match message, after played_at has been parsed and
            // converted to local time.
            string hms = dt.ToString( GameCommonManager.GetHMS( false ) );
            if( e_TextLastTimeValue != null )
            {
                e_TextLastTimeValue.text = StringUtil.Format( TextDataManager.Change( "MSG_FRIENDSHIP_T_FINALPLAY" ), new object[]{ ymd, hms } );
            }
        }

        // yesボタンの状態設定
        private void setYesButton( YesButtonMode mode )
        {
            // The mode is stored before any UI work, so clicks dispatch on it even when the button
            // objects are unassigned.
            m_yesButtonMode = mode;

            bool show = true;
            string txt = string.Empty;
            switch( mode )
            {
                // NONE and any unlisted value hide the button and leave its text empty.
                case YesButtonMode.NONE :  // 表示が不要な場合
                default:
                    show = false;
                    break;

                case YesButtonMode.APPLICATION :  // フレンド申請
                    txt = TextDataManager.Change( "MSG_COMMON_B_REQUEST_FRIEND" );
                    break;

                case YesButtonMode.APPROVAL :     // フレンド申請承認
                    txt = TextDataManager.Change( "MSG_FRIENDSHIP_B_AGREEMENT" );
                    break;

                case YesButtonMode.TRADE :        // 取引
                    txt = TextDataManager.Change( "MSG_FRIENDSHIP_B_TRADE01" );
                    break;

                case YesButtonMode.COMPETITION :  // 対戦
                    txt = TextDataManager.Change( "MSG_FRIENDSHIP_B_GAME" );
                    break;
            }

            if( e_TextButtonYes != null )
            {
                e_TextButtonYes.text = txt;
            }

            if( e_ObjButtonYes != null )
            {
                e_ObjButtonYes.SetActive( show );
            }
        }

        // noボタンの状態設定
        private void setNoButton( NoButtonMode mode )
        {
            m_noButtonMode = mode;

            // どちらかのビヘイビアを採用し利用する
            bool show1 = false;
            // show1 and show2 are never both true, so at most one of the two no buttons is
            // visible; both get the same text.
            bool show2 = false;
            string txt = string.Empty;
            switch( mode )
            {
                case NoButtonMode.DENIAL :  // フレンド拒否
                    show1 = true;
                    txt = TextDataManager.Change( "MSG_FRIENDSHIP_B_ENTRYREFUSE" );
                    break;

                case NoButtonMode.CANCEL :  // フレンド申請中止
                    show2 = true;
                    txt = TextDataManager.Change( "MSG_COMMON_B_REQUESTCANCEL" );
                    break;
            }

            if( e_TextButtonNo != null )
            {
                e_TextButtonNo.text = txt;
            }

            if( e_TextButtonNo2 != null )
            {
                e_TextButtonNo2.text = txt;
            }

            if( e_ObjButtonNo != null )
            {
                e_ObjButtonNo.SetActive( show1 );
            }

            if( e_ObjButtonNo2 != null )
            {
                e_ObjButtonNo2.SetActive( show2 );
            }
        }

        // 招待状態表示
        private void setInviteStateText( string text )
        {
            if( eTextInviteState != null )
            {
                eTextInviteState.text = text;
            }
        }
    }
}
