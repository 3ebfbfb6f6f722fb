/*
 * Drives one player panel: SetPlayer resets the per-player flags, sets the allocatable-point badge
 * and decides whether a dispatch or trade mask shows, and SetParam then pushes the player into the
 * footer, header, stamina and type sub-views, briefly activating any hidden one so its SetParam
 * can run. The static view index is shared by all instances, so NextView switches every panel, and
 * each panel's Update sees the change and swaps the footer and header display type. Type info is
 * retried on each Update until setPlayerStatus succeeds. SetEffect toggles the foot and helper
 * effects and swaps in a position frame copied from the shared PanelEffectManage.
 */
using UnityEngine;

using System;
using PlayerAvatar;
using UnityEngine.UI;

public class PlayerPanel : PlayerFacePanel
{
	/// <summary>
	/// All is only used as the count of real views in NextView's modulo; Invalid marks a panel that
	/// has not applied any view yet.
	/// </summary>
	public enum View
	{
		Invalid = -1,
		Status,
		Type,	// 特化パラメータ
		All,
	};

	/// <summary>
	/// Loaded with Resources.Load and instantiated in SetPlayer and UpdateMask.
	/// </summary>
	protected static string PANEL_MASK_PREFAB	= "Scene/Formation/PanelMask";
	protected static string ABROAD_MASK_PREFAB;
	protected static string TRADE_MASK_PREFAB;
	/// <summary>
	/// Animator state name passed to Play in SwitchEnable.
	/// </summary>
	protected static string ANIM_TAG_FRIEND		= "Friend_Ef";
	protected static string ANIM_TAG_BONUS;


	//===========================================================
	// Info
	//===========================================================
	public GameObject	eFootEffect;		/**<足型エフェクトオブジェクト*/
	public GameObject	eFriendEffect;		/**<助っ人エフェクトオブジェクト*/

	public GameObject	eFooter;			/**<下部パラメータ*/
	public GameObject	eHeaderParam;		/**<上部パラメータ*/
	public GameObject	eHeaderType;		/**<上部パラメータ(特化タイプ)*/
	public GameObject	eHeaderStamina;		/**<上部パラメータ(代表のスタミナ表示用)*/

	public CountBadge	eBadge;				/**<ポイント所持バッジ*/


	public Sprite	e_DefaultFaceImage = null;
	public Image	e_FrameBaseImage = null; //ベースのフレーム
	public GameObject e_PlayerFrame = null; // PlayerFrameオブジェクト
	public Sprite	e_PlayerFrameImage = null; //選手フレームのイメージ(ベース)
	public Sprite	e_NoBenchFrameImage = null; //ベンチ外選手のフレームのイメージ

	/// <summary>
	/// Cleared by SetPlayer and set only at the end of setPlayerStatus; while false, Update calls
	/// setPlayerStatus every frame.
	/// </summary>
	protected bool	m_isSetupTypeInfo = false; // 特化パラメータをセットアップしてるか
	/// <summary>
	/// Caches filled lazily by the matching mFooter, mHeaderParam, mHeaderType and mHeaderStamina
	/// properties.
	/// </summary>
	protected FormationPanel.Footer m_footer = null;
	protected FormationPanel.HeaderParam m_headerParam = null;
	protected FormationPanel.HeaderType m_headerType = null;
	protected FormationPanel.HeaderStamina m_headerStamina = null;

	public Animator mFriendEffect;		/**<助っ人エフェクトアニメータ*/
	public Animator mFootEffect;		/**<足型エフェクトアニメータ*/
	/// <summary>
	/// Created on demand from PANEL_MASK_PREFAB under m_framePanel and then reused; null until a
	/// dispatched or trading player is set or UpdateMask runs.
	/// </summary>
	public GameObject m_mask;			/**<遠征中 / 移籍中 表示用 マスク */
	protected Text m_maskText;			/**<遠征中 / 移籍中 表示用 マスク 表示テキスト */

	protected bool m_isStudyingAbroad = false;	/**<海外遠征中フラグ*/
	protected bool m_isTrading = false;			/**<移籍中フラグ*/

	/// <summary>
	/// Static and shared by all panels; while it is null, SwitchEnable does nothing, the foot
	/// effect stays off and the position frame is not replaced.
	/// </summary>
	static public PanelEffectManage mEffectManage = null;	/**<選手パネルのエフェクト管理マネージャ*/

	protected static View mNextView = View.Status;			/**<次に表示する情報画面*/
	public static void ResetView() { mNextView = View.Status; }
	/// <summary>
	/// Cycles Status and Type only: Status (0) gives 1 % 2 = 1, which is Type; Type (1) gives 2 % 2
	/// = 0, which is Status.
	/// </summary>
	public static View NextView()
	{
		int tempV = (int)mNextView + 1;
		mNextView = (View)(tempV % (int)View.All);
		return mNextView;
	}

	/// <summary>
	/// Starting at Invalid makes the first Update always differ from mNextView, so the show type is
	/// applied once on startup.
	/// </summary>
	protected View mCurrentView = View.Invalid;								/**<現在表示する情報画面*/

	protected static readonly Vector2 DEFAULT_FACE_IMAGE_SIZE = new Vector2( 128f, 128f );

	//===========================================================
	// プロパティ
	//===========================================================
	protected FormationPanel.Footer mFooter
	{
		get
		{
			// While FindComponent returns null the cache stays empty and the lookup is repeated on
			// the next access.
			if( m_footer == null )
			{
				m_footer = Utility.FindComponent<FormationPanel.Footer>( eFooter );
			}
			return m_footer;
		}
	}
	protected FormationPanel.HeaderParam mHeaderParam
	{
		get
		{
			if( m_headerParam == null )
			{
				m_headerParam = Utility.FindComponent<FormationPanel.HeaderParam>( eHeaderParam );
			}
			return m_headerParam;
		}
	}
	protected FormationPanel.HeaderType mHeaderType
	{
		get
		{
			if( m_headerType == null )
			{
				m_headerType = Utility.FindComponent<FormationPanel.HeaderType>( eHeaderType );
			}
			return m_headerType;
		}
	}
	protected FormationPanel.HeaderStamina mHeaderStamina
	{
		get
		{
			if( m_headerStamina == null )
			{
				m_headerStamina = Utility.FindComponent<FormationPanel.HeaderStamina>( eHeaderStamina );
			}
			return m_headerStamina;
		}
	}

	/**
	 * 海外遠征中か
	 */
	public bool IsStudyingAbroad {
		get {
			return m_isStudyingAbroad;
		}
	}

	/**
	 * 移籍中か
	 */
	public bool IsTrading{
		get {
			return m_isTrading;
		}
	}

	//===========================================================
	// static 関数
	//===========================================================
	/**
	 * 今表示している画面の停止フレーム位置を設定
	 */
	public void SwitchEnable()
	{
		// Starts each visible effect at the manager's stored normalized time on all layers, so
		// every panel shows the same point of the animation.
		if( PlayerPanel.mEffectManage == null ) return;
		// 助っ人アニメーションの取得と停止フレーム位置を設定
		if(
			mFriendEffect != null &&
			mFriendEffect.gameObject.activeSelf
		){
			mFriendEffect.Play( PlayerPanel.ANIM_TAG_FRIEND, -1, PlayerPanel.mEffectManage.mFriendEffFrame );
		}

		// 足型アニメーションの取得と停止フレーム位置を設定
		if(
			mFootEffect != null &&
			mFootEffect.gameObject.activeSelf
		){
			mFootEffect.Play( "Foot_Ef", -1, PlayerPanel.mEffectManage.mFootEffFrame );
		}
	}

	//===========================================================
	// 関数
	//===========================================================
	/**
	 * Update
	 */
	void Update()
	{
		// Status maps to the Rare footer type and any other view, which is Type, to Name; both
		// footer and header get the same type.
		if( mCurrentView != mNextView )
		{
			mCurrentView = mNextView;
			FormationPanel.Footer.Type type = (mCurrentView == View.Status) ? FormationPanel.Footer.Type.Rare : FormationPanel.Footer.Type.Name;
			mFooter.SetShowType( type );
			mHeaderParam.SetShowType( type );
		}

		// 開始地は早く
		if( m_isSetupTypeInfo == false )
		{
			// Field players fail here until their positioning ends, so the call repeats each frame
			// until m_isSetupTypeInfo becomes true.
			setPlayerStatus();
		}
	}


	/**
	 * 選手の顔画像を取得する
	 */	
	override protected void RequestFaceImage()
	{
		// When mExchangeFace is set, this request is skipped once and the flag cleared; otherwise
		// a render at the lowest priority is queued, SetFaceImage receives the result and
		// m_faceRequest marks it pending.
		if(this.mExchangeFace == false)
		{
			ResetImage();
			if(m_player != null)
			{
				AvatarController avatarController = m_player.gameObject.GetComponent<AvatarController>();
				m_requestHandle = RenderPlayer.mInstance.RenderRequest(avatarController, PlayerFacePanel.GetRenderSetting(), SetFaceImage, true, RenderPlayer.Priority.LAST);
				m_faceRequest = true;
			}
		}
		this.mExchangeFace = false;
	}


	/**
	 * Playerパネルに選手情報をセットする。
	 * @param _player : パネルに表示したい選手 player
	 * @param _category : どこのパネルを使用するか
	 * @return none
	*/
	override public void SetPlayer( Player _player, Category _category = Category.Invalid, bool isDisp = true )
	{
		base.SetPlayer( _player, _category, isDisp );
		// Flags are reset after the base call so a previous player's dispatch or trade state never
		// carries over.
		m_isSetupTypeInfo = false;
		m_isStudyingAbroad = false;
		m_isTrading = false;


		// 割り当て可能ポイントがあるかどうかでバッジの表示非表示を決定
		setAllocateBadge( _player );

		if(_player == null)
		{
			if(this.m_mask != null) this.m_mask.SetActive(false);
			return;
		}

		// 助っ人以外
		if( _player.IsHelper == false && _player.m_NpcFootballerID == 0 )
		{
			this.m_isStudyingAbroad = TeamManager.IsStudyingAbroad(_player);	// 派遣中か
			this.m_isTrading = TeamManager.IsTrading( _player, true );			// 移籍中か

			// 派遣中or移籍中
			if (this.m_isStudyingAbroad == true || this.m_isTrading == true) {
				// マスク生成
				if (this.m_mask == null && this.m_framePanel != null) {
					// The mask is made once per panel and needs m_framePanel as its parent;
					// without it no mask appears.
					this.m_mask = GameObject.Instantiate (Resources.Load (PlayerPanel.PANEL_MASK_PREFAB)) as GameObject;		// パネルマスク
					if(this.m_mask != null){
						// 座標調整
						var maskTransform = this.m_mask.GetComponent<Transform>();
						maskTransform.SetParent(this.m_framePanel.transform, false);
						maskTransform.localPosition = new Vector3(0,0);

						this.m_maskText = maskTransform.GetComponentInChildren<Text>();	// テキストを取得
					}
				}

				// マスク表示
				if( this.m_mask != null ){
					this.m_mask.SetActive(true);

					// マスクテキストの中身に設定
					if(this.m_maskText != null){
						// Studying abroad wins over trading: its text is set but the mask is
						// hidden, so here only trading players see it; UpdateMask can show it
						// later.
						if (this.m_isStudyingAbroad == true) {
							this.m_maskText.text = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_STUDYING_ABROAD");
							this.m_mask.SetActive(false);		// 海外遠征中は表示しない
						}
						else if (this.m_isTrading == true) {
							// 移籍中
							this.m_maskText.text = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_TRADE");
						}
						else{
							// 他はテキストが空
							this.m_maskText.text = string.Empty;
						}
					}
				}
			}
			else{
				// 派遣中や移籍でなければ非表示
				if(this.m_mask != null) this.m_mask.SetActive(false);
			}
		}
		else
		{
			// 助っ人選手や擬似選手には、派遣中のマスクは付けない
			if(this.m_mask != null) this.m_mask.SetActive(false);
		}
	}// public virtual void SetPlayer( Player _player, Category _category = Category.Invalid )


	/**
	 * パネルに含まれているデータオブジェクトのアクティブオンオフ
	 */
	public virtual void SetPanelObjectActive( bool active, bool dispgauge )
	{
		// The stamina header follows dispgauge on its own; every other child follows active.
		eFooter.SetActive( active );
		eHeaderParam.SetActive( active );
		eHeaderStamina.SetActive( dispgauge );
		eHeaderType.SetActive( active );
		eFriendEffect.SetActive( active );
		eFootEffect.SetActive( active );
		e_PlayerFrame.SetActive( active );
		eBadge.gameObject.SetActive( active );
		eFrameImage.gameObject.SetActive( active );
		eFaceImage.gameObject.SetActive( active );

		// 非アクティブにする時は選手情報を消すここでやる
		if( active == false )
		{
			// Deactivating clears the player and restores the default face at 128 by 128; the base
			// frame switches to the no-bench sprite only when one is assigned.
			mPlayer = null;
			eFaceImage.sprite = e_DefaultFaceImage;
			eFaceImage.rectTransform.sizeDelta = DEFAULT_FACE_IMAGE_SIZE;
			if((e_NoBenchFrameImage != null))
			{//パネルの背景のフレームイメージを非表示用に変更
				e_FrameBaseImage.sprite = e_NoBenchFrameImage;
			}
		}
		else
		{//パネルの背景のフレームイメージを通常フレームに変更
			e_FrameBaseImage.sprite = e_PlayerFrameImage;
		}
	}

	/**
	 * ポイントのバッジ
	 * @param _player Player
	 */
	protected void setAllocateBadge( Player _player )
	{
		// 管理しているプレイヤーか
		if( _player != null && eBadge != null )
		{
			// The badge shows only for non-helper players while the player's own team is being
			// shown; in every other case with a badge and a player it is hidden.
			bool active = false;

			TeamManager mgr = TeamManager.mInstance;
			
			bool isPlayerTeam = (mgr.mNowShowing == mgr.mPlayerTeam);

			if(isPlayerTeam && (_player.IsHelper == false && _player.m_NpcFootballerID == 0))
			{// プレイヤー陣営かつ助っ人でない場合のみ適用
				int allocatable_pt = _player.mAllocatablePt;
				// For example 3 allocatable points shows the badge with 3; 0 still sets the count
				// but hides the badge.
				active = (0 < allocatable_pt) && true;
				eBadge.SetCount( allocatable_pt, A.PointColors.ALLOCATABLE_POINT_COLOR, false );
			}

			eBadge.gameObject.SetActive( active );
		}
	}


	/**
	 * すべてのパラメータの更新
	 */
	public void UpdateParam()
	{
		// Refreshes this panel, then recurses into the copy base when it is a PlayerPanel, so the
		// copy base is refreshed as well.
		SetParam();

		// ボーナスパラメータ
		if( mCopyBase != null )
		{
			PlayerPanel copyBase = mCopyBase as PlayerPanel;
			if( copyBase != null )
			{
				copyBase.UpdateParam();
			}
		}
	}

	/**
	 * ボーナスパラメータの更新
	 * 
	 */
	public void UpdateBonusParam()
	{
		mHeaderParam.SetBonusParam( m_player );
	}

	/**
	 * クローン
	 */
	override public PlayerPanelBase Clone()
	{
		PlayerPanelBase obj = base.Clone();

		PlayerPanel panel = obj as PlayerPanel;
		// スクロールパネルの表示処理の都合でフッターの表示状態が違う可能性がある
		if( panel != null && panel.mFooter != null && mFooter != null )
		{
			panel.m_footer.CopySetting( m_footer );
		}

		return obj;
	}


	/**
	 * すべてのパラメータのセット
	 */
	protected void SetParam()
	{
		// アクティブにしてからじゃないと All が失敗する
		GameObject obj = mFooter.gameObject;
		// A component under an inactive object must be active for its SetParam to work, so each
		// sub-view is switched on, filled and switched back off.
		if( !obj.activeSelf )
		{
			obj.SetActive( true );
			mFooter.SetParam( m_player );
			obj.SetActive( false );
		}
		else
		{
			mFooter.SetParam( m_player );
		}

		obj = mHeaderParam.gameObject;
		if( !obj.activeSelf )
		{
			obj.SetActive( true );
			mHeaderParam.SetParam( m_player );
			obj.SetActive( false );
		}
		else
		{
			mHeaderParam.SetParam( m_player );
		}

		// Categories ordered below LeaderMultiply count as the user's own players for the stamina
		// display.
		bool isMyPlayer = (int)ePanelCategory < (int)Category.LeaderMultiply && true;
		obj = mHeaderStamina.gameObject;
		if( !obj.activeSelf )
		{
			obj.SetActive( true );
			mHeaderStamina.SetParam( m_player, isMyPlayer );
			obj.SetActive( false );
		}
		else
		{
			mHeaderStamina.SetParam( m_player, isMyPlayer );
		}

		// Badge, type info and effects are refreshed after the sub-views, in that order.
		setAllocateBadge( m_player );
		setPlayerStatus();

		// エフェクト
		SetEffect();
	}

	//------------------------------------------
	// スタミナゲージの更新
	//------------------------------------------
	/**
	 * フォーメーションステータスの変更に応じて表示を切り替える為にアニメ状態を伝える
	 * @param value アニメ状態
	 */
	public void SetForceGauge( float value )
	{
		// Uses the same own-player rule and temporary activation as the stamina part of SetParam.
		bool isMyPlayer = (int)ePanelCategory < (int)Category.LeaderMultiply;
		GameObject obj = mHeaderStamina.gameObject;
		if( !obj.activeSelf )
		{
			obj.SetActive( true );
			mHeaderStamina.SetForceGaugeParam( value, isMyPlayer );
			obj.SetActive( false );
		}
		else
		{
			mHeaderStamina.SetForceGaugeParam( value, isMyPlayer );
		}

	}

	// 特化ステータス周りのセットアップ
	protected void setPlayerStatus()
	{
		// フィールドプレイヤーは配置完了してないとアウト
		GoalKeeper gk = m_player as GoalKeeper;
		// Goalkeepers go straight on; field players wait until positioning ends; any other value,
		// null included, returns without setting the flag.
		if( gk == null )
		{
			FieldPlayer fp = m_player as FieldPlayer;
			if( fp != null )
			{
				if( fp.IsPositioningEnd == false ) return;
			}
			else
			{
				return;
			}
		}


		GameObject obj = mHeaderType.gameObject;
		if( !obj.activeSelf )
		{
			obj.SetActive( true );
			mHeaderType.SetParam( m_player );
			obj.SetActive( false );
		}
		else
		{
			mHeaderType.SetParam( m_player );
		}

		m_isSetupTypeInfo = true;
	}

	/**
	 * パネルで使うエフェクトのようなもの
	 */
	protected void SetEffect()
	{
		// 足型エフェクト
		if( eFootEffect != null )
		{
			// 現状 FootStatus で見分けるとちょっとアレ過ぎるので
			bool active = false;

			// アビリティ　持ってるかどうか　使用可能かどうかではないっす
			if( ePanelCategory == Category.LeaderSingle &&
				m_player != null &&
				PlayerPanel.mEffectManage != null )
			{
				if( m_player is FieldPlayer )
				{
					FieldPlayer p = m_player as FieldPlayer;
					//Leaderスキルを持っているかどうか。11はLV1。
					if( p.Aptitude >= 11 )
					{
						active = true;
					}
				}
				else if( m_player is GoalKeeper )
				{
					// 現状全員持っているので問答無用っす
					active = true;
				}
			}

			eFootEffect.SetActive( active );
		}

		// 助っ人エフェクト
		if( eFriendEffect != null )
		{
			// 助っ人だよ。見て解る通りです。
			if( m_player != null && m_player.IsHelper )
			{
				eFriendEffect.SetActive( true );
			}
			else
			{
				eFriendEffect.SetActive( false );
			}
		}


		// ポジションフレーム
		if( eFrameImage != null )
		{
			// These returns leave SetEffect entirely, which is safe only because the frame block
			// comes last.
			if( m_player == null || mEffectManage == null ) return;
			int category = m_player.mPositionCategory;
			// Only categories strictly between PositionType.NONE and PositionType.MAX have a
			// frame.
			if( category <= (int)PositionType.NONE ||
				(int)PositionType.MAX <= category )
			{
				return;
			}
			
			// The parent is taken before the old frame is destroyed so the copy can be placed
			// under it.
			Transform tParent = eFrameImage.gameObject.transform.parent;
			
			if( eFrameImage != null )
			{
				// If the manager then supplies no frame, eFrameImage stays null and later
				// SetEffect calls skip the position frame block.
				GameObject.Destroy( eFrameImage.gameObject );
				eFrameImage = null;
			}

			GameObject posFrameObj = mEffectManage.GetPositionFrame( category );	// 参照を手に入れて
			if( posFrameObj )
			{
				GameObject newPosFrameObj = GameObject.Instantiate(
					posFrameObj,
					tParent.position,
					tParent.localRotation
					) as GameObject;	// コピーを作って
				
				// A copy without an Image is destroyed so that eFrameImage only ever holds an
				// Image.
				Image img = newPosFrameObj.GetComponent<Image>();
				if( img == null )
				{
					GameObject.Destroy( newPosFrameObj );
					return;
				}

				RectTransform rect = newPosFrameObj.GetComponent<RectTransform>();
				rect.SetParent( tParent, false );
				rect.localPosition = new Vector3(0,0);

				eFrameImage = img;
			}
		}
	}


	/**
	 * 遠征中 / 移籍中 表示用 マスク表示
	 * @param _isClubhouse	クラブハウス時：TRUE
	 */
	public void UpdateMask(bool _isClubhouse)
	{
		// マスク生成
		if (this.m_mask == null) 
		{
			this.m_mask = GameObject.Instantiate (Resources.Load (PlayerPanel.PANEL_MASK_PREFAB)) as GameObject;		// パネルマスク
			if (this.m_mask != null) {
				// 座標調整
				var maskTransform = this.m_mask.GetComponent<Transform> ();
				maskTransform.SetParent (this.m_framePanel.transform, false);
				maskTransform.localPosition = new Vector3 (0, 0);

				this.m_maskText = maskTransform.GetComponentInChildren<Text> ();	// テキストを取得
			}

			if( this.m_maskText != null ){
				this.m_maskText.text = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_STUDYING_ABROAD");
			}

		}

		// マスク表示/非表示切り替え
		if( this.m_mask != null ){
			this.m_mask.SetActive(_isClubhouse);
		}
	}
}
