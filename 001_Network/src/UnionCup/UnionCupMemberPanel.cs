/*
 * Shows one member row of a union cup ranking. Init takes a GuildCupMember and fills the rank icon
 * and label, emblem, flag, club and chat names, and best weekly point, keeping the member's user
 * and rank. The stored user lets OnClickClubInformation open that club's information. The stored
 * rank lets OnEnable restore the rank icon when the image has no texture.
 */
namespace UnionCup
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	public class UnionCupMemberPanel : MonoBehaviour
	{
		//	画像項目
		//	ランキング
		public RawImage eRankingImage;
		//	ランキングの文字列
		public Text eRankingText;
		//	エンブレム
		public RawImage eEmblemImage;
		//	国旗
		public RawImage eNationalityImage;

		//	テキスト項目
		//	クラブ名
		public Text eClubNameText;
		//	監督名
		public Text eChatNameText;
		//	達したポイント
		public Text ePointText;

		/// <summary>
		/// Set by Init and null until then, or when the member has no user; while null, the club
		/// button shows a debug error dialog instead of club information.
		/// </summary>
		private OtherUser m_userData;
		/// <summary>
		/// 0 means no rank is stored, either before Init or for a member without in_guild_ranking,
		/// so OnEnable skips reloading the icon.
		/// </summary>
		private int m_rank;

		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

		private void OnEnable()
		{
			if(eRankingImage != null && eRankingImage.texture == null && m_rank != 0) {
				GameCommonManager.SetRankingIconImage(eRankingImage.gameObject, m_rank);
			}
		}

		public void Init(GuildCupMember member, int schedule_id)
		{
			RectTransform component = base.gameObject.GetComponent<RectTransform>();
			if (component != null) {
				// Keeps x and y but forces z to 0 and scale to 1, so the row sits flat at unit
				// size.
				component.localPosition = new Vector3(component.localPosition.x, component.localPosition.y, 0f);
				component.localScale = new Vector3(1f, 1f, 1f);
			}
			if (member != null) {
				this.m_userData = member.user;
				// A missing ranking becomes 0, and that 0 is still passed to the icon setter
				// below.
				int rank = (member.in_guild_ranking == null) ? 0 : member.in_guild_ranking.Value;
				this.m_rank = rank;
				if (this.eRankingImage != null) {
					GameCommonManager.SetRankingIconImage(this.eRankingImage.gameObject, rank);
				}
				if (this.eRankingText != null) {
					if (member.in_guild_ranking == null) {
						this.eRankingText.gameObject.SetActive(false);
					} else {
						this.eRankingText.text = rank + GameCommonManager.GetRankEndString(rank);
						// Ranks 1 to 3 hide the text and leave only the icon; e.g. rank 2 hides
						// it, while rank 4 shows "4" plus the suffix from GetRankEndString.
						if (rank > 0 && rank < 4) {
							this.eRankingText.gameObject.SetActive(false);
						} else {
							this.eRankingText.gameObject.SetActive(true);
						}
					}
				}
				if (member.user != null) {
					if (this.eEmblemImage != null) {
						GameCommonManager.SetEmblemItemImage(this.eEmblemImage.gameObject, member.user.emblem_item_id, true);
					}
					if (this.eNationalityImage != null) {
						GameCommonManager.SetNationalityImage(this.eNationalityImage.gameObject, member.user.nationality_id, true);
					}
					if (this.eClubNameText != null) {
						this.eClubNameText.text = member.user.club_name;
					}
					if (this.eChatNameText != null) {
						this.eChatNameText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"), member.user.short_club_name);
					}
				}
				if (this.ePointText != null) {
					if (member.week_max_point == null) {
						this.ePointText.text = string.Empty;
					} else {
						int point = (member.week_max_point == null) ? 0 : member.week_max_point.Value;
						this.ePointText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE"), point.ToString());
					}
				}
			}
		}

		public void OnClickClubInformation()
		{
			if (this.m_userData == null) {
				DialogManager.mInstance.CallAppliDialogBase("Debug\nユーザーデータ取得に失敗しました。", BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
				}, true, null, false, TextAnchor.UpperCenter);
				return;
			}
			ClubInformation.CreateInstance();
			if (ClubInformation.IsInstance) {
				ClubInformation.Instance.SetActive(true);
				ClubInformation.Instance.SetOtherClubInfo(this.m_userData);
			}
		}
	}
}
