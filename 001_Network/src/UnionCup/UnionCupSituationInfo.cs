/*
 * Fills the union header of the cup status screen: a localized title, then, for a non-null guild,
 * its emblem texture (only when the item data is found), its nationality flag and its name; a null
 * guild leaves these as they were.
 */
namespace UnionCup
{
	using UnityEngine;
	using UnityEngine.UI;

	public class UnionCupSituationInfo : MonoBehaviour
	{
		public Text eTitleText;

		public RawImage eEmblemImage;

		public RawImage eNationalityImage;

		public Text eGuildNameText;

		public UnionCupSituation eUnionCupSituation;

		public void Init(Guild guild)
		{
			localize();
			if (guild != null) {
				GuildItemsData guildItemsData = GuildItemsDataManager.Get(guild.guild_emblem_guild_item_id);
				if (guildItemsData != null) {
					eEmblemImage.texture = guildItemsData.LoadImage();
				}
				GameCommonManager.SetNationalityImage(eNationalityImage.gameObject, guild.nationality_id, true);
				eGuildNameText.text = guild.guild_name;
			}
		}

		private void localize()
		{
			if (eTitleText != null) {
				eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_UNIONSTATUS01");
			}
		}
	}
}
