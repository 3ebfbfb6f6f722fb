/*
 * Outcome of one match, kept side by side for the player team and the opposing team. Each side has
 * float rating lists and Rating lists, energy values for each half, scores, scoring times and
 * scorers, an evaluating direction and its TeamStats. The chances of each half are kept as
 * FinishPatternData lists, and cutscene score counts are stored apart from the match scores. Flags
 * record victory and whether the cup was not open, and result holds an int code.
 */
using static A.GameResultRecord;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class GameResultData {
	public List<float> player_team_ratings;
	public List<float> opposing_team_ratings;
	public List<Rating> user_rating_list;
	public List<Rating> opposing_rating_list;
	public List<float> player_team_first_half_energys;
	public List<float> opposing_team_first_half_energys; 
	public List<float> player_team_second_half_energys;
	public List<float> opposing_team_second_half_energys;

	// 試合中の得点
	public int player_team_score;
	public int opposing_team_score;
	// こぼれ球では点を取らない
	public int player_team_score_in_cutscenes;
	public int opposing_team_score_in_cutscenes;

	// 前後半
	public List<FinishPatternData> firsthalf_results;
	public List<FinishPatternData> secondhalf_results;

	public List<int> player_team_scored_time;
	public List<int> opposing_team_scored_time;
	public List<int> player_team_scored_player;
	public List<int> opposing_team_scored_player;

	public List<long> player_teams_scoreres_list;
	public List<long> opposing_teams_scoreres_list;
	public float player_evaluating_direction = 0;
	public float opponent_evaluating_direction = 0;

	public int new_formation_id;

	public bool is_victory = false;

	public bool is_cup_not_open = false;

	public int result = 0;

	public TeamStats player_stats = null;
	public TeamStats opposing_stats = null;
}
