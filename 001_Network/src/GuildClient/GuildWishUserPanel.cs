/*
 * Builds one row in the guild join proposal list, showing an emblem, a nationality, a club name, a
 * short name, the proposal time, and a check mark when the same user also appears in the
 * messenger's mGuildInvited list. The owning GuildWishUserList calls Init with the row's index and
 * data. The panel's click handlers pass that index back to the list, which decides what happens
 * next. Button labels are localized on every enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
	public class GuildWishUserPanel : MonoBehaviour
	{
		public RawImage eImageEmblem;			// エンブレム.
		public RawImage eImageNationality;		// 国籍.
		public Image eImageCheck;				// チェックマーク.
		public Text eTextName;					// ギルド名表示.
		public Text eTextHandleName;			// 短縮名表示.
		public Text eTextDate;					// 申請時間.

		public Button eBtnProfile;				// プロフィールボタン.
		public Button eBtnOk;					// ギルド決定ボタン.
		public Button eBtnCancel;				// ギルドキャンセルボタン.

		public Text eBtnProfileText;
		public Text eBtnOkText;
		public Text eBtnCancelText;

		/// <summary>
		/// Both are set by Init, so the click handlers need Init to have run first.
		/// </summary>
		private GuildWishUserList	m_list;
		private int					m_index = -1;

		// アプリケーション終了時.
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// 有効になった.
		void OnEnable()
		{
			// Refreshes the button labels each time the panel is enabled, independent of Init.
			localize();
		}

		// Update is called once per frame
		void Update()
		{}

		public void ClickPanel()
		{
			m_list.ClickPanel(m_index);
		}

		public void ClickProfile()
		{
			m_list.ClickProfile(m_index);
		}

		public void ClickOk()
		{
			m_list.ClickOk(m_index);
		}

		public void ClickCancel()
		{
			m_list.ClickCancel(m_index);
		}

		//--------------------------------------------------

		/// <summary> 
		/// ウィンドウの初期化
		/// </summary>
		/// <param name="index">リストのインデックス</param>
		/// <param name="list">所属しているリストのクラスインスタンス</param>
		/// <param name="member">表示させるメンバー情報</param>
		public void Init(int index, GuildWishUserList list, GuildMember member)
		{
			m_index = index;
			m_list = list;

			RectTransform rect = gameObject.GetComponent<RectTransform>();
			if (rect != null) {
				// Resets z to 0 after the panel is instantiated under the layout.
				rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0f);
			}

			// With a null member, only the index and the list are stored, and the visuals are left
			// as they are.
			if (member != null) {
				// エンブレム情報の設定.
				GameCommonManager.SetEmblemItemImage(eImageEmblem.gameObject, member.other_user.emblem_item_id);

				// 国籍情報の設定.
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, member.other_user.nationality_id);

				// 申請中チェック.
				eImageCheck.gameObject.SetActive(false);
				// The check mark is turned on only when this member's user_id matches an entry in
				// mGuildInvited.
				if (m_list != null && m_list.eGuildScene.mMessanger.mGuildInvited != null && m_list.eGuildScene.mMessanger.mGuildInvited.Count > 0) {
					for (int i = 0; i < m_list.eGuildScene.mMessanger.mGuildInvited.Count; i++) {
						if (member.other_user.user_id == m_list.eGuildScene.mMessanger.mGuildInvited[i].other_user.user_id) {
							eImageCheck.gameObject.SetActive(true);
							break;
						}
					}
				}

				// パネル名.
				eTextName.text = member.other_user.club_name;
				eTextHandleName.text = member.other_user.short_club_name;
				{
					// DateTime.Parse throws FormatException if propose_time cannot be parsed. The
					// parsed time is converted for TimeZoneType.JP, and its date and time are
					// formatted separately into the message.
					DateTime propose_date = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.JP, DateTime.Parse(member.propose_time));
					eTextDate.text = string.Format(TextDataManager.Change("MSG_GUILD_T_APPLYTIME"), propose_date.ToString(GameCommonManager.GetYMD()), propose_date.ToString(GameCommonManager.GetHMS(false)));
				}
			}
		}

		/// <summary> 
		/// ローカライズ
		/// </summary>
		private void localize()
		{
			eBtnProfileText.text = TextDataManager.Change("MSG_COMMON_B_PROFILE");
			eBtnOkText.text = TextDataManager.Change("MSG_GUILD_B_ENTER2");
			eBtnCancelText.text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
		}
	}
}
