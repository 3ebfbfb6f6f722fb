/*
 * Holds one team deck in two forms: the nullable slot, role and deck-flag fields exchanged as
 * JSON, and zero-for-empty working arrays for the ten outfield slots, the keeper and seven bench
 * slots. One of the AfterSetup entry points picks a ParamToWork variant, which fills the arrays
 * from the fields and, for a user team whose owned footballer data is loaded, collects every other
 * owned footballer as a reserve. WorkToParam turns the arrays back into the nullable fields. The
 * other members read either form: deck-type checks, role and slot queries, copying, field-by-field
 * equality and a team power lookup through GameStateManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

[JsonSerializable]
public class TeamData : IDataAfterSetup
{
	/// <summary>
	/// Deck number; GetTotalTeamPower uses it to fetch the stored team with the same number rather
	/// than reading this instance's slots.
	/// </summary>
	public int deck_num;
	public string deck_name;
	/// <summary>
	/// Each deck-type flag counts as on only when it equals 1 in the Is...Deck checks and
	/// CheckDeckType; spare_deck_flag1 also accepts 2 in IsArenaMainOrSubDeck.
	/// </summary>
	public int main_deck_flag;
	public int cup_deck_flag;
	public int regulation_cup_deck_flag;       // レギュレーション杯使用フラグ
	public int guild_cup_deck_flag;            // ギルド杯使用フラグ
	public int spare_deck_flag1;               // 予備使用フラグ1（アリーナメイン固定）
	public int spare_deck_flag2;               // 予備使用フラグ2
	public int spare_deck_flag3;			   // 予備使用フラグ3
	public int spare_deck_flag4;			   // 予備使用フラグ4
	public int spare_deck_flag5;			   // 予備使用フラグ5
	public int spare_deck_flag6;			   // 予備使用フラグ6
	/// <summary>
	/// Passed unchanged to every owned passive skill in PassiveSkillsOnThePitch; SetTest sets it to
	/// 1.
	/// </summary>
	public int formation_id;
	/// <summary>
	/// Slot ids use null for an empty slot; the ParamToWork variants read null as 0 and WorkToParam
	/// writes 0 back as null, so an id of 0 cannot be kept in a slot.
	/// </summary>
	public long? user_footballer_id1;
	public long? user_footballer_id2;
	public long? user_footballer_id3;
	public long? user_footballer_id4;
	public long? user_footballer_id5;
	public long? user_footballer_id6;
	public long? user_footballer_id7;
	public long? user_footballer_id8;
	public long? user_footballer_id9;
	public long? user_footballer_id10;
	public long? user_footballer_id_keeper;
	public long? user_footballer_id_bench1;
	public long? user_footballer_id_bench2;
	public long? user_footballer_id_bench3;
	public long? user_footballer_id_bench4;
	public long? user_footballer_id_bench5;
	public long? user_footballer_id_bench6;
	public long? user_footballer_id_bench7;

	/// <summary>
	/// This attribute applies only to cup_number, so the role_* fields below are still serialized;
	/// WorkToParam resets cup_number to null and SetCupNumber stores 0 as null.
	/// </summary>
	[JsonNonSerialized]
	public long?     cup_number;
	/// <summary>
	/// Role fields are left alone by ParamToWork and WorkToParam; only CopyFrom and Equals read
	/// them.
	/// </summary>
	public long? role_kicker_fk_short_num;
	public long? role_kicker_fk_long_num;
	public long? role_kicker_ck_left_num;
	public long? role_kicker_ck_right_num;
	public long? role_kicker_pk_num;
	public long? role_captain_num;


	// ---- これ以下は api では送らない
	[JsonNonSerialized]
	public long[] fieldPlayers = new long[10];
	/// <summary>
	/// subPlayers and fieldPlayers start with 7 and 10 zeroed slots; WorkToParam reads indexes 0 to
	/// 9 and 0 to 6, and CopyFrom and Equals loop over this instance's lengths, so both arrays must
	/// keep these sizes.
	/// </summary>
	[JsonNonSerialized]
	public long[] subPlayers = new long[7];
	/// <summary>
	/// Keeper id, 0 when the keeper slot is empty.
	/// </summary>
	[JsonNonSerialized]
	public long goalKeeper;
	/// <summary>
	/// Owned footballers in no slot; only the ParamToWork variants fill it, CopyFrom does not copy
	/// it and Equals does not compare it.
	/// </summary>
	[JsonNonSerialized]
	public long[] reserves = new long[0];
	/// <summary>
	/// Gates reserve collection in the ParamToWork variants; a test team built without
	/// SetIsUser(true) keeps an empty reserves array.
	/// </summary>
	[JsonNonSerialized]
	public bool m_isUser;

	public TeamData ()
	{
	}

	/// <summary>
	/// trade_out stays false here, so owned footballers with other_trade above 0 still become
	/// reserves.
	/// </summary>
	public void AfterSetup()
	{
		ParamToWork();
	}

	/// <summary>
	/// Same as AfterSetup but leaves footballers with other_trade above 0 out of reserves.
	/// </summary>
	public void AfterSetupTradeOut()
	{
		ParamToWork(trade_out: true);
	}

	/// <summary>
	/// Uses the cup variant, which moves unassigned owned footballers into empty bench slots before
	/// listing reserves.
	/// </summary>
	public void AfterSetupCupTradeOut()
	{
		ParamToWorkCup(trade_out: true);
	}

	/// <summary>
	/// Uses the legend variant, whose body matches the cup variant, with trade-out footballers
	/// excluded.
	/// </summary>
	public void AfterSetupLegendTradeOut()
	{
		ParamToWorkLegend(trade_out: true);
	}

	/// <summary>
	/// Rebuilds all four working members from the nullable fields, replacing the arrays with new
	/// ones, so edits made to the old arrays are lost unless WorkToParam ran first.
	/// </summary>
	public void ParamToWork(bool trade_out = false)
	{
		fieldPlayers = new long[] {
			ToLong(user_footballer_id1),
			ToLong(user_footballer_id2),
			ToLong(user_footballer_id3),
			ToLong(user_footballer_id4),
			ToLong(user_footballer_id5),
			ToLong(user_footballer_id6),
			ToLong(user_footballer_id7),
			ToLong(user_footballer_id8),
			ToLong(user_footballer_id9),
			ToLong(user_footballer_id10)
		};

		goalKeeper = ToLong(user_footballer_id_keeper);

		subPlayers = new long[] {
			ToLong(user_footballer_id_bench1),
			ToLong(user_footballer_id_bench2),
			ToLong(user_footballer_id_bench3),
			ToLong(user_footballer_id_bench4),
			ToLong(user_footballer_id_bench5),
			ToLong(user_footballer_id_bench6),
			ToLong(user_footballer_id_bench7)
		};

		// Each empty bench slot found at index i is removed by shifting the later entries one
		// place left and zeroing the last slot; for example {5,0,7,0,0,0,0} becomes
		// {5,7,0,0,0,0,0} when i is 1.
		for(int end = subPlayers.Length - 1, i = 0; i < end; i++)
		{
			if(subPlayers[i] == 0)
			{
				Array.Copy(subPlayers, i + 1, subPlayers, i, end - i);
				subPlayers[end] = 0;
			}
		}


		// Reserves start empty and stay empty when the team is not a user team or owned footballer
		// data has not loaded yet.
		var l = new List<long>();
		// NOTE:
		// TeamData の生成時点(Test では AfterSetupTradeOut しない)では
		// まだサーバーデータにアクセスできないので、
		// リザーブメンバーは IsUser フラグで設定する
		if(m_isUser && GameStateManager.mOwnedFootballerData.mValue != null)
		{
			foreach(var v in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				var id = v.id;
				// A footballer already in an outfield, keeper or bench slot is never listed as a
				// reserve.
				if (System.Array.IndexOf(fieldPlayers, id) >= 0) continue;
				if (goalKeeper == id) continue;
				if (System.Array.IndexOf(subPlayers, id) >= 0) continue;
				// With trade_out set, an owned footballer whose other_trade is above 0 is left out
				// entirely.
				if (0 < v.other_trade  &&  trade_out) continue;
				l.Add(id);
			}
		}
		reserves = l.ToArray();
	}

	/// <summary>
	/// Unlike ParamToWork, the bench is not compacted here; empty bench slots are filled from owned
	/// footballers instead.
	/// </summary>
	public void ParamToWorkCup(bool trade_out = false)
	{
		fieldPlayers = new long[] {
			ToLong(user_footballer_id1),
			ToLong(user_footballer_id2),
			ToLong(user_footballer_id3),
			ToLong(user_footballer_id4),
			ToLong(user_footballer_id5),
			ToLong(user_footballer_id6),
			ToLong(user_footballer_id7),
			ToLong(user_footballer_id8),
			ToLong(user_footballer_id9),
			ToLong(user_footballer_id10)
		};

		goalKeeper = ToLong(user_footballer_id_keeper);

		subPlayers = new long[] {
			ToLong(user_footballer_id_bench1),
			ToLong(user_footballer_id_bench2),
			ToLong(user_footballer_id_bench3),
			ToLong(user_footballer_id_bench4),
			ToLong(user_footballer_id_bench5),
			ToLong(user_footballer_id_bench6),
			ToLong(user_footballer_id_bench7)
		};

		var l = new List<long>();
		// NOTE:
		// TeamData の生成時点(Test では AfterSetupTradeOut しない)では
		// まだサーバーデータにアクセスできないので、
		// リザーブメンバーは IsUser フラグで設定する
		if(m_isUser && GameStateManager.mOwnedFootballerData.mValue != null)
		{
			foreach(var v in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				var id = v.id;
				if (System.Array.IndexOf(fieldPlayers, id) >= 0) continue;
				if (goalKeeper == id) continue;
				if (System.Array.IndexOf(subPlayers, id) >= 0) continue;
				if (0 < v.other_trade  &&  trade_out) continue;
				// The first empty bench slot takes the footballer; only once all seven slots are
				// filled do the rest go to reserves, e.g. bench {3,0,0,0,0,0,0} with unassigned
				// ids 8 and 9 becomes {3,8,9,0,0,0,0}, or {3,9,8,...}, in the order the dictionary
				// yields them.
				var find_sub = false;
				for (int i = 0; i < subPlayers.Length; i++)
				{
					if (subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						find_sub = true;
						break;
					}
				}
				if(find_sub)continue;
				l.Add(id);
			}
		}
		reserves = l.ToArray();
	}

	/// <summary>
	/// Same steps as ParamToWorkCup, filling empty bench slots first and listing the rest as
	/// reserves.
	/// </summary>
	public void ParamToWorkLegend(bool trade_out = false)
	{
		fieldPlayers = new long[] {
			ToLong(user_footballer_id1),
			ToLong(user_footballer_id2),
			ToLong(user_footballer_id3),
			ToLong(user_footballer_id4),
			ToLong(user_footballer_id5),
			ToLong(user_footballer_id6),
			ToLong(user_footballer_id7),
			ToLong(user_footballer_id8),
			ToLong(user_footballer_id9),
			ToLong(user_footballer_id10)
		};

		goalKeeper = ToLong(user_footballer_id_keeper);

		subPlayers = new long[] {
			ToLong(user_footballer_id_bench1),
			ToLong(user_footballer_id_bench2),
			ToLong(user_footballer_id_bench3),
			ToLong(user_footballer_id_bench4),
			ToLong(user_footballer_id_bench5),
			ToLong(user_footballer_id_bench6),
			ToLong(user_footballer_id_bench7)
		};

		var l = new List<long>();
		// NOTE:
		// TeamData の生成時点(Test では AfterSetupTradeOut しない)では
		// まだサーバーデータにアクセスできないので、
		// リザーブメンバーは IsUser フラグで設定する
		if(m_isUser && GameStateManager.mOwnedFootballerData.mValue != null)
		{
			foreach(var v in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				var id = v.id;
				if (System.Array.IndexOf(fieldPlayers, id) >= 0) continue;
				if (goalKeeper == id) continue;
				if (System.Array.IndexOf(subPlayers, id) >= 0) continue;
				if (0 < v.other_trade  &&  trade_out) continue;
				var find_sub = false;
				for (int i = 0; i < subPlayers.Length; i++)
				{
					if (subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						find_sub = true;
						break;
					}
				}
				if(find_sub)continue;
				l.Add(id);
			}
		}
		reserves = l.ToArray();
	}

	/// <summary>
	/// Writes the working arrays back into the nullable slot fields, turning each 0 into null;
	/// roles and deck flags are not touched.
	/// </summary>
	public void WorkToParam()
	{
		user_footballer_id1 = ToLongNull(fieldPlayers[0]);
		user_footballer_id2 = ToLongNull(fieldPlayers[1]);
		user_footballer_id3 = ToLongNull(fieldPlayers[2]);
		user_footballer_id4 = ToLongNull(fieldPlayers[3]);
		user_footballer_id5 = ToLongNull(fieldPlayers[4]);
		user_footballer_id6 = ToLongNull(fieldPlayers[5]);
		user_footballer_id7 = ToLongNull(fieldPlayers[6]);
		user_footballer_id8 = ToLongNull(fieldPlayers[7]);
		user_footballer_id9 = ToLongNull(fieldPlayers[8]);
		user_footballer_id10 = ToLongNull(fieldPlayers[9]);

		user_footballer_id_keeper = ToLongNull(goalKeeper);

		user_footballer_id_bench1 = ToLongNull(subPlayers[0]);
		user_footballer_id_bench2 = ToLongNull(subPlayers[1]);
		user_footballer_id_bench3 = ToLongNull(subPlayers[2]);
		user_footballer_id_bench4 = ToLongNull(subPlayers[3]);
		user_footballer_id_bench5 = ToLongNull(subPlayers[4]);
		user_footballer_id_bench6 = ToLongNull(subPlayers[5]);
		user_footballer_id_bench7 = ToLongNull(subPlayers[6]);

		// cup_number is always cleared here, since ToLongNull(0) returns null; call SetCupNumber
		// afterwards to keep a cup number.
		cup_number = ToLongNull(0);
	}

	// null を 0 に変換する
	static long ToLong(long? val)
	{
		if (val != null)
		{
			return (long)val;
		}
		else
		{
			return 0;
		}
	}

	// 0 を null に変換する
	static long? ToLongNull(long val)
	{
		if (val != 0)
		{
			return val;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Yields the ten outfield ids and then the keeper, eleven values in all, including 0 for each
	/// empty slot.
	/// </summary>
	public IEnumerable<long> PlayersOnThePitch()
	{
		foreach(var user_footballer_id in fieldPlayers)
		{
			yield return user_footballer_id;
		}
		yield return goalKeeper;
	}

	/// <summary>
	/// Builds one PassiveSkill for each entry of data, keeps those whose owner is on the pitch,
	/// runs each kept skill against the whole kept set, and returns that set.
	/// </summary>
	public IEnumerable<PassiveSkill> PassiveSkillsOnThePitch(IEnumerable<OwnedFootballerData> data)
	{
		var eleven = PlayersOnThePitch();
		var allSkills = data.Select(d => new PassiveSkill(d)); // create all person's skills instances
		// ToArray fixes the skill instances, so the objects passed to ApplyIfConditionsAreMet are
		// the same ones returned, not new ones made by re-running the Select.
		var allSkillsOwned = allSkills.Where(s => eleven.Contains(s.OwnerFootballerID.user_footballer_id)).ToArray(); // skills owned by the 11 players
		foreach (var passiveSkill in allSkillsOwned)
		{
			bool condition1 = false;
			bool condition2 = false;
			int param1 = 0;
			int param2 = 0;
			// The condition flags and parameters are fresh false and 0 values for each skill and
			// are passed by value.
			passiveSkill.ApplyIfConditionsAreMet(allSkillsOwned, formation_id, condition1, condition2, param1, param2);
		}
		return allSkillsOwned;
	}


	public override string ToString()
	{
		return Json.Serialize(this.ToJson());
	}

	/// <summary>
	/// Sets formation 1 and runs the ordinary setup; reserves stay empty unless SetIsUser(true) was
	/// called first.
	/// </summary>
	public TeamData SetTest()
	{
		formation_id = 1;
		AfterSetup();
		return this;
	}

	/// <summary>
	/// サーバーにあるのか、仮想データなのか、を知らせるフラグを設定
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetIsUser(bool flg)
	{
		m_isUser = flg;
	}

	/// <summary>
	/// Returns a new TeamData filled by CopyFrom, so it shares no arrays with this instance but has
	/// empty reserves.
	/// </summary>
	public object Clone()
	{
		var teamData = new TeamData();

		teamData.CopyFrom(this);

		return teamData;
	}

	/// <summary>
	/// Copies every serialized field, cup_number, the slot arrays element by element, the keeper
	/// and m_isUser; a null source leaves this instance unchanged.
	/// </summary>
	public void CopyFrom(TeamData src)
	{
		if (src == null)
		{
			return;
		}

		this.deck_num                  = src.deck_num;
		this.deck_name                 = src.deck_name;
		this.main_deck_flag            = src.main_deck_flag;
		this.cup_deck_flag             = src.cup_deck_flag;
		this.regulation_cup_deck_flag  = src.regulation_cup_deck_flag;
		this.guild_cup_deck_flag       = src.guild_cup_deck_flag;
		this.spare_deck_flag1          = src.spare_deck_flag1;
		this.spare_deck_flag2          = src.spare_deck_flag2;
		this.spare_deck_flag3          = src.spare_deck_flag3;
		this.spare_deck_flag4          = src.spare_deck_flag4;
		this.spare_deck_flag5          = src.spare_deck_flag5;
		this.spare_deck_flag6          = src.spare_deck_flag6;
		this.formation_id              = src.formation_id;
		this.user_footballer_id1       = src.user_footballer_id1;
		this.user_footballer_id2       = src.user_footballer_id2;
		this.user_footballer_id3       = src.user_footballer_id3;
		this.user_footballer_id4       = src.user_footballer_id4;
		this.user_footballer_id5       = src.user_footballer_id5;
		this.user_footballer_id6       = src.user_footballer_id6;
		this.user_footballer_id7       = src.user_footballer_id7;
		this.user_footballer_id8       = src.user_footballer_id8;
		this.user_footballer_id9       = src.user_footballer_id9;
		this.user_footballer_id10      = src.user_footballer_id10;
		this.user_footballer_id_keeper = src.user_footballer_id_keeper;
		this.user_footballer_id_bench1 = src.user_footballer_id_bench1;
		this.user_footballer_id_bench2 = src.user_footballer_id_bench2;
		this.user_footballer_id_bench3 = src.user_footballer_id_bench3;
		this.user_footballer_id_bench4 = src.user_footballer_id_bench4;
		this.user_footballer_id_bench5 = src.user_footballer_id_bench5;
		this.user_footballer_id_bench6 = src.user_footballer_id_bench6;
		this.user_footballer_id_bench7 = src.user_footballer_id_bench7;

		this.cup_number                = src.cup_number;
		this.role_captain_num          = src.role_captain_num;
		this.role_kicker_fk_short_num  = src.role_kicker_fk_short_num;
		this.role_kicker_fk_long_num   = src.role_kicker_fk_long_num;
		this.role_kicker_ck_left_num   = src.role_kicker_ck_left_num;
		this.role_kicker_ck_right_num  = src.role_kicker_ck_right_num;
		this.role_kicker_pk_num        = src.role_kicker_pk_num;

		// Copies into the existing arrays instead of sharing src's arrays, so later edits to
		// either team do not affect the other; src's arrays must be at least as long as these.
		for(int i = 0; i < this.fieldPlayers.Length; i++)
		{
			this.fieldPlayers[i] = src.fieldPlayers[i];
		}

		for(int i = 0; i < this.subPlayers.Length; i++)
		{
			this.subPlayers[i] = src.subPlayers[i];
		}

		this.goalKeeper   = src.goalKeeper;
		this.m_isUser     = src.m_isUser;
	}
	/// <summary>
	/// カップ戦番号を保持する
	/// </summary>
	/// <param name="_cup_number">保持するカップ戦番号</param>
	public void SetCupNumber(long _cup_number)
	{
		// A cup number of 0 is stored as null, the same as having none.
		cup_number = ToLongNull(_cup_number);
	}
	/// <summary>
	/// デッキフラグを更新
	/// </summary>
	/// <param name="data">このデータのフラグを元に更新</param>
	public void SetDeckFlag(TeamData data)
	{
		// Copies only the deck-type flags; deck number, name, formation and slots stay as they
		// are, and data must not be null.
		main_deck_flag           = data.main_deck_flag;
		cup_deck_flag            = data.cup_deck_flag;
		regulation_cup_deck_flag = data.regulation_cup_deck_flag;
		guild_cup_deck_flag      = data.guild_cup_deck_flag;
		spare_deck_flag1         = data.spare_deck_flag1;
		spare_deck_flag2         = data.spare_deck_flag2;
		spare_deck_flag3         = data.spare_deck_flag3;
		spare_deck_flag4         = data.spare_deck_flag4;
		spare_deck_flag5         = data.spare_deck_flag5;
		spare_deck_flag6         = data.spare_deck_flag6;
	}
	/// <summary>
	/// プレイヤーID指定で、このデッキにチームスロットが存在するか判定
	/// </summary>
	public bool IsPlayerInTeam(long user_footballer_id)
	{
		// Checks the working arrays, not the nullable fields, so the result follows ParamToWork or
		// later edits; passing 0 returns true whenever any slot is empty.
		foreach(var _fieldPlayers in fieldPlayers)
		{
			if (_fieldPlayers == user_footballer_id)
			{
				return true;
			}
		}

		if (goalKeeper == user_footballer_id)
		{
			return true;
		}

		foreach(var _subPlayers in subPlayers)
		{
			if (_subPlayers == user_footballer_id)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 指定デッキフラグがONか判定
	/// </summary>
	public bool CheckDeckType(int deck_type)
	{
		var b_ok = false;

		// Each branch reads a deck-type constant by key and the first match decides; a deck_type
		// matching none returns false.
		if(deck_type == GameConstantDataManager.Get("DECK_TYPE_MAIN").intValue)
		{
			b_ok = IsMainDeck();
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_CUP").intValue)
		{
			b_ok = IsCupDeck();
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue)
		{
			b_ok = IsRegulationCupDeck();
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue)
		{
			b_ok = IsGuildCupDeck();
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_1").intValue)
		{
			// Spare slot 1 goes through IsArenaMainDeck, so a spare_deck_flag1 of 2 does not count
			// as on here.
			b_ok = IsArenaMainDeck();
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_2").intValue)
		{
			b_ok = spare_deck_flag2 == 1;
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_3").intValue)
		{
			b_ok = spare_deck_flag3 == 1;
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_4").intValue)
		{
			b_ok = spare_deck_flag4 == 1;
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_5").intValue)
		{
			b_ok =spare_deck_flag5 == 1;
		}
		else if(deck_type == GameConstantDataManager.Get("DECK_TYPE_SPARE_6").intValue)
		{
			b_ok = spare_deck_flag6 == 1;
		}

		return b_ok;
	}

	/// <summary>
	/// 通常デッキならtrue
	/// </summary>
	public bool IsMainDeck()
	{
		return main_deck_flag == 1;
	}

	/// <summary>
	/// カップデッキならtrue
	/// </summary>
	public bool IsCupDeck()
	{
		return cup_deck_flag == 1;
	}

	/// <summary>
	/// レギュレーション杯デッキならtrue
	/// </summary>
	public bool IsRegulationCupDeck()
	{
		return regulation_cup_deck_flag == 1;
	}

	/// <summary>
	/// ギルド杯デッキならtrue
	/// </summary>
	public bool IsGuildCupDeck()
	{
		return guild_cup_deck_flag == 1;
	}

	/// <summary>
	/// アリーナ専用デッキならtrue
	/// </summary>
	public bool IsArenaMainDeck()
	{
		return spare_deck_flag1 == 1;
	}

	/// <summary>
	/// アリーナ用デッキならtrue
	/// </summary>
	public bool IsArenaMainOrSubDeck()
	{
		// True for either arena value of spare_deck_flag1, 1 or 2.
		return (spare_deck_flag1 == 1) || (spare_deck_flag1 == 2);
	}

	/// <summary>
	/// Compares every serialized field, cup_number, the slot arrays, the keeper and m_isUser,
	/// stopping at the first difference; reserves are not compared, and a null on either side gives
	/// false.
	/// </summary>
	public static bool Equals(TeamData data1, TeamData data2)
	{
		if ((data1 == null) || (data2 == null))
		{
			return false;
		}

		if (data1.deck_num != data2.deck_num)
		{
			return false;
		}

		if (! string.Equals(data1.deck_name, data2.deck_name))
		{
			return false;
		}

		if (data1.main_deck_flag != data2.main_deck_flag)
		{
			return false;
		}

		if (data1.cup_deck_flag != data2.cup_deck_flag)
		{
			return false;
		}

		if (data1.regulation_cup_deck_flag != data2.regulation_cup_deck_flag)
		{
			return false;
		}

		if (data1.guild_cup_deck_flag != data2.guild_cup_deck_flag)
		{
			return false;
		}

		if (data1.spare_deck_flag1 != data2.spare_deck_flag1)
		{
			return false;
		}

		if (data1.spare_deck_flag2 != data2.spare_deck_flag2)
		{
			return false;
		}

		if (data1.spare_deck_flag3 != data2.spare_deck_flag3)
		{
			return false;
		}

		if (data1.spare_deck_flag4 != data2.spare_deck_flag4)
		{
			return false;
		}

		if (data1.spare_deck_flag5 != data2.spare_deck_flag5)
		{
			return false;
		}

		if (data1.spare_deck_flag6 != data2.spare_deck_flag6)
		{
			return false;
		}


		if (data1.formation_id != data2.formation_id)
		{
			return false;
		}

		// Checking both the value and HasValue tells null apart from 0: null against 0 gives the
		// same default of 0 but different HasValue, so the teams are unequal.
		if (data1.user_footballer_id1.GetValueOrDefault() != data2.user_footballer_id1.GetValueOrDefault() ||
		    data1.user_footballer_id1.HasValue != data2.user_footballer_id1.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id2.GetValueOrDefault() != data2.user_footballer_id2.GetValueOrDefault() ||
		    data1.user_footballer_id2.HasValue != data2.user_footballer_id2.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id3.GetValueOrDefault() != data2.user_footballer_id3.GetValueOrDefault() ||
		    data1.user_footballer_id3.HasValue != data2.user_footballer_id3.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id4.GetValueOrDefault() != data2.user_footballer_id4.GetValueOrDefault() ||
		    data1.user_footballer_id4.HasValue != data2.user_footballer_id4.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id5.GetValueOrDefault() != data2.user_footballer_id5.GetValueOrDefault() ||
		    data1.user_footballer_id5.HasValue != data2.user_footballer_id5.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id6.GetValueOrDefault() != data2.user_footballer_id6.GetValueOrDefault() ||
		    data1.user_footballer_id6.HasValue != data2.user_footballer_id6.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id7.GetValueOrDefault() != data2.user_footballer_id7.GetValueOrDefault() ||
		    data1.user_footballer_id7.HasValue != data2.user_footballer_id7.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id8.GetValueOrDefault() != data2.user_footballer_id8.GetValueOrDefault() ||
		    data1.user_footballer_id8.HasValue != data2.user_footballer_id8.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id9.GetValueOrDefault() != data2.user_footballer_id9.GetValueOrDefault() ||
		    data1.user_footballer_id9.HasValue != data2.user_footballer_id9.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id10.GetValueOrDefault() != data2.user_footballer_id10.GetValueOrDefault() ||
		    data1.user_footballer_id10.HasValue != data2.user_footballer_id10.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_keeper.GetValueOrDefault() != data2.user_footballer_id_keeper.GetValueOrDefault() ||
		    data1.user_footballer_id_keeper.HasValue != data2.user_footballer_id_keeper.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench1.GetValueOrDefault() != data2.user_footballer_id_bench1.GetValueOrDefault() ||
		    data1.user_footballer_id_bench1.HasValue != data2.user_footballer_id_bench1.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench2.GetValueOrDefault() != data2.user_footballer_id_bench2.GetValueOrDefault() ||
		    data1.user_footballer_id_bench2.HasValue != data2.user_footballer_id_bench2.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench3.GetValueOrDefault() != data2.user_footballer_id_bench3.GetValueOrDefault() ||
		    data1.user_footballer_id_bench3.HasValue != data2.user_footballer_id_bench3.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench4.GetValueOrDefault() != data2.user_footballer_id_bench4.GetValueOrDefault() ||
		    data1.user_footballer_id_bench4.HasValue != data2.user_footballer_id_bench4.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench5.GetValueOrDefault() != data2.user_footballer_id_bench5.GetValueOrDefault() ||
		    data1.user_footballer_id_bench5.HasValue != data2.user_footballer_id_bench5.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench6.GetValueOrDefault() != data2.user_footballer_id_bench6.GetValueOrDefault() ||
		    data1.user_footballer_id_bench6.HasValue != data2.user_footballer_id_bench6.HasValue)
		{
			return false;
		}

		if (data1.user_footballer_id_bench7.GetValueOrDefault() != data2.user_footballer_id_bench7.GetValueOrDefault() ||
		    data1.user_footballer_id_bench7.HasValue != data2.user_footballer_id_bench7.HasValue)
		{
			return false;
		}

		if (data1.cup_number.GetValueOrDefault() != data2.cup_number.GetValueOrDefault() ||
		    data1.cup_number.HasValue != data2.cup_number.HasValue)
		{
			return false;
		}

		if (data1.role_captain_num.GetValueOrDefault() != data2.role_captain_num.GetValueOrDefault() ||
		    data1.role_captain_num.HasValue != data2.role_captain_num.HasValue)
		{
			return false;
		}

		if (data1.role_kicker_fk_short_num.GetValueOrDefault() != data2.role_kicker_fk_short_num.GetValueOrDefault() ||
		    data1.role_kicker_fk_short_num.HasValue != data2.role_kicker_fk_short_num.HasValue)
		{
			return false;
		}

		if (data1.role_kicker_fk_long_num.GetValueOrDefault() != data2.role_kicker_fk_long_num.GetValueOrDefault() ||
		    data1.role_kicker_fk_long_num.HasValue != data2.role_kicker_fk_long_num.HasValue)
		{
			return false;
		}

		if (data1.role_kicker_ck_left_num.GetValueOrDefault() != data2.role_kicker_ck_left_num.GetValueOrDefault() ||
		    data1.role_kicker_ck_left_num.HasValue != data2.role_kicker_ck_left_num.HasValue)
		{
			return false;
		}

		if (data1.role_kicker_ck_right_num.GetValueOrDefault() != data2.role_kicker_ck_right_num.GetValueOrDefault() ||
		    data1.role_kicker_ck_right_num.HasValue != data2.role_kicker_ck_right_num.HasValue)
		{
			return false;
		}

		if (data1.role_kicker_pk_num.GetValueOrDefault() != data2.role_kicker_pk_num.GetValueOrDefault() ||
		    data1.role_kicker_pk_num.HasValue != data2.role_kicker_pk_num.HasValue)
		{
			return false;
		}

		// Loops over data1's array lengths, so data2's arrays must be at least as long.
		for(int i = 0; i < data1.fieldPlayers.Length; i++)
		{
			if (data1.fieldPlayers[i] != data2.fieldPlayers[i])
			{
				return false;
			}
		}

		for(int i = 0; i < data1.subPlayers.Length; i++)
		{
			if (data1.subPlayers[i] != data2.subPlayers[i])
			{
				return false;
			}
		}

		if (data1.goalKeeper != data2.goalKeeper)
		{
			return false;
		}

		if (data1.m_isUser != data2.m_isUser)
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// 選手と監督を含めた総合チーム戦力を取得
	/// </summary>
	public int? GetTotalTeamPower()
	{
		// Looks up the stored team by deck_num and returns null when none is found, whatever this
		// instance's slots hold.
		var teamData = GameStateManager.GetTeamData(deck_num);
		if(teamData != null)
		{
			var footballerDatas = GameStateManager.mOwnedFootballerData.mValue.Values.ToArray();
			var attackPointAll = 0;
			var defencePointAll = 0;
			var injuryPointAll = 0;
			// The attack, defence and injury totals are filled by GetPower through ref and then
			// discarded; only its returned power reaches the caller.
			return Team.GetPower(teamData, footballerDatas, ref attackPointAll, ref defencePointAll, ref injuryPointAll, true);
		}
		return null;
	}
}
