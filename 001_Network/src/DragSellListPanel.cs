/*
 * Handles pointer input on a sell list where player panels are dragged onto sell box panels.
 * Clicks either clear a panel already in the sell box or open the profile window. While a drag is
 * running, hovering a SellBoxPanel makes it the target, scaled to match the drag icon. When the
 * drag ends, DropAction hands the dragged panel to the target's IconAction if the target is in the
 * Icon category and enabled, and then this object resets and deactivates itself. IsRouteToParent
 * decides for each event whether the movement goes to the enclosing scroll list instead of the
 * drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Network;

//		IconPanelが、DragPanel提供
public class DragSellListPanel : DragPanelBase
{
	//	作用するパネル（com付き）
	public PlayerSellPanel		ePanel;
	//	作用されるパネル（com付き）
	public SellBoxPanel			eSellPanel;

	private		PlayerSellPanel	m_playerDragPanel = null;

	/// <summary>
	/// Caches the cast of m_dragPanel to PlayerSellPanel on first use. It stays null while
	/// m_dragPanel is null or of another type, so IsSetValidDragPanel is false in those cases.
	/// </summary>
	protected PlayerSellPanel	mDragPanel
	{
		get
		{
			if( m_playerDragPanel == null )
			{
				m_playerDragPanel = m_dragPanel as PlayerSellPanel;
			}

			return m_playerDragPanel;
		}
	}
	public bool	IsSetValidDragPanel
	{
		get	{
			return ( mDragPanel != null && true );
		}
	}
	protected override void OnDestroy()
	{
		ePanel			= null;
		eSellPanel		= null;
		m_playerDragPanel	= null;
		base.OnDestroy();
	}

	//---------------------------------------------------
	//	クリックでプロフィール表示（Longじゃない）
	public override	void OnClick(PointerEventData ped , GameObject obj)
	{
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		// Icon-category panels are skipped because their press counts as a long press, and objects
		// without a PlayerPanelBase are ignored as well.
		if( panel == null || panel.ePanelCategory == PlayerPanelBase.Category.Icon )
		{
			//	イチオシパネルだったらながおしだったとして何もしない
			return;
		}

		PlayerSellPanel sellPanel = panel as PlayerSellPanel;
		if( panel.ePanelCategory == PlayerPanelBase.Category.Drag
		   && sellPanel != null
		   && sellPanel.IsInSellBox == true )
		{
			//	売却箱にはいっている場合	→	チェックを解除
			sellPanel.ChoiceReset();
			return;
		}

		//	短押し実行
		ClickProfile( panel );
	}
	public override void OnPointerEnter( PointerEventData ped , GameObject obj)
	{
		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();

		if( panel != null )
		{
			if( IsSetDragPanel == true )		//	ドラッグ動作中だったら
			{
				if( ( panel as SellBoxPanel ) != null )	//	売却箱パネルだったらターゲットに設定
				{
					SetTargetPanel( panel );
				}
			}
		}
	}

	//	イベントでは呼ばない	→　PanelControlから呼ばれる
	public override void OnEndDrag(PointerEventData ped , GameObject obj)
	{
		// DropAction runs first so it still sees the drag and target panels set during this drag.
		DropAction();

		Reset();	//	初期化
		//	もういらないので非アクティブ
		gameObject.SetActive( false );
	}

	//	スクロールにぶつかった
	public override bool IsRouteToParent( PointerEventData ped , GameObject obj = null)
	{
		if( obj == null )
		{
			//	設定忘れかな
			return false;
		}

		PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
		if( panel != null )
		{
			//	カテゴリ別の処理
			PlayerPanelBase.Category cate = panel.ePanelCategory;
			if( cate == PlayerPanelBase.Category.Icon )
			{
				//	アイコンは何もしない
				return false;
			}
			else if( cate == PlayerPanelBase.Category.ScrollList )
			{
				//	リストは移動を許可
				return true;
			}
			else
			{
				PlayerSellPanel sellPanel = panel as PlayerSellPanel;
				if( sellPanel != null )
				{
					// Panels that cannot be sold or are already in the box are not dragged from
					// here, so their movement is passed to the list.
					if( sellPanel.CanSell == false
						|| sellPanel.IsInSellBox == true )
					{
						//	売却できない または 売却箱にはいっているものはリストに移動を許可
						return true;
					}
				}
			}
		}

		//	縦の移動量の方が大きければ親に通す
		return ( ( Mathf.Abs( ped.delta.x ) < Mathf.Abs( ped.delta.y ) ) && true );
	}

	protected override	void	SetDragPanel( PlayerPanelBase _panel )
	{
		if( _panel != null )
		{
			m_dragPanel = _panel;
			m_dragPanel.Disp( false);	//	ドラッグIconで表示するので元は非表示
			ePanel.SetAddInfo( null , true );//	退場設定解除
			//	プレイヤーはパラメータコンポーネントだけ利用
			ePanel.SetPlayer( _panel.mPlayer, PlayerPanelBase.Category.Drag, true );
		}
	}

	protected override void SetTargetPanel( PlayerPanelBase _panel )
	{
		if( _panel != null )
		{
			//	保持して
			m_targetPanel = _panel;
			//	拡大処理
			IconPanel iconPanel = _panel as IconPanel;
			// Non-icon targets are always scaled, and icon targets only when their action is
			// enabled. The scale is copied from this drag object's localScale.
			if( iconPanel == null || ( iconPanel != null && iconPanel.mActionEnable == true ) )
			{
				//	アクションイネーブルならば、拡大する（・・・）
				//	拡大率はドラッグ側と合わせる
				m_targetPanel.gameObject.transform.localScale = gameObject.transform.localScale;
			}
		}
	}

	//	終了処理
	public override	void	DropAction()
	{
		//	ドラッグアイコンかつ移動先が確定している
		if( IsSetValidDragPanel == true && m_targetPanel != null )
		{
			//	ターゲットパネル情報
			PlayerPanelBase.Category	cateTarget	= m_targetPanel.ePanelCategory;

			// Only Icon-category targets trigger an exchange. With any other target nothing is
			// handed over and the target scale is not reset here.
			if( cateTarget == PlayerPanelBase.Category.Icon )
			{
				//	アイコンとの交換
				IconAction();
				TargetPanelScaleReset();
			}
		}
	}

	//-----------------------------------------------------------------------------------
	//	リストからドラッグパネル情報通知からから指が離された:
	private bool	IconAction()
	{
		SellBoxPanel iconPanel = m_targetPanel as SellBoxPanel;

		// The sell box receives the original list panel and this controller. The method returns
		// false when the target is not a SellBoxPanel or its action is disabled.
		if( iconPanel != null && iconPanel.mActionEnable == true )
		{
			iconPanel.IconAction( m_dragPanel , this );
			return true;
		}
		else
		{
			return false;
		}
	}

	//-------------------------------------------------------------
	//	プロフィール開く
	protected override void ClickProfile( PlayerPanelBase _panel )
	{
		if( _panel == null )
		{
			return;
		}
		ProfileWindow	profileWindow	= ProfileWindow.InstantiateProfileWindow();
		Sound.PlayDecideSE();

		if( profileWindow != null )
		{
			profileWindow.gameObject.SetActive( true );
			PlayerSellPanel panelTmp = _panel as PlayerSellPanel;
			bool isSell = false;
			//	出品ボタンの押下を検知してダイアログを出すかどうか
			if( panelTmp != null && panelTmp.GetIsSellCheckDialog() == true )
			{
				isSell = true;
			}
			profileWindow.Init( _panel.mPlayer, ( _player ) => {
				// The window is deleted before the panel's info is refreshed with the returned
				// player. With a null player, only the window is closed.
				ProfileWindow.DeleteProfileWindow( profileWindow );//	先に閉じる
				//	プロフィール終了
				if( _player != null )
				{
					PlayerSellPanel panel = ( PlayerSellPanel )_panel;
					//	更新
					if( panel != null && panel.eInfo != null )
					{
						panel.eInfo.SetPlayerParams( _player );
					}
				}
			} , ProfileWindow.Type.SELL,null, isSell);
		}
	}
}
