/*
 * Keeps the list of players picked through long and short presses, matching them by
 * m_OwnedFootballerID rather than by reference. InitLink has to be called first: it makes this the
 * static selection manager for LongShortClick and sets the caps that isFull checks. Subclasses
 * fill in the press and status hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class LongShortSelectionManager : MonoBehaviour {

	//選択したプレイヤーのDL
	//やることは外からのアドレス参照
	//View側で実装
	protected List<Player> m_selectedPlayers;

	//最大選択数　これを超えると今までの操作時の選択状態を無効にしてしまうけど、その確認はしない
	protected int m_maxCount;

	//ベース値　これは予約側の場合に今予約されている数、レンタル側の場合は所持している補強の数
	protected int m_baseCount;

	//ロングクリック操作以下の複数選択がまたがって選択される可能性も考えて、1回の操作の最大数も別に設定
	protected int m_selectMaxCountOneTime;

	// Use this for initialization
	void Awake () {
		m_selectedPlayers = new List<Player>();
	}
	
	//操作側に公開していいのはこれだけ。
	//既に選択済みのものを触っている場合はそちら側のメソッドがコールされる
	public virtual void addPanel(PlayerPanelBase panel)
	{
		// Duplicates are not checked here, so callers test containsPlayer first.
		m_selectedPlayers.Add(panel.mPlayer);
	}

	public virtual void delPanel(PlayerPanelBase panel)
	{
		// Removes by m_OwnedFootballerID, matching the lookups below.
		m_selectedPlayers.RemoveAll(x => panel.mPlayer.m_OwnedFootballerID == x.m_OwnedFootballerID);
	}

	public virtual void ClearPanels()
	{
		m_selectedPlayers.Clear();
	}

	public bool containsPlayer(Player player)
	{
		for(int i=0; i< m_selectedPlayers.Count; i++)
		{
			if(m_selectedPlayers[i].m_OwnedFootballerID == player.m_OwnedFootballerID)
				return true;
		}
		return false;
	}

	//選択不能のときに検証する    最初から 予約上限 or 1回の操作の最大数以上選択しようとしたか。
	public bool isCannotSelectFromStart()
	{
		// True only when nothing is picked yet and the caps are already reached. For example, base
		// 5 and max 5 block the very first pick.
		if(m_selectedPlayers.Count <= 0 && isFull() == true)
			return true;
		return false;
	}

	//選択不能のときに検証する   既に上限分選択しているか
	public virtual bool isFull()
	{
		// Either cap stops selection. With base 3, max 5 and a per-operation cap of 10, two picks
		// give 3+2 >= 5, so the list is full. Before InitLink all values are 0, which already
		// counts as full.
		return (
			m_baseCount+m_selectedPlayers.Count >= m_maxCount 
			|| m_selectedPlayers.Count >= m_selectMaxCountOneTime);
	}

	public int getPanelIndex(PlayerPanelBase panel)
	{
		int index=0;
		for(index=0; index<m_selectedPlayers.Count; index++)
		{
			if(m_selectedPlayers[index].m_OwnedFootballerID == panel.mPlayer.m_OwnedFootballerID)
			{
				break;
			}
		}
		// Returns m_selectedPlayers.Count when no player matches, so callers must compare the
		// result with Count.
		return index;
	}

	public virtual void SelectionAction(PlayerPanelBase _panel)
	{
	}

	public virtual void LongPress(PlayerPanelBase _panel)
	{
	}

	public virtual void ShortPress(PlayerPanelBase _panel)
	{
	}

	public virtual void UpdatePanelsActiveStatus()
	{
	}

	public virtual void InitLink(int totCnt, int currCnt, int maxOnce)
	{
		// Enables clicking and makes this instance the one that LongShortClick reports selections
		// to.
		LongShortClick.mClickable = true;
		LongShortClick.mSelectionMgr = this;
		m_baseCount = currCnt;
		m_maxCount = totCnt;
		m_selectMaxCountOneTime = maxOnce;
	}
}
