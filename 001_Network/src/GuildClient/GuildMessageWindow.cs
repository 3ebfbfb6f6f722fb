/*
 * Edits the guild's comment: the input field is refilled from the scene's stored guild each time
 * the window opens, and the update button passes the typed text as it stands to the guild info
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
	public class GuildMessageWindow : MonoBehaviour
	{

		public GuildScene eGuildScene;
		public GuildInfo eGuildInfo;
		public InputField eInputMessage;
		public Text eInfoText;
		public Text eBtnUpdateText;

		private void OnApplicationQuit()
		{
			Destroy (this);
		}

		private void OnEnable()
		{
			// Reloading here discards any unsent edits whenever the window is hidden and shown
			// again.
			eInputMessage.text = eGuildScene.mMessanger.mGuild.guild_comment;
			localize ();
		}

		private void Update () {
		}

		// ***************************************************************
		// click
		// ***************************************************************

		public void ClickUpdate()
		{
			eGuildInfo.ClickMessageUpdate (eInputMessage.text);
		}

		// ローカライズ
		private void localize()
		{
			eInfoText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDMESSAGEGUID");
			eBtnUpdateText.text = TextDataManager.Change ("MSG_GUILD_B_RENEW");
		}
	}
}
