/*
 * Shows one union row in the search menu, filled from either a Guild (search result) or a
 * GuildStatus (pending application, read through its guild). Both Init overloads store the owning
 * menu and exactly one data source, then call updateInfo. Both buttons forward to the menu's
 * OpenUnionInfoDialog, which picks the window type from the menu's tab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	public class UnionSearchMenuPanel : MonoBehaviour
	{
		public RawImage e_ImageUnionEmblem;

		public RawImage e_ImageNationalityFlag;

		public GameObject e_ObjApplyIcon;

		public GameObject e_ObjCancelButton;

		public Text e_TextCancelButton;

		public Text e_TextUnionName;

		public Text e_TextLanguage;

		public Text e_TextUnionStance;

		private UnionSearchMenu m_unionSearchMenu;

		private Guild m_guild;

		private GuildStatus m_guildStatus;

		public void Init(UnionSearchMenu menu, Guild guild)
		{
			m_unionSearchMenu = menu;
			m_guild = guild;
			m_guildStatus = null;
			updateInfo();
		}

		/// <summary>
		/// Application rows show the apply icon and the cancel button, which guild rows hide.
		/// </summary>
		public void Init(UnionSearchMenu menu, GuildStatus guild_status)
		{
			m_unionSearchMenu = menu;
			m_guild = null;
			m_guildStatus = guild_status;
			updateInfo();
		}

		public void OnClickProfileButton()
		{
			if (m_unionSearchMenu != null)
			{
				Sound.PlayDecideSE();
				m_unionSearchMenu.OpenUnionInfoDialog(m_guild, m_guildStatus);
			}
		}

		/// <summary>
		/// This opens the same info dialog as the profile button; the cancel itself is handled by
		/// that dialog, whose result lets the menu remove the row.
		/// </summary>
		public void OnClickCancelButton()
		{
			if (m_unionSearchMenu != null)
			{
				Sound.PlayDecideSE();
				m_unionSearchMenu.OpenUnionInfoDialog(m_guild, m_guildStatus);
			}
		}

		/// <summary>
		/// Copies fields from whichever source is set; with neither, ids stay 0 and the name stays
		/// empty. The emblem is hidden when no item data matches the id. The flag's visibility
		/// follows the return value of SetNationalityImage, and an unknown stance shows empty text
		/// inside the stance format.
		/// </summary>
		private void updateInfo()
		{
			bool is_visible_union_status = false;
			string guild_name = string.Empty;
			int guild_emblem_guild_item_id = 0;
			int nationality_id = 0;
			int language_id = 0;
			int guild_stance_id = 0;
			if (m_guild != null)
			{
				guild_name = m_guild.guild_name;
				guild_emblem_guild_item_id = m_guild.guild_emblem_guild_item_id;
				nationality_id = m_guild.nationality_id;
				language_id = m_guild.language_id;
				guild_stance_id = m_guild.guild_stance_id;
			}
			else if (m_guildStatus != null)
			{
				is_visible_union_status = true;
				guild_name = m_guildStatus.guild.guild_name;
				guild_emblem_guild_item_id = m_guildStatus.guild.guild_emblem_guild_item_id;
				nationality_id = m_guildStatus.guild.nationality_id;
				language_id = m_guildStatus.guild.language_id;
				guild_stance_id = m_guildStatus.guild.guild_stance_id;
			}
			if (e_ImageUnionEmblem != null)
			{
				GuildItemsData guildItemsData = GuildItemsDataManager.Get(guild_emblem_guild_item_id);
				if (guildItemsData != null)
				{
					e_ImageUnionEmblem.texture = guildItemsData.LoadImage();
					e_ImageUnionEmblem.gameObject.SetActive(value: true);
				}
				else
				{
					e_ImageUnionEmblem.gameObject.SetActive(value: false);
				}
			}
			if (e_ImageNationalityFlag != null)
			{
				bool active = GameCommonManager.SetNationalityImage(e_ImageNationalityFlag.gameObject, nationality_id, true);
				e_ImageNationalityFlag.gameObject.SetActive(active);
			}
			if (e_ObjApplyIcon != null)
			{
				e_ObjApplyIcon.SetActive(is_visible_union_status);
			}
			if (e_ObjCancelButton != null)
			{
				e_ObjCancelButton.SetActive(is_visible_union_status);
			}
			if (e_TextCancelButton != null)
			{
				e_TextCancelButton.text = TextDataManager.Change("MSG_COMMON_B_REQUESTCANCEL_UNION");
			}
			if (e_TextUnionName != null)
			{
				e_TextUnionName.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDNAME"), guild_name);
			}
			if (e_TextLanguage != null)
			{
				string unionLanguageName = UnionUtility.GetUnionLanguageName(language_id);
				e_TextLanguage.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDLANGUAGE"), unionLanguageName);
			}
			if (e_TextUnionStance != null)
			{
				string text = string.Empty;
				GuildStanceData guildStanceData = GuildStanceDataManager.Get(guild_stance_id);
				if (guildStanceData != null)
				{
					text = guildStanceData.text;
				}
				e_TextUnionStance.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDSTANCE"), text);
			}
		}
	}
}
