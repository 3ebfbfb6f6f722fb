/*
 * Fills one row of a cup ranking list by finding named children under this transform and writing
 * rank, club name, win/draw/lose counts, score difference, points, emblem and nationality into
 * them. One Generate overload reads everything from a CupRanking record. The other takes user data
 * plus separate result numbers, where -1 marks a value as unknown. Both overloads do nothing on
 * null input. The row prefab must contain every child name used, since each Find result is used at
 * once without a check.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CupRankingPanel : MonoBehaviour
{
	public CupRankingPanel()
	{

	}

	/// <summary>
	/// Removes only this component, not its GameObject, when the application quits.
	/// </summary>
	public void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	// 全ての情報を生成
	public void Generate(CupRanking info)
	{
		if (info != null)
		{
			GameObject iconObj = transform.Find("RankingIcon").gameObject;
			GameObject textObj = transform.Find("Text_Rank").gameObject;
			// Ranks 1 to 3 show an icon and hide the text. Any other value, including 0 or
			// negatives, is printed as a number.
			if (info.ranking >= 1 && info.ranking <= 3)
			{
				iconObj.SetActive(true);
				textObj.SetActive(false);
				GameCommonManager.SetRankingIconImage(iconObj, info.ranking);
			}
			else
			{
				iconObj.SetActive(false);
				textObj.SetActive(true);
				textObj.GetComponent<Text>().text = string.Empty + info.ranking;
			}
			transform.Find("Text_UserName").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_07"), info.other_user.club_name);
			transform.Find("Text_Win").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_14"), info.other_result.win_count);
			transform.Find("Text_Draw").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_15"), info.other_result.draw_count);
			transform.Find("Text_Lose").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_16"), info.other_result.lose_count);
			// A zero difference shows a plain "0" without any format string. Negative values use
			// D_18 with the sign dropped, so -3 is passed as 3.
			if (info.other_result.score_diff == 0)
			{
				transform.Find("Text_Score").GetComponent<Text>().text = "0";
			}
			else if (info.other_result.score_diff > 0)
			{
				transform.Find("Text_Score").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_17"), info.other_result.score_diff);
			}
			else
			{
				transform.Find("Text_Score").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_18"), info.other_result.score_diff * -1);
			}
			// Points come from GetPoints on the result rather than being computed here.
			transform.Find("Text_Pts").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_19"), info.other_result.GetPoints());
			GameObject emblemObj = transform.Find("Emblem").gameObject;
			GameCommonManager.SetEmblemItemImage(emblemObj, info.other_user.emblem_item_id, true);
			// 国籍設定
			GameObject nationalityObj = transform.Find("Nationality").gameObject;
			GameCommonManager.SetNationalityImage(nationalityObj, info.other_user.nationality_id, true);
		}
	}

	// ユーザー情報と、戦績情報を分けて生成
	public void Generate(UserData user_data, int rank = -1, int win = -1, int draw = -1, int lose = -1, int score = -1, int points = -1)
	{
		if (user_data != null)
		{
			// An all-zero result is treated as having no record and becomes all -1, so the row
			// shows hyphens instead of zeros.
			if (rank == 0 && win == 0 && draw == 0 && lose == 0 && score == 0 && points == 0)
			{
				rank = win = draw = lose = score = points = -1;
			}
			GameObject iconObj = transform.Find("RankingIcon").gameObject;
			GameObject textObj = transform.Find("Text_Rank").gameObject;
			// Both are hidden first, so rank -1 leaves neither icon nor number visible unless the
			// hyphen branch below turns the text back on.
			iconObj.SetActive(false);
			textObj.SetActive(false);
			if (rank >= 1 && rank <= 3)
			{
				iconObj.SetActive(true);
				textObj.SetActive(false);
				GameCommonManager.SetRankingIconImage(iconObj, rank);
			}
			else if (rank != -1)
			{
				iconObj.SetActive(false);
				textObj.SetActive(true);
				textObj.GetComponent<Text>().text = string.Empty + rank;
			}
			transform.Find("Text_UserName").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_07"), user_data.club_name);
			// Only points is checked as the no-record sentinel, and its value is otherwise
			// ignored. A caller passing points -1 gets hyphens even if win, draw and lose are set.
			if (points == -1)
			{
				string hyphen = TextDataManager.Change("MSG_COMMON_T_HYPHEN");
				transform.Find("Text_Win").GetComponent<Text>().text = hyphen;
				transform.Find("Text_Draw").GetComponent<Text>().text = hyphen;
				transform.Find("Text_Lose").GetComponent<Text>().text = hyphen;
				transform.Find("Text_Score").GetComponent<Text>().text = hyphen;
				transform.Find("Text_Pts").GetComponent<Text>().text = hyphen;
				// This overrides any rank number written above, so Text_Rank shows a hyphen.
				textObj.SetActive(true);
				textObj.GetComponent<Text>().text = hyphen;
			}
			else
			{
				transform.Find("Text_Win").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_14"), win);
				transform.Find("Text_Draw").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_15"), draw);
				transform.Find("Text_Lose").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_16"), lose);
				if (score == 0)
				{
					// Unlike the other overload, zero goes through D_17 rather than a literal "0".
					transform.Find("Text_Score").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_17"), 0);
				}
				else if (score > 0)
				{
					transform.Find("Text_Score").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_17"), score);
				}
				else
				{
					transform.Find("Text_Score").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_18"), score * -1);
				}
				// Points are recomputed as three per win plus one per draw, so win 2, draw 1 gives
				// 7.
				transform.Find("Text_Pts").GetComponent<Text>().text = string.Format(TextDataManager.Change("MSG_CUPRANKING_D_19"), (win * 3) + draw);
			}
			GameObject emblemObj = transform.Find("Emblem").gameObject;
			// The ids are read through Value, so the user data must carry both ids.
			GameCommonManager.SetEmblemItemImage(emblemObj, user_data.emblem_item_id.Value, true);
			// 国籍設定
			GameObject nationalityObj = transform.Find("Nationality").gameObject;
			GameCommonManager.SetNationalityImage(nationalityObj, user_data.nationality_id.Value, true);
		}
	}
}
