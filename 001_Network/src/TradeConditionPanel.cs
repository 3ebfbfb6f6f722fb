/*
 * Shows one side's trade condition, either a footballer or an item, in a single panel. One of the
 * two SetTradeCondition overloads stores the condition. It then fills or hides the player and item
 * sections through setPlayerInfoAll and setItemInfoAll, and enables the profile button only for a
 * footballer. For a footballer it also builds a copy of the footballer record and an avatar whose
 * Player component feeds the profile window. OnDestroy releases that avatar, and the cancel button
 * asks the registered CanvasTrade to remove this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using A;

//-==========================================================================================
// 
//      トレードの体制情報を表示するクラス
// 
//-==========================================================================================
public class TradeConditionPanel : MonoBehaviour
{
    //
    // public
    // 
    public Button   e_ButtonProfile;    // プロフィールボタン
    /// <summary>
    /// Shown or hidden only through SetVisibleCancelButton.
    /// </summary>
    public GameObject e_ObjCancelButton;

    // プレイヤー情報
    public GameObject e_ObjPlayerInfo;
    public GameObject e_ObjPlayerFlag;
    public GameObject e_ObjPlayerPosition;
    public GameObject e_ObjPlayerSpecialty;
    public GameObject e_ObjPlayerRarity;
    public Text       e_TextPlayerLevel;
    public Text       e_TextPlayerLevelValue;
    public Text       e_TextPlayerLevelLimit;
    public Text       e_TextPlayerNameAndYear;
    public Text       e_TextPlayerParameter;
    public Text       e_TextPlayerAwake;

    // アイテム情報
    public GameObject e_ObjItemInfo;
    public GameObject e_ObjItemFrame;
    public GameObject e_ObjItemImage;
    public Text       e_TextItemName;
    public Text       e_TextItemNum;


    //
    // private
    // 
    CanvasTrade                     m_canvasTrade = null;    // トレードのキャンバス
    /// <summary>
    /// Set by the item overload. While either this or m_tradePlayerInfo is set, first-time calls to
    /// both overloads are ignored.
    /// </summary>
    UserTradeItem                   m_tradeItem = null;  // トレードのアイテム
    /// <summary>
    /// Also returned by GetTradePlayer. Whether it is null decides if the profile button is
    /// enabled.
    /// </summary>
    private TradePlayerInfo             m_tradePlayerInfo = null;   // トレードの選手情報
    /// <summary>
    /// Player component of m_avatar. OnClickProfile does nothing while this is null.
    /// </summary>
    private Player                  m_player = null;             // 個人情報
    /// <summary>
    /// Created once per panel in SetTradeCondition and released in OnDestroy.
    /// </summary>
    private PlayerAvatar.AvatarController   m_avatar = null;            // Avatar情報
    /// <summary>
    /// The record shown and passed to the profile window. For an owned footballer it is a new
    /// object built from the source's ids and filled with ParamCopyFrom, so the name written back
    /// by the profile callback lands on this object.
    /// </summary>
    private OwnedFootballerData             m_tradeOwnedFootballerData = null;
    /// <summary>
    /// Selects the profile window mode, and whether setPlayerInfoAll may show
    /// other_user_footballer_name instead of the master name.
    /// </summary>
    private ProfileWindow.Type              m_profileType = ProfileWindow.Type.TRADE;

    //===========================================================
    // 
    //      最初の初期化
    // 
    //===========================================================
    void OnEnable()
    {
        // このクラスをインスタンス化した時 or 表示状態から再度表示状態になった時

        // 文言
        if(e_TextPlayerLevel != null){
            // Runs on every enable, so the label is refreshed each time the panel is shown again.
            e_TextPlayerLevel.text = TextDataManager.Change( "MSG_COMMON_T_LEVEL" );
        }
    }
    
    //===========================================================
    // 
    //      終了処理
    // 
    //===========================================================
    virtual protected void OnDestroy()
    {
        // The avatar is cleaned with the Normal access flag before the reference is dropped, so a
        // destroyed panel does not leave it behind.
        if(m_avatar != null){
            m_avatar.CleanAvatar( PlayerAvatar.AvatarController.AccessFlag.Normal );
            m_avatar = null;
        }
        
        e_ObjPlayerFlag = null;
        e_ObjPlayerPosition = null;
        e_ObjPlayerSpecialty = null;
        e_ObjPlayerRarity = null;
        e_ObjItemImage = null;

        if( m_tradeOwnedFootballerData != null ){
            m_tradeOwnedFootballerData = null;
        }
    }

    //===========================================================
    // 
    //      トレードのキャンバスを登録する
    // 
    //===========================================================
    public void SetCanvasTrade( CanvasTrade canvas_trade )
    {
        this.m_canvasTrade = canvas_trade;
    }

    //-----------------------------------------------
    //  「取り消し」を表示するかどうかの設定
    //-----------------------------------------------
    public void SetVisibleCancelButton( bool is_visible )
    {
        if(e_ObjCancelButton != null){
            e_ObjCancelButton.SetActive( is_visible );
        }
    }

    //===========================================================
    // 
    //      トレード情報登録
    // 
    //===========================================================
    public void SetTradeCondition( TradePlayerInfo trade_player_info, OtherUser other_user = null, bool reload = false )
    {
        // Without reload only the first condition is accepted. With reload the guard is skipped
        // and the footballer can be replaced, but m_tradeItem is not cleared.
        if( !reload ){
            if( trade_player_info == null || m_tradePlayerInfo != null || m_tradeItem != null ){
                return;
            }
        }

        m_tradePlayerInfo = trade_player_info;

        // Only two sources are handled. An owned footballer is copied, and a gift-box entry is
        // converted by TradeUtil using other_user. When neither applies,
        // m_tradeOwnedFootballerData keeps its previous value, which is null on a first call, so
        // the player section ends up hidden.
        if( m_tradePlayerInfo.IsOwnedFootballer() ){
            OwnedFootballerData ownedFootballer = m_tradePlayerInfo.GetOwnedFootballerData();
            m_tradeOwnedFootballerData = new OwnedFootballerData(
                ownedFootballer.id ,
                ownedFootballer.user_id ,
                ownedFootballer.footballer_type ,
                ownedFootballer.footballer_id
            );
            m_tradeOwnedFootballerData.ParamCopyFrom( ownedFootballer );
            m_profileType = ProfileWindow.Type.TRADE;
        }
        else if( m_tradePlayerInfo.IsUserBox() ){
            m_tradeOwnedFootballerData = TradeUtil.CreateOwnedFootballerData( m_tradePlayerInfo.GetUserBox() ,other_user );
            m_profileType = ProfileWindow.Type.PRESENT_BOX;
            
            if(m_tradeOwnedFootballerData != null){
                // A record built from a gift box is marked tradable by setting other_can_trade to
                // 1.
                m_tradeOwnedFootballerData.other_can_trade = 1;
            }
        }

        // 選手の生成
        if( m_player == null && m_tradeOwnedFootballerData != null ){
            if( m_avatar == null ){
                // The avatar is created under this panel's transform.
                m_avatar = m_tradeOwnedFootballerData.CreateAvatar( transform ,other_user, true, 0 );

                if( m_avatar != null ){
                    m_player = m_avatar.gameObject.GetComponent<Player>();
                }
            }

            // The ids are set only when the avatar and its Player component were created.
            if( m_player != null ){
                m_player.m_OwnedFootballerID = m_tradeOwnedFootballerData.id;
                m_player.mUserFootballerName = m_tradeOwnedFootballerData.other_user_footballer_name;
            }
        }else if( m_player != null ){
            m_player.mUserFootballerName = m_tradeOwnedFootballerData.other_user_footballer_name;
        }

        if( m_tradeOwnedFootballerData != null ){
            // Overrides the type chosen above: a record with id 0 has no owned id and opens as
            // PRESENT_BOX, so a gift-box entry with a non-zero id ends up as TRADE.
            m_profileType = ( m_tradeOwnedFootballerData.id != 0 )? ProfileWindow.Type.TRADE : ProfileWindow.Type.PRESENT_BOX;
        }

        // 選手の表示
        setPlayerInfoAll( m_tradeOwnedFootballerData );

        // アイテム非表示
        setItemInfoAll( null );

        updateProfileButton();
    }

    //===========================================================
    // 
    //      トレードのアイテム登録
    // 
    //===========================================================
    public void SetTradeCondition( UserTradeItem trade_item )
    {
        // This overload has no reload path. Any stored player or item, or a null item, makes it
        // return without changes.
        if( trade_item == null || m_tradePlayerInfo != null || m_tradeItem != null ){
            return;
        }

        this.m_tradeItem = trade_item;

        // 選手は非表示
        setPlayerInfoAll( null );

        // アイテムの適用と表示
        setItemInfoAll( m_tradeItem );

        updateProfileButton();
    }

    //===========================================================
    // 
    //      トレードで選手を使っているか
    // 
    //===========================================================
    public TradePlayerInfo GetTradePlayer()
    {
        // Null when the condition is an item or nothing has been set.
        return m_tradePlayerInfo;
    }

    //===========================================================
    // 
    //      トレードでアイテムを使っているか
    // 
    //===========================================================
    public UserTradeItem GetTradeItem()
    {
        return m_tradeItem;
    }

    //
    // メソッド
    // 
    //-----------------------------------------------
    //  選手の情報を全部登録し、表示する
    //-----------------------------------------------
    void setPlayerInfoAll( OwnedFootballerData owned_footballer )
    {
        bool is_visible = false;
        // The section is shown only when both the record and its commonData exist. Otherwise it is
        // hidden and the previous texts are left in place.
        if( owned_footballer != null && owned_footballer.commonData != null ){
            is_visible = true;
            setPlayerFlag( owned_footballer.commonData.nationality_id );
            setPlayerPosition( owned_footballer.commonData.position_id );
            setPlayerSpecialty( owned_footballer.commonData.other_pc_footballers_specialty_id );
            setPlayerRarity( owned_footballer.commonData.rarity_id );
            setPlayerLevel( owned_footballer.level );
            setPlayerLevelLimit( owned_footballer.limit_break );
            
            // Example: a TRADE record whose other_user_footballer_name is set shows that name. A
            // PRESENT_BOX record, or a record without that name, shows commonData.name. Both use
            // the master playing_year.
            if( m_profileType == ProfileWindow.Type.TRADE && owned_footballer.other_user_footballer_name != null ){
            	setPlayerNameAndYear( owned_footballer.other_user_footballer_name, owned_footballer.commonData.playing_year );
            }else{
            	setPlayerNameAndYear( owned_footballer.commonData.name, owned_footballer.commonData.playing_year );
            }

            setPlayerParameter( owned_footballer.GetTotal() );
            setPlayerAwake( owned_footballer.awake_level );
        }
        setVisiblePlayerInfo( is_visible );
    }
    
    //-----------------------------------------------
    //  アイテムの情報を全部登録し、表示する
    //-----------------------------------------------
    void setItemInfoAll( UserTradeItem trade_item )
    {
        bool is_visible = false;
        // A null item hides the item section without touching its texts.
        if( trade_item != null ){
            is_visible = true;
            setItemInfo( trade_item.item_id, trade_item.item_count );
        }
        setVisibleItemInfo( is_visible );
    }

    //-----------------------------------------------
    //  プロフィールボタンの状態更新
    //-----------------------------------------------
    void updateProfileButton()
    {
        // Only a footballer condition enables the button. It sets the component's enabled flag,
        // not interactable.
        setEnableProfileButton( (m_tradePlayerInfo == null)? false : true );
    }

    //
    // デリゲート（プロフィールボタンを押した時）
    // 
    public void OnClickProfile()
    {
        // Before opening the window, the Player gets the bench position id and then the record's
        // parameters and five skill ids, so the window reads current data.
        if(m_player != null){
            ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
            if(profile_window != null){
                Sound.PlayDecideSE();

                // プロフィール詳細を表示/表示にするために条件を追加
                m_player.mPositionID = ProfileWindow.BENCH_POSISION_ID;
                if(m_tradeOwnedFootballerData != null){
					m_player.SetParameter( m_tradeOwnedFootballerData );
					CommonFootballerData common_data = m_tradeOwnedFootballerData.commonData;
					m_player.SetSkill( common_data.skill_id1 ,common_data.skill_id2 ,common_data.skill_id3 ,common_data.setplay_skill_id, common_data.passive_skill_id );
                }
				
				// Only TRADE profiles pass the footballer record to the window; PRESENT_BOX
				// gets null.
				OwnedFootballerData ofd = ( m_profileType == ProfileWindow.Type.TRADE )? m_tradeOwnedFootballerData : null;
				profile_window.Init(
                    m_player,
                    delegate( Player player )
                    {
                        // When the window returns a Player, its mUserFootballerName is written
                        // back to the record and the player section is redrawn. The window is
                        // deleted in either case.
                        if( player != null ){
                            m_tradeOwnedFootballerData.other_user_footballer_name = player.mUserFootballerName;
                        	setPlayerInfoAll( m_tradeOwnedFootballerData );
                        }
                        ProfileWindow.DeleteProfileWindow(profile_window);
                    },
                    m_profileType,
                    null,
                    true,   // xトレード中はOKボタンのみ
                    null,   // xトレード中はカスケード不要
                    ofd
                );
            }
        }
    }
    
    //  デリゲート（取り消しボタン）
    public void OnClickCancel()
    {
        // Without a canvas registered through SetCanvasTrade the click does nothing, not even the
        // sound.
        if( m_canvasTrade != null ){
            Sound.PlayCancelSE();
            m_canvasTrade.RemoveMyCondition( this );
        }
    }

    //-----------------------------------------------
    //  国旗の登録
    //-----------------------------------------------
    void setPlayerFlag( int nationality_id )
    {
        if(e_ObjPlayerFlag != null){
            GameCommonManager.SetNationalityImage( e_ObjPlayerFlag,nationality_id ,true );
        }
    }

    //-----------------------------------------------
    //  ポジションの登録
    //-----------------------------------------------
    void setPlayerPosition( A.FootballerPosition position_id )
    {
        if(e_ObjPlayerPosition != null){
            GameCommonManager.SetPositionImage( e_ObjPlayerPosition,position_id );
        }
    }

    //-----------------------------------------------
    //  特化の登録
    //-----------------------------------------------
    void setPlayerSpecialty( int id )
    {
        if(e_ObjPlayerSpecialty != null){
            // The object stays visible only if SetRarityShortImage reports that an image was set
            // for this id.
            bool is_visible = GameCommonManager.SetRarityShortImage( e_ObjPlayerSpecialty,id );
            e_ObjPlayerSpecialty.SetActive( is_visible );
        }
    }
    
    //-----------------------------------------------
    //  レアリティの登録
    //-----------------------------------------------
    void setPlayerRarity( int id )
    {
        if(e_ObjPlayerRarity != null){
            GameCommonManager.SetRareStarImage( e_ObjPlayerRarity, id );
        }
    }

    //-----------------------------------------------
    //  選手のレベルを登録する
    //-----------------------------------------------
    void setPlayerLevel( int level )
    {
        if(e_TextPlayerLevelValue != null){
            // The level number is formatted into the MSG_COMMON_T_LEVELNUM text.
            e_TextPlayerLevelValue.text = CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_T_LEVELNUM" ), level );
        }
    }
    
    //-----------------------------------------------
    //  選手の限界突破回数を登録する
    //-----------------------------------------------
    void setPlayerLevelLimit( int limit )
    {
        if(e_TextPlayerLevelLimit != null){
            e_TextPlayerLevelLimit.text = CommonUtil.Format( TextDataManager.Change( "MSG_TRADE_T_LIMITUPPER" ), limit );
            // The text is filled but the label is set inactive, so the limit-break count is not
            // shown.
            e_TextPlayerLevelLimit.gameObject.SetActive( false );
        }
    }
    
    //-----------------------------------------------
    //  選手の名前と出場年を登録する
    //-----------------------------------------------
    void setPlayerNameAndYear( string name, string year )
    {
        if(e_TextPlayerNameAndYear != null){
            e_TextPlayerNameAndYear.text = CommonUtil.Format(
                TextDataManager.Change( "MSG_COMMON_T_PLAYERNAME" ),
                name,
                year
            );
        }
    }
    
    //-----------------------------------------------
    //  選手の総合を登録する
    //-----------------------------------------------
    void setPlayerParameter( int param )
    {
        if(e_TextPlayerParameter != null){
            e_TextPlayerParameter.text = CommonUtil.Format( TextDataManager.Change( "MSG_TRADE_T_PLAYERPOWER" ), param );
        }
    }

    //-----------------------------------------------
    //  選手の覚醒を登録する
    //-----------------------------------------------
    void setPlayerAwake( int awake )
    {
        if(e_TextPlayerAwake != null){
            e_TextPlayerAwake.text = CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_T_PLAYER_AWAKE" ), awake );
            // The label shows only for a positive awake level. For example, 0 hides it and 2 shows
            // it.
            e_TextPlayerAwake.gameObject.SetActive( awake > 0 );
        }
    }

    //-----------------------------------------------
    //  取引アイテムをセットする
    //-----------------------------------------------
    void setItemInfo( int item_id, int num )
    {
        if(e_ObjItemImage != null){
            // The image object is hidden when SetItemImage reports that no image was set for
            // item_id.
            bool is_visible = GameCommonManager.SetItemImage( e_ObjItemImage,item_id ,true );
            e_ObjItemImage.SetActive( is_visible );
        }
        if(e_TextItemName != null){
            GameCommonManager.SetItemName( e_TextItemName.gameObject ,item_id );
        }
        if(e_TextItemNum != null){
            // The count is formatted into MSG_COMMON_T_ITEMNUM. The item name is set on the text's
            // GameObject by GameCommonManager.
            e_TextItemNum.text = CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_T_ITEMNUM" ), num );
        }
    }

    //-----------------------------------------------
    //  プロフィールボタンの有効化
    //-----------------------------------------------
    void setEnableProfileButton( bool is_enable )
    {
        if(e_ButtonProfile != null){
            e_ButtonProfile.enabled = is_enable;
        }
    }
    
    //-----------------------------------------------
    //  アイテム情報の表示状態を変える
    //-----------------------------------------------
    void setVisibleItemInfo( bool is_visible )
    {
        if(e_ObjItemInfo != null){
            e_ObjItemInfo.SetActive( is_visible );
        }
    }

    //-----------------------------------------------
    //  プレイヤー情報の表示状態を変える
    //-----------------------------------------------
    void setVisiblePlayerInfo( bool is_visible )
    {
        if(e_ObjPlayerInfo != null){
            e_ObjPlayerInfo.SetActive( is_visible );
        }
    }

}
