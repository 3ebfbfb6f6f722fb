/*
 * Adjusts a finished match's evaluated point for the coach, using bonus values read once from
 * match constants in the constructor. Grading checks these in order: an early win by the player's
 * chance count, then the outcome of the chance at index 4 of the goal log against the final goal
 * difference, then substitute scorers on a win and PK fouls on a defeat. Finally it adds a grade
 * value looked up by goal difference and clamps the total to that grade's min and max.
 */
using System.Linq;

public class CoachEvaluationGrading
{
    int m_playerChanceNum = 0;
    float[] m_resultChance = null;
    float m_resultLastGoalWin = 0.0f;
    float m_resultLastGoalDraw = 0.0f;
    float m_resultLastClear = 0.0f;
    float m_resultLastSave = 0.0f;
    float m_resultChangePlayerGoal = 0.0f;
    float m_resultChangePlayerWinningGoal = 0.0f;
    float m_resultChangePlayerGivePK = 0.0f;

    /// <summary>
    /// player_chance counts from 1; in Grading, values 1 to 4 pick a bonus from m_resultChance.
    /// </summary>
    public CoachEvaluationGrading(int player_chance)
    {
        m_playerChanceNum = player_chance;

        // Indexed by chance number minus one, so its four entries line up with the check
        // m_playerChanceNum < HALF_CHANCE_NUM.
        m_resultChance = new float[]
        {
            MatchConstantDataManager.GetFloatValue("RESULT_1_CHANCE_POINT_COACH"),
            MatchConstantDataManager.GetFloatValue("RESULT_2_CHANCE_POINT_COACH"),
            MatchConstantDataManager.GetFloatValue("RESULT_3_CHANCE_POINT_COACH"),
            MatchConstantDataManager.GetFloatValue("RESULT_4_CHANCE_POINT_COACH")
        };

        m_resultLastGoalWin = MatchConstantDataManager.GetFloatValue("RESULT_LASTGOALWIN_POINT_COACH");
        m_resultLastGoalDraw = MatchConstantDataManager.GetFloatValue("RESULT_LASTGOALDRAW_POINT_COACH");
        m_resultLastClear = MatchConstantDataManager.GetFloatValue("RESULT_LASTCLEAR_POINT_COACH");
        m_resultLastSave = MatchConstantDataManager.GetFloatValue("RESULT_LASTSAVE_POINT_COACH");
        m_resultChangePlayerGoal = MatchConstantDataManager.GetFloatValue("RESULT_CHANGEPLAYERGOAL_POINT_COACH");
        m_resultChangePlayerWinningGoal = MatchConstantDataManager.GetFloatValue("RESULT_CHANGEPLAYERWINNINGGOAL_POINT_COACH");
        m_resultChangePlayerGivePK = MatchConstantDataManager.GetFloatValue("RESULT_CHANGEPLAYERGIVEPK_POINT_COACH");
    }

    static readonly int HALF_CHANCE_NUM = 5;
    /// <summary>
    /// Index 4 in mGoalLog, the last of the first five chances.
    /// </summary>
    static readonly int HALF_LAST_CHANCE_OFFSET = HALF_CHANCE_NUM - 1;
    static readonly int MINIMUM_SCORE_DEFFERENCE = 1;

    public void Grading(A.GameResultRecord game_result, Team player_team)
    {
        // Null input leaves the record untouched.
        if (game_result == null || player_team == null)
        {
            return;
        }

        ////////////////////////////
        // 勝利時追加処理
        if (game_result.m_GameResult == A.GameResultRecord.GameResult.Victory)
        {
            // プレイヤーが操作できるチャンスが前半分で勝った時は加算
            if (m_playerChanceNum > 0 && m_playerChanceNum < HALF_CHANCE_NUM)
            {
                // Example: m_playerChanceNum 2 adds m_resultChance[1], while 0 or 5 and above add
                // nothing.
                game_result.mEvaluatedPoint += m_resultChance[m_playerChanceNum - 1];
            }
        }

        // Only a margin of exactly one or a draw earns the last-chance bonuses below.
        int point_dif = game_result.mTotalGoals - game_result.mOpponentGoals;

        // 前半のチャンスでプレイヤーが得点している時
        if(game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_LevelOfSuccess == FinishPattern.Result.Goaled)
        {
            // The shooter ID is resolved through the log entry's player data, so only a shooter on
            // player_team earns the bonus.
            int player = game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_ShooterID;
            if(game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].GetPlayerData(player).mHisTeam == player_team)
            {
                // 加点
                if (point_dif == MINIMUM_SCORE_DEFFERENCE)
                {
                    // A 2-1 result gives point_dif 1 and adds the win bonus; a 3-1 result adds
                    // nothing here.
                    game_result.mEvaluatedPoint += m_resultLastGoalWin;
                }
                else if(point_dif == 0)
                {
                    game_result.mEvaluatedPoint += m_resultLastGoalDraw;
                }
            }
        }
        
        // 前半のPKでプレイヤーが得点している時
        if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_Result_PK == FinishPattern.Result.Goaled)
        {
            // This PK check is independent of the open-play check above, so one chance with both a
            // goal and a PK goal adds the bonus twice.
            int player = game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_Shooter_PKID;
            if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].GetPlayerData(player).mHisTeam == player_team)
            {
                // 加点
                if (point_dif == MINIMUM_SCORE_DEFFERENCE)
                {
                    game_result.mEvaluatedPoint += m_resultLastGoalWin;
                }
                else if (point_dif == 0)
                {
                    game_result.mEvaluatedPoint += m_resultLastGoalDraw;
                }
            }
        }

        ////////////////////////////
        // セーブとシュートクリア
        // 前半最後のチャンスでプレイヤーがシュート失敗してる時
        if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_LevelOfSuccess == FinishPattern.Result.ShotFailed)
        {
            int player = game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_ShooterID;
            if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].GetPlayerData(player).mHisTeam == player_team)
            {
                if (point_dif == MINIMUM_SCORE_DEFFERENCE)
                {
                    // A failed shot by the player's side still adds the clear bonus when the match
                    // ends with a one-goal margin.
                    game_result.mEvaluatedPoint += m_resultLastClear;
                }
            }
        }

        // 前半最後のチャンスでプレイヤーがシュートセーブしてる時
        if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_LevelOfSuccess == FinishPattern.Result.ShotSaved)
        {
            int player = game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_ShooterID;
            if(game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].GetPlayerData(player).mHisTeam == player_team)
            {
                if (point_dif == MINIMUM_SCORE_DEFFERENCE)
                {
                    game_result.mEvaluatedPoint += m_resultLastSave;
                }
            }
        }
        // 前半PKでプレイヤーがPKセーブしてる時
        else if (game_result.mGoalLog[HALF_LAST_CHANCE_OFFSET].m_Result_PK == FinishPattern.Result.ShotSaved)
        {
            // Reached only when the open-play result was not ShotSaved, and unlike the other
            // checks it does not look at which team the PK shooter was on.
            if (point_dif == MINIMUM_SCORE_DEFFERENCE)
            {
                game_result.mEvaluatedPoint += m_resultLastSave;
            }
        }

        ////////////////////////////
        // 選手交代
        // 勝利時
        if (game_result.m_GameResult == A.GameResultRecord.GameResult.Victory)
        {
            // 得点に絡んだ選手
            var goalpointraiser = game_result.mGoalShooter.ToList();
            // Entries equal to 0 are dropped before any player lookup.
            goalpointraiser = goalpointraiser.Where( player => player != 0 ).ToList();

            // 交代した得点に絡んだ選手
            if (goalpointraiser.ToList().Count > 0)
            {
                // Keeps only scorers who were not starting members; every remaining entry,
                // including repeats of the same ID, adds m_resultChangePlayerGoal once.
                goalpointraiser = goalpointraiser.Where(player => !player_team.SearchPlayerData(player).IsStartingMember).ToList();
                if (goalpointraiser.ToList().Count > 0)
                {
                    bool isAdd = false;
                    foreach(var player in goalpointraiser)
                    {
                        // 決勝点に絡んでたら勝利選手は加算
                        if( isAdd == false && game_result.mGoalShooter[game_result.mOpponentGoals] == player)
                        {
                            game_result.mEvaluatedPoint += m_resultChangePlayerWinningGoal;
                            isAdd = true;
                        }
                        
                        game_result.mEvaluatedPoint += m_resultChangePlayerGoal;
                    }
                }
            }
        }
        else if (game_result.m_GameResult == A.GameResultRecord.GameResult.Defeat)
        {
            // PK
            var givePKFromPlayer = game_result.mGoalLog.ToList();
            // Keeps log entries whose chance recorded a non-zero PK foul; each one adds
            // m_resultChangePlayerGivePK once, with no team check.
            givePKFromPlayer = givePKFromPlayer.Where(finish => finish.m_ChanceResultLog.m_PKFoul != 0).ToList();
            var getPK = givePKFromPlayer.ToList().Select(finish => finish.m_ChanceResultLog.m_PKFoul).ToList();
            if (getPK.ToList().Count > 0)
            {
                for (int i = 0; i < getPK.Count; ++i)
                {
                    game_result.mEvaluatedPoint += m_resultChangePlayerGivePK;
                }   
            }
        }

        ////////////////////////////
        // 最終リザルトチェック
        MatchStatsCoachResultData data = MatchStatsCoachResultDataManager.GetGradeFromResult(game_result.mTotalGoals - game_result.mOpponentGoals);
        // add_value is applied before clamping, so no bonus can push the total outside the grade's
        // range; for example, 1.3 with max 1.0 becomes 1.0.
        game_result.mEvaluatedPoint += data.add_value;

        if (game_result.mEvaluatedPoint < data.min) game_result.mEvaluatedPoint = data.min;
        if (game_result.mEvaluatedPoint > data.max) game_result.mEvaluatedPoint = data.max;
    }
}
