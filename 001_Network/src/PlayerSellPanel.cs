/*
 * A list panel for one player on the sell screen. It tracks whether the player is in the sell box
 * and shows that, along with the selection order, through its PlayerSellPanelInfo. SetPlayer does
 * everything at once, while SetPlayerOnly and a later SetDispPlayerParams split assigning data
 * from displaying it. Selection state comes from the static LongShortClick.mSelectionMgr.
 */
using UnityEngine;

public class PlayerSellPanel : PlayerPanelBase
{
	public PlayerSellPanelInfo eInfo;
	public LongShortClick eClickControl;

	/// <summary>
	/// Refreshed from the manager in SetPlayer and SetDispPlayerParams, and set directly by
	/// ChoiceEntry and ChoiceReset.
	/// </summary>
	private bool m_isInSellBox = false;
	public bool IsInSellBox { get { return m_isInSellBox; } }

	private SellListManager m_manager;

	public bool CanSell
	{
		get { return eInfo.CanSell; }
	}

	private bool m_isSellCheckDialog = false;

	protected override void OnDestroy()
	{
		eInfo = null;

		m_manager = null;

		base.OnDestroy();
	}

	/// <summary>
	/// Overwrites eInfo.mIsStockyard, which decides whether CheckCanSell rejects starting members.
	/// </summary>
	public void SetAddInfo(SellListManager _manager, bool _is_stockyard = false)
	{
		m_manager = _manager;
		eInfo.mIsStockyard = _is_stockyard;
	}

	override public void SetPlayer(Player _player, Category _category = Category.Invalid, bool isDisp = true)
	{
		base.SetPlayer(_player, _category, isDisp);

		if(eInfo != null && _player != null)
		{
			eInfo.SetPlayerParams(_player);

			if(m_manager != null)
			{
				// With no manager, the previous value of m_isInSellBox is kept.
				m_isInSellBox = m_manager.IsInBoxPlayer(_player);
			}
			if(m_isInSellBox)
			{
				eInfo.ChoiceEntry();
			}
			else
			{
				eInfo.ChoiceReset();
			}
			if(_player != null)
			{
				// A selected player shows its 1-based position (index 0 shows "1"). An unselected
				// panel stays active only while the selection has room.
				if(LongShortClick.mSelectionMgr.containsPlayer(_player))
				{
					int Index = LongShortClick.mSelectionMgr.getPanelIndex(this);
					eInfo.setPanelActive(true);
					updateIndexText(true, (Index + 1).ToString());
				}
				else
				{
					bool disp = !LongShortClick.mSelectionMgr.isFull();
					updateIndexText(false, string.Empty);
					eInfo.setPanelActive(disp);
				}
			}
		}
	}

	public void ChoiceEntry()
	{
		m_isInSellBox = true;
		eInfo.ChoiceEntry();
	}

	/// <summary>
	/// Clears the visual state and also takes the player out of the selection, or else out of the
	/// manager, so the three stay in step.
	/// </summary>
	public void ChoiceReset()
	{
		m_isInSellBox = false;
		eInfo.ChoiceReset();
		if(LongShortClick.mSelectionMgr != null && LongShortClick.mSelectionMgr.containsPlayer(m_player))
		{
			LongShortClick.mSelectionMgr.delPanel(this);
		}
		else if(m_manager != null)
		{
			m_manager.DeletePanelInfo(this);
		}
	}

	public void SetIsSellCheckDialog(bool flag)
	{
		m_isSellCheckDialog = flag;
	}

	public bool GetIsSellCheckDialog()
	{
		return m_isSellCheckDialog;
	}

	public virtual void OnClickCancelBtn()
	{
		ChoiceReset();
	}

	public void SetPlayerOnly(Player _player, Category _category = Category.Invalid)
	{
		base.SetPlayer(_player, _category, false);
	}

	public void SetDispPlayerParams()
	{
		bool disp = m_player != null && true;
		Disp(disp);

		if(eInfo != null && m_player != null)
		{
			eInfo.SetPlayerParams(m_player);

			if(m_manager != null)
			{
				m_isInSellBox = m_manager.IsInBoxPlayer(m_player);
			}
			if(m_isInSellBox)
			{
				eInfo.ChoiceEntry();
			}
			else
			{
				eInfo.ChoiceReset();
			}
		}
	}

	/// <summary>
	/// Switches the choice look on or off before the index text is updated.
	/// </summary>
	public override void updateIndexText(bool disp, string text)
	{
		if( disp )
		{
			eInfo.ChoiceEntry();
		}
		else
		{
			eInfo.ChoiceReset();
		}

		eInfo.updateIndexText(disp, text);
	}

	public override void setPanelActive(bool active)
	{
		eInfo.setPanelActive(active);
	}
}
