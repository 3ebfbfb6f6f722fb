/*
 * Fills a guild summary button with the guild's emblem, nationality image and formatted name, and
 * relabels its title each time it is enabled; clicks are handed on to the guild scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
	public class GuildInfoButton : MonoBehaviour {

		public GuildScene eGuildScene;
		public GuildTop eGuildTop;
		public RawImage eEmblem;
		public RawImage eNationality;
		public Text eName;
		public Text eTitleText;

		private void OnApplicationQuit()
		{
			Destroy (this);
		}

		private void OnEnable()
		{
			localize ();
		}

		// ***************************************************************
		// Initialize
		// ***************************************************************

		public void ClickGuildInfo()
		{
			eGuildScene.ClickGuildInfo();
		}


		/// <summary>
		/// A null guild leaves every field as it was, and if no item data matches the emblem id,
		/// the previous emblem texture stays.
		/// </summary>
		public void Init(Guild guild)
		{

			if (guild != null) {
				GuildItemsData data = GuildItemsDataManager.Get (guild.guild_emblem_guild_item_id);
				if (data != null) {
					eEmblem.texture = data.LoadImage ();
				}
				GameCommonManager.SetNationalityImage (eNationality.gameObject, guild.nationality_id);
				eName.text = string.Format (TextDataManager.Change ("MSG_GUILD_T_GUILDNAME"), guild.guild_name);
			}
		}

		// ローカライズ
		private void localize()
		{
			eTitleText.text = TextDataManager.Change ("MSG_GUILD_B_GUILDINFO");
		}
	}
}
