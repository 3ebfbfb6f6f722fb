/*
 * Lists the scout offers that guilds have sent to a user without a guild, with one panel per
 * GuildStatus held by UnionMessenger. Init and every finished refresh rebuild the panels.
 * Refreshing the list or declining an offer sets UPDATE_WAIT, and Update rebuilds once the
 * messenger stops connecting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnionClient
{
	// メンバー加入なし：スカウトのオファー一覧
	public class UnionFreeOfferList : MonoBehaviour
	{
		private enum State
		{
			NONE,
			UPDATE_WAIT,	// 一覧の再取得の応答待ち
		}

		// ===============================================================================
		// OBJECT
		// ===============================================================================
		public UnionFreeOfferPanel e_PanelPrefab = null;
		public Transform e_ListRoot = null;

		// 次に開く画面（オファーダイアログからトロフィールーム・メンバーへ行き、戻ったらダイアログを開き直す）
		public bool m_isNextTrophyRoom = false;
		public bool m_isNextUnionMember = false;
		public UnionFreeOfferPanel m_selectOfferPanel = null;

		// ==============================================================================
		private State m_state = State.NONE;
		private List<UnionFreeOfferPanel> m_panels = new List<UnionFreeOfferPanel>();

		// シーン
		private UnionScene m_unionScene = null;

		// ==============================================================================
		public void Init(UnionScene union_scene)
		{
			m_unionScene = union_scene;
			m_state = State.NONE;
			initPanel();
		}

		// オファーダイアログを開き直す
		public void ReopenOfferDialog()
		{
			// Does nothing until a panel has been selected.
			if (m_selectOfferPanel != null) {
				m_selectOfferPanel.OfferDialog();
			}
		}

		// オファー一覧の再取得
		public void OfferListUpdate()
		{
			UnionMessenger.Instance.GetGuildUserProposals(GuildClient.Messanger.GUILD_PROPOSALS_TYPE.SCOUT);
			m_state = State.UPDATE_WAIT;
		}

		// オファーを断る確認
		public void OfferCancelDialog(int guild_id, string guild_name)
		{
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT5").FormatWith(guild_name), BaseDialog.ButtonType.YesNo, (dialog, result) => {
				// 1 がはい
				if (result == 1) {
					UnionMessenger.Instance.DeclineGuildScoutProposals(guild_id);
					// Declining also waits for the messenger and then rebuilds the list from
					// mGuildStatuses.
					m_state = State.UPDATE_WAIT;
				}
			});
		}

		void Update()
		{
			// Nothing happens until a refresh is pending and both the guild request and the cup
			// request have finished.
			if (m_state != State.UPDATE_WAIT || UnionMessenger.Instance.IsConnect()) {
				return;
			}
			m_state = State.NONE;
			initPanel();
		}

		// 受け取ったオファーごとにパネルを作る
		private void initPanel()
		{
			// Old panels are destroyed first, so repeated rebuilds never duplicate rows.
			foreach (UnionFreeOfferPanel panel in m_panels) {
				Destroy(panel.gameObject);
			}
			m_panels.Clear();
			List<GuildStatus> statuses = UnionMessenger.Instance.mGuildStatuses;
			// With no statuses, the list is simply left empty.
			if (statuses == null) {
				return;
			}
			foreach (GuildStatus status in statuses) {
				// Each copy is parented without keeping its world position and is then activated,
				// so the template itself may stay hidden.
				UnionFreeOfferPanel panel = Instantiate(e_PanelPrefab, e_ListRoot, false);
				panel.gameObject.SetActive(true);
				panel.Init(this, status);
				m_panels.Add(panel);
			}
		}
	}
}
