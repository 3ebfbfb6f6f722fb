/*
 * Shows the joined guild's name, comment and member count from UnionMessenger.mGuild, and routes
 * each button to a UnionScene screen. Awake wires only the buttons that are assigned. Init must
 * run before any click, because every handler calls m_unionScene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	// メンバー加入済み：ギルドのロビー（ギルドの情報と各画面への入口）
	public class UnionLobby : MonoBehaviour
	{
		// ===============================================================================
		// LABEL
		// ===============================================================================
		public Text e_TextUnionName = null;
		public Text e_TextComment = null;
		public Text e_TextMemberCount = null;

		// ===============================================================================
		// BUTTON
		// ===============================================================================
		public Button e_ButtonInfo = null;
		public Button e_ButtonMember = null;
		public Button e_ButtonTrophy = null;
		public Button e_ButtonScout = null;
		public Button e_ButtonCupHistory = null;

		// シーン
		private UnionScene m_unionScene = null;

		// ==============================================================================
		void Awake()
		{
			if (e_ButtonInfo != null) e_ButtonInfo.onClick.AddListener(OnClickInfo);
			if (e_ButtonMember != null) e_ButtonMember.onClick.AddListener(OnClickMember);
			if (e_ButtonTrophy != null) e_ButtonTrophy.onClick.AddListener(OnClickTrophy);
			if (e_ButtonScout != null) e_ButtonScout.onClick.AddListener(OnClickScout);
			if (e_ButtonCupHistory != null) e_ButtonCupHistory.onClick.AddListener(OnClickCupHistory);
		}

		public void Init(UnionScene union_scene)
		{
			m_unionScene = union_scene;

			Guild guild = UnionMessenger.Instance.mGuild;
			// Without guild data, the labels keep whatever text they already had.
			if (guild != null)
			{
				if (e_TextUnionName != null) e_TextUnionName.text = guild.guild_name;
				if (e_TextComment != null) e_TextComment.text = guild.guild_comment;
				if (e_TextMemberCount != null) e_TextMemberCount.text = guild.guild_member_count.ToString();
			}
		}

		// ロビーは自分では再取得しない（再取得はシーンが GetGuild で行う）
		public bool IsReloading()
		{
			// Always false, so a caller that waits on the lobby never waits.
			return false;
		}

		public void OnClickInfo()
		{
			Sound.PlayDecideSE();
			// Each handler plays the decide sound before switching screens.
			m_unionScene.GoToUnionInfo();
		}

		public void OnClickMember()
		{
			Sound.PlayDecideSE();
			m_unionScene.GoToUnionMember();
		}

		public void OnClickTrophy()
		{
			Sound.PlayDecideSE();
			// The trophy room opens for the user's own guild id, not for the guild held in mGuild.
			m_unionScene.GoToUnionTrophyRoom(GameStateManager.mUserData.mValue.guild_id);
		}

		public void OnClickScout()
		{
			Sound.PlayDecideSE();
			m_unionScene.GoToUnionSearch();
		}

		public void OnClickCupHistory()
		{
			Sound.PlayDecideSE();
			m_unionScene.GoToUnionCupHistory();
		}
	}
}
