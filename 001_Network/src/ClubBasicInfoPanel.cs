/*
 * Fills a club profile panel. OnEnable writes the fixed labels every time the panel is enabled.
 * The value setters then turn raw ids and numbers into text, using data-manager lookups and
 * TextDataManager format strings. SetHelper builds a hidden avatar, queues an off-screen render
 * with RenderPlayer, and hands setHelperImage the callback that receives the texture and destroys
 * the avatar. m_RenderRequestHandle, m_avatar and m_IsHelperImageSetting carry that pending-render
 * state between SetHelper, HelperCancel and the callback. The button methods split into Enable
 * methods, which toggle clicks plus an overlay, and Visible methods, which toggle the whole button
 * object.
 */
using A;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クラブ基本情報パネル.
/// </summary>
public class ClubBasicInfoPanel : MonoBehaviour
{
    #region Fields

    public Button e_BtnEmblem;                                          // エンブレムの変更ボタン.
    public GameObject e_ObjEmblemImage;                                 // エンブレムの画像.
    public Text e_TextEmblem;                                           // エンブレム.
    public Text e_TextEmblemChange;                                     // タップで変更できます.
    public Button e_BtnPlayer;                                          // 選手の変更ボタン.
    public GameObject e_ObjPlayerBtnLockIcon;                           // 鍵マーク画像.
    public Text e_TextPlayerBtn;                                        // 選手.
    public Text e_TextPlayerBtnChange;                                  // タップで変更できます.
    public RawImage e_RawImagePlayer;                                   // 選手画像.
    public Text e_TextPlayerPosition;                                   // 選手ポジション.
    public Text e_TextPlayerStar;                                       // 選手スター.
    public Text e_TextPlayerName;                                       // 選手名.
    public RawImage e_RawImagePlayerSpeciality;                         // 選手固有技画像.
    public GameObject e_ObjPlayerFrameFw;                               // 選手枠 FW.
    public GameObject e_ObjPlayerFrameDf;                               // 選手枠 DF.
    public GameObject e_ObjPlayerFrameMf;                               // 選手枠 MF.
    public GameObject e_ObjPlayerFrameGk;                               // 選手枠 GK.
    public Text e_TextClubName;                                         // クラブ名.
    public Text e_TextClubNameValue;                                    // クラブ名(値).
    public GameObject e_ObjDivision;                                    // ディビジョン.
    public Text e_TextChatName;                                         // チャット名.
    public Text e_TextChatNameValue;                                    // チャット名(値).
    public Text e_TextLevel;                                            // Lv.
    public Text e_TextLevelValue;                                       // Lv(値).
    public Text e_TextGuildName;                                        // 勢力名.
    public Text e_TextGuildNameValue;                                   // 勢力名(値).
    public GameObject e_ObjGuildNameBase;                               // 勢力名のベース.
    public GameObject e_ObjGuildIcon;                                   // 勢力アイコン.
    public Text e_TextTitleName;                                        // 称号名.
    public NickNamePanel e_TextNickNameTextPanel;                       // 称号名(ニックネーム状).
    public Button e_BtnTitle;                                           // 称号リストを開く.
    public NickNamePanel e_NickNameBtnPanel;                            // 称号(ニックネーム状).
    public Text e_TextNationality;                                      // 国籍.
    public Text e_TextNationalityValue;                                 // 国籍(値).
    public GameObject e_ObjNationalityImage;                            // 国籍画像.
    public Text e_TextHometown;                                         // 出身地.
    public Text e_TextHometownValue;                                    // 出身地(値).
    public Text e_TextFriend;                                           // フレンド.
    public Text e_TextFriendValue;                                      // フレンド(値).
    public GameObject e_ObjFriendIcon;                                  // フレンドマーク.
    public Text e_TextLastLogin;                                        // 最終プレイ時間.
    public Text e_TextLastLoginValue;                                   // 最終プレイ時間(値).
    public Text e_TextTotalLogin;                                       // 合計ログイン.
    public Text e_TextTotalLoginValue;                                  // 合計ログイン(値).
    public Text e_TextGreeting;                                         // 挨拶.
    public Text e_TextGreetingValue;                                    // 挨拶の種類.
    public Button e_BtnGreeting;                                        // 挨拶ボタン.
    public Text e_TextGreetingBtnValue;                                 // 挨拶ボタンの挨拶の値.
    public Button e_BtnEnrolling;                                       // 入団勧誘.
    public Text e_TextEnrollingBtn;                                     // 「入団勧誘」という文字.
    public GameObject e_ObjEnrollingBtnDisable;                         // disable.
    public LockImage e_LockImageEnrolling;                              // LockImage.
    public Button e_BtnFormation;                                       // 選手情報.
    public Text e_TextFormationBtn;                                     // 「選手情報」という文字.
    public GameObject e_ObjFormationBtnDisable;                         // disableオブジェクト.
    public Button e_BtnFriendApply;                                     // フレンド申請.
    public Text e_TextFriendApplyBtn;                                   // 「フレンド申請」という文字.
    public GameObject e_ObjFriendApplyBtnDisable;                       // disableオブジェクト.
    public Button e_BtnFriendRelease;                                   // フレンド解除.
    public Text e_TextFriendReleaseBtn;                                 // 「フレンド解除」という文字
    public GameObject e_ObjFriendReleaseBtnDisable;                     // disableオブジェクト.
    public Button e_BtnChat;                                            // チャット.
    public Text e_TextChatBtn;                                          // 「チャット」という文字.
    public GameObject e_ObjChatBtnDisable;                              // disableオブジェクト.
    public Button e_BtnPresent;                                         
    public Text e_TextPresentBtn;                                       
    public GameObject e_ObjPresentBtnDisable;                           
    public Button e_BtnTrade;                                           // トレード.
    public Text e_TextTradeBtn;                                         // 「トレード」という文字.
    public GameObject e_ObjTradeBtnDisable;                             // disableオブジェクト.

    /// <summary>
    /// Created by SetHelper and destroyed either by the render callback or by the next SetHelper
    /// call. It is null whenever no helper render is in flight.
    /// </summary>
    PlayerAvatar.AvatarController m_avatar;                             // アバターコントローラー
    /// <summary>
    /// Zero means no render request is pending. SetHelper, HelperCancel and setHelperImage each
    /// reset it to zero when they drop or finish a request.
    /// </summary>
    uint m_RenderRequestHandle;                                         // RenderRequestで返ってくるハンドル.
    /// <summary>
    /// Set true when SetHelper gets a non-zero handle and cleared by setHelperImage. It is
    /// therefore true only while a helper render is queued and its texture has not yet arrived.
    /// </summary>
    bool m_IsHelperImageSetting;                                        // サポートカード画像をセットしたか.

    /// <summary>
    /// Used as the camera type of every render request SetHelper makes. No method in this class
    /// reassigns it.
    /// </summary>
    RenderPlayer.CameraType m_cameraType = RenderPlayer.CameraType.FORMATION_PANEL;    // カメラの種類.
    #endregion

    /// <summary>
    /// 助っ人の画像をセットしているか.
    /// </summary>
    public bool GetIsHelperImageSetting()
    {
        // Returns the pending flag, not whether e_RawImagePlayer holds a texture. After the
        // texture is delivered this returns false again.
        return m_IsHelperImageSetting;
    }

    #region static method
    /// <summary>
    /// Textオブジェクトのtextにmsg_idの文字列をセットします.
    /// </summary>
    static void setText(Text text_component, string msg_id)
    {
        // The null check lets a prefab leave any label field unassigned; OnEnable depends on this
        // for all the labels it writes.
        if (text_component != null)
        {
            text_component.text = TextDataManager.Change(msg_id);
        }
    }

    /// <summary>
    /// オブジェクトにactiveをセットします.
    /// </summary>
    static void setActive(Component component, bool value)
    {
        // Toggles the component's GameObject rather than the component itself, so its children are
        // hidden or shown along with it.
        if (component != null)
        {
            component.gameObject.SetActive(value);
        }
    }
    #endregion

    #region private methods
    /// <summary>
    /// 有効化したときに呼ばれます.
    /// </summary>
    void OnEnable()
    {
        // 文字列を設定
        setText( e_TextClubName, "MSG_CLUBINFO_T_ITEM_CLUBNAME" );
        setText( e_TextChatName, "MSG_CLUBINFO_T_ITEM_CHATNAME" );
        setText( e_TextLevel, "MSG_CLUBINFO_T_ITEM_CLUBLEVEL" );
        setText( e_TextGuildName, "MSG_CLUBINFO_T_ITEM_UNIONNAME" );
        setText( e_TextTitleName, "MSG_CLUBINFO_T_ITEM_TITLENAME" );
        setText( e_TextNationality, "MSG_CLUBINFO_T_ITEM_NATIONAL" );
        setText( e_TextHometown, "MSG_CLUBINFO_T_ITEM_HOMETOWN" );
        setText( e_TextFriend, "MSG_CLUBINFO_T_FRIEND" );
        setText( e_TextLastLogin, "MSG_CLUBINFO_T_FINALPLAY" );
        setText( e_TextTotalLogin, "MSG_CLUBINFO_T_TOTALLOGIN" );
        setText( e_TextGreeting, "MSG_COMMON_T_SALUTATION" );
        // The button captions follow. Because each one goes through setText, a missing caption
        // field is skipped instead of throwing.
        setText( e_TextEnrollingBtn, "MSG_COMMON_B_APPRENTICESHIP" );
        setText( e_TextFormationBtn, "MSG_COMMON_B_STARTINGMEMBERSINFO" );
        setText( e_TextFriendApplyBtn, "MSG_COMMON_B_FRIENDSAPPLICATION" );
        setText( e_TextFriendReleaseBtn, "MSG_COMMON_B_FRIENDSRELEASE" );
        setText( e_TextChatBtn, "MSG_COMMON_B_CHAT" );
        setText( e_TextPresentBtn, "MSG_COMMON_B_PRESENT");
        setText( e_TextTradeBtn, "MSG_COMMON_B_TRADE" );
        // The emblem and player buttons use the same tap-to-change message id for their hint
        // texts.
        setText( e_TextEmblem, "MSG_CLUBINFO_B_CLUBSETTING9" );
        setText( e_TextEmblemChange, "MSG_CLUBINFO_T_TAPCHANGE" );
        setText( e_TextPlayerBtn, "MSG_CLUBINFO_B_CLUBSETTING8" );
        setText( e_TextPlayerBtnChange, "MSG_CLUBINFO_T_TAPCHANGE" );
    }

    /// <summary>
    /// Nulls the image references. SetEmblem, SetDivision and setHelperImage check these fields for
    /// null, so any call after destruction skips those images.
    /// </summary>
    protected virtual void OnDestroy()
    {
        e_RawImagePlayer = null;
        e_ObjEmblemImage = null;
        e_RawImagePlayerSpeciality = null;
        e_ObjDivision = null;
        e_ObjNationalityImage = null;
    }
    #endregion

    #region public method
    /// <summary>
    /// エンブレムをセットする.
    /// </summary>
    public void SetEmblem( int emblem_item_id )
    {
        // The emblem is skipped when the prefab has no emblem object or after OnDestroy has
        // cleared the field.
        if( e_ObjEmblemImage != null )
        {
            GameCommonManager.SetEmblemItemImage( e_ObjEmblemImage, emblem_item_id, true);
        }
    }

    /// <summary>
    /// 助っ人を設定.
    /// helper_pc_footballer_id：無効な値を指定した場合デフォルトカードのデータが表示されます.
    /// </summary>
    public void SetHelper( int helper_pc_footballer_id, OtherUser other_user )
    {
        // 引数のサポートカードが無かった場合、デフォルトカードに置き換える
        var pc_footballer_data = PcFootballerDataManager.Get( helper_pc_footballer_id );
        // Any id with no footballer data falls back to id 1, so SetHelper(0, null) shows the data
        // for id 1. The owned-footballer lookup below still uses the id that was passed in.
        if( pc_footballer_data == null )
        {
            pc_footballer_data = PcFootballerDataManager.Get( 1 );
        }


        // 前回のリクエストとアバターを破棄.
        if (m_RenderRequestHandle != 0)
        {
            // A request left over from an earlier call is removed before the new one is queued.
            // The handle is zeroed so HelperCancel does not act on the stale request.
            RenderPlayer.mInstance.RemoveRequest(m_RenderRequestHandle);
            m_RenderRequestHandle = 0;
        }
        if (m_avatar != null)
        {
            // The earlier avatar is cleaned and destroyed here because setHelperImage disposes of
            // it only when a render completes.
            m_avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
            Destroy(m_avatar.gameObject);
            m_avatar = null;
        }

        // アバターコントローラーの作成
        PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
        // Appearance comes from the footballer data. The uniform number is fixed at 1, and a
        // default-constructed uniform info is combined with the footballer's position id.
        avatarInfomation.SetInfomation(pc_footballer_data.GetPersonAvatarInfomation());
        avatarInfomation.uniformNumber = 1;
        UniformAvatarInfomation uniformInfo = new UniformAvatarInfomation();
        avatarInfomation.SetInfomation(uniformInfo, pc_footballer_data.position_id);

        m_avatar = PlayerAvatar.AvatarController.Create(avatarInfomation, true, false);
        // Parented under the panel with its local transform kept (worldPositionStays is false),
        // then hidden and moved to local y = -1000 below. That way it is only the subject of the
        // off-screen render, never a visible object in the panel.
        m_avatar.transform.SetParent(transform, false);
        m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed, UnityEngine.PlayMode.StopSameLayer);
        m_avatar.gameObject.name = pc_footballer_data.name;
        m_avatar.SetVisible(false);

        Transform rectTransform = m_avatar.GetComponent<Transform>();
        rectTransform.localPosition = new Vector3(0, -1000.0f, 0);

        // 設定を初期化.
        RenderPlayer.RenderSetting rendersetting = new RenderPlayer.RenderSetting();

        // The pose is the StandB motion sampled at its halfway point (normalized time 0.5),
        // rendered at SIZE_256 with the camera type from m_cameraType.
        rendersetting.mMotion = "StandB";
        rendersetting.mMotionNormalizedTime = 0.5f;

        rendersetting.mCameraType = m_cameraType;
        rendersetting.mSize = RenderPlayer.ResolutionSize.SIZE_256;

        // setHelperImage is passed as the callback that receives the rendered texture, and the
        // request is queued at priority LAST.
        m_RenderRequestHandle = RenderPlayer.mInstance.RenderRequest(m_avatar, rendersetting, setHelperImage, false, RenderPlayer.Priority.LAST);
        m_IsHelperImageSetting = true;
        // A zero handle means nothing was queued, so the pending flag is cleared at once.
        if (m_RenderRequestHandle == 0)
        {
            m_IsHelperImageSetting = false;
        }

        // 名前を設定.
        bool setName = true;
        // Name choice when other_user is null: a non-null custom name on the local user's owned Pc
        // footballer wins. Otherwise the footballer's data name is used. Every branch formats
        // MSG_COMMON_T_PLAYERNAME with a name and playing_year.
        if (other_user == null)
        {
            OwnedFootballerData owned_data;
            // The search uses helper_pc_footballer_id as given, not the id 1 that the data lookup
            // may have fallen back to.
            owned_data = GameStateManager.SearchOwnedFootballerData(
                            OwnedFootballerType.Pc,
                            helper_pc_footballer_id,
                            null);
            if(owned_data != null)
            {
                if(owned_data.other_user_footballer_name != null)
                {
                    e_TextPlayerName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), owned_data.other_user_footballer_name, pc_footballer_data.playing_year);
                    setName = false;
                }
            }
        }
        else if(other_user != null)
        {
            // For another user, their helper's custom name is used only if it is non-null and
            // their language_id equals the local user's.
            if(other_user.helper_user_footballer != null)
            {
                if(other_user.helper_user_footballer.other_user_footballer_name != null)
                {
                    // 言語が違う場合は AIカード名にする
                    if( other_user.language_id == GameStateManager.mUserData.mValue.language_id )
                    {
                        // Reached only when the language ids match. A different language leaves
                        // setName true, so the data name below is used instead.
                        e_TextPlayerName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), other_user.helper_user_footballer.other_user_footballer_name, pc_footballer_data.playing_year);
                        setName = false;
                    }
                }
            }
        }

        // setName is still true when neither custom-name branch wrote the text, e.g. other_user
        // present but speaking another language.
        if (true == setName)
        {
            e_TextPlayerName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), pc_footballer_data.name, pc_footballer_data.playing_year);
        }

        // position_id is cast to PositionId to drive the frame and position label.
        setHelperPosition( (PositionId)pc_footballer_data.position_id );
        setHelperRarity( pc_footballer_data.rarity_id );

        // The specialty icon is shown only when SetRarityShortImage returns true for the specialty
        // id. Otherwise it is hidden, so an icon from a previous helper does not linger.
        var result = GameCommonManager.SetRarityShortImage(e_RawImagePlayerSpeciality.gameObject, pc_footballer_data.other_pc_footballers_specialty_id);
        e_RawImagePlayerSpeciality.gameObject.SetActive(result);
    }

    /// <summary>
    /// ヘルパーのロードを中止する.
    /// </summary>
    public void HelperCancel()
    {
        // Acts only while a request is pending. Besides removing this panel's request, it calls
        // ClearRequest on the shared RenderPlayer instance and then zeroes the handle.
        if (m_RenderRequestHandle != 0)
        {
            RenderPlayer.mInstance.RemoveRequest(m_RenderRequestHandle);
            RenderPlayer.mInstance.ClearRequest();
            m_RenderRequestHandle = 0;
        }
    }

    /// <summary>
    /// クラブ名(値)をセットする.
    /// </summary>
    public void SetClubName( string name )
    {
        // name fills the format placeholder of the localized message. The other single-value
        // setters follow the same pattern.
        e_TextClubNameValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_CLUBNAME" ), name );
    }

    /// <summary>
    /// ディビジョンをセットする.
    /// </summary>
    public void SetDivision( int division_id )
    {
        if( e_ObjDivision != null )
        {
            // Hidden in individual mode and whenever DivisionDataManager holds one entry or fewer.
            // For example, Count 1 hides it even outside individual mode.
            bool is_visible = !GameStateManager.mIsIndividual 
                               && DivisionDataManager.Count > 1;
            if (is_visible)
            {
                // The division image is looked up only when it will be shown.
                GameCommonManager.SetDivisionImage( e_ObjDivision, division_id );
            }
            
            // Visibility is written on every call, so a panel reused across modes updates
            // correctly.
            e_ObjDivision.SetActive( is_visible );
        }
    }

    /// <summary>
    /// チャット名(値)をセットする.
    /// </summary>
    public void SetChatName( string name )
    {
        e_TextChatNameValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_CHATNAME" ), name );
    }

    /// <summary>
    /// Lv、人気の値をセットする.
    /// </summary>
    public void SetClubLevel( int level, int supporter_now, int supporter_max )
    {
        // The message receives three arguments in order: level, current supporters and maximum
        // supporters.
        e_TextLevelValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_CLUBLEVEL" ), level, supporter_now, supporter_max );
    }

    /// <summary>
    /// 勢力名(値)をセットする.
    /// </summary>
    public void SetGuildName( string guild_name, int guild_id )
    {
        string name_tmp = guild_name;
        // guild_id 0 replaces guild_name with the not-belonging message, whatever name was passed.
        if( 0 == guild_id )
        {
            name_tmp = TextDataManager.Change( "MSG_CLUBINFO_T_NOTBELONG" );
        }

        e_TextGuildNameValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_UNIONTEAMNAME" ), name_tmp );

        // この場合勢力については表示しない.
        bool is_visible = !GameStateManager.mIsPublicFriendly;
        // The guild label and its base are hidden while mIsPublicFriendly is set. The value text
        // is still written either way.
        e_TextGuildName.gameObject.SetActive(is_visible);
        e_ObjGuildNameBase.SetActive(is_visible);
    }

    /// <summary>
    /// 称号名(値)をセットする.
    /// </summary>
    public void SetNickname( int nickname_id )
    {
        // Both nickname panels are initialized with the same lookup result, and no null check is
        // made here.
        var nickNameData = NickNameDataManager.Get( nickname_id );
        e_TextNickNameTextPanel.Init(nickNameData);
        e_NickNameBtnPanel.Init(nickNameData);
    }

    /// <summary>
    /// 国籍(値)をセットする.
    /// </summary>
    public void SetNationality( int nationality_id )
    {
        // 国籍の文字列.
        string tmp = string.Empty;
        NationalityData nation_data = NationalityDataManager.Get( nationality_id );
        // An unknown nationality id leaves the name empty. The image call below still receives the
        // raw id.
        if( nation_data != null )
        {
            tmp = nation_data.name;
        }

        // 国籍のテキスト.
        e_TextNationalityValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_AREANAME" ), tmp );

        // 国籍の画像.
        GameCommonManager.SetNationalityImage( e_ObjNationalityImage, nationality_id,true);
    }

    /// <summary>
    /// 出身地(値)をセットする.
    /// </summary>
    public void SetHometown( int hometown_id )
    {
        string ret = string.Empty;
        var hometown_data = HometownDataManager.Get( hometown_id );
        // An unknown hometown id formats an empty string into the message rather than failing.
        if( hometown_data != null )
        {
            ret = hometown_data.name;
        }

        e_TextHometownValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_HOMENAME" ), ret );
    }
    
    /// <summary>
    /// フレンド数(値)をセットする.
    /// </summary>
    public void SetFriendNum( int now, int max )
    {
        // now and max fill the message's two placeholders in that order.
        e_TextFriendValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_FRIENDNOWNUM" ), now, max );
    }

    /// <summary>
    /// 最終プレイ時間(値)をセットする.
    /// </summary>
    public void SetLastLogin( string utc_time )
    {
        // DateTime.Parse throws on a null string or on text it cannot parse. The parsed value is
        // converted with LocalTimeZone before formatting.
        var last_login_date = LocalTimeZone.ConvertToLocalTime(System.DateTime.Parse( utc_time ) );
        // Date and time are formatted separately, using the game's YMD and HMS patterns, and both
        // feed one message.
        var date_text = last_login_date.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
        var time_text = last_login_date.ToString(GameCommonManager.GetHMS(false));
        e_TextLastLoginValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_FINALPLAY_NUM" ), date_text, time_text );
    }

    /// <summary>
    /// 合計ログイン(値)をセットする.
    /// </summary>
    public void SetTotalLogin( int num )
    {
        // The raw count is inserted into the message as is.
        e_TextTotalLoginValue.text = string.Format( TextDataManager.Change( "MSG_CLUBINFO_T_TOTALLOGINNUM"), num );
    }

    /// <summary>
    /// 挨拶の値をセットする.
    /// </summary>
    public void SetGreeting( int club_phrase_id )
    {
        string ret = string.Empty;
        var comm_data = ClubPhraseDataManager.Get( club_phrase_id );
        // An unknown phrase id yields an empty phrase. The same formatted text goes to both the
        // greeting value and the greeting button.
        if( comm_data != null )
        {
            ret = comm_data.phrase;
        }

        e_TextGreetingValue.text   = string.Format( TextDataManager.Change( "MSG_COMMON_T_SALUTATIONNUM" ), ret );
        e_TextGreetingBtnValue.text = string.Format( TextDataManager.Change( "MSG_COMMON_T_SALUTATIONNUM" ), ret );
    }

    /// <summary>
    /// エンブレムの編集ボタンを有効にする/無効にする.
    /// </summary>
    public void SetEnableEmblemButton( bool enable )
    {
        // Disabling the Button component stops clicks but keeps the button drawn; the
        // tap-to-change hint is hidden along with it.
        e_BtnEmblem.enabled = enable;
        setActive( e_TextEmblemChange, enable );
    }

    /// <summary>
    /// 選手の編集ボタンを有効にする/無効にする.
    /// </summary>
    public void SetEnablePlayerButton( bool enable, bool is_lock)
    {
        // enable and is_lock are set independently, so the lock icon can appear on a button that
        // still accepts clicks.
        e_BtnPlayer.enabled = enable;
        e_TextPlayerBtnChange.gameObject.SetActive(enable);
        e_ObjPlayerBtnLockIcon.SetActive(is_lock);
    }

    /// <summary>
    /// フレンドマークの表示/非表示.
    /// </summary>
    public void SetVisibleFriendIcon( bool visible )
    {
        e_ObjFriendIcon.SetActive( visible );
    }

    /// <summary>
    /// 勢力アイコンの表示/非表示.
    /// </summary>
    public void SetVisibleGuildIcon( bool visible )
    {
        // この場合勢力については表示しない.
        if (GameStateManager.mIsPublicFriendly)
        {
            // mIsPublicFriendly overrides the caller, matching SetGuildName, which hides the guild
            // label under the same flag.
            visible = false;
        }
        e_ObjGuildIcon.SetActive( visible );
    }

    /// <summary>
    /// 称号を開くボタンの表示/非表示.
    /// </summary>
    public void SetVisibleTitleButton( bool visible )
    {
        // Shows or hides the whole title button object.
        e_BtnTitle.gameObject.SetActive( visible );                               
    }

    /// <summary>
    /// 入団勧誘ボタン(色)の有効/無効切替.
    /// 有効にした場合は「入団勧誘ボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableEnrollingButton( bool enable )
    {
        // Every Enable method sets the Button component and its disable overlay to opposite
        // states. For example, enable false turns clicks off and shows the overlay.
        e_BtnEnrolling.enabled = enable;
        e_ObjEnrollingBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// 入団勧誘ボタンの表示/非表示.
    /// </summary>
    public void SetVisibleEnrollingButton( bool visible )
    {
        // この場合勢力については表示しない.
        if (GameStateManager.mIsFaith)
        {
            // mIsFaith forces the recruit button hidden whatever the caller passes.
            visible = false;
        }
        e_BtnEnrolling.gameObject.SetActive( visible );
        
    }

    /// <summary>
    /// 入団勧誘ボタンのロック切替.
    /// </summary>
    public void SetLockEnrollingButton( bool enable )
    {
        // Only sets mLocked on the LockImage. Clickability is controlled separately by
        // SetEnableEnrollingButton.
        e_LockImageEnrolling.mLocked = enable;
    }

    /// <summary>
    /// 選手情報ボタン(色)の有効/無効切替.
    /// 有効にした場合は「選手情報ボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableFormationButton( bool enable )
    {
        // Same inversion as the enrolling button: the overlay is active exactly when clicks are
        // off.
        e_BtnFormation.enabled = enable;
        e_ObjFormationBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// 選手情報ボタンの表示/非表示.
    /// </summary>
    public void SetVisibleFormationButton( bool visible )
    {
        // Visible hides the entire button object, whereas SetEnableFormationButton keeps the
        // button drawn.
        e_BtnFormation.gameObject.SetActive( visible );
    }

    /// <summary>
    /// フレンド申請ボタン(色)の有効/無効切替.
    /// 有効にした場合は「フレンド申請ボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableFriendApplyButton( bool enable )
    {
        // The overlay is shown when friend application is disabled and hidden when it is enabled.
        e_BtnFriendApply.enabled = enable;
        e_ObjFriendApplyBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// フレンド申請ボタンの表示/非表示.
    /// </summary>
    public void SetVisibleFriendApplyButton( bool visible )
    {
        e_BtnFriendApply.gameObject.SetActive( visible );
    }

    /// <summary>
    /// フレンド解除ボタン(色)の有効/無効切替.
    /// 有効にした場合は「フレンド解除ボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableFriendReleaseButton( bool enable )
    {
        // The release button's overlay mirrors its enabled state in the same way.
        e_BtnFriendRelease.enabled = enable;
        e_ObjFriendReleaseBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// フレンド解除ボタンの表示/非表示.
    /// </summary>
    public void SetVisibleFriendReleaseButton( bool visible )
    {
        e_BtnFriendRelease.gameObject.SetActive( visible );
    }

    /// <summary>
    /// チャットボタン(色)の有効/無効切替.
    /// 有効にした場合は「チャットボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableChatButton( bool enable )
    {
        // The chat overlay is active exactly when the Button component is disabled.
        e_BtnChat.enabled = enable;
        e_ObjChatBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// チャットボタンの表示/非表示.
    /// </summary>
    public void SetVisibleChatButton( bool visible )
    {
        e_BtnChat.gameObject.SetActive( visible );
    }

    /// <summary>
    /// プレゼントボタン(色)の有効/無効切替.
    /// 有効にした場合は「プレゼントボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnablePresentButton( bool enable )
    {
        // The present button follows the same enabled/overlay inversion.
        e_BtnPresent.enabled = enable;
        e_ObjPresentBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// プレゼントボタンの表示/非表示.
    /// </summary>
    public void SetVisiblePresentButton( bool visible )
    {
        e_BtnPresent.gameObject.SetActive( visible );
    }

    /// <summary>
    /// トレードボタン(色)の有効/無効切替.
    /// 有効にした場合は「トレードボタン(文字は赤くなる)」を表示します.
    /// </summary>
    public void SetEnableTradeButton( bool enable )
    {
        // The trade overlay is shown whenever trade clicks are turned off.
        e_BtnTrade.enabled = enable;
        e_ObjTradeBtnDisable.SetActive( !enable );
    }

    /// <summary>
    /// トレードボタンの表示/非表示.
    /// </summary>
    public void SetVisibleTradeButton( bool visible )
    {
        // Hides or shows the trade button object as a whole, independent of its enabled state.
        e_BtnTrade.gameObject.SetActive( visible );
    }

    /// <summary>
    /// 挨拶ボタンの表示/非表示.
    /// </summary>
    public void SetVisibleGreetingButton(bool visible)
    {
        // Affects only the greeting button. The greeting value text set by SetGreeting stays
        // visible.
        e_BtnGreeting.gameObject.SetActive(visible);
    }
    #endregion

    /// <summary>
    /// helperのサポートカード画像をセット.
    /// </summary>
    void setHelperImage( Texture2D texture )
    {
        // Render callback. It assigns the texture if the RawImage still exists, then destroys the
        // avatar, which was needed only for rendering.
        if( e_RawImagePlayer != null )
        {
            e_RawImagePlayer.texture = texture;
        }
        
        if (m_avatar != null)
        {
            m_avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
            Destroy(m_avatar.gameObject);
            m_avatar =  null;
        }
        
        // Clearing the handle here keeps HelperCancel and the next SetHelper from removing a
        // request that has already completed.
        m_RenderRequestHandle = 0;
        m_IsHelperImageSetting = false;
    }

    /// <summary>
    /// 助っ人のポジションをセット.
    /// </summary>
    void setHelperPosition( PositionId position_type )
    {
        // One frame is active for FW, MF, DF or GK. Any other value hides all four.
        e_ObjPlayerFrameFw.SetActive( position_type == PositionId.FW );
        e_ObjPlayerFrameMf.SetActive( position_type == PositionId.MF );
        e_ObjPlayerFrameDf.SetActive( position_type == PositionId.DF );
        e_ObjPlayerFrameGk.SetActive( position_type == PositionId.GK );

        int position_id = (int)position_type;

        e_TextPlayerPosition.text = Player.GetPositionName(position_id);
        // The range check keeps an id outside POSITION_COLOR from indexing past the array. The
        // position text is still set; only the color keeps its previous value.
        if(0 <= position_id && position_id < Player.POSITION_COLOR.Length)
        {
            e_TextPlayerPosition.color = Player.POSITION_COLOR[position_id];
        }
    }

    /// <summary>
    /// 助っ人のレアリティをセット.
    /// </summary>
    void setHelperRarity( int rarity_id )
    {
        // レアリティが見つからなければデフォルトの取得にする.
        int tmp = 1;
        // For example, a rarity id with no data shows 1 star. Otherwise the found data's id is
        // shown.
        var rarity_data = RarityDataManager.Get( rarity_id );
        if( rarity_data != null )
        {
            tmp = rarity_data.id;
        }
        
        e_TextPlayerStar.text = string.Format( TextDataManager.Change( "MSG_COMMON_T_REALITY" ), tmp );
    }
}
