/*
 * Describes one finish pattern in a match: its chance index and pattern id, when it happened and
 * which team attacked. It also records the shot type and level of success, PK and indirect free
 * kick results, and interception details. Four integer lists cover skill emission, and a
 * success-rate log is kept. Player ids are held for each role in the play, and player selection
 * situations are stored as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[JsonSerializable]
public class FinishPatternData
{
	public int chance_index;
	public int finish_pattern_id;
	public int when_it_happend;
	public bool is_player_team_offence;
	public bool is_secondkickers_shot = false;
	public int which_type_of_shot;
	public int level_of_success;
	public int result_pk;
	public int result_indirect_fk;
	public bool is_intercepted;
	public int emit_intercept_skill_id;
	public bool reverse_flag;
	public List<int> skill_emit_data;
	public List<int> skill_emit_pos_data;
	public List<int> skill_emit_member_id;
	public List<int> skill_emit_skill_id;
	public List<FinishPattern.SuccessRateLog> success_rate_log;

	//攻撃を仕掛けた人の情報
	public int initiator_id = 0;
	/// <summary>
	/// Each role has a main id and an in-foul-scene id; both default to 0, so a role the response
	/// leaves out reads 0.
	/// </summary>
	public int initiator_in_foul_scene_id = 0;
	//攻撃を邪魔した人	
	public int initiator_opponent_id = 0;
	public int initiator_opponent_in_foul_scene_id = 0;
	//最後に触った人
	public int last_passer_id = 0;
	public int last_passer_in_foul_scene_id = 0;
	//最後に邪魔した人
	public int last_passer_opponent_id = 0;
	public int last_passer_opponent_in_foul_scene_id = 0;
	//シュートを打った人
	public int shooter_id = 0;
	public int shooter_pk_id = 0;
	public int shooter_in_foul_scene_id = 0;
	//キメキャラ
	public int previous_shooter_id = 0;
	//2キッカー
	public int second_freekicker_id = 0;
	//シュートを邪魔した人
	public int shooter_opponent_id = 0;
	public int shooter_opponent_in_foul_scene_id = 0;
	//ゴール前
	public int the_goalkeeper_id = 0;
	public int other_attacker_a_id = 0;
	public int other_attacker_b_id = 0;
	public int other_attacker_c_id = 0;
	public int other_attacker_d_id = 0;
	public int other_opponent_a_id = 0;
	public int other_opponent_b_id = 0;
	public int other_opponent_c_id = 0;
	public int other_opponent_d_id = 0;
	public int other_attacker_a_in_foul_scene_id = 0;
	public int other_opponent_a_in_foul_scene_id = 0;
	public int interceptor_id = 0;

	//プレイヤー選択シチュエーション
	public List<string> player_selections;
}
