/*
 * Fills the union score card of a union cup. Init first blanks every value text, then writes the
 * localized titles, then fills rank, total points and the point breakdown from the GuildCupResult.
 * When the result or its guild_ranking is missing, it shows the no-record message instead. The
 * schedule data for schedule_id drives the participation award line and its clear mark. The
 * player's own union id decides whether the cup info and ranking buttons appear; those buttons
 * hand off to eUnionCupSituation.
 */
namespace UnionCup
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	public class UnionCupSituationScore : MonoBehaviour
	{
		/// <summary>
		/// Pairs a button with its label so localize can set the label text; being serializable,
		/// both can be assigned in the inspector.
		/// </summary>
		[Serializable]
		public struct ButtonInfo
		{
			public Text text;
			public Button button;
		}

		public Text eTitleText;

		public GameObject eRecoad;

		public RawImage eRankingImage;

		public Text eRankingText;

		public Text eTotalPointTitleText;

		public Text eTotalPointText;

		public Text eTotalPointDetailText;

		public Text eNotRecoadText;

		public GameObject eAwardCondition;

		public Image eClearTelopImage;

		public Text eAwardPointTitleText;

		public Text eAwardPointText;

		public UnionCupSituationScore.ButtonInfo eCupInfoButton;

		public UnionCupSituationScore.ButtonInfo eUnionRankingButton;

		public UnionCupSituation eUnionCupSituation;

		/// <summary>
		/// Rank from the last result that had a guild_ranking; OnEnable reloads the rank icon from
		/// it when the image has no texture and the value is non-zero.
		/// </summary>
		private int m_rank;

		private void OnEnable()
		{
			if (eRankingImage != null && eRankingImage.texture == null && m_rank != 0) {
				GameCommonManager.SetRankingIconImage(eRankingImage.gameObject, m_rank);
			}
		}

		public void Init(Guild guild, int schedule_id, GuildCupResult result, bool force_setting = false)
		{
			// clear must come before localize: clear also blanks the title texts, and localize
			// then refills them, leaving only the value texts empty for the code below.
			clear();
			localize();
			if (result != null && result.guild_ranking != null) {
				if (eRecoad != null) {
					eRecoad.SetActive(true);
				}
				if (eNotRecoadText != null) {
					eNotRecoadText.gameObject.SetActive(false);
				}
				int rank = result.guild_ranking.Value;
				if (eRankingText != null) {
					eRankingText.text = rank + GameCommonManager.GetRankEndString(rank);
					// Ranks 1 to 3 hide the number and rely on the icon; e.g. rank 12 shows "12"
					// with its suffix.
					if (rank > 0 && rank < 4) {
						eRankingText.gameObject.SetActive(false);
					} else {
						eRankingText.gameObject.SetActive(true);
					}
				}
				this.m_rank = rank;
				if (eRankingImage != null) {
					GameCommonManager.SetRankingIconImage(eRankingImage.gameObject, rank);
				}
				// A null total counts as 0 for the label, so "0" is formatted into
				// MSG_GUILD_B_GUILDCUPPOINT.
				int totalPoint = (result.total_guild_get_point == null) ? 0 : result.total_guild_get_point.Value;
				if (eTotalPointText != null) {
					eTotalPointText.text = string.Format(TextDataManager.Change("MSG_GUILD_B_GUILDCUPPOINT"), totalPoint.ToString());
				}
				if (eTotalPointDetailText != null) {
					eTotalPointDetailText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDCUPPOINT_DETAIL"), UnionUtility.GetTotalGuildGetNonBonusPoint(result), UnionUtility.GetTotalGuildGetBonusPoint(result));
				}
			} else {
				if (eRecoad != null) {
					eRecoad.SetActive(false);
				}
				if (eNotRecoadText != null) {
					eNotRecoadText.gameObject.SetActive(true);
				}
			}
			GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(schedule_id);
			if (result != null && data != null) {
				if (eClearTelopImage != null) {
					// The clear mark appears only when the total reaches the schedule's
					// condition_join_award; e.g. against 1000, a total of 1200 shows it, while 999
					// or a null total hides it.
					eClearTelopImage.gameObject.SetActive(result.total_guild_get_point != null && result.total_guild_get_point.Value >= data.condition_join_award);
				}
			} else if (eClearTelopImage != null) {
				eClearTelopImage.gameObject.SetActive(false);
			}
			if (data != null) {
				if (eAwardPointText != null) {
					eAwardPointText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PARTICIPATIONAWARD2"), data.condition_join_award.ToString());
				}
			} else if (eAwardPointText != null) {
				eAwardPointText.text = string.Empty;
			}
			UserData value = GameStateManager.mUserData.mValue;
			// Own union means the logged-in user's guild_id equals this guild's; force_setting
			// hides both buttons even then.
			bool isOwnUnion = value != null && guild != null && value.guild_id == guild.guild_id;
			if (force_setting) {
				isOwnUnion = false;
			}
			if (eCupInfoButton.button != null) {
				eCupInfoButton.button.gameObject.SetActive(isOwnUnion);
			}
			if (eUnionRankingButton.button != null) {
				eUnionRankingButton.button.gameObject.SetActive(isOwnUnion);
			}
		}

		public void OnClickCupInfo()
		{
			if (eUnionCupSituation != null) {
				eUnionCupSituation.ClickCupInfo();
			}
		}

		public void OnClickUnionRanking()
		{
			if (eUnionCupSituation != null) {
				eUnionCupSituation.ClickUnionRanking();
			}
		}

		public void OnClickPointSummary()
		{
			// Returns while any dialog is open, so repeated taps don't stack summary dialogs.
			if (DialogManager.mInstance.IsExistDialogAll) {
				return;
			}
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_T_UNION_SCORE_SUMMARY"), BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
			Sound.PlayDecideSE();
		}

		private void clear()
		{
			if (eTitleText != null) {
				eTitleText.text = string.Empty;
			}
			if (eRankingText != null) {
				eRankingText.text = string.Empty;
			}
			if (eTotalPointTitleText != null) {
				eTotalPointTitleText.text = string.Empty;
			}
			if (eTotalPointText != null) {
				eTotalPointText.text = string.Empty;
			}
			if (eTotalPointDetailText != null) {
				eTotalPointDetailText.text = string.Empty;
			}
			if (eAwardPointTitleText != null) {
				eAwardPointTitleText.text = string.Empty;
			}
			if (eAwardPointText != null) {
				eAwardPointText.text = string.Empty;
			}
		}

		private void localize()
		{
			if (eTitleText != null) {
				eTitleText.text = TextDataManager.Change("MSG_GUILDCUP_T_UNIONRECORD_SUBTITLE");
			}
			if (eTotalPointTitleText != null) {
				eTotalPointTitleText.text = TextDataManager.Change("MSG_GUILD_B_GUILDCUPPOINT2");
			}
			if (eAwardPointTitleText != null) {
				eAwardPointTitleText.text = TextDataManager.Change("MSG_COMMON_T_PARTICIPATIONAWARD");
			}
			if (eCupInfoButton.text != null) {
				eCupInfoButton.text.text = TextDataManager.Change("MSG_GUILDCUP_B_CUPDATA");
			}
			if (eUnionRankingButton.text != null) {
				eUnionRankingButton.text.text = TextDataManager.Change("MSG_GUILDCUP_B_ORDERDETAILS");
			}
			if (eNotRecoadText != null) {
				eNotRecoadText.text = TextDataManager.Change("MSG_GUILD_T_NO_GAMEPLAY_DATA");
			}
		}
	}
}
