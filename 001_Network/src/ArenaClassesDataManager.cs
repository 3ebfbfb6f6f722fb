/*
 * Looks up arena class records by level, returns award lists for a level, builds a strengthened
 * NPC Opponent for a class, and caches rank icon textures. GetOpponent assembles the Opponent from
 * an NPC club record and career footballer data. setConfiguration then picks the NPC or promotion
 * configuration parsed in ArenaClassData.AfterSetup and applies the club level, skill levels and
 * stat boosts computed by NpcParamCorrection. LoadClassImage fills a caller-owned dictionary from
 * level to texture, and DestroyClassImage destroys those textures and drops the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ArenaClassesDataManager : DataBase.ManagerBase<ArenaClassesDataManager, ArenaClassData>
{
	public static string ARENA_RANK_RESOURCES_PATH;

	/// <summary>ranking_flag の値</summary>
	public enum Availability { Enable = 1 }

	/// <summary>ランクレベル（None = ランク無し）</summary>
	public enum ArenaRankLevel { None = 0 }

	/// <summary>NPC 補正のスキルレベル（Lv0 = 補正なし）</summary>
	public enum SkillLevel { Lv0 = 0 }
	public enum SetplaySkillLevel { Lv0 = 0 }

	public ArenaClassesDataManager()
		: base("arena_classes", 1, false, false, false)
	{
	}

	///<summary>ランクレベルからマスターデータを取得する</summary>
	public static ArenaClassData GetDataByLevel(int level)
	{
		// Returns the first record whose level matches, or null when none does.
		return System.Array.Find(AllDataToArray, v => v.level == level);
	}

	/// <summary>ランキング参加できるランクレベルを取得する</summary>
	public static int GetCanEntryRankingLevel()
	{
		// Returns the level of the first record, in array order, whose ranking_flag is 1. If no
		// record has it, the result is 0.
		foreach (ArenaClassData data in AllDataToArray) {
			if (data.ranking_flag == (int)Availability.Enable) return data.level;
		}

		return (int)ArenaRankLevel.None;
	}

	/// <summary>指定カテゴリのアリーナ順位の報酬リストを取得する</summary>
	public static List<ArenaClassAwardsData> GetArenaClassPlayAwards(int level)
	{
		ArenaClassData arena_class = GetDataByLevel(level);
		// An unknown level gives null rather than an empty list, so callers must check for null.
		if (arena_class == null) return null;

		return ArenaClassAwardsDataManager.GetArenaClassAwardsDataGroup(arena_class.play_award_group);
	}

	/// <summary>指定カテゴリの昇級時の報酬リストを取得する</summary>
	public static List<ArenaClassAwardsData> GetArenaClassPromotionAwards(int level)
	{
		ArenaClassData arena_class = GetDataByLevel(level);
		if (arena_class == null) return null;

		return ArenaClassAwardsDataManager.GetArenaClassAwardsDataGroup(arena_class.promotion_award_group);
	}

	/// <summary>指定カテゴリの目立つ報酬リストを取得する</summary>
	public static List<ArenaClassAwardsData> GetShowTopArenaClassAwards(int level)
	{
		ArenaClassData arena_class = GetDataByLevel(level);
		if (arena_class == null) return null;

		// Uses the same play_award_group as GetArenaClassPlayAwards, but through the awards
		// manager's show-top lookup.
		return ArenaClassAwardsDataManager.GetShowTopArenaClassAwardsDataGroup(arena_class.play_award_group);
	}

	/// <summary>対戦相手のOpponentを取得する</summary>
	public static Opponent GetOpponent(ArenaClassData arena_class_data, ArenaNpcType arena_npc_type, int arena_npc_clubs_id)
	{
		// Each failure along the way returns null, the default of this reference type. That covers
		// a missing club, null class data, no footballer dictionary, or a failed configuration
		// step.
		ArenaNpcClubData arena_npc_club_data = ArenaNpcClubDataManager.Get(arena_npc_clubs_id);
		if (arena_npc_club_data == null) return default(Opponent);
		if (arena_class_data == null) return default(Opponent);

		Opponent opponent = new Opponent();
		opponent.other_user = arena_npc_club_data.GetConvertOtherUser(arena_npc_clubs_id);
		opponent.user_team = arena_npc_club_data.GetConvertTeamData();
		// Footballer data is built for the team under the NPC user's id. Its values become
		// user_footballers, which setConfiguration then adjusts.
		Dictionary<long, OwnedFootballerData> user_footballer_dict = CareerDataManager.SetNpcFootballerData(opponent.user_team, opponent.other_user.user_id);
		if (user_footballer_dict == null) return default(Opponent);
		opponent.user_footballers = user_footballer_dict.Values.ToList();

		bool result = setConfiguration(arena_class_data, arena_npc_type, ref opponent);
		if (result == false) return default(Opponent);

		return opponent;
	}

	/// <summary>対戦相手のOpponentに設定を反映する</summary>
	private static bool setConfiguration(
		ArenaClassData arena_class_data, ArenaNpcType arena_npc_type, ref Opponent opponent)
	{
		// default(bool) is false, so every early exit makes GetOpponent discard the opponent.
		if (arena_class_data == null) return default(bool);

		if (opponent == null
			|| opponent.other_user == null || opponent.user_team == null || opponent.user_footballers == null)
		{
			return default(bool);
		}

		ArenaNpcConfiguration arena_npc_configuration = null;
		// An ArenaNpcType outside these two cases leaves the configuration null and fails. So does
		// a class whose JSON was missing or incomplete at setup.
		switch (arena_npc_type) {
			case ArenaNpcType.Npc: arena_npc_configuration = arena_class_data.npc_opponent_configuration_result; break;
			case ArenaNpcType.Promotion: arena_npc_configuration = arena_class_data.promotion_opponent_configuration_result; break;
		}
		if (arena_npc_configuration == null) return default(bool);

		// 対戦相手クラブ
		opponent.other_user.level = arena_npc_configuration.club_level;
		opponent.other_user.friend_count = null;

		// クラブ・選手ステータス補正
		NpcParamCorrection.NpcParamCorrectionData correction_data
			= new NpcParamCorrection.NpcParamCorrectionData();
		correction_data.ClubPower = arena_npc_configuration.club_power;
		// TeamPower starts at 0 and becomes the sum of GetTotal over every footballer in the list,
		// goalkeepers included.
		correction_data.TeamPower = 0;
		// The ten field-player ids are kept in slot order. Each field player later takes its
		// boosts from the FieldPlayerParam entry at the same index as its id in this array.
		var footballer_list_work = new int[] {
			(int)opponent.user_team.user_footballer_id1, (int)opponent.user_team.user_footballer_id2,
			(int)opponent.user_team.user_footballer_id3, (int)opponent.user_team.user_footballer_id4,
			(int)opponent.user_team.user_footballer_id5, (int)opponent.user_team.user_footballer_id6,
			(int)opponent.user_team.user_footballer_id7, (int)opponent.user_team.user_footballer_id8,
			(int)opponent.user_team.user_footballer_id9, (int)opponent.user_team.user_footballer_id10 };
		int[] footballer_list = footballer_list_work;
		for (int fm_idx = 0; fm_idx < opponent.user_footballers.Count; fm_idx++) {
			correction_data.TeamPower += opponent.user_footballers[fm_idx].GetTotal();
		}
		correction_data.FootballerID = footballer_list;
		correction_data.FootballerIDKeeper = (int)opponent.user_team.user_footballer_id_keeper;
		correction_data.Skill1Level = arena_npc_configuration.skill1_level;
		correction_data.Skill2Level = arena_npc_configuration.skill2_level;
		correction_data.Skill3Level = arena_npc_configuration.skill3_level;
		correction_data.SetplaySkillLevel = arena_npc_configuration.setplay_skill_level;
		NpcParamCorrection npc_param_correction = new NpcParamCorrection();
		// correction_data is passed by ref, and its FieldPlayerParam and GoalkeeperParam are read
		// right after. This call must therefore run before those reads.
		npc_param_correction.SetNpcParamCorrection(
			ref correction_data, opponent.user_team.formation_id, 1);

		// 選手ステータス反映
		NpcParamCorrection.FieldPlayerCorrectionParam[] field_player_params = correction_data.FieldPlayerParam;
		NpcParamCorrection.GoalkeeperCorrectionParam goalkeeper_param = correction_data.GoalkeeperParam;
		OwnedFootballerData owned_footballer_data = new OwnedFootballerData();
		for (int fm_idx = 0; fm_idx < opponent.user_footballers.Count; fm_idx++) {
			// Each skill setter below runs only when its configured level is above 0. A level of 0
			// leaves that skill unchanged.
			owned_footballer_data = opponent.user_footballers[fm_idx];
			// スキルレベル補正
			if (correction_data.Skill1Level > (int)SkillLevel.Lv0) {
				owned_footballer_data.SetNpcSkill1Level(correction_data);
			}
			if (correction_data.Skill2Level > (int)SkillLevel.Lv0) {
				owned_footballer_data.SetNpcSkill2Level(correction_data);
			}
			if (correction_data.Skill3Level > (int)SkillLevel.Lv0) {
				owned_footballer_data.SetNpcSkill3Level(correction_data);
			}
			if (correction_data.SetplaySkillLevel > (int)SetplaySkillLevel.Lv0) {
				owned_footballer_data.SetNpcSetplaySkillLevel(correction_data);
			}

			// 選手能力反映
			var position_id = owned_footballer_data.commonData.position_id;
			// Every goalkeeper receives the same six GoalkeeperParam values, added to its current
			// stats. For example, a saving of 50 with Param[1] of 5 becomes 55.
			if (position_id == A.FootballerPosition.GK) {
				// ゴールキーパー
				int[] common_params = goalkeeper_param.Param;
				owned_footballer_data.dynamicData.toughness += common_params[0];
				owned_footballer_data.dynamicData.saving += common_params[1];
				owned_footballer_data.dynamicData.jump += common_params[2];
				owned_footballer_data.dynamicData.positioning += common_params[3];
				owned_footballer_data.dynamicData.reaction += common_params[4];
				owned_footballer_data.dynamicData.coarching += common_params[5];
			} else {
				// フィールドプレーヤー
				for (int next_fm_idx = 0; next_fm_idx < 10; next_fm_idx++) {
					if (footballer_list[next_fm_idx] != owned_footballer_data.footballer_id) continue;
					int[] field_prayer_params = field_player_params[next_fm_idx].Param;
					owned_footballer_data.dynamicData.finish += field_prayer_params[0];
					owned_footballer_data.dynamicData.heading += field_prayer_params[1];
					owned_footballer_data.dynamicData.control += field_prayer_params[2];
					owned_footballer_data.dynamicData.assist += field_prayer_params[3];
					owned_footballer_data.dynamicData.vision += field_prayer_params[4];
					owned_footballer_data.dynamicData.defense += field_prayer_params[5];
					owned_footballer_data.dynamicData.tackle += field_prayer_params[6];
					owned_footballer_data.dynamicData.kick_power += field_prayer_params[7];
					owned_footballer_data.dynamicData.kick_accuracy += field_prayer_params[8];
					owned_footballer_data.dynamicData.speed += field_prayer_params[9];
					owned_footballer_data.dynamicData.toughness += field_prayer_params[10];
					owned_footballer_data.dynamicData.stamina += field_prayer_params[11];
					break;
				}
			}
		}

		return true;
	}

	public enum ArenaNpcType
	{
		Npc,
		Promotion,
	}

	/// <summary>アリーナのランクアイコンを読み込み、生成する</summary>
	/// <param name="level">ランクのカテゴリー</param>
	/// <param name="class_texture_dict">現在読み込まれているテクスチャ</param>
	public static Texture LoadClassImage(int level, ref Dictionary<int, Texture> class_texture_dict)
	{
		// A null cache returns null without loading anything. A level already cached returns the
		// stored texture without reloading it.
		if (class_texture_dict == null) return null;
		if (class_texture_dict.ContainsKey(level)) return class_texture_dict[level];

		// The level is zero-padded to two digits. For example, level 3 loads
		// Scene/Arena/Sprite/ArenaClass03 from Resources.
		Texture resource = Resources.Load<Texture>(
			string.Format("Scene/Arena/Sprite/ArenaClass{0:D2}", level));
		// A failed load is not cached, so a later call for the same level tries again.
		if (resource == null) return null;

		class_texture_dict[level] = resource;
		return resource;
	}

	/// <summary>アリーナのランクアイコンを破棄する</summary>
	/// <param name="class_texture_dict">現在読み込まれているテクスチャ</param>
	public static void DestroyClassImage(ref Dictionary<int, Texture> class_texture_dict)
	{
		if (class_texture_dict == null) return;
		foreach (KeyValuePair<int, Texture> data in class_texture_dict) {
			if (data.Value == null) continue;
			// With allowDestroyingAssets set to true, the texture assets themselves are destroyed,
			// so textures handed out earlier by LoadClassImage can no longer be used.
			UnityEngine.Object.DestroyImmediate(data.Value, true);
		}
		// Through ref, the caller's variable becomes null. Later LoadClassImage calls with it
		// return null until the caller assigns a new dictionary.
		class_texture_dict = null;
	}

	public static bool TryGetStadiumId(int level, out int stadiumId)
	{
		// Fixed level-to-stadium table for levels 1 to 7. Any other level sets stadiumId to 0 and
		// returns false.
		switch (level)
		{
		case 1: stadiumId = 2; return true;
		case 2: stadiumId = 3; return true;
		case 3: stadiumId = 5; return true;
		case 4: stadiumId = 15; return true;
		case 5: stadiumId = 8; return true;
		case 6: stadiumId = 17; return true;
		case 7: stadiumId = 4; return true;
		default: stadiumId = 0; return false;
		}
	}
}
