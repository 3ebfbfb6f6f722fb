using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using A;

/// <summary>
/// Builds the reserve footballer list for trading, reusing the base class's panel grid and scroll
/// sizing. It never changes m_isReserve, so it keeps Awake's true value. Picking a footballer hands
/// it to CanvasTrade.AddSendPlayer and closes the selection canvas.
/// </summary>
public class TradeListReserve : TradeListBase
{
    private ProfileWindow.Type m_profileType = ProfileWindow.Type.TRADE;

//f リザーブフォーマットの初期化
	public void SetReserve( CanvasTrade canvas_trade, List<OwnedFootballerData> players, List<OwnedFootballerData> selects, bool is_filtering )
	{
		// Old panels are destroyed before the list is rebuilt, so repeated calls do not stack
		// panels.
		clear();
		m_canvasTrade = canvas_trade;

		if( eTextTitle != null ){
			eTextTitle.text = TextDataManager.Change("MSG_TRADE_T_RESERVE");
		}
		if( eTextCount != null ){
			eTextCount.text = CommonUtil.Format(
				TextDataManager.Change( "MSG_TRADE_T_RESERVEPLAYERNUM" ),
				0,
				0
			);
		}
		
		if( players != null ){
			m_panels = new List<TradePlayerPanel>();
			if( m_panels != null ){
				for( int i=0; i<players.Count; ++i ){
					TradePlayerPanel tradePlayerPanel = Instantiate( eTradePlayerPanel );
					if( tradePlayerPanel != null ){
						tradePlayerPanel.transform.SetParent( eLayout.transform, false );
						tradePlayerPanel.gameObject.SetActive( true );
						tradePlayerPanel.SetCanvasTrade( m_canvasTrade );
						// Reserve panels get the shared selection list and no gift box.
						tradePlayerPanel.SetPlayer( players[i], selects, null, m_profileType, CallbackReserve, null );
						m_panels.Add( tradePlayerPanel );
					}
				}
				scroll_set();
			}

			if( eTextCount != null ){
				// クラブハウス上限取得
				ClubLevelData clubData = ClubLevelDataManager.Get( GameStateManager.mUserData.mValue.level );

				// リザーブ保有数の切り替え
				int max_num = ( is_filtering )? GameStateManager.mOwnedFootballerData.mValue.Count : clubData.footballer_cnt_max;
				eTextCount.text = CommonUtil.Format(
					TextDataManager.Change( "MSG_TRADE_T_RESERVEPLAYERNUM" ),
					players.Count.ToString(),
					max_num.ToString()
				);
				
				// Yellow marks a filtered count and white the normal one.
				Color text_color = ( is_filtering )? Color.yellow : Color.white;
				eTextCount.color = text_color;

				// クリア
				clubData = null;
			}
		}
	}

	/// <summary>
	/// Wraps the chosen owned footballer and ignores the box argument.
	/// </summary>
	public void CallbackReserve( OwnedFootballerData owned, UserBox box )
	{
		if( m_canvasTrade != null ){
			TradePlayerInfo player_info = new TradePlayerInfo( owned );
			m_canvasTrade.AddSendPlayer( player_info );
		}
		if( eCanvasTradePlayerSelect != null ){
			eCanvasTradePlayerSelect.Close();
		}
	}
}
