/*
 * Fills the sell-specific parts of a player panel: level text, sellability, the mask over
 * unsellable players and the spirit indicator. SetPlayerParams sets m_canSell once through
 * CheckCanSell. ChoiceEntry and ChoiceReset then redraw the front mask, and an unsellable player
 * always gets the NG mask and a hidden cancel button whatever its selection. Owned-footballer data
 * is looked up in the owned data first and in the stockyard otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerSellPanelInfo : PanelInfo
{
	/// <summary>
	/// When false, CheckCanSell also rejects starting members. Awake sets it to true, and
	/// SetAddInfo may overwrite it.
	/// </summary>
	public bool	mIsStockyard	= false;
	public	Image eSpilitValidImage;
	public	Image eSpilitInvalidImage;
	public	Text eSpilitName;

	private	OwnedFootballerData m_playerData = null;

	private bool m_canSell = false;
	public bool CanSell
	{
		get { return m_canSell; }
	}

	/// <summary>
	/// When false, the front parts are always hidden.
	/// </summary>
	public bool m_IsShowMask = true;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		mIsStockyard = true;
	}

	protected override void OnDestroy()
	{
		eReleaseText = null;

		eCancelBtn = null;

		base.OnDestroy();
	}

	public override void SetPlayerParams(Player _player)
	{
		base.SetPlayerParams(_player);

		m_playerData = _player.GetOwnedFootballer();

		if( this.eLv != null )
		{
			// The label is the common level prefix followed by the formatted level number.
			var lvTemplate = 
				TextDataManager.Change( "MSG_PLAYERRELEASE_T_PLAYER_INFO_02_NUM" );
			var levelText = 
				TextFormatter.Format( lvTemplate, _player.mCurrentLevel.ToString() );

			this.eLv.text
				= TextDataManager.Change("MSG_COMMON_T_LEVEL")
				+ levelText;
		}

		setTotal(_player);

		// Unsellable players get the mask with NG text and no cancel button; sellable ones start
		// with the mask hidden.
		m_canSell = CheckCanSell(_player);
		if(!m_canSell)
		{
			if(eCancelBtn != null)
			{
				eCancelBtn.SetActive(false);
			}
			updateFrontText(true, true);
		}
		else
		{
			if(eCancelBtn != null)
			{
				eCancelBtn.SetActive(true);
			}
			updateFrontText(false, false);
		}

        setAllocateBadge(_player);
    }

	public void ChoiceEntry()
	{
		ChoiceUpdate(true);
	}

	public void ChoiceReset()
	{
		ChoiceUpdate(false);
	}

	// 押せない選手の表示をするかどうか.
	private void updateFrontText(bool _disp, bool _ng_disp)
	{
		// _disp shows the front overlay. _ng_disp chooses the NG text over the select text and
		// hides the release text and the select frame.
		if (eFrontParts != null)
		{
			if (m_IsShowMask)
			{
				eFrontParts.SetActive( _disp );

				// 押せない選手用のテキストを表示.
				if( eNgText != null )
				{
					eNgText.gameObject.SetActive( _ng_disp );
					if( _ng_disp )
					{
						eNgText.text = getNgPlayerText();
					}

					eSelectText.gameObject.SetActive( !_ng_disp );
				}

				// 解雇文言
				if( eReleaseText != null )
				{
					eReleaseText.gameObject.SetActive( !_ng_disp );

					// スピリットの有無を表示
					if( eSpilitValidImage != null
					   && eSpilitInvalidImage != null
					   && eSpilitName != null )
					{
						// Both spirit images stay hidden unless the release text is visible and
						// owned data with commonData exists. In that case is_trade 0 shows the
						// valid image and the spirit name (empty when there is none), and any
						// other value shows the invalid image and its message.
						bool dispValid = true;
						bool dispInvalid = true;
						if( eReleaseText.gameObject.activeSelf
						   && m_playerData != null
						   && m_playerData.commonData != null )
						{
							// is_trade値は「1=取引不可」なので条件を反転.
							dispValid	= m_playerData.is_trade == 0;
							dispInvalid	= !dispValid;
							if( dispValid )
							{
								var spiritItem	= ProfileWindow.GetSpilitItemData( m_playerData.commonData );
								eSpilitName.text	= spiritItem == null ? string.Empty : spiritItem.name;
							}
							else
							{
								eSpilitName.text	= TextDataManager.Change( "MSG_SPILIT_T_INVALID" );
							}
						}
						else
						{
							dispValid	=
							dispInvalid	= false;
						}
						
						eSpilitValidImage.gameObject.SetActive( dispValid );
						eSpilitInvalidImage.gameObject.SetActive( dispInvalid );
					}
				}
				
				// 選択枠の表示.
				if( e_SelectFrame != null )
				{
					e_SelectFrame.SetActive( !_ng_disp );
				}
			}
			else
			{
				eFrontParts.SetActive(false);
			}
		}
	}

	private void ChoiceUpdate(bool disp)
	{
		// Unsellable panels are always masked; for sellable ones the mask follows disp and never
		// shows NG text.
		if(!m_canSell)
		{
			if(eCancelBtn != null)
			{
				eCancelBtn.SetActive(false);
			}
			updateFrontText(true, true);
		}
		else
		{
			if(eCancelBtn != null)
			{
				eCancelBtn.SetActive(true);
			}
			updateFrontText(disp, false);
		}
	}

	protected override OwnedFootballerData getOwnedFootballerData(Player _player)
	{
		OwnedFootballerData data = null;
		// Looks in owned data first and falls back to the stockyard, so stockyard players resolve
		// too.
		if( GameStateManager.mOwnedFootballerData.mValue.ContainsKey( _player.m_OwnedFootballerID ) )
		{
			data = GameStateManager.mOwnedFootballerData.mValue[_player.m_OwnedFootballerID];
		}
		else
		{
			data = StockyardDataManager.mInstance.Get(_player.m_OwnedFootballerID);
		}

		return data;
	}

	// チームに所属している選手なら売却できない.
	private bool CheckCanSell(Player _player)
	{
		// Checks run in order and the first match returns false: a starting member (only when not
		// in the stockyard), studying abroad, not sellable, trading, then protected.
		if(!mIsStockyard)
		{
			// レギュラーに所属しているならば解雇できない.
			List<int> regular_player = TeamManager.CheckStartingMemberPlayer(_player);
			if(regular_player != null)
			{
				return false;
			}
		}
		// 育成中は売却不可
		if(TeamManager.IsStudyingAbroad(m_player))
		{
			return false;
		}
		// 売却対象外は売却不可
		if(!TeamManager.IsCanSell(m_player))
		{
			return false;
		}
		// トレード中.
		if(TeamManager.IsTrading(m_player, false))
		{
			return false;
		}
		if(TeamManager.IsProtect(m_player))
		{
			return false;
		}

		return true;
	}
}
