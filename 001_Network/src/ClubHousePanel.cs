/*
 * A drop target that sends a dropped reserve player's owned footballer id to the server as a stock
 * request. On success it updates owned footballer and team data, removes the player from the
 * reserves, animates the dropped panel and deletes it from the reserve list. Every path ends with
 * CallAfterAction. finalize disables the panel and clears the after-action.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Network;

/// <summary>
/// クラブハウスコマンドパネル.
/// フォーメーション編集のクラブハウスモードで、控え選手をドロップするとクラブハウス(ストック)へ送る.
/// </summary>
public class ClubHousePanel : IconPanel
{
	/// <summary>
	/// 送り込みはいつでも受け付ける
	/// </summary>
	protected override void ChangePanel()
	{
		m_actionEnable = true;
	}

	/// <summary>
	/// ドロップされた選手をクラブハウスへ送る.
	/// 成功したら控え一覧から外し、ドラッグの後処理にはパネルを戻さないよう false を渡す
	/// </summary>
	public override void IconAction(PlayerPanelBase _panel, DragBase _drag = null)
	{
		// With the action disabled or no player, nothing is sent, and the after-action runs with
		// its default argument, as it does on a failed reply.
		if(!mActionEnable || _panel == null || _panel.mPlayer == null) {
			CallAfterAction();
			return;
		}
		Player player = _panel.mPlayer;
		var idList = new List<int> { (int)player.m_OwnedFootballerID };
		new MessageSendUserFootballerStocks(message => {
			MessageSendUserFootballerStocks completed = message as MessageSendUserFootballerStocks;
			if(completed == null || !message.IsSuccessful) {
				CallAfterAction();
				return false;
			}
			GameStateManager.mOwnedFootballerData.UpdateData(completed.mUserFootballers.ToDictionary(data => data.id));
			TeamManager.mInstance.RemovePlayerReserves(player);
			GameStateManager.UpdateTeamData(completed.mUserTeams);

			DragPanel drag = _drag as DragPanel;
			StartCoroutine(ObjAnim(_panel.gameObject, drag != null ? drag.gameObject : null));
			if(drag != null && drag.eReserveManager != null) {
				drag.eReserveManager.DeletePlayer(_panel.gameObject);
			}
			CallAfterAction(false);
			return true;
		}, idList).Send();
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void finalize()
	{
		m_actionEnable = false;
		SetAfterAction(null);
	}
}
