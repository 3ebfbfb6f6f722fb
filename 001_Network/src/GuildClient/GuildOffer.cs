/*
 * Fills the guild detail window for one of four uses. Generate keeps the type and guild, then
 * shows the guild's name, comment and member count and the message attached to the proposal
 * status. A null guild or status leaves blank texts and a count of 0.
 */
namespace GuildClient
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	//--------------------------------------------------------------
	/// <summary>
	/// ギルドの詳細ウィンドウ（加入申請のメッセージ入力、申請の取消、招待の確認、情報表示）
	/// </summary>
	public class GuildOffer : MonoBehaviour
	{
		//--------------------------------------------------------------
		public enum Type
		{
			Apply,			// 加入申請
			Cancel,			// 申請取消
			Infomation,		// 情報表示
			Invite,			// 招待
		}

		public Text			eGuildName;
		public Text			eGuildComment;
		public Text			eMemberNum;
		public Text			eProposeComment;	// 申請・招待に添えられたメッセージ
		public InputField	eInputMessage;		// 加入申請のメッセージ

		public Type mType { get; private set; }
		public Guild mGuild { get; private set; }

		//--------------------------------------------------------------
		public void Generate(Guild guild, GuildStatus status, List<GuildMember> members, Type type)
		{
			mType = type;
			mGuild = guild;

			eGuildName.text = guild != null ? guild.guild_name : string.Empty;
			eGuildComment.text = guild != null ? guild.guild_comment : string.Empty;
			eMemberNum.text = guild != null ? guild.guild_member_count.ToString() : "0";
			eProposeComment.text = status != null ? status.comment : string.Empty;

			// メッセージを入力するのは加入申請の時だけ
			eInputMessage.text = string.Empty;
			// The input is cleared on every Generate, so text typed for an earlier guild does not
			// remain. It is visible only for Apply.
			eInputMessage.gameObject.SetActive(type == Type.Apply);
		}
	}
}
