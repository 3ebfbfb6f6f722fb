/*
 * Shows one guild entry in an offer list. Init takes the owning UnionFreeOfferList and a
 * GuildStatus, fills the emblem, nationality, name, language and stance from the guild record, and
 * labels the two buttons. Tapping the card or OK opens the union info dialog in Accept mode. That
 * dialog's result either sets a flag on the list and records this panel as m_selectOfferPanel, or
 * asks the list to refresh. Cancel hands this guild's id and name to the list's cancel dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	public class UnionFreeOfferPanel : MonoBehaviour
	{
		// ===============================================================================
		// TEXTURE
		// ===============================================================================
		public RawImage e_ImageEmblem = null;
		public RawImage e_ImageNationality = null;

		// ===============================================================================
		// LABEL
		// ===============================================================================
		public Text e_TextGuildName = null;
		public Text e_TextLanguage = null;
		public Text e_TextStance = null;
		
		public Button e_BtnOk = null;
		public Text e_BtnOkText = null;

		public Button e_BtnCancel = null;
		public Text e_BtnCancelText = null;

		// ===============================================================================
		private UnionFreeOfferList m_unionFreeOfferList = null;
		private GuildStatus m_guildStatus = null;

		void OnApplicationQuit()
		{
			Destroy(this);
		}
		
		public void Init(UnionFreeOfferList union_free_offer_list, GuildStatus guild_status)
		{
			m_unionFreeOfferList = union_free_offer_list;
			m_guildStatus = guild_status;
			
			// With a null status every guild field keeps its prefab content, but the button labels
			// below are still set.
			if (guild_status != null) {
				GuildItemsData guildItemsData = GuildItemsDataManager.Get(guild_status.guild.guild_emblem_guild_item_id);
				if (guildItemsData != null) {
					e_ImageEmblem.texture = guildItemsData.LoadImage();
				}
				
				GameCommonManager.SetNationalityImage(e_ImageNationality.gameObject, guild_status.guild.nationality_id, true);
				
				e_TextGuildName.text = guild_status.guild.guild_name;
				
				LanguageData languageData = LanguageDataManager.Get(guild_status.guild.language_id);
				if (languageData != null) {
					e_TextLanguage.text = languageData.name;
				} else {
					// An unknown language id falls back to a fixed text-table entry rather than
					// leaving the label blank.
					e_TextLanguage.text = TextDataManager.Change ("MSG_COMMON_T_GUILDLANGUAGE10");
				}
				
				GuildStanceData guildStanceData = GuildStanceDataManager.Get(guild_status.guild.guild_stance_id);
				if (e_TextStance != null)
				{
					e_TextStance.text = (guildStanceData != null) ? guildStanceData.text : string.Empty;
				}
			}

			if (e_BtnOkText != null)
			{
				e_BtnOkText.text = TextDataManager.Change ("MSG_GUILD_B_AGREEMENT");
			}
			if (e_BtnCancelText != null)
			{
				e_BtnCancelText.text = TextDataManager.Change ("MSG_GUILD_B_CANCEL");
			}

			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3 (pos.x, pos.y, 0.0f);
		}

		// ===============================================================================
		public void OnClickPanel()
		{
			Sound.PlayDecideSE();
			
			OfferDialog();
		}
		
		public void OnClickOk(){
			Sound.PlayDecideSE();
			
			OfferDialog();
		}
		
		public void OnClickCancel(){
			Sound.PlayDecideSE();
			
			offerCancel();
		}
		
		public void OfferDialog()
		{
			// Reads m_guildStatus.guild without a check, so Init must have run with a non-null
			// status before any click reaches here.
			DialogManager.mInstance.CallUnionInfoDialog(UnionInfoWindow.Type.Accept, m_guildStatus.guild, m_guildStatus, (Dialog dialog, int _result) => {
				
				// Results 1 and 2 do not navigate here; they only set a flag on the list and
				// register this panel, leaving the list to act on them later.
				if (_result == 1) {
					m_unionFreeOfferList.m_isNextTrophyRoom = true;
					m_unionFreeOfferList.m_selectOfferPanel = this;
					
				} else if (_result == 2) {
					m_unionFreeOfferList.m_isNextUnionMember = true;
					m_unionFreeOfferList.m_selectOfferPanel = this;
					
				} else if (_result == 5) {
					if (m_unionFreeOfferList != null) {
						m_unionFreeOfferList.OfferListUpdate();
					}
				}
				
			});
		}

		private void offerCancel()
		{
			if (m_unionFreeOfferList != null) {
				// m_guildStatus is dereferenced here as well, so the same precondition as
				// OfferDialog applies.
				m_unionFreeOfferList.OfferCancelDialog (m_guildStatus.guild.guild_id, m_guildStatus.guild.guild_name);
			}
		}
	}
}
