/*
 * Fills one match-list row from a CupStats and passes clicks on it back to the owning
 * CupMatchList. Generate must run first: it keeps the stats for ClickButton and sets the match
 * number, both scores, the opponent club name, a result image and both emblems.
 */
using UnityEngine;
using UnityEngine.UI;


public class CupMatchListPanel : MonoBehaviour {
	public CupMatchList m_MatchList;
	private CupStats m_cupStats;

	public void OnApplicationQuit() {	
		Destroy (this);
	}

	/// <summary>
	/// m_cupStats is null when Generate was given no stats, and ClickStatsButton then shows its
	/// message dialog.
	/// </summary>
	public void ClickButton()
	{
		if (m_MatchList != null)
		{
			m_MatchList.ClickStatsButton(m_cupStats);
		}
	}

	public void Generate(int num, CupStats stats)
	{
		// A null stats leaves the row's texts and images untouched.
		if (stats != null) {
			m_cupStats = stats;

			// Stays empty when there is no opponent or the club name is null.
			string other_club_name = string.Empty;
			if (stats.other_user != null && stats.other_user.club_name != null)
			{
                // other_club_name holds the raw name here; MSG_CUPSTATS_T_08
                // is applied when it is shown.
                other_club_name = stats.other_user.club_name;
			}

			int user_score = stats.GetUserScore();
			int other_score = stats.GetOpponentScore();

            string match_num = StringUtil.Format(TextDataManager.Change("MSG_CUPSTATS_T_03"), new object[] { num});
			transform.Find("Text_GameNum").GetComponent<Text>().text = match_num;
			transform.Find("Text_Score 1").GetComponent<Text>().text = StringUtil.Format(TextDataManager.Change("MSG_CUPSTATS_T_14"), new object[] { user_score});
			transform.Find("CommonText").GetComponent<Text>().text = TextDataManager.Change("MSG_CUPSTATS_T_15");
			transform.Find("Text_Score 2").GetComponent<Text>().text = StringUtil.Format(TextDataManager.Change("MSG_CUPSTATS_T_16"), new object[] { other_score});
			transform.Find("Text_ClubName").GetComponent<Text>().text = StringUtil.Format(TextDataManager.Change("MSG_CUPSTATS_T_08"), new object[] { other_club_name});

			GameObject imageObj = transform.Find("StatsImage").gameObject;
			if (imageObj != null)
			{
				// Picks the sprite suffix: 0 for a win, 1 for a loss and 2 for a draw. Example: a
				// 2 to 2 result loads Scene/Cup/Sprite/MatchResult02.
				int color = 0;
				if (user_score > other_score)
				{
					// 勝ち
					color = 0;
				}
				else if (user_score == other_score)
				{
					// ドロー
					color = 2;
				}
				else
				{
					// 負け
					color = 1;
				}
				imageObj.GetComponent<RawImage>().texture = (Resources.Load("Scene/Cup/Sprite/MatchResult0" + color) as Texture);
			}


			GameObject emblemObj1 = transform.Find("Emblem1").gameObject;
			// The user's emblem id is a nullable read with Value, so it must be set. The
			// opponent's emblem is set only when other_user exists; otherwise Emblem2 keeps what
			// it already showed.
			GameCommonManager.SetEmblemItemImage(emblemObj1, GameStateManager.mUserData.mValue.emblem_item_id.Value);
			GameObject emblemObj2 = transform.Find("Emblem2").gameObject;
			if (stats.other_user != null)
			{
				GameCommonManager.SetEmblemItemImage(emblemObj2, stats.other_user.emblem_item_id);
			}
		}
	}
}
