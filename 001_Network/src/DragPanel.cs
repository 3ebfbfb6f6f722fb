/*
 * Runs drag-and-drop of player panels on the formation edit screen. OnBeginDrag checks the source
 * panel, hides it, shows its player on ePanel and opens the compare window. OnPointerEnter picks a
 * target panel, and once the pointer has stayed there for eOverlapTime seconds, LateUpdate opens
 * the next compare window and may move the dragged player to the target's position ID, keeping the
 * old ID in m_dragNumberBackup. OnPointerExit undoes that move through ResetTarget. OnEndDrag
 * calls DropAction, which swaps players according to the two panel categories, then cleans up at
 * once or leaves cleanup to a ClubHousePanel through EndDrag.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FormationMenu;

/// <summary>
/// ドラッグパネル
/// </summary>
public class DragPanel : DragPanelBase
{

	/// <summary>入れ替え基パネル					</summary>
	public PlayerPanel				ePanel					= null;

	/// <summary>入れ替えパネル					</summary>
	public MemberChangeWindow		eChangeWindow			= null;

	/// <summary>クラブハウスコマンドパネル			</summary>
	public ClubHousePanel			eStockYardPanel			= null;

	/// <summary>ロール選択ウィンドウ				</summary>
	public FormationMenu.SelectRoleWindow eSelectRoleWindow = null;

	/// <summary>フォーメーション編集メニュー		</summary>
	public FormationMenu.FormationEditMenu eEditMenu		= null;

	/// <summary>リザーブリストのマネージャー			</summary>
	public ReserveManager		eReserveManager				= null;

	/// <summary>強制反転フラグ</summary>
	bool							m_targetNotPlayer		= false;

	/// <summary>左右反転フラグ</summary>
	bool							m_isReverse				= false;

	/// <summary>クラブハウスモードになっているかのフラグ</summary>
	bool							m_isClubHouseMode		= false;

    /// <summary>
    /// Holds the front-window canvas only when checkChangeWindow created it; OnDestroyWindow
    /// destroys it.
    /// </summary>
    GameObject m_CanvasFrontWindow = null;

	/// <summary>
	/// 左右反転しているか
	/// </summary>
	public bool mReverse {
		get {
			return m_isReverse;
		}
	}

    /// <summary>
    /// Destroy時のnull代入処理
    /// </summary>
    protected override void OnDestroy() {
        ePanel					= null;
		eChangeWindow			= null;
		eStockYardPanel			= null;
		eEditMenu				= null;
		base.OnDestroy ();
	}

	/// <summary>
	/// クラブハウスモードに変えるメソッド
	/// </summary>
	/// <param name="active">トレードをアクティブにする時はtrue</param>
	public void SetClubHouseMode( bool active ) {
		// OnBeginDrag and isDroppable read this flag. The club house panel is shown only if it is
		// assigned, and reserve masks are updated only when both the club house panel and
		// eReserveManager are assigned.
		m_isClubHouseMode				= active;

		if ( eStockYardPanel != null ) {
			eStockYardPanel.gameObject.SetActive( active );

			if (eReserveManager != null)
			{
				eReserveManager.UpdateMaskAll(active);
			}
		}
	}

	/// <summary>
	/// ドラッグしているパネル
	/// </summary>
	protected PlayerPanel mDragPanel {
		get {
			// The PlayerPanel is cached on first access and cleared by the Reset override. If
			// GetBase does not return a PlayerPanel, the cache stays null and the cast runs again
			// on every access.
			if ( m_playerDragPanel == null ) {
				if ( m_dragPanel != null ) {
					m_playerDragPanel		= m_dragPanel.GetBase() as PlayerPanel;
				} else {
					m_playerDragPanel		= null;
				}
			}

			return m_playerDragPanel;
		}
	}

	/// <summary>
	/// Cache behind mDragPanel; Reset sets it back to null so a new drag does not reuse the
	/// previous panel.
	/// </summary>
	PlayerPanel m_playerDragPanel = null;

	/// <summary>
	/// ドラッグでセットしているPanelが有効かどうかを判定するプロパティ
	/// </summary>
	public bool IsSetValidDragPanel {
		get {
			// True only while something is being dragged and its base panel is a PlayerPanel. Drop
			// handling and the compare window depend on this.
			if ( mDragPanel != null && true ) {
				return true;
			}
			return false;
		}
	}

	/// <summary>ドラッグ中</summary>

	float							m_time					= 0f;
	/// <summary>
	/// Set when hovering a panel that qualifies for the compare window; LateUpdate then counts
	/// m_time down from eOverlapTime before acting.
	/// </summary>
	bool							m_overlap				= false;
	/// <summary>
	/// Set by CheckDispChangeWindow when a field player is dragged over a role panel, and passed to
	/// OpendNextWindow.
	/// </summary>
	bool							m_overlap_role_panel	= false;
	/// <summary>
	/// Hover delay in seconds; with 0.2 at 60 frames per second the next window opens after about
	/// 12 frames.
	/// </summary>
	public float eOverlapTime = 0.2f;

	/// <summary>
	/// -1 means no temporary position move is applied; any other value is the mPositionID the moved
	/// player had before DummyPositioning changed it.
	/// </summary>
	int m_dragNumberBackup = -1;

	/// <summary>
	/// オブジェクトにポインターが入った際の処理
	/// </summary>
	/// <param name="ped"></param>
	/// <param name="obj"></param>
	public override void OnPointerEnter( PointerEventData ped, GameObject obj ) {
		PlayerPanelBase			_panel			= obj.GetComponent<PlayerPanelBase>();
		if ( _panel != null ) {
			if ( IsSetDragPanel ) {
				if ( isDroppable( _panel ) ) {

					// CheckDispChangeWindow returns false for Icon targets and for some Role
					// cases, so those fall through to the category branches and become targets
					// without starting the hover timer.
					if ( CheckDispChangeWindow( _panel ) ) {
						//同じ所に違うPanelが入れられそうだったら戻す
						if ( mTarget != null ) {
							// Clears the previous target first so its scale and any temporary
							// position move are undone before a new panel is chosen.
							ResetTarget();
						}
						
						SetTargetPanel( _panel );
						// Each qualifying entry restarts the delay, so the next window opens only
						// after a full eOverlapTime on this panel.
						m_time						= eOverlapTime;
						m_overlap					= true;
					}
					else if ( _panel.ePanelCategory == PlayerPanelBase.Category.Icon ) {
						SetTargetPanel( _panel );
					}
					else if ( _panel.ePanelCategory == PlayerPanelBase.Category.Role ) {
						SetTargetPanel( _panel );
					}
				}
			} else {
				// When nothing is being dragged, hovering only copies the hovered panel's face
				// image onto ePanel.
				ePanel.CopyFaceImage( _panel );
			}
		}
	}

    void checkChangeWindow()
    {
        // Runs only when no compare window is linked and none was created here. A clone already in
        // the scene is reused and not instantiated again.
        if (eChangeWindow == null && m_CanvasFrontWindow == null)
        {
            string path = "Scene/Formation/CanvasFrontWindow/CanvasFrontWindow";
            GameObject load_obj = Resources.Load(path) as GameObject;

            // Instantiate names the copy with a "(Clone)" suffix, so this path finds an instance
            // from an earlier load.
            GameObject existingFrontWindow = GameObject.Find("Formation/FormationMenu/CanvasFrontWindow(Clone)");
            if (existingFrontWindow == null)
            {
                // When an existing clone was found, this field stays null, so OnDestroyWindow does
                // not destroy that clone.
                m_CanvasFrontWindow = GameObject.Instantiate(load_obj, Vector3.zero, Quaternion.identity);
                if (m_CanvasFrontWindow != null)
                {
                    // 親子付け
                    var parent = GameObject.Find("Formation/FormationMenu");
                    m_CanvasFrontWindow.transform.SetParent(parent.transform);

                    //カメラのアタッチ
                    var camera = GameObject.Find("Formation/Camera/Front Camera").GetComponent<Camera>();
                    m_CanvasFrontWindow.GetComponent<Canvas>().worldCamera = camera;
                }
            }

            // Both branches finish here: the compare window component is looked up under the clone
            // by its full scene path.
            GameObject window_obj = GameObject.Find("Formation/FormationMenu/CanvasFrontWindow(Clone)/Window/Compare_window");
            eChangeWindow = window_obj.GetComponent<MemberChangeWindow>();

        }
    }

	/// <summary>
	/// オブジェクトからポインタが外れた際の処理
	/// </summary>
	/// <param name="ped"></param>
	/// <param name="obj"></param>
	public override void OnPointerExit( PointerEventData ped, GameObject obj ) {
		// ResetTarget runs first so any temporary position move is undone before the windows are
		// touched.
		ResetTarget();
		
		// If the hover timer is still pending, leaving only cancels it; the next window is closed
		// only when it may already have opened.
		if ( eChangeWindow != null && m_overlap == false ) {
			eChangeWindow.CloseNextWindow();
		} else {
			m_overlap			= false;
		}

		if ( obj != null ) {
			PlayerPanel _player				= obj.GetComponent<PlayerPanel>();
			
			if ( _player != null ) {
				_player.OnPointerExit();
			}
		}
	}


	/// <summary>
	/// オブジェクトのドラッグを開始した時
	/// </summary>
	/// <param name="ped"></param>
	/// <param name="obj"></param>
	public override void OnBeginDrag( PointerEventData ped, GameObject obj ) {

		// The checks below end the drag when the panel is masked, an Icon, a Role, an empty Bench
		// slot, or not a Reserve panel while in club house mode.
		if ( obj == null ) {
			return;
		}


		//panel非表示のroleパネルから呼ばれている時にreturn
		PlayerPanel playerPanel = obj.GetComponent<PlayerPanel>();
		if(playerPanel != null && playerPanel.m_mask != null && playerPanel.m_mask.activeSelf)
		{
			return;
		}

		PlayerPanelBase			_panel			= obj.GetComponent<PlayerPanelBase>();
		
		if ( _panel == null ) {
			return;
		}

		PlayerPanelBase.Category _category			= _panel.ePanelCategory;

		if ( _category == PlayerPanelBase.Category.Icon ) {
			return;
		}

		// クラブハウスのモード中はリザーブリスト, ドラッグドロップしてるカテゴリーがResreveだったら許可
		if ( m_isClubHouseMode && _category != PlayerPanelBase.Category.Reserve ) {
			return;
		}

		// 戦術カテゴリの時は入れ替え不可
		if ( _category == PlayerPanelBase.Category.Role ) {
			return;
		}

		// ベンチカテゴリでプレイヤーがいない場所はreturn（戦術と同じ見た目For ClubHouse）
		if ( _category == PlayerPanelBase.Category.Bench && _panel.mPlayer == null ) {
			return;
		}

		// Shows this floating drag object; OnEndDrag or EndDrag hides it again.
		gameObject.SetActive( true );

		// リセット
		Reset();

		SetDragPanel( _panel );

		// Clone panels do not open the compare window; the same check in OnDrag keeps the window
		// from following them.
		if ( playerPanel != null && eChangeWindow != null &&  false == playerPanel.IsClone() ) {

			Player	player	= playerPanel.GetBase().mPlayer;

			eChangeWindow.OpenBaseWindow( player );
			eChangeWindow.UpdatePos( ped.position );
		}
	}

	/// <summary>
	/// オブジェクトのドラッグ中の処理
	/// </summary>
	/// <param name="ped"></param>
	/// <param name="obj"></param>
	public override void OnDrag( PointerEventData ped, GameObject obj ) {
		// Keeps the compare window at the pointer during the drag.
		if ( eChangeWindow != null && IsSetValidDragPanel && mDragPanel.IsClone() == false ) {
			eChangeWindow.UpdatePos( ped.position );

		}

	}

    public override void SetPos(Vector3 _pos)
    {
        base.SetPos(_pos);


    }

	/// <summary>
	/// オブジェクトのドラッグを終了した時の処理
	/// </summary>
	/// <param name="ped"></param>
	/// <param name="obj"></param>
	public override void OnEndDrag( PointerEventData ped, GameObject obj ) {
		// The callback is registered before DropAction because IconAction may hand control to the
		// club house panel, which later calls EndDrag.
		ClubHousePanel		_target	= m_targetPanel as ClubHousePanel;

		if ( _target != null ) {
			_target.SetAfterAction( EndDrag );
		}

		DropAction();

		// Cleans up here only when there is no club house target or its action is disabled;
		// otherwise EndDrag does the same cleanup when called back.
		if ( (IsSetValidDragPanel && _target == null) || (IsSetValidDragPanel && _target != null && _target.mActionEnable == false) ) {
			// Disp(true) shows the source panel again, undoing the Disp(false) in SetDragPanel.
			mDragPanel.Disp( true );						// ドラッグで移り変わったパネルを非表示にする

			Reset();

			gameObject.SetActive( false );

			if ( eChangeWindow != null ) {
				eChangeWindow.CloseWindow();
			}
			
			m_overlap			= false;
		}
	}

	/// <summary>
	/// 終了時の処理
	/// </summary>
	/// <param name="reset"></param>
	void EndDrag( bool reset ) {
		// Called back by the club house panel; reset decides whether the source panel is shown
		// again. Both panel references are cleared and the drag object is hidden.
		if ( reset && IsSetValidDragPanel ) {
			mDragPanel.Disp( true );						// ドラッグで移り変わったパネルを非表示にする
		}

		TargetPanelScaleReset();
		
		m_dragPanel						= null;
		m_targetPanel					= null;

		gameObject.SetActive( false );

		if ( eChangeWindow != null ) {
			eChangeWindow.CloseWindow();
		}

		m_overlap			= false;
	}


	public override bool IsRouteToParent( PointerEventData ped, GameObject obj = null ) {

		// Returns true only for mostly vertical movement, so the event is passed on to the parent.
		// For example, a delta of (3, -10) returns true and (10, 3) returns false. Panels that are
		// not Reserve never pass it on; an object with no panel goes straight to the delta test.
		if ( obj == null ) {
			return false;
		}

		PlayerPanelBase				_player			= obj.GetComponent<PlayerPanelBase>();

		if ( (_player != null) ) {
			PlayerPanelBase.Category	_category	= _player.ePanelCategory;

			// リザーブ以外ならreturn
			if(_category != PlayerPanelBase.Category.Reserve)
			{
				return false;
			}
		}

		if ( Mathf.Abs( ped.delta.x ) < Mathf.Abs( ped.delta.y ) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Leaves club house mode and links references before the compare window is created.
	/// </summary>
	public void Init() {
		SetClubHouseMode( false );
		InitLink();

        // チュートリアル中は勝手にウィンドウが作られて、スコアが表示されて、チュートリアルが進まないということになる
        if (!FormationTutorial.IsTutorialMatch()) {
            checkChangeWindow();
        }
    }

    public void OnDestroyWindow()
    {
        // Destroys only the canvas created by checkChangeWindow; a reused clone is not tracked.
        GameObject.Destroy(m_CanvasFrontWindow);
    }

	void LateUpdate() {
		if ( m_overlap ) {
			// Counts down the hover delay set in OnPointerEnter; the work below runs once when it
			// reaches zero.
			m_time						-= Time.deltaTime;

			if ( m_time <= 0f ) {
				if ( eChangeWindow != null ) {

					PlayerPanelBase				_panel		= mTarget;
					
					if ( _panel != null ) {
						if ( _panel.GetBase().mPlayer != null ) {
							// Opens only when the target holds a player. The side flag and the
							// role-panel flag come from the current hover.
							eChangeWindow.OpendNextWindow( _panel.GetBase().mPlayer, mReverse,m_overlap_role_panel );

							// When a Field panel is involved, the dragged player is moved to the
							// target's position for now so the compare window reflects the swap.
							if ( needDummyPositioning( mDragPanel, mTarget ) ) {
								CalcTargetPositioning();
							}
						}
					}
				}

				// Both flags are cleared whether or not a window opened, so one hover triggers
				// this at most once.
				m_overlap				= false;
				m_overlap_role_panel	= false;
			}
		}
	}

	/// <summary>
	/// ドラッグしているパネルに対する処理
	/// </summary>
	/// <param name="_panel">What panel.</param>
	protected override void SetDragPanel( PlayerPanelBase _panel ) {
		if ( _panel == null ) {
			return;
		}

		m_dragPanel						= _panel;
		// The source panel is hidden and ePanel shows its player as a Drag-category panel that
		// follows the pointer.
		m_dragPanel.Disp( false );		// ドラッグしているパネルを画面から消す

		// ドラッグしているパネルをPlayerとして渡して、ドラッグしている時に見やすくするための処理
		ePanel.SetPlayer( _panel.GetBase().mPlayer, PlayerPanelBase.Category.Drag, true );
		ePanel.UpdateParam();
	}

	/// <summary>
	/// ターゲットにしているパネルに対する処理
	/// </summary>
	/// <param name="_panel">What panel.</param>
	protected override void SetTargetPanel( PlayerPanelBase _panel ) {
		if ( _panel != null && IsSetValidDragPanel ) {
			// A temporary position move on the previous target is undone before switching, since
			// DummyPositioning keeps only one backup.
			if ( m_targetPanel != null && m_dragNumberBackup != -1 ) {
				ResetTarget();
			}

			m_targetPanel			= _panel;

			IconPanel				_icon			= _panel as IconPanel;
			// The target is scaled to match this drag object, except an IconPanel whose action is
			// disabled.
			if ( _icon == null || ( _icon != null && _icon.mActionEnable ) ) {
				m_targetPanel.gameObject.transform.localScale = this.gameObject.transform.localScale;
			}

			PlayerPanel				_player			= _panel as PlayerPanel;
			// For targets that are not PlayerPanels, this flag makes CalcTargetPositioning and
			// ResetTarget skip position moves.
			m_targetNotPlayer					= ( _player != null && true ) ? false : true;

			if ( m_targetNotPlayer ) {
				return;
			}

			checkReverse();
		}
	}

	void checkReverse() {
		m_isReverse				= false;
	}

	/// <summary>
	/// 入れ替えパネルのポジションを計算する
	/// </summary>
	public void CalcTargetPositioning() {
		// Without reversal the dragged player takes the target's position ID. For example, a
		// dragged player at 4 over a target at 9 becomes 9, with 4 backed up.
		if ( m_targetNotPlayer ) {
			return;
		}

		if ( IsSetValidDragPanel && m_targetPanel != null ) {
			PlayerPanelBase				_drag		= mDragPanel.GetBase();
			PlayerPanelBase				_target		= m_targetPanel.GetBase();

			if ( m_isReverse ) {
				DummyPositioning( _target.mPlayer, _drag.mPlayer );
			}
			else {
				DummyPositioning( _drag.mPlayer, _target.mPlayer );
			}
		}
	}

	/// <summary>
	/// 各種オブジェクトの削除
	/// </summary>
	public override void Reset() {
		base.Reset();
		m_playerDragPanel		= null;
	}

	/// <summary>
	/// ターゲットリセットの際の処理
	/// </summary>
	public override void ResetTarget() {
		TargetPanelScaleReset();

		// A position move is undone only when one was applied (backup not -1) to a player target.
		// The same player that CalcTargetPositioning moved gets its ID back.
		if ( m_targetNotPlayer == false && IsSetValidDragPanel && m_targetPanel != null && m_dragNumberBackup != -1 ) {
			if ( m_isReverse ) {
				DummyPositioning( m_targetPanel.GetBase().mPlayer, null, true );
			} else {
				DummyPositioning( m_dragPanel.GetBase().mPlayer, null, true );
			}
		}

		m_targetPanel			= null;
	}

	/// <summary>
	/// 入れ替えた際の処理
	/// </summary>
	public override void DropAction() {
		// Handling depends on the target category: Icon, Role, any case involving Field, empty
		// Bench from Reserve, and a plain swap for everything else.
		if ( IsSetValidDragPanel && m_targetPanel != null ) {
			PlayerPanelBase		_drag		= mDragPanel.GetBase();
			PlayerPanelBase		_target		= m_targetPanel.GetBase();
			PlayerPanelBase.Category
								_dragCate	= _drag.ePanelCategory;
			PlayerPanelBase.Category
								_targetCate	= _target.ePanelCategory;
			PlayerPanel			_panel		= _target as PlayerPanel;

			if ( _targetCate == PlayerPanelBase.Category.Icon ) {
				switch ( _dragCate ) {
				// Only Reserve panels dropped on an icon run the club house action; the result of
				// IconAction is not used here.
				case PlayerPanelBase.Category.Reserve:		IconAction(); break;
				default:									return;
				}
			}
			else if ( _targetCate == PlayerPanelBase.Category.Role ) {
				if ( _dragCate != PlayerPanelBase.Category.Field ) {
					return;
				}

				if ( _panel != null ) {

					// The temporary position ID is removed before the role is set, so the player
					// goes back to the ID it had before the drag.
					if(m_dragNumberBackup >= 0)
					{
						_drag.mPlayer.mPositionID = m_dragNumberBackup;

						FieldPlayer 	field_player 	= _drag.mPlayer as FieldPlayer;
						if ( field_player != null ) {
							field_player.Positioning();
						}
					}

					setRolePlayerFromDragPanel( _panel );

					m_dragNumberBackup = -1;
				}
			}
			else if ( needDummyPositioning( _drag, _target ) ) {
				// The moved player gets its backed-up ID back before ChangePlayer swaps the
				// players. For example, with a backup of 4 the dragged player leaves 9 and returns
				// to 4 first.
				if(m_dragNumberBackup >= 0)
				{

					if(m_isReverse)
					{
						_target.mPlayer.mPositionID		= m_dragNumberBackup;

						// リストを入れ替え
						eEditMenu.ChangeReserveListMember( _drag.mPlayer, _target.mPlayer );
						
						TeamManager.mInstance.mNowShowing.ChangePlayer( _drag.mPlayer, _target.mPlayer, true );
					}
					else
					{
						mDragPanel.mPlayer.mPositionID	= m_dragNumberBackup;

						// リストを入れ替え
						eEditMenu.ChangeReserveListMember( _target.mPlayer, _drag.mPlayer );
						
						TeamManager.mInstance.mNowShowing.ChangePlayer( _target.mPlayer, _drag.mPlayer, true );
					}

					m_dragNumberBackup = -1;

				}
				else
				{
					// リストを入れ替え
					eEditMenu.ChangeReserveListMember( _target.mPlayer, _drag.mPlayer );

					TeamManager.mInstance.mNowShowing.ChangePlayer( _target.mPlayer, _drag.mPlayer, true );

				}

				// Role panels are refreshed only for players that hold at least one team role.
				if ( _target.mPlayer.mTeamRoleIds.Count > 0 ) {
					eSelectRoleWindow.UpdateRolePanelFromFieldPanel( _target );
				}
				if ( _drag.mPlayer.mTeamRoleIds.Count > 0 ) {
					eSelectRoleWindow.UpdateRolePanelFromFieldPanel( _drag );
				}



				// The refresh steps below run after the swap so totals and bonuses reflect the new
				// lineup.
				TeamManager.mInstance.mNowShowing.UpdateTeamData();

				// 新たにダミーポジションが設定されているので情報を更新する
				eEditMenu.UpdatePlayerBoost();
				TeamManager.mInstance.mNowShowing.UpdateTheTotal();
				eEditMenu.UpdateBonusParam();
				eEditMenu.UpdatePlayerParam();

				eEditMenu.UpdateSubstitutionPanel( GameStateManager.mFormationEditIs2ndHalf );// ここの処理を省くと、追加したチームのイメージカラーがリザーブリストやベンチに直接入れた場合、マスクされたままになっている

				// IDが変わらない場合は見た目を変えるのみにする
				mDragPanel.ExchangeViewPlayer( _target );


			} else if ( _targetCate == PlayerPanelBase.Category.Bench && _dragCate == PlayerPanelBase.Category.Reserve && _target.mPlayer == null ) {
				// An empty bench slot takes the reserve player: ChangePlayer with null adds the
				// player without putting anyone back.
				eEditMenu.AddBenchListMember( _drag.mPlayer );
				TeamManager								teamMgr		= TeamManager.mInstance;
				teamMgr.mNowShowing.ChangePlayer( null, _drag.mPlayer, true );
				teamMgr.mNowShowing.UpdateTeamData();
				teamMgr.mEditTeam.SetReserve( false );

			} else {
				//ドラッグしているパネルとドロップ

				if ( _dragCate == _targetCate && _dragCate == PlayerPanelBase.Category.Reserve ) {
					// Dropping one reserve onto another does nothing.
					return;
				}

				eEditMenu.ChangeReserveListMember( _drag.mPlayer, _target.mPlayer );																		// リストを入れ替え
				TeamManager.mInstance.mNowShowing.ChangePlayer( _drag.mPlayer, _target.mPlayer, true );
				// 変える部分
				TeamManager.mInstance.mNowShowing.UpdateTeamData();
				mDragPanel.ExchangeViewPlayer( _target );																									// IDが変わらない場合は見た目を変えるのみにする

			}

			// Reached by every branch that did not return; PlayerPanel targets also refresh their
			// parameters.
			TargetPanelScaleReset();

			if ( _panel != null ) {
				mDragPanel.UpdateParam();
				_panel.UpdateParam();
			}
		}
	}

	/// <summary>
	/// プロフィール画面を開く
	/// </summary>
	protected override void ClickProfile(PlayerPanelBase _panel ) {

		ProfileWindow profileWindow = null;

		// 戦術は入っていない選手で開かない
		if ( _panel.ePanelCategory == PlayerPanelBase.Category.Role || _panel.ePanelCategory == PlayerPanelBase.Category.Bench ) {
			if ( _panel.mPlayer == null ) {
				return;
			}
		}

		profileWindow	= ProfileWindow.InstantiateProfileWindow();
		Sound.PlayDecideSE ();
		if ( profileWindow != null && _panel != null ) {
			TeamManager	teamMgr	= TeamManager.mInstance;
			ProfileWindow.Type type		= ProfileWindow.Type.DEFAULT;
			// Opposing team takes priority; a helper player on the shown team opens as FRIEND.
			if ( teamMgr.mNowShowing == teamMgr.mOpposingTeam ) {
				type		= ProfileWindow.Type.OPPOSING_TEAM;
			} else if ( _panel.GetBase().mPlayer.IsHelper ) {
				type		= ProfileWindow.Type.FRIEND;
			}
			profileWindow.gameObject.SetActive(true);
			profileWindow.Init( _panel.GetBase().mPlayer
								, (Player _player)=>{
									if ( _player != null ) {
										PlayerPanel				player				= _panel as PlayerPanel;
										if ( player != null ) {
											player.UpdateParam();
										}

										eSelectRoleWindow.UpdatePlayerParam();
									}

									ProfileWindow.DeleteProfileWindow( profileWindow );
									eEditMenu.UpdatePlayerParam();
								}
								,type);
		}
	}

	/// <summary>
	/// クラブハウスのアイコンを選んだ際の処理
	/// </summary>
	/// <returns><c>true</c>, if action was iconed, <c>false</c> otherwise.</returns>
	bool IconAction() {
		ClubHousePanel			_panel			= m_targetPanel as ClubHousePanel;

		// Runs only for a ClubHousePanel target whose action is enabled; it passes this object so
		// the panel can call back into it.
		if ( _panel != null && _panel.mActionEnable ) {
			_panel.IconAction( m_dragPanel, this );
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// ドラッグしているパネルのドロップが可能かどうか
	/// </summary>
	/// <returns><c>true</c>, if droppable, <c>false</c> otherwise.</returns>
	/// <param name="_panel">panel.</param>
	bool isDroppable( PlayerPanelBase _panel ) {
		if ( _panel == null ) {
			return false;
		}

		if ( IsSetValidDragPanel ) {
			PlayerPanelBase		_drag		= mDragPanel.GetBase();
			PlayerPanelBase		_target		= _panel.GetBase();
			PlayerPanelBase.Category
								_dragCate	= _drag.ePanelCategory;
			PlayerPanelBase.Category
								_targetCate	= _target.ePanelCategory;
			PlayerPanel			_panel2		= _target as PlayerPanel;

			//クラブハウスモード中にアイコン以外はドロップ出来ない
			if ( m_isClubHouseMode && _targetCate != PlayerPanelBase.Category.Icon )
			{
				return false;
			}
			// オブジェクトにアクティブがなかったら、ドロップ出来ない（戦術とかの使ってないオブジェクト）
			if(_panel2 != null && _panel2.m_mask != null && _panel2.m_mask.activeSelf)
			{
				return false;
			}


			// 戦術選手リストはドラッグできない
			if ( _dragCate == PlayerPanelBase.Category.Icon ) {
				return false;
			}

			if ( _targetCate == PlayerPanelBase.Category.Icon ) {
				return true;
			}


			return true;
		}

		return false;
	}

	/// <summary>
	/// 入れ替えるパネルから入れ替えウィンドウを表示するか
	/// </summary>
	/// <param name="_panel"></param>
	/// <returns></returns>
	public bool CheckDispChangeWindow( PlayerPanelBase _panel ) {

		if ( _panel == null ) {
			return false;
		}

		// With no valid drag panel this returns true, so only real drags reach the category rules
		// below.
		if ( IsSetValidDragPanel ) {
			PlayerPanelBase		_drag		= mDragPanel.GetBase();
			PlayerPanelBase		_target		= _panel.GetBase();
			PlayerPanelBase.Category
								_dragCate	= _drag.ePanelCategory;
			PlayerPanelBase.Category
								_targetCate	= _target.ePanelCategory;



			// 同じ場所への入れ替えはreturn
			if ( _targetCate == PlayerPanelBase.Category.Icon ) {	// アイコンはreturn
				return false;
			}

			// Same-category hovers are rejected only for categories whose enum value is above
			// Bench.
			if ( _dragCate == _targetCate && (int)_targetCate > (int)PlayerPanelBase.Category.Bench ) {
				return false;
			}

			// 戦術用
			if ( _targetCate == PlayerPanelBase.Category.Role ) {
				if ( _dragCate == PlayerPanelBase.Category.Field ) {
					m_overlap_role_panel = true;
					// A field player over a role slot qualifies only when both slots hold players;
					// m_overlap_role_panel is set either way.
					if ( _drag.mPlayer == null || _target.mPlayer == null ) {
						return false;
					}


					return true;
				}
				else if ( _dragCate == PlayerPanelBase.Category.Bench ) {
					m_overlap_role_panel = false;
					return false;
				}
			}

			m_overlap_role_panel = false;
			// ドロップ先に選手がいなかったら(空白だったら)ドロップ出来ない
			if ( _target.mPlayer == null ) {
				if ( _targetCate == PlayerPanelBase.Category.Bench && _dragCate == PlayerPanelBase.Category.Reserve ) {
					return true;
				}
				else {
					return false;
				}
			}

			bool				_am1_gk		= (_drag.mPlayer.gameObject.tag == "Goal Keeper") ? true : false;
			bool				_am2_gk		= (_target.mPlayer.gameObject.tag == "Goal Keeper") ? true : false;

			// A goalkeeper and a non-goalkeeper cannot swap when either panel is Field. For
			// example, a bench goalkeeper over a field outfielder returns false.
			if ( _am1_gk != _am2_gk ) {
				if ( _dragCate == PlayerPanelBase.Category.Field || _targetCate == PlayerPanelBase.Category.Field ) {
					return false;
				}
			}

		} else {
			return true;
		}

		return true;
	}

	/// <summary>
	/// ダミーポジションを行うか
	/// </summary>
	/// <returns><c>true</c>, if dummy positioning was needed, <c>false</c> otherwise.</returns>
	/// <param name="_player"></param>
	/// <param name="_target"></param>
	private bool needDummyPositioning( PlayerPanelBase _player, PlayerPanelBase _target ) {
		if ( _player == null || _target == null ) {
			return false;
		}

		PlayerPanelBase.Category	_category		= _player.ePanelCategory;
		PlayerPanelBase.Category	_targetCategory	= _target.ePanelCategory;

		// Any Field panel on either side needs a temporary position move, except when the target
		// is an Icon.
		if ( _targetCategory == PlayerPanelBase.Category.Icon ) {
			return false;
		}

		if ( _category == PlayerPanelBase.Category.Field || _targetCategory == PlayerPanelBase.Category.Field ) {
			return true;
		}


		return false;
	}

	/// <summary>
	/// ダミーポジション処理
	/// </summary>
	/// <param name="_player"></param>
	/// <param name="_target"></param>
	/// <param name="_return"></param>
	void DummyPositioning( Player _player, Player _target, bool _return = false ) {

		// With _return, the backed-up ID is written back and the backup cleared. Otherwise only
		// the first call stores the player's ID and copies the target's; later calls return until
		// the backup is cleared. For example, ID 4 over target 9 gives backup 4 and ID 9; _return
		// restores 4 and backup -1.
		Player target = _player;

		if(_return)
		{
			target.mPositionID = m_dragNumberBackup;
			m_dragNumberBackup = -1;
		}
		else
		{
			if(m_dragNumberBackup != -1)
			{
				//入れ替え画像ドラッグ直後の処理
				return;
			}
			else
			{
				//入れ替え画像ドラッグ直後または直近の処理

				m_dragNumberBackup = target.mPositionID;


				target.mPositionID = _target.mPositionID;
			}


		}
		// フィールド選手ならフォーメーションの認識をさせる
		if ( target.gameObject.tag == "Field Player" ) {
			((FieldPlayer)target).Positioning();
		}
	}

	/// <summary>
	/// ロールの更新
	/// </summary>
	/// <param name="target_panel"></param>
	void setRolePlayerFromDragPanel( PlayerPanel target_panel) {

		RolePlayerPanel target_role_panel = target_panel.GetComponent<RolePlayerPanel>();
		// GKはFPに保持できない
		if ( mDragPanel.mPlayer.gameObject.tag == "Goal Keeper" ) {
			if ( !eSelectRoleWindow.CanSetRoleGK( target_role_panel ) ) {
				return;
			}
		}

		// ドラッグとターゲットのビューから、一時チームを更新

		TeamManager.mInstance.mEditTeam.m_IsEditing = true;

		// The edit team is marked as editing before the role panel gets the dragged player.
		target_role_panel.SetPlayer( mDragPanel.mPlayer );

		target_role_panel.CopyFaceImage( mDragPanel );

		target_role_panel.UpdateParam();
		target_role_panel.SetParam();	// 戦術入れ替え時に置き換わる選手のパラメータを表示する

		if ( mDragPanel.mPlayer.IsHelper ) {
			target_role_panel.SetFriendEffectAnimationTime( mDragPanel );
		}

		TargetPanelScaleReset();

		// The target is cleared here, so the TargetPanelScaleReset in DropAction has no target
		// left to reset.
		m_targetPanel			= null;  // ドロップ終了後にターゲットが残ってるとcursorがついてしまうので消す

		// Only the captain role changes the bonus and player values shown (captaincy bonus), so
		// only that role refreshes them.
		if ( target_role_panel.e_Role == Team.TeamRole.Captain ) {
			eEditMenu.UpdateBonusParam();
			eSelectRoleWindow.UpdatePlayerParam();
		}
	}
}
