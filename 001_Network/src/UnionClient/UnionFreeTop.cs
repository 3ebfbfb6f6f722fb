/*
 * Drives the top screen for a player without a guild, where three panels (search, offer, make)
 * each open a sub-screen through UnionScene. Each click scrolls the panel manager to its panel and
 * stores its index in UnionMessenger. Init reads that index back to restore focus when the screen
 * is rebuilt. The offer panel routes to the posting screen or the offer list depending on whether
 * a scout record exists, and its badge shows how many guild statuses are held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	// メンバー加入なし：ギルド選択メイン
	public class UnionFreeTop : MonoBehaviour
	{
		// ==============================================================================
		public enum PanelType
		{
			/// <summary>
			/// This order is shared by both message tables, e_PanelList and the indices 0, 1, 2
			/// passed to SetFreeForcusPanel, so reordering one means reordering all.
			/// </summary>
			SEARCH,
			OFFER,
			MAKE,

			NUM,
		}
		
		private enum State
		{
			NONE,
			
			NUM,
		}
		
		// UI
		// ==============================================================================
		private static readonly string[] PANEL_TITLE_MSG_ID_TABLE = {
			"MSG_GUILD_B_GUILDSEARCHTITLE",
			"MSG_GUILD_B_GUILDOFFERTITLE",
			"MSG_GUILD_B_GUILDBUILDTITLE",
		};

		private static readonly string[] PANEL_INFO_MSG_ID_TABLE = {
			"MSG_GUILD_T_GUILDSEARCHINFO",
			"MSG_GUILD_T_GUILDOFFERINFO",
			"MSG_GUILD_T_GUILDBUILDINFO",
		};

		// ===============================================================================
		// OBJECT
		// ===============================================================================
		public UnionPanelManager e_UnionPanelManager = null;
		/// <summary>
		/// Sized by NUM so that index i lines up with PanelType; null entries are skipped in
		/// initPanel.
		/// </summary>
		public UnionFreeTopPanel[] e_PanelList = new UnionFreeTopPanel[(int)PanelType.NUM];

		// ===============================================================================
		// LABEL
		// ===============================================================================
		public Text e_TextTitle = null;
		public CampaignTelopScroll e_CampaignTelop = null;

		// ===============================================================================
		// ANIMATION
		// ===============================================================================
		public Animator e_Animator = null;
		
		// ==============================================================================
		private State m_state = State.NONE;
		
		// シーン
		private UnionScene m_unionScene = null;
		
		// ==============================================================================
		public void AutoScrollPanel(PanelType panel_type)
		{
			if (e_UnionPanelManager != null)
			{
				e_UnionPanelManager.AutoScroll((int)panel_type);
			}
		}
		
		public void OnClickSearch()
		{
			if (m_state != State.NONE) {
				return;
			}
			
			Sound.PlayDecideSE();
			
			AutoScrollPanel (PanelType.SEARCH);
			UnionMessenger.Instance.SetFreeForcusPanel(0);

			if (m_unionScene != null) {
				m_unionScene.GoToFreeSearch();
			}
		}
		
		public void OnClickOffer()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			Sound.PlayDecideSE();
			
			AutoScrollPanel (PanelType.OFFER);
			UnionMessenger.Instance.SetFreeForcusPanel(1);
			
			if (m_unionScene != null) {
				// A null scout record means nothing is posted yet, so the user goes to the posting
				// screen; otherwise the user goes to the offer list.
				if (UnionMessenger.Instance.mGuildScoutUser == null) {
					m_unionScene.GoToFreeOffer();
				} else {
					m_unionScene.GoToFreeOfferList();
				}
			}
		}
		
		public void OnClickMake()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			Sound.PlayDecideSE();
			
			AutoScrollPanel (PanelType.MAKE);
			UnionMessenger.Instance.SetFreeForcusPanel(2);

			if (m_unionScene != null) {
				m_unionScene.GoToFreeMake();
			}
		}

		// ==============================================================================
		public void Init(UnionScene union_scene)
		{
			m_unionScene = union_scene;
			
			// ==========================================================================
			// テキスト
			if (e_TextTitle != null)
			{
				e_TextTitle.text = TextDataManager.Change ("MSG_TOP_MENU_T_GUILD");
			}
			
			if (e_Animator != null)
			{
				e_Animator.SetTrigger("In");
			}

			initCampaignTelop();
			initPanel();
			initForcus();

			SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.Guild, null);

			m_state = State.NONE;
		}

		private void initCampaignTelop()
		{
			if (e_CampaignTelop != null)
			{
				e_CampaignTelop.AllClear();
				e_CampaignTelop.AddType(UnionScene.m_CampaignKeyList);
				e_CampaignTelop.AddString(TextDataManager.Change("MSG_GUILD_T_GUIDE01"));

				e_CampaignTelop.startTelop (0);
			}
		}

		private void initPanel()
		{
			// パネルの初期化
			for (int i = 0; i < (int)PanelType.NUM; i++)
			{
				if (e_PanelList[i] != null)
				{
					int badgeCount = 0;
					// Only the offer panel (index 1) gets a badge, and only when both the scout
					// record and the status list exist. For example, three statuses give a badge
					// of 3, while the other panels get 0 and hide their badge.
					if (i == 1) {
						if (UnionMessenger.Instance.mGuildScoutUser != null && UnionMessenger.Instance.mGuildStatuses != null) {
							badgeCount = UnionMessenger.Instance.mGuildStatuses.Count;
						}
					}
					// For i = 1 this reads MSG_GUILD_B_GUILDOFFERTITLE and
					// MSG_GUILD_T_GUILDOFFERINFO, so both tables need one entry per PanelType.
					string title = TextDataManager.Change(PANEL_TITLE_MSG_ID_TABLE[i]);
					string info = TextDataManager.Change(PANEL_INFO_MSG_ID_TABLE[i]);
					e_PanelList[i].Init(title, info, badgeCount);
				}
			}
		}

		private void initForcus()
		{
			// フォーカス
			if (e_UnionPanelManager != null) {
				// Restores the panel last chosen by a click, since each click handler stores its
				// index before leaving.
				e_UnionPanelManager.InitScrollForcus(UnionMessenger.Instance.mFreeForcusPanel);
			}
		}
	}
}
