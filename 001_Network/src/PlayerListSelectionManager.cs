/*
 * Manages which players are selected in the player list for sending to the club, on top of
 * LongShortSelectionManager, whose m_selectedPlayers, m_baseCount and m_maxCount it reads. A short
 * press toggles a panel in or out of the selection and a long press opens its profile. Each change
 * renumbers the panels, refreshes the count text, locks or unlocks the send and reset buttons, and
 * dims unselected panels when the limit is reached. SendToClub posts all selected ids in one
 * MessageSendUserFootballerStocks request, while RecursiveMessage sends them one per request in
 * order. On success, both update the owned footballer data and the team, then rebuild the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Network;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// PlayerListSelectionManager.
/// </summary>
public class PlayerListSelectionManager : LongShortSelectionManager
{
	public		Text			eSelectPercentText;
	private		bool				m_gotoNextScene = false;

	public		PlayerList			ePlayerList;
	public		LockButton			eSendToClubBtn;
	public		LockButton			eResetBtn;
	public		ScrollPlayerGridViewControl	eScroll;
	//	短押しした時に呼ばれる
	//	イチオシ候補の追加・削除
	public override void
	ShortPress( PlayerPanelBase _panel )
	{
		if( _panel == null )
		{
			return;
		}
		PlayerListPanel panel = _panel as PlayerListPanel;
		if( panel == null )
		{
			return;
		}

		// 選択できないプレイヤーは何も処理しない.
		if( panel.eInfo.mIsDisabled ) return;

		// When selection is blocked from the start, a short press only shows the destination-full
		// error and changes nothing.
		if( isCannotSelectFromStart() == true )
		{
			// 送信スタックに入っている数を超える数は選択できない
			string message = TextDataManager.Change( "MSG_ERROR_SEND_DESTINATION_IS_FULL" );
			DialogManager.mInstance.CallAppliDialogError( message, BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
				return;
			}, Network.StatusCode.SUCCESS );
		}
		else
		{
			// Membership is decided by containsPlayer, so pressing a selected panel again removes
			// it.
			if( containsPlayer( _panel.mPlayer ) == false )
			{
				addPanel( panel );
			}
			else
			{
				delPanel( panel );
			}
		}
	}

	public override void
	LongPress( PlayerPanelBase _panel )
	{
		ProfileWindow	profileWindow	= ProfileWindow.InstantiateProfileWindow();
		Sound.PlayDecideSE();

		if( profileWindow != null )
		{
			profileWindow.gameObject.SetActive( true );
			// The panel is refreshed through SetPlayer with the returned player, which also
			// restores its selection number, and the window is deleted afterwards.
			profileWindow.Init( _panel.mPlayer, ( _player ) => {
				//	プロフィール処理
				if( _player != null )
				{
					PlayerListPanel panel = _panel as PlayerListPanel;
					if( panel != null )
					{
						panel.SetPlayer( _player );
					}
				}
				ProfileWindow.DeleteProfileWindow( profileWindow );
			}, ProfileWindow.Type.DEFAULT );
		}
	}

	private void
	UpdateReserveCount()
	{
		// Shows the already-used count plus the newly selected count against the maximum: base 2,
		// 3 selected and max 10 give "5/10".
		eSelectPercentText.text = ( m_baseCount + m_selectedPlayers.Count ).ToString() + "/" + m_maxCount;

		//	送付ボタンを押せるようになる
		bool locked = ( m_selectedPlayers.Count > 0 );
		eSendToClubBtn.mLocked = !locked;

		//	リセットボタンはその反対
		bool enabled = ( m_selectedPlayers.Count <= 0 );
		eResetBtn.mLocked = enabled;

		//	パネル状態更新
		UpdatePanelsActiveStatus();
	}

	private void
	UpdateAvailable()
	{
		UpdateReserveCount();
	}

	public override void
	InitLink( int totCnt, int currCnt, int maxCntOnce )
	{
		base.InitLink( totCnt, currCnt, maxCntOnce );
		UpdateAvailable();
	}

	public override void
	addPanel( PlayerPanelBase panel )
	{
		base.addPanel( panel );
		// The panel is numbered with the count after the base add, so the third selection shows
		// "3".
		int num = m_selectedPlayers.Count;

		// 選択数表示を更新
		PlayerListPanel pnl = panel as PlayerListPanel;
		if( pnl != null )
		{
			pnl.updateIndexText( true, num.ToString() );
		}

		UpdateReserveCount();
	}

	public override void
	delPanel( PlayerPanelBase panel )
	{
		base.delPanel( panel );

		// 選択していない場合は数表示解除
		PlayerListPanel pnl = panel as PlayerListPanel;
		if( pnl != null )
		{
			pnl.updateIndexText( false, string.Empty );//	未選択
		}

		//----------------------------------------
		//	数表示を再更新

		//	選択済み全削除後でないとダメなのでここで処理
		List<PlayerPanelBase> list = eScroll.FullList;
		// Numbers shift after a removal, so every panel is renumbered from its position in
		// m_selectedPlayers. With A, B and C selected, removing A makes B show 1 and C show 2.
		for( int i = 0; i < list.Count; i++ )
		{
			PlayerListPanel panelTmp = list[ i ] as PlayerListPanel;
			if( panelTmp == null || panelTmp.mPlayer == null ) continue;
			for( int j = 0; j < m_selectedPlayers.Count; j++ )
			{
				// Players are matched by m_OwnedFootballerID, not by reference, so a panel whose
				// Player object was replaced still gets its number.
				if( m_selectedPlayers[ j ].m_OwnedFootballerID == panelTmp.mPlayer.m_OwnedFootballerID )
				{
					panelTmp.updateIndexText( true, ( j + 1 ).ToString() );
					break;
				}
			}
		}


		UpdateReserveCount();
	}
	//	選択状態の物を全解除
	public override	void
	ClearPanels()
	{
		// Numbers are blanked before base.ClearPanels, because this loop needs m_selectedPlayers
		// to find which panels to blank.
		List<PlayerPanelBase> list = eScroll.FullList;
		//----------------------------------------
		//	全解除されるので、未選択(同義：　空白)にする
		for( int i = 0; i < list.Count; i++ )
		{
			PlayerListPanel panelTmp = list[ i ] as PlayerListPanel;
			if( panelTmp == null || panelTmp.mPlayer == null ) continue;
			for( int j = 0; j < m_selectedPlayers.Count; j++ )
			{
				if( m_selectedPlayers[ j ].m_PcFootballerID == panelTmp.mPlayer.m_PcFootballerID )
				{
					panelTmp.updateIndexText( false, string.Empty );
					break;
				}
			}
		}

		//	これのあと削除が行われればデータ更新
		base.ClearPanels();
		UpdateReserveCount();
	}
	public void	OnClickReset()
	{
		ClearPanels();
	}
	private void	Update()
	{
		if( m_gotoNextScene == true )
		{

			{	//	次のシーンへ
				SceneChanger.Instance.SceneChange( SceneChanger.SceneName.PLAYER_LIST );

			}

			BackButtonManager.Instance.BackButtonProc( gameObject );
		}
	}
	//-----------------------------------------------
	public override void
	UpdatePanelsActiveStatus()
	{
		// Selected panels keep their state. The others are dimmed only when a limit applies and is
		// full, and are set active otherwise.
		bool isActive = true;
		if( isCannotSelectFromStart() == false		//	選択可能上限数があって
			&& isFull() == true )					//	その数に達している状態になったならば
		{
			isActive = false;
		}

		List<PlayerPanelBase> list = eScroll.FullList;
		for( int i = 0; i < list.Count; i++ )
		{
			PlayerListPanel panel = list[ i ] as PlayerListPanel;
			if( panel == null ) continue;
			if( m_selectedPlayers.Contains( panel.mPlayer ) == true ) continue;
			panel.setPanelActive( isActive );
		}
	}

	//-----------------------------------------------
	//	クラブ送付処理本体
	public void
	SendToClub()
	{
		// The ids are cast from m_OwnedFootballerID to int for the request.
		var ids = m_selectedPlayers.Select( m => ( int )m.m_OwnedFootballerID ).ToList();
		new MessageSendUserFootballerStocks( ( message ) =>
		{
			if( message.IsSuccessful )
			{
				//	シーンスタックに入っている本情報と、送付完了後の情報を入れ替える（整合性のため）
				m_selectedPlayers.Clear();

				//	ここで上書きしちゃってもいいんだけど、
				//　永久的な影響が出るので、ダメだ（・・・少なくとも編成じゃ・・・）
				MessageSendUserFootballerStocks completed = ( MessageSendUserFootballerStocks )message;
				// Returned footballers are keyed by id for UpdateData, and ToDictionary throws on
				// a repeated id.
				Dictionary<long, OwnedFootballerData> resultData =
					completed.mUserFootballers.ToDictionary(
									ownedFootballerData => ownedFootballerData.id );

				GameStateManager.mOwnedFootballerData.UpdateData( resultData );

				//	編集チームも更新
				//	選手配置位置情報が最新では無い可能性があるので、ここで修正しておく
				TeamManager teamManager = TeamManager.mInstance;
				// Reload runs first so RemovePlayerReserves works on the reloaded reserve list.
				teamManager.mEditTeam.Reload();	//	DBからの情報が最新
				teamManager.RemovePlayerReserves( teamManager.mEditTeam.mReserves, true );	//	控え選手を外しておく

				//	チーム情報も更新されてくるので・・・
				//	再送付要求（絶対大丈夫だと思うんだけど、まぁチェックチェック）
				//	次シーンで再読み込みするまでに同期がとれるはず（・・・）
				GameStateManager.UpdateTeamData( completed.mUserTeams );


				// The list is rebuilt last so it shows the state after the send.
				ePlayerList.MakePlayerList();
				return true;
			}
			else
			{
				//	選択しているのに候補が残っていると怒られる可能性があるので
				//	選択解除する
				ClearPanels();
				UpdateReserveCount();
			}
			return false;
		} ,ids ).Send();
	}
	//	以下再帰呼び出し
	public void
	RecursiveMessage()
	{
		//	最後のデータになるかどうか
		bool finalRun = false;
		// At least one player must be selected, since the head is read with [0]. With A, B and C
		// selected, the first call sends A with finalRun false, success recurses to send B, and
		// the call for C has finalRun true and rebuilds the list.
		if( m_selectedPlayers.Count == 1 )
		{
			finalRun	= true;
		}

		//	先頭を取得・削除
		Player player = m_selectedPlayers[0];
		m_selectedPlayers.RemoveAt( 0 );

		//	送信データ生成
		List<int> list = new List<int>();
		list.Add( ( int )player.m_OwnedFootballerID );

		new MessageSendUserFootballerStocks( ( message ) =>
		        {
					if( message.IsSuccessful )
					{
						MessageSendUserFootballerStocks completed = ( MessageSendUserFootballerStocks )message;
						Dictionary<long, OwnedFootballerData> resultData =
							completed.mUserFootballers.ToDictionary(
											ownedFootballerData => ownedFootballerData.id );

						GameStateManager.mOwnedFootballerData.UpdateData( resultData );

						//	編集チームも更新
						//	選手配置位置情報が最新では無い可能性があるので、ここで修正しておく
						TeamManager teamManager = TeamManager.mInstance;
						teamManager.mEditTeam.SetReserve( false, false );	//	控えから削除
						teamManager.RemovePlayerReserves( teamManager.mEditTeam.mReserves, true );	//	控え選手を外しておく

						//	チーム情報も更新されてくるので・・・
						//	再送付要求（絶対大丈夫だと思うんだけど、まぁチェックチェック）
						//	次シーンで再読み込みするまでに同期がとれるはず（・・・）
						GameStateManager.UpdateTeamData( completed.mUserTeams );

						//	全部終わったらリストを再生成して終了
						if( finalRun == true )
						{
							ePlayerList.MakePlayerList();
						}
						//	再帰
						else
						{
							// The next request is sent only from the success callback, so requests
							// never overlap. On failure the chain stops and the unsent players
							// stay in m_selectedPlayers.
							RecursiveMessage();
						}

				        return true;
					}
					return false;
				}, list ).Send();
	}

	public void
	OnClickSendToClub()
	{
		SendToClub();
	}
}
