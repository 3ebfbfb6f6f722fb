using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using A;

/// <summary>
/// Builds the club-house or gift-box footballer lists for trading. Each Set call clears the old
/// panels, shows a placeholder count, creates one TradePlayerPanel per entry with a selection
/// callback, sizes the scroll area and then writes the real count. The callbacks wrap the choice in
/// a TradePlayerInfo, hand it to CanvasTrade.AddSendPlayer and close the selection canvas.
/// </summary>
public class TradeListClubHouse : TradeListBase
{
    public Page ePage;

    private ProfileWindow.Type m_profileType = ProfileWindow.Type.TRADE;
    
//f クラブハウスフォーマットの初期化
	public void SetClubHouse( CanvasTrade canvas_trade, List<OwnedFootballerData> players, List<OwnedFootballerData> selects, int total ,bool is_filtering )
	{
        clear();
        // With m_isReserve false, later clear() calls pass true to each panel's Clear.
        m_isReserve = false;
        m_canvasTrade = canvas_trade;
        m_profileType = ProfileWindow.Type.TRADE;

        if( eTextTitle != null ){
            eTextTitle.text = TextDataManager.Change("MSG_COMMON_T_CLUBHOUSE");
        }

        // Placeholder of 0 out of MAX_FOOTBALLER_STOCK, left in place when players is null.
        if( eTextCount != null ){
            eTextCount.text = CommonUtil.Format(
                TextDataManager.Change( "MSG_TRADE_T_CLUBHOUSEPLAYERNUM" ),
                0,
                GameConstantDataManager.Get( "MAX_FOOTBALLER_STOCK" ).intValue.ToString()
            );
        }

		if( players != null ){
			m_panels = new List<TradePlayerPanel>();
			if( m_panels != null ){
				for( int i=0; i<players.Count; ++i ){
                    TradePlayerPanel tradePlayerPanel = Instantiate( eTradePlayerPanel );
                    if( tradePlayerPanel != null ){
						// Parenting with worldPositionStays false lets the grid layout position
						// the clone.
						tradePlayerPanel.transform.SetParent( eLayout.transform, false );
						tradePlayerPanel.gameObject.SetActive( true );
						tradePlayerPanel.SetCanvasTrade( m_canvasTrade );
						tradePlayerPanel.SetPlayer( players[i], selects, null, m_profileType, CallbackClubHouse, null );
						m_panels.Add( tradePlayerPanel );
					}
				}
				scroll_set();
			}

			// クラブハウス保有数の切り替え
			if( eTextCount != null ){
				// Example: with filtering, 5 shown players and a total of 12, the text shows 5 and
				// 12 in yellow. Without filtering it shows 5 against the stock maximum in white.
				int max_num = ( is_filtering )? total : GameConstantDataManager.Get( "MAX_FOOTBALLER_STOCK" ).intValue;
				eTextCount.text = CommonUtil.Format(
					TextDataManager.Change( "MSG_TRADE_T_CLUBHOUSEPLAYERNUM" ),
					players.Count.ToString(),
					max_num.ToString()
				);

				Color text_color = ( is_filtering )? Color.yellow : Color.white;
				eTextCount.color = text_color;
			}
		}
	}

//f プレゼントフォーマットの初期化
	public void SetPresentBox( CanvasTrade canvas_trade, List<OwnedFootballerData> players, List<UserBoxTradeFootballer> selects, int total, List<UserBox> boxes )
	{
		clear();
		m_isReserve = false;
		m_canvasTrade = canvas_trade;
		m_profileType = ProfileWindow.Type.PRESENT_BOX;

		if( eTextTitle != null ){
			eTextTitle.text = TextDataManager.Change("MSG_COMMON_T_PRESENTBOX");
		}
		if( eTextCount != null ){
			eTextCount.text =  CommonUtil.Format( TextDataManager.Change( "MSG_TRADE_T_PRESENTBOXPLAYERNUM" ), 0 );
			eTextCount.color = Color.white;
		}

		if( players != null ){
			m_panels = new List<TradePlayerPanel>();
			if( m_panels != null ){
				for (int i = 0; i < players.Count; ++i) {
					TradePlayerPanel tradePlayerPanel = Instantiate( eTradePlayerPanel );
					// Players and boxes are paired by index. players[i] gets a panel only when
					// boxes[i] exists and is not null.
					if( tradePlayerPanel != null && boxes != null && i < boxes.Count && boxes[i] != null ){
						tradePlayerPanel.transform.SetParent( eLayout.transform, false );
						tradePlayerPanel.gameObject.SetActive( true );
						tradePlayerPanel.SetCanvasTrade( m_canvasTrade );
						tradePlayerPanel.SetPlayer( players[i], null, selects, m_profileType, CallbackPresentBox, boxes[i] );
						m_panels.Add( tradePlayerPanel );
					}
				}
				scroll_set();
			}

			if( eTextCount != null ){
				// Shows the total passed in, not the number of panels built.
				eTextCount.text = CommonUtil.Format(
					TextDataManager.Change( "MSG_TRADE_T_PRESENTBOXPLAYERNUM" ),
					total.ToString()
				);
			}
		}
	}

	public void OnClickArrowL()
	{
		if(eCanvasTradePlayerSelect != null){
			eCanvasTradePlayerSelect.OnClickArrowL();
		}
	}

	public void OnClickArrowR()
	{
		if(eCanvasTradePlayerSelect != null){
			eCanvasTradePlayerSelect.OnClickArrowR();
		}
	}

	/// <summary>
	/// Uses the owned footballer and ignores the box argument.
	/// </summary>
	public void CallbackClubHouse( OwnedFootballerData owned, UserBox box )
	{
		if( m_canvasTrade != null ){
			TradePlayerInfo player_info = new TradePlayerInfo( owned );
			m_canvasTrade.AddSendPlayer( player_info );
		}
		if( eCanvasTradePlayerSelect != null ){
			eCanvasTradePlayerSelect.Close();
		}
	}

	/// <summary>
	/// Uses the box and ignores the owned argument, so the trade entry is built from the gift box.
	/// </summary>
	public void CallbackPresentBox( OwnedFootballerData owned, UserBox box )
	{
		if( m_canvasTrade != null ){
			var player_info = new TradePlayerInfo( box );
			m_canvasTrade.AddSendPlayer( player_info );
		}
		if( eCanvasTradePlayerSelect != null ){
			eCanvasTradePlayerSelect.Close();
		}
	}
}
