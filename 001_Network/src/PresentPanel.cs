/*
 * Shows one row of a user box list, bound either to a pending UserBox (type PRESENT) or to a
 * UserBoxHistory record (types RECEIPT and DISPATCH). SetType must come before SetUserBoxData or
 * SetUserBoxHistoryData, because each data setter runs setParam at once and setParam reads m_type.
 * setParam picks the target fields from the record, fills the item or footballer visuals through
 * setCommonParam, then applies the layout for the current type. Item textures sit in a static
 * dictionary shared by every panel until ClearItemTextureCache runs. SetMove starts a slide upward
 * by one row height, driven by Update and polled through IsMoveEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class PresentPanel : MonoBehaviour {
    public GameObject eItemObject;
    public Text eItemName;

    public RawImage eItemImage;
    public GameObject ePosition;
    public GameObject eRareStar;
    public GameObject eRare;
    public Text eName;

    public GameObject eNationality;
    public RemainingTime e_RemainTime;
    public Text eTextA01;
    public Text eTextB02;
    public Text eTextB03;
    public GameObject eTextLimitBase;
    public GameObject eTextReasonsBase;
    public GameObject eTextReceiptBase;
    public GameObject eTextDispatchBase;
    public GameObject eGetBtn;
    public GameObject eSellBtn;
    public Text eGetBtnText;
    public Text eSellBtnText;


    private UserBox m_userBox;
    private UserBoxHistory m_userBoxHistory;
    public RectTransform eRectTransform;

    public Button e_WindowButton;
    
    private UserBoxScene m_userBoxScene;
    /// <summary>
    /// Fraction of the row height moved per second: 4 covers a full row in about 0.25 s.
    /// </summary>
    static readonly float MOVE_SPEED = 4;
    private UserBoxScene.Type m_type = UserBoxScene.Type.PRESENT;

    private State m_state = State.NONE;
    /// <summary>
    /// Unscaled row height, read lazily from eRectTransform; 0 means not yet measured. Once
    /// non-zero it is never read again, so later size changes are not picked up.
    /// </summary>
    private float m_contentsOneHeight = 0f;
    /// <summary>
    /// Distance covered so far in the current slide, reset by SetMove and compared against
    /// m_contentsOneHeight to end the slide.
    /// </summary>
    private float m_moveHeight = 0f;

    /// <summary>
    /// Shared by all panels and keyed by item id. A null texture is stored as well when both loads
    /// fail, so a failed id is not retried until the cache is cleared.
    /// </summary>
    private static Dictionary<int, Texture> s_iconTextureCache;

    void OnDestroy(){
        eItemImage = null;
    }

	/// <summary>
	/// Returns the cached unscaled height times the local y scale, e.g. height 120 at scale 0.5
	/// gives 60.
	/// </summary>
	public float GetContentsHeight() {
		if( m_contentsOneHeight == 0f ) {
			m_contentsOneHeight = eRectTransform.rect.height;
		}
		return m_contentsOneHeight * eRectTransform.localScale.y;
	}
    /// <summary>
    /// Returns the cached texture for data.id, or loads it once and caches the result, which may be
    /// null.
    /// </summary>
    private Texture loadItemTexture(ItemData data)
	{

		int key = data.id;
			
		// The dictionary is created on first use and again after ClearItemTextureCache drops it.
		if (s_iconTextureCache == null) {
			s_iconTextureCache = new Dictionary<int, Texture>();
		}

		Texture texture = null;

		if (s_iconTextureCache.ContainsKey(key)) {
			texture = s_iconTextureCache[key];
		}else{
			// アイコン画像と選手画像の両方があり得るため、アイコン画像を先に試す
			texture = data.LoadIcon();

			if( texture == null ) {
				texture = data.LoadTexture();
			}
			
			s_iconTextureCache.Add(key, texture);
		}
		
		return texture;
	}
	
	/// <summary>
	/// Drops the whole dictionary; the next loadItemTexture call builds a fresh one.
	/// </summary>
	public static void ClearItemTextureCache()
	{
		if (s_iconTextureCache != null) {
			s_iconTextureCache.Clear();
			s_iconTextureCache = null;
		}
	}

	//プレゼント理由
	private enum PresentReason {
		/// <summary>
		/// These values are compared with present_reason_id; only these four reasons get a club
		/// name inserted into the reason text.
		/// </summary>
		FRIEND_PRESENT = 21,
		INVITE_OUEN = 22,
		INVITE_LEVEL_UP = 23,
		SEND_PRESENT = 42,
    }

	//受取方法
	private enum ReceiveType {
		/// <summary>
		/// Compared with receive_type in setReceiptParam; TRADE has no branch of its own and gets
		/// the OPEN wording.
		/// </summary>
		OPEN = 1,
		SELL = 2,
		ABSORB = 3,
		TRADE = 4,
	}

	//送付方法
	private enum SendType {
		/// <summary>
		/// Compared with send_type in setDispatchParam to choose the sender line.
		/// </summary>
		PRESENT = 1,
		TRADE = 2,
		UNION = 3,
	}


	/// <summary>
	/// Looks up the reason master by the id on whichever record the current type uses, and returns
	/// an empty string when no master row exists. setParam has already checked that this record is
	/// non-null for the type.
	/// </summary>
	private string getPresentReasonsText()
	{
		string strText = string.Empty;

		switch( m_type ) {
		case UserBoxScene.Type.PRESENT:
		{
				PresentReasonsData presentReasonsData = PresentReasonsDataManager.Get( m_userBox.present_reason_id );
				if( presentReasonsData != null ) {
					strText = presentReasonsData.text;

					// Any other reason id keeps the master text without formatting.
					switch((PresentReason)m_userBox.present_reason_id ) {
						case PresentReason.FRIEND_PRESENT:
						case PresentReason.INVITE_OUEN:
						case PresentReason.SEND_PRESENT:
						{
							strText = TextFormatter.Format(strText, m_userBox.send_club_name);
						}
						break;
						case PresentReason.INVITE_LEVEL_UP:
						{
							// For a level-up invite with no sender name (null or empty), the
							// player's own club name is used instead.
							if(m_userBox.send_club_name != null && m_userBox.send_club_name.Length >0) {
								strText = TextFormatter.Format(strText, m_userBox.send_club_name);
							}else{
								strText = TextFormatter.Format(strText, GameStateManager.mUserData.mValue.club_name);
							}
						}
						break;
					}
				}
			}
			break;
		case UserBoxScene.Type.RECEIPT:
		case UserBoxScene.Type.DISPATCH:
		{
				PresentReasonsData presentReasonsData = PresentReasonsDataManager.Get( m_userBoxHistory.present_reason_id );
				if( presentReasonsData != null ) {
					strText = presentReasonsData.text;

					switch((PresentReason)m_userBoxHistory.present_reason_id ) {
					case PresentReason.FRIEND_PRESENT:
					case PresentReason.INVITE_OUEN:
					case PresentReason.SEND_PRESENT:
						{
							strText = TextFormatter.Format(strText, m_userBoxHistory.send_club_name);
						}
						break;
					case PresentReason.INVITE_LEVEL_UP:
						{
							if(m_userBoxHistory.send_club_name != null && m_userBoxHistory.send_club_name.Length >0) {
								strText = TextFormatter.Format(strText, m_userBoxHistory.send_club_name);
							}else{
								strText = TextFormatter.Format(strText, GameStateManager.mUserData.mValue.club_name);
							}
						}
						break;
					}
				}
			}
			break;
		}

		return strText;
	}

	/// <summary>
	/// Until this is set, the receive and sell handlers only play the sound.
	/// </summary>
	public void SetUser(UserBoxScene scene) {
		m_userBoxScene = scene;
	}

	/// <summary>
	/// Call before the data setters; changing the type afterwards does not redraw the row.
	/// </summary>
	public void SetType(UserBoxScene.Type type) {
		m_type = type;
	}

	//ポジション設定
	private void setPositionType(int position) {
		// 0 means no position and hides the icon; any other value is cast to PositionId.
		if (position == 0) {
			ePosition.SetActive (false);
		} else {
			ePosition.SetActive (true);
			GameCommonManager.SetPositionImage (this.ePosition, (PositionId)position);
		}
	}

	private void setRareStar(int rare) {

		// 0 hides the stars; any other value is passed on as the rarity.
		if (rare != 0) {
			eRareStar.SetActive (true);
			GameCommonManager.SetRareStarImage (eRareStar, rare);
		} else {
			eRareStar.SetActive (false);
		}
	}

	private void setNationality(int nationality) {
		// 0 hides the flag.
		if (nationality != 0) {
			eNationality.SetActive(true);
			GameCommonManager.SetNationalityImage (eNationality, nationality, true);
		} else {
			eNationality.SetActive (false);
		}
	}



	/// <summary>
	/// Clears the history record so GetId, the buttons and OnButtonClickInfo act on this box only.
	/// It also measures the row height so a later SetMove has a distance to cover.
	/// </summary>
	public void SetUserBoxData(UserBox data) {
		m_userBox = data;
        m_userBoxHistory = null;

		if( m_contentsOneHeight == 0f ) {
			m_contentsOneHeight = eRectTransform.rect.height;
		}

		setParam ();
	}

	/// <summary>
	/// Clears the box, so GetId returns -1 and the receive, sell and info handlers do nothing for
	/// this row.
	/// </summary>
	public void SetUserBoxHistoryData(UserBoxHistory data) {
		m_userBoxHistory = data;
		m_userBox = null;

		if( m_contentsOneHeight == 0f ) {
			m_contentsOneHeight = eRectTransform.rect.height;
		}

		setParam ();
	}

    //表示位置を指定
    public void SetPos( float x, float y )
    {
        eRectTransform.anchoredPosition = new Vector2( x, y );
    }

    public Vector2 GetPos()
    {
        return eRectTransform.anchoredPosition;
    }

    /// <summary>
    /// Target type 2 is an item, 1 is a footballer id used directly, and 3 is a max-footballer id
    /// resolved to a footballer. is_sell becomes true for a sellable item or a found footballer.
    /// Any other target type leaves the widgets as they were and is_sell false.
    /// </summary>
    private void setCommonParam(int target_type, int target_value, int cnt, out bool is_sell)
    {
		is_sell = false;

		if (target_type == 2) {
			// The item id is passed through the substitution table before the master lookup.
			ItemData itemData = ItemDataManager.Get (SubstituteItemDataManager.Substitute(target_value, true));
			setPositionType (0);
			setRareStar (0);
			setNationality (0);

			eRare.SetActive(false);

            eItemObject.SetActive(true);
            eItemImage.gameObject.SetActive(true);
            eName.gameObject.SetActive(false);
			bool is_load = false;
			if (itemData != null) {
				// The label is the item-name text followed by the count text, e.g. name plus "x3"
				// formatting of cnt.
				eItemName.text = TextFormatter.Format( TextDataManager.Change("MSG_USERBOX_T_ITEM"), itemData.name ) + 
					TextFormatter.Format( TextDataManager.Change("MSG_COMMON_T_ITEMNUM"), cnt.ToString());
                eItemImage.gameObject.SetActive(true);
				Texture texture = loadItemTexture (itemData);
				is_load = texture != null;
				if (is_load) {
					eItemImage.texture = texture;
				}
				if (itemData.can_sell > 0) {
					is_sell = true;
				}
			}
			// The image component is enabled only when a texture was found.
			eItemImage.enabled = is_load;
				
        } 
        //選手
		else if (target_type == 1 || target_type == 3 ) {

			int pc_footballer_id = 0;
			//選手マスターからpc_footballer_idを取得
			if( target_type == 1 ){
				pc_footballer_id = target_value;
			}else if( target_type == 3 ) {

                // Loads the whole master (-1) the first time it is needed while empty.
                if(MaxFootballerDataManager.Count == 0)
                {
                    MaxFootballerDataManager.Instance.Load(-1);//ALLで開く
                }

				MaxFootballerData maxfootballerdata = MaxFootballerDataManager.Get(target_value);
				if( maxfootballerdata != null ) {
					pc_footballer_id = maxfootballerdata.pc_footballer_id;
					// For type 3 the displayed count becomes the footballer level. If no master
					// row exists, the id stays 0 and the lookup below most likely finds nothing.
					cnt = maxfootballerdata.level;
				}				
			}
			// Substitution applies to both footballer paths before the footballer master lookup.
			pc_footballer_id = SubstituteFootballerDataManager.Substitute(pc_footballer_id, true);

			CommonFootballerData pcFootballerData = PcFootballerDataManager.Get( pc_footballer_id );
			if( pcFootballerData != null ) {

				setPositionType ( (int)pcFootballerData.position_id );

				setRareStar( (int)pcFootballerData.rarity_id );

				setNationality ( (int)pcFootballerData.nationality_id );
				eItemObject.SetActive(false);
				eItemImage.gameObject.SetActive(false);
				// The badge is shown only when SetRarityShortImage reports that it set an image
				// for the specialty id.
				if (!GameCommonManager.SetRarityShortImage(eRare, pcFootballerData.other_pc_footballers_specialty_id))
				{
					eRare.SetActive(false);
				}else{
					eRare.SetActive(true);
				}

				eName.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), pcFootballerData.name, pcFootballerData.playing_year);
                eName.gameObject.SetActive(true);
				is_sell = true;
			}
		}

		
	}

	/// <summary>
	/// Lays out a pending box. For items only, a countdown shows when the reason has a non-zero
	/// receive_limit_day, receive_end_time parses, and IsWithinTheTime returns true; every other
	/// case hides it.
	/// </summary>
	private void setPresentParam(int target_type, bool is_sell)
	{
		//アイテムの場合はユーザーボックスに入ってから時間をかけると消えてしまう
		if (target_type == 2) {
			DateTime time;
			PresentReasonsData presentReasonsData = PresentReasonsDataManager.Get( m_userBox.present_reason_id );
			if (presentReasonsData != null && presentReasonsData.receive_limit_day != 0
				&& DateTime.TryParse (m_userBox.receive_end_time, out time)) {
				TimeSpan time_span = new TimeSpan ();
				if (GameStateManager.IsWithinTheTime (0, null, m_userBox.receive_end_time, out time_span)) {
					e_RemainTime.SetType (RemainingTime.RemainingType.ABOUT_TIME, RemainingTime.WarningType.DAY_1);
					e_RemainTime.SetTime (0, m_userBox.receive_end_time, true);
					e_RemainTime.gameObject.SetActive (true);
					eTextLimitBase.SetActive (true);
				} else {
					e_RemainTime.gameObject.SetActive (false);
					eTextLimitBase.SetActive (false);
				}

			} else {
				e_RemainTime.gameObject.SetActive (false);
				eTextLimitBase.SetActive (false);
			}
		} else {
			e_RemainTime.gameObject.SetActive (false);
			eTextLimitBase.SetActive (false);
		}

		// In this layout the reason text is wrapped in the history message, unlike the history
		// layouts, which show it bare.
		eTextA01.gameObject.SetActive (true);
		eTextA01.text = TextFormatter.Format( TextDataManager.Change("MSG_USERBOX_T_HISTORY"), getPresentReasonsText() );
		eTextReasonsBase.SetActive (true);

		eTextB02.gameObject.SetActive(false);
		eTextReceiptBase.SetActive (false);

		eTextB03.gameObject.SetActive(false);
		eTextDispatchBase.SetActive (false);

		// Pending rows show the receive button and hide the sell button, which may be absent.
		eGetBtn.SetActive( true );
		if( eGetBtnText != null ) {
			eGetBtnText.text = TextDataManager.Change( "MSG_COMMON_B_RECEIVE_2" );
		}

		if( eSellBtn != null ) {
			eSellBtn.SetActive( false );
		}

	}

	/// <summary>
	/// Lays out a received history row: B02 shows when the box received it, and B03 shows when it
	/// was handled, worded by receive_type.
	/// </summary>
	private void setReceiptParam(int target_type)
	{
        eTextA01.text = string.Empty;

		eTextB02.gameObject.SetActive(true);
		eTextReceiptBase.SetActive (true);

		string daysText = string.Empty;
		string timeText = string.Empty;
		string msg1 = string.Empty;
		string msg2 = string.Empty;
		string msg3 = string.Empty;

		DateTime time;
		if( DateTime.TryParse( m_userBoxHistory.present_receive_time, out time ) ){
			time = LocalTimeZone.ConvertToLocalTime(time);
			daysText = time.ToString( TextDataManager.Change("MSG_COMMON_DAYS_01") );
			timeText = time.ToString( TextDataManager.Change("MSG_COMMON_TIME_01") );
			msg1 = TextDataManager.Change("MSG_USERBOX_B_USERBOXTIME");
			msg2 = TextDataManager.Change("MSG_USERBOX_B_USERBOXTIME_01");
			msg3 = TextDataManager.Change("MSG_USERBOX_B_USERBOXTIME_02");
		}
		// If the time fails to parse, every piece is empty and so is the line.
		eTextB02.text = TextFormatter.Format( msg1, daysText ) + TextFormatter.Format( msg2, timeText ) + msg3;


		eTextB03.gameObject.SetActive(true);
		eTextDispatchBase.SetActive (true);

		daysText = string.Empty;
		if( DateTime.TryParse( m_userBoxHistory.created, out time ) ){
			time = LocalTimeZone.ConvertToLocalTime(time);
			daysText = time.ToString( TextDataManager.Change("MSG_COMMON_DAYS_01") );
			timeText = time.ToString( TextDataManager.Change("MSG_COMMON_TIME_01") );
		}

		// The wording is chosen by how the entry left the box.
		ReceiveType type = (ReceiveType)m_userBoxHistory.receive_type;

		if( type == ReceiveType.OPEN ) {
			msg1 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME");
			msg2 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME_01");
			msg3 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME_02");
		}else if(type == ReceiveType.SELL){
			// Selling uses separate wording for items (target type 2) and for everything else.
			if (target_type == 2) {
				msg1 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME2");
				msg2 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME2_01");
				msg3 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME2_02");
			} else {
				msg1 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME4");
				msg2 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME4_01");
				msg3 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME4_02");
			}
		}else if(type == ReceiveType.ABSORB){
			msg1 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME3");
			msg2 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME3_01");
			msg3 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME3_02");
		}else{
			msg1 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME");
			msg2 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME_01");
			msg3 = TextDataManager.Change("MSG_USERBOX_T_GETHISTORYTIME_02");
		}

		eTextB03.text = TextFormatter.Format( msg1, daysText ) + TextFormatter.Format( msg2, timeText ) + msg3;


		eTextA01.gameObject.SetActive(true);
		// The reason text is shown without the history wrapper used for pending rows.
		eTextA01.text = getPresentReasonsText( );
		eTextReasonsBase.SetActive (true);
		e_RemainTime.gameObject.SetActive(false);
		eTextLimitBase.SetActive (false);

		// History rows offer no receive or sell action.
		eGetBtn.SetActive( false );

		if( eSellBtn != null ) {
			eSellBtn.SetActive( false );
		}
	}

	/// <summary>
	/// Lays out a sent history row: the reason line, the send time in B03, and no receipt line or
	/// buttons.
	/// </summary>
	private void setDispatchParam()
	{
        eTextA01.text = string.Empty;

		eTextA01.gameObject.SetActive(true);
		SendType type = (SendType)m_userBoxHistory.send_type;
		switch( type ) {
		case SendType.PRESENT:
			eTextA01.text = TextFormatter.Format( TextDataManager.Change("MSG_USERBOX_T_SENDHISTORY1"), m_userBoxHistory.send_club_name );
			break;
		case SendType.TRADE:
			eTextA01.text = TextFormatter.Format( TextDataManager.Change("MSG_USERBOX_T_SENDHISTORY2"), m_userBoxHistory.send_club_name );
			break;
		case SendType.UNION:
			eTextA01.text = TextDataManager.Change("MSG_USERBOX_T_SENDHISTORY3");
			break;
		}


		eTextB03.gameObject.SetActive(true);
		eTextDispatchBase.SetActive (true);

		string daysText = string.Empty;
		string timeText = string.Empty;
		string msg1 = string.Empty;
		string msg2 = string.Empty;
		string msg3 = string.Empty;

		DateTime time;
		// Without a parsable send time, every part of the B03 line stays empty.
		if( DateTime.TryParse( m_userBoxHistory.present_send_time, out time ) ){
			time = LocalTimeZone.ConvertToLocalTime(time);
			daysText = time.ToString( TextDataManager.Change("MSG_COMMON_DAYS_01") );
			timeText = time.ToString( TextDataManager.Change("MSG_COMMON_TIME_01") );
			msg1 = TextDataManager.Change("MSG_USERBOX_T_SENDHISTORYTIME");
			msg2 = TextDataManager.Change("MSG_USERBOX_T_SENDHISTORYTIME_01");
			msg3 = TextDataManager.Change("MSG_USERBOX_T_SENDHISTORYTIME_02");
		}
		eTextB03.text = TextFormatter.Format( msg1, daysText ) + TextFormatter.Format( msg2, timeText ) + msg3;


		eTextA01.gameObject.SetActive(true);
		eTextA01.text = getPresentReasonsText( );
		eTextReasonsBase.SetActive (true);
		e_RemainTime.gameObject.SetActive(false);
		eTextLimitBase.SetActive (false);

		eTextB02.gameObject.SetActive(false);
		eTextReceiptBase.SetActive (false);

		eGetBtn.SetActive( false );

		if( eSellBtn != null ) {
			eSellBtn.SetActive( false );
		}
	}


	//パラメーター設定
	private void setParam()
	{
		// Reads target type, value and count from the record that matches m_type. It returns
		// without touching the UI when that record is null or the type is none of the three.
		int target_type = 0;
		int target_value = 0;
		int cnt = 0;
		bool is_history = false;

		if (m_type == UserBoxScene.Type.PRESENT && m_userBox != null) {
			target_type = m_userBox.target_type;
			target_value = m_userBox.target_value;
			cnt = m_userBox.cnt;
		} else if (m_type == UserBoxScene.Type.RECEIPT || m_type == UserBoxScene.Type.DISPATCH) {
			if (m_userBoxHistory != null) {
				target_type = m_userBoxHistory.target_type;
				target_value = m_userBoxHistory.target_value;
				cnt = m_userBoxHistory.cnt;
				is_history = true;
			} else {
				return;
			}
		} else {
			return;
		}

		//WindowButton
		if (e_WindowButton != null) {
			// The row's window button works only on pending rows whose target is one of the two
			// footballer kinds from the constants table.
			if (!is_history
				&& (target_type == GameConstantDataManager.Get ("TARGET_TYPE_PC_FOOTBALLER").intValue ||
				target_type == GameConstantDataManager.Get ("TARGET_TYPE_MAX_FOOTBALLER").intValue)) {
					e_WindowButton.enabled = true;
			}else{
					e_WindowButton.enabled = false;
			}
		}

		bool is_sell = false;

		// The common visuals must be filled before the type layout, which only adds text, timers
		// and buttons.
		setCommonParam (target_type, target_value, cnt, out is_sell);

		switch ( m_type ) {
		case UserBoxScene.Type.PRESENT:
			setPresentParam (target_type, is_sell);
			break;
		case UserBoxScene.Type.RECEIPT:
			setReceiptParam( target_type );
			break;
		case UserBoxScene.Type.DISPATCH:
			setDispatchParam ();
			break;
		}
	}

    /// <summary>
    /// While in MOVE, raises the row each frame until it has risen exactly one row height.
    /// </summary>
    void Update()
    {
        switch( m_state ) {
            case State.NONE:
            {
				//なにもしない
            }
            break;
            case State.MOVE:
            {
                float move_speed = Time.deltaTime * MOVE_SPEED;
				// Clamps the last step. With height 100, 90 already moved and deltaTime 0.05, the
				// step 0.2 would reach 110, so it becomes (100-90)/100 = 0.1 and the row lands at
				// exactly 100.
				if( m_moveHeight + m_contentsOneHeight*move_speed > m_contentsOneHeight ) {
					move_speed = (m_contentsOneHeight - m_moveHeight) / m_contentsOneHeight;
				}

                Vector2 pos = GetPos();
                pos.y += m_contentsOneHeight * move_speed;
				m_moveHeight += m_contentsOneHeight * move_speed;
                SetPos( pos.x, pos.y );

				// With an unmeasured height of 0 this holds on the first frame, so the slide ends
				// without moving.
				if (m_moveHeight >= m_contentsOneHeight) {
					m_state = State.NONE;
				}
            }
            break;
        }
    }

    /// <summary>
    /// Also true before any slide has started.
    /// </summary>
    public bool IsMoveEnd() {
        bool is_end = false;

        if( m_state == State.NONE ) {
            is_end = true;
        }

        return is_end;
    }

	/// <summary>
	/// History rows return -1, since they carry no box id here.
	/// </summary>
	public int GetId() {
		if (m_userBox != null) {
			return m_userBox.id;
		}

		return -1;
	}

    /// <summary>
    /// The row height must already be measured (a data setter has run); otherwise the slide ends at
    /// once.
    /// </summary>
    public void SetMove()
    {
        m_state = State.MOVE;
        m_moveHeight = 0;
    }

	/// <summary>
	/// The sound always plays; the scene call needs both the scene and a pending box.
	/// </summary>
	public void OnButtonClickReceiveItem() {
		Sound.PlayDecideSE();

		if (m_userBoxScene != null && m_userBox != null) {
			m_userBoxScene.ReceiveItem(m_userBox.id);
		}
		
	}

	public void OnButtonClickSellItem() {
		Sound.PlayDecideSE();

		if( m_userBoxScene != null && m_userBox != null ) {
			m_userBoxScene.SellItem( m_userBox.id );
		}
		
	}

	/// <summary>
	/// Opens the profile window only for pending boxes whose target is a footballer (type 1 or 3);
	/// history rows and items do nothing.
	/// </summary>
	public void OnButtonClickInfo()
	{
		int target_type = 0;
		int target_value = 0;
		int cnt = 0;

		if (m_userBox != null) {
			target_type = m_userBox.target_type;
			target_value = m_userBox.target_value;
			cnt = m_userBox.cnt;
		} else if (m_userBoxHistory != null) {
			return;
		} else {
			return;
		}

		if (target_type == 1 || target_type == 3) {
			ProfileWindow profile_window = null;
			profile_window = ProfileWindow.InstantiateProfileWindow();
			bool cannot_gift = false;
			PresentReasonsData presentReasonsData = PresentReasonsDataManager.Get( m_userBox.present_reason_id );
			// Gifting is blocked when the reason master marks can_gift as 0; a missing master row
			// leaves gifting allowed.
			if (presentReasonsData != null && presentReasonsData.can_gift == 0) {
				cannot_gift = true;
			}
			if (profile_window != null) {
				profile_window.gameObject.SetActive(true);
				// The close callback destroys the window it belongs to.
				profile_window.Init (target_type, target_value, cnt, (Player _player)=>{
					ProfileWindow.DeleteProfileWindow(profile_window);
				}, ProfileWindow.Type.PRESENT_BOX, cannot_gift, m_userBox, null);
			}
		}
	}


    /// <summary>
    /// NONE is idle; MOVE is a slide in progress, entered by SetMove and left by Update.
    /// </summary>
    enum State {
        NONE,
        MOVE,
    }


}
