/*
 * Front for a ScrollPlayerGridViewControl that holds the scroll list of players; most queries and
 * edits pass straight to eScroll. SetSortList clears the list and re-adds the players in array
 * order. SetPlayer instantiates a panel from the ePlayerPanel prefab while the scroll view is
 * under its panel limit, and past that limit hands only the player to the scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// スクロールリストの管理
/// </summary>
public class PlayerPanelManager : MonoBehaviour
{
	public GameObject ePlayerPanel;
	public ScrollPlayerGridViewControl eScroll;
	protected virtual void OnDestroy()
	{
		ePlayerPanel = null;
		eScroll = null;
	}
	//登録されているプレイヤー数
	public int PlayerCount
	{
		get{
			return eScroll.mLength;
		}
	}
	
	public void ResetList()
	{
		eScroll.Reset();
	}

	//並び替え
	public virtual void SetSortList(GameObject[] _list)
	{
		// The list is cleared before adding, so the given order replaces the old contents; a null
		// array leaves it empty.
		eScroll.Reset();
		if(_list != null){
			foreach(GameObject obj in _list)
			{			
				Player _player = obj.GetComponent<Player>();
				// Objects without a Player component are skipped.
				if(_player)
				{
					SetPlayer(_player);
				}
			}
		}
	}

	public virtual void SetPlayer(Player _player)
	{
		// Past the limit no new panel is created; the player is added to the scroll view on its
		// own.
		if(eScroll.IsPanelLimitOver())
		{
			eScroll.AddPlayer(_player);
		}
		else
		{
			GameObject _obj = (GameObject)Instantiate(ePlayerPanel);
			PlayerPanelBase _panel = _obj.GetComponent<PlayerPanelBase>();
			_panel.SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);
			eScroll.AddPanel(_panel);
		}
	}
	/// <summary>
	/// プレイヤーを削除
	/// </summary>
	/// <param name="_players">指定のプレイヤー</param>
	public virtual void DeletePlayers(List<Player> _players)
	{
		if(_players == null){ return; }
		int num = _players.Count;
		for(int i=0; i<num; i++){
			eScroll.DeletePlayer(_players[i]);
		}
	}
	/// <summary>
	/// パネル削除
	/// </summary>
	public virtual void DeletePlayer(GameObject _panel)
	{
		PlayerPanelBase base_panel = _panel.GetComponent<PlayerPanelBase>();
		// The panel component is looked up on the given object and passed to the scroll view for
		// removal.
		eScroll.DeletePanel(base_panel, false);
	}

	public Player GetPlayer(int no)
	{
		return eScroll.GetPlayer(no);
	}

	public int GetPlayerIndex(Player _player)
	{
		return eScroll.GetPlayerIndex(_player);
	}

	public PlayerPanelBase GetPlayerPanel(int no)
	{
		return eScroll.GetPlayerPanel(no);
	}

	public bool ChangePlayer(int no, Player _player)
	{
		return eScroll.ChangePlayer(no, _player);
	}

}
