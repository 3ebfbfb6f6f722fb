/*
 * Shows a guild's member count against the configured maximum on a button, relabels its texts each
 * time it is enabled, and forwards clicks to the guild scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
	public class GuildMemberButton : MonoBehaviour {

		public GuildScene eGuildScene;
		public GuildTop eGuildTop;
		public Text eMemberNumText;
		public Text eTitleText;
		public Text eMemberText;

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

		public void ClickGuildMember()
		{
			eGuildScene.ClickGuildMember();
		}


		public void Init(Guild guild)
		{
			if (guild != null) {
				// The localized format string receives the current member count as argument 0 and
				// the MAX_GUILD_USER constant as argument 1; a null guild leaves the text
				// unchanged.
				eMemberNumText.text = string.Format (
					TextDataManager.Change("MSG_GUILD_T_MEMBERLIST"),
					guild.guild_member_count,
					GameConstantDataManager.Get ("MAX_GUILD_USER").intValue);
			}
		}

		// ローカライズ
		private void localize()
		{
			eTitleText.text = TextDataManager.Change ("MSG_GUILD_B_MEMBERLIST");
			eMemberText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDMEMBERNUM3");
		}
	}
}
