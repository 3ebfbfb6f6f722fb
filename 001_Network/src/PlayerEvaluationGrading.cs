/*
 * Rates every player who took part and records the player team's average on the game result.
 * Grading walks both teams through membersOf, which yields up to 18 slots per team. grade skips
 * empty slots and players with no evaluation log, and reads its weights through constant.
 */
using System;

/// <summary>
/// 試合に出た選手の評価(レーティング)と、試合で得た経験値をつける. 前半・後半の終わりに TheGame が呼ぶ.
/// 評価は基準値(試合定数 EVALUATION_BASE)に、評価ログ(PlayerEvaluationLog)の各項目の回数と
/// その重み(試合定数 EVALUATION_ + 項目名)の積を足したもの. 定数の無い項目は数えない.
/// チームの評価は、評価のついたプレイヤーチームの選手の平均.
/// </summary>
public class PlayerEvaluationGrading
{
	private const string BASE_KEY = "EVALUATION_BASE";
	private const string WEIGHT_KEY_PREFIX = "EVALUATION_";

	// プレイヤーチームのチャンスの数(監督の評価に使う)
	public int m_Chance;

	public void Grading(A.GameResultRecord game_result, Team player_team, Team opposing_team, int exp_base, bool is_2nd_half)
	{
		float total = 0.0f;
		int graded = 0;
		foreach (Player player in membersOf(player_team))
		{
			if (grade(player, exp_base))
			{
				total += player.mRatingOnThePlay;
				graded++;
			}
		}
		foreach (Player player in membersOf(opposing_team))
		{
			grade(player, 0);
		}
		// Opponents are graded with zero experience and left out of the average. Example: ratings
		// of 6.5 and 7.5 for two graded players give 7.0. With nobody graded the result is 0
		// rather than NaN.
		game_result.m_PlayerEvaluation = (graded > 0) ? total / graded : 0.0f;
	}

	// キーパー、フィールドプレイヤー、控えの順
	private static System.Collections.Generic.IEnumerable<Player> membersOf(Team team)
	{
		if (team == null)
		{
			yield break;
		}
		yield return team.GetGoalKeeperData();
		for (int i = 0; i < 10; i++)
		{
			yield return team.GetFieldPlayerData(i);
		}
		for (int i = 0; i < 7; i++)
		{
			yield return team.GetSubPlayerData(i);
		}
	}

	// 評価ログのある(試合に出た)選手だけ評価する
	private static bool grade(Player player, int exp_base)
	{
		if (player == null || player.m_EvaluationLog == null)
		{
			return false;
		}
		float rating = constant(BASE_KEY);
		foreach (PlayerEvaluationLog.Log log in Enum.GetValues(typeof(PlayerEvaluationLog.Log)))
		{
			if (log == PlayerEvaluationLog.Log.MAX)
			{
				continue;
			}
			// Example: with a base of 6.0, a log counted 3 times at weight 0.2 adds 0.6, for a
			// rating of 6.6. A log without a constant adds 0.
			rating += player.m_EvaluationLog.mCount[(int)log] * constant(WEIGHT_KEY_PREFIX + log);
		}
		player.mRatingOnThePlay = rating;
		player.mEXPinTheGame = exp_base;
		return true;
	}

	private static float constant(string name)
	{
		MatchConstantData data = MatchConstantDataManager.GetConstantData(name);
		return (data != null) ? data.floatValue : 0.0f;
	}
}
