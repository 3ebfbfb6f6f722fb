/*
 * Holds one side's squad as GameObjects: a goalkeeper, ten field slots, seven bench slots and an
 * optional reserve array, together with the formation, six role slots and derived totals. Most
 * queries walk the keeper, then field slots 0-9, then bench slots 0-6 (and sometimes reserves),
 * reading Player, FieldPlayer or GoalKeeper components through the Get...Data helpers near the
 * end. Role slots hold 0-based field indexes with 11 for the keeper, while TeamData stores them
 * 1-based, so SetupRole and UpdateTeamData convert in opposite directions. SumTheTotal refreshes
 * captaincy bonuses and the hashed active tactics skill table before adding up totals. Uniform
 * numbers are built into one list (keeper, ten field, seven bench) and then pushed to avatars, and
 * ChangePlayer swaps players between pitch, bench and reserves while keeping positions, roles and
 * starting-list indexes in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using A;

public class Team : MonoBehaviour
{
	public static int UNIFORM_NUMBER_OFFSET;
	public static int OFFSET_OPPONENT_MEMBER_ID;

	/// <summary>
	/// Each value is a row index into mRoleIndex; DefineTheRole fills every row below All from
	/// table data for the chosen formation and fills row All with all ten field indexes.
	/// </summary>
	public enum Roles
	{
		LeftSide = 0,
		RightSide = 1,
		CenterMF = 2,
		FW = 3,
		LeftFW = 4,
		RightFW = 5,
		CenterFW = 6,
		Top = 7,
		SecondTop = 8,
		DeffensiveMF = 9,
		LeftDF = 10,
		RightDF = 11,
		CenterBack = 12,
		LastLine = 13,
		ForeCheck = 14,
		BuildUp = 15,
		MidControl = 16,
		MidPressure = 17,
		LeftControl = 18,
		RightControl = 19,
		LeftSideBack = 20,
		RighSideBack = 21,
		LeftCenterBack = 22,
		RighCenterBack = 23,
		LeftSideHalf = 24,
		RightSideHalf = 25,
		LeftDH = 26,
		RightDH = 27,
		LeftWing = 28,
		RightWing = 29,
		ExcludeAllMax = 30,
		// これだけ99にしておく.
		// これはフォーメーションから包含するプレイヤーを取得するために.
		All			  = 99,
	}

	/// <summary>
	/// Values index mRolePositions, so the six roles map to its six entries; None is not used as an
	/// index.
	/// </summary>
	public enum TeamRole
	{
		None = -1,
		Captain = 0,
		PK = 1,
		RightCornerKick = 2,
		LeftCornerKick = 3,
		LongFreeKick = 4,
		ShortFreeKick = 5,
	}

	/// <summary>
	/// One tactics skill granted by one footballer's skill; UpdateActiveTacticsSkillList builds one
	/// per owner and tactics entry and ranks rivals that share a trigger through priority.
	/// </summary>
	[System.Serializable]
	public class EditTacticsSkill
	{
		public int pcFootballerId;
		public TacticsSkillData tacticsSkill;
		// 発動の優先度.0が最優先.-1を未発動とする.
		public int priority;

		/// <summary>
		/// Priority starts at 0, the active value; the ranking pass can only lower it, one step per
		/// stronger rival.
		/// </summary>
		public EditTacticsSkill(int pcFootballerId, TacticsSkillData tacticsSkill)
		{
			this.pcFootballerId = pcFootballerId;
			this.tacticsSkill = tacticsSkill;
			this.priority = 0;
		}

		public override string ToString()
		{
			// Produces "{owner,skillId}"; the concatenation of these strings for the sorted list
			// is what gets hashed to detect changes.
			return "{" + pcFootballerId + "," + tacticsSkill.id + "}";
		}
	}

	public string mTeamName;
	public string m_ShortTeamName;
	public int mEmblermID;
	public int mNationalityID;

	public bool[] mSelectableFormatons = new bool[32];
	public List<int> mFormationList;

	public OpponentData mTeamSource;
	public NpcClubData mNpcTeamSource;
	public UserNPC_Flag mUserOrNPC;

	bool m_teamSetUp = false;
	public bool TeamSetUp
	{
		set { this.m_teamSetUp = value; }
		get { return this.m_teamSetUp; }
	}

	public int mFormationID;
	/// <summary>
	/// Six slots indexed by TeamRole, each holding a 0-based field slot 0-9, 11 for the goalkeeper,
	/// or -1 when unassigned.
	/// </summary>
	public int[] mRolePositions = new int[6];
	/// <summary>
	/// Jagged array of 100 rows built by DefineTheRole; each row lists the field slot indexes that
	/// act in one Roles value.
	/// </summary>
	public int[][] mRoleIndex;
	/// <summary>
	/// Rebuilt from zero on every SumTheTotal call; mTotalBonus is rebuilt the same way.
	/// </summary>
	public int mTotalParameter = 0;
	public int mTotalBonus;
	public ConstValue.TeamStatusType mTeamType;

	// フォーメーション配置
	public GameObject[] mFieldPlayers = new GameObject[10];
	/// <summary>
	/// Bench slots may hold null gaps; bench position ids 10-16 map to index id - 10.
	/// </summary>
	public GameObject[] mSubPlayers = new GameObject[7];
	public GameObject mGoalKeeper;
	/// <summary>
	/// May be null or any length; reserve position ids from 17 map to index id - 17, and Refresh
	/// compacts this array.
	/// </summary>
	public GameObject[] mReserves;

	/// <summary>
	/// While set, UpdateTheTotal returns at once without recalculating.
	/// </summary>
	public bool mIsSwitchingTeamList;
	public bool mIsUseGuildUniform = false;

	/// <summary>
	/// メンバー情報が正しくセットアップされているか.
	/// ※同じ見た目選手だけの場合IDが欠けてしまうため。
	/// </summary>
	public bool m_IsSetupedMemberID;

	/// <summary>
	/// The limit last passed to SetTeamCostLabel, reused by UpdateTheTotal when it refreshes the
	/// cost display.
	/// </summary>
	private DeckLimit m_deckLimit;

	public ResultWork mResult = new ResultWork();

	/// <summary>
	/// mFormationID is 1-based, so formation 3 gives index 2; this index is what players receive as
	/// their own mFormationID.
	/// </summary>
	public int SelectedFormationIndex
	{
		get
		{
			return this.mFormationID - 1;
		}
	}

	[SerializeField]
	private List<EditTacticsSkill> m_editTacticsSkillList = new List<EditTacticsSkill>();
	/// <summary>
	/// Empty until the first build, which lets UpdateActiveTacticsSkillList tell a first build from
	/// a later change.
	/// </summary>
	private string m_editTacticsSkillListHash = string.Empty;
	/// <summary>
	/// Starts true; a list change after the first build sets it to false, and only the public
	/// setter raises it again.
	/// </summary>
	private bool m_isVerifiedTacticsSkillList = true;

	/// <summary>
	/// Lookup of active tactics skills keyed trigger type, then attack-turn type, then target team
	/// type, all as enum ints; rebuilt only when the skill list hash changes.
	/// </summary>
	public Dictionary<int, Dictionary<int, Dictionary<int, List<TacticsSkillData>>>> m_activeTacticsSkillDic = new Dictionary<int, Dictionary<int, Dictionary<int, List<TacticsSkillData>>>>();

	/// <summary>
	/// Once built holds 18 numbers in the order keeper, ten field slots, seven bench slots, with -1
	/// meaning no number shown.
	/// </summary>
	private List<int> m_uniformNumberList = new List<int>();

	public List<EditTacticsSkill> EditTacticsSkillList
	{
		get { return m_editTacticsSkillList; }
	}

	public bool IsVerifiedEditTacticsSkillList
	{
		get { return m_isVerifiedTacticsSkillList; }
		set { m_isVerifiedTacticsSkillList = value; }
	}

	/// <summary>
	/// Marks every role slot unassigned (-1), the value SetupRole, ResetPlayerRole and
	/// UpdateCaptaincyBonus treat as "nobody".
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < this.mRolePositions.Length; i++)
		{
			this.mRolePositions[i] = -1;
		}
	}

	/// <summary>
	/// Rows are allocated up to 100 so that Roles.All, valued 99, fits as an index.
	/// </summary>
	public void DefineTheRole(int id)
	{
		this.mRoleIndex = new int[100][];

		// Row All is written before the loop, and the loop stops below 99, so this fixed list of
		// all ten slots is never overwritten.
		this.mRoleIndex[(int)Roles.All] = new int[10] { 0,1,2,3,4,5,6,7,8,9};

		// Every index below 99 is filled, including values that Roles does not name, with whatever
		// the table returns for this formation id.
		for (int i = 0; i < (int)Roles.All; i++)
		{
			this.mRoleIndex[i] = TeamTacticsDataManager.roleActorsNumbers(id, i);
		}
	}

	/// <summary>
	/// Each starter is null-checked, so empty slots are skipped rather than failing.
	/// </summary>
	public void SaveParametersAndTacticalPointsInFirstHalf()
	{
		GoalKeeper keeper = GetGoalKeeperData();
		if (keeper != null)
		{
			keeper.SaveParametersInFirstHalf();
		}

		for (int i = 0; i < 10; ++i)
		{
			FieldPlayer field_player = GetFieldPlayerData(i);
			if (field_player != null)
			{
				field_player.SaveParametersAndTacticalPointsInFirstHalf();
			}
		}
	}

	/// <summary>
	/// 特殊指示で最終ラインが変化した際に再配置させる.
	/// </summary>
	public void UpdateDefenseLines()
	{
		foreach (var idx in mRoleIndex[(int)Roles.LastLine])
		{
			var field_player = GetFieldPlayerData(idx);
			field_player.Positioning();
		}
	}

	/// <summary>
	/// レア度によるコストの計算.
	/// </summary>
	/// <returns>レア度コストの値.</returns>
	public int GetMaxRearityCost()
	{
		int rearity_cost = 0;

		rearity_cost += this.GetGoalKeeperData().mRarityCount;

		for(int field_player_idx = 0; field_player_idx < 10; ++field_player_idx )
		{
			rearity_cost += this.GetFieldPlayerData(field_player_idx).mRarityCount;
		}
		return rearity_cost;
	}

	/// <summary>
	/// 引数に指定したレア度を所持している選手の数を取得する.
	/// </summary>
	/// <param name="rarity_id">選手が該当するレア度ID</param>
	/// <returns>レア度の数</returns>
	public int GetRarityTypeNum(int rarity_id)
	{
		var rarity_num = 0;
		var keeper = GetGoalKeeperData();

		if(keeper.mRarityType == rarity_id)
		{
			++rarity_num;
		}

		for (int i = 0; i < 10; ++i)
		{
			var field_player = GetFieldPlayerData(i);
			
			if( field_player.mRarityType == rarity_id )
			{
				++rarity_num;
			}
		}

		return rarity_num;
	}

	/// <summary>
	/// チーム内でレア度最大の値を取得する.
	/// </summary>
	/// <returns>レア度の最大値.</returns>
	public int GetMaxRearity()
	{
		int rearity = 0;
		var keeper = GetGoalKeeperData();

		if (keeper.mRarityCount > rearity)
		{
			rearity = keeper.mRarityCount;
		}

		for (int i = 0; i < 10; ++i)
		{
			var field_player = GetFieldPlayerData(i);

			if (field_player.mRarityCount > rearity)
			{
				rearity = field_player.mRarityCount;
			}
		}

		return rearity;
	}

	/// <summary>
	/// チーム内からレア度最小値を探して返す.
	/// </summary>
	/// <returns>[0,1,2,3,4]どれか.</returns>
	public int GetMinRearity()
	{
		int rearity = int.MaxValue;
		var keeper = GetGoalKeeperData();

		if (keeper.mRarityCount < rearity)
		{
			rearity = keeper.mRarityCount;
		}

		for (int i = 0; i < 10; ++i)
		{
			var field_player = GetFieldPlayerData(i);

			if (field_player.mRarityCount < rearity)
			{
				rearity = field_player.mRarityCount;
			}
		}

		return rearity;
	}

	/// <summary>
	/// フィールドプレイヤーの重量の総計を求める.
	/// </summary>
	/// <returns>重量の総計.</returns>
	public int GetMaxTotalWeight()
	{
		int total_weight = 0;

		total_weight += this.GetGoalKeeperData().mWeight;

		for(int i = 0; i < 10; ++i)
		{
			var player = this.GetFieldPlayerData(i);
			total_weight += player.mWeight;
		}

		return total_weight;
	}


	/// <summary>
	/// 国籍種類別,チーム所持人数のカウント.
	/// </summary>
	/// <param name="nationality_id">国籍ID:1が日本.</param>
	/// <returns>人数</returns>
	public int GetNationalityNum(int nationality_id)
	{
		int nationality_index = 0;
		var keeper = this.GetGoalKeeperData();

		if (keeper.mNationalityID == nationality_id)
		{
			++nationality_index;
		}

		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			var field_player = this.GetFieldPlayerData(field_player_idx);

			if (field_player.mNationalityID == nationality_id)
			{
				++nationality_index;
			}
		}

		return nationality_index;
	}

	/// <summary>
	/// フレンドから借りてきた選手人数.
	/// </summary>
	/// <returns>人数を返す.</returns>
	public int GetFriendPlayerNum()
	{
		int helper_Num = 0;

		GoalKeeper keeper = this.GetGoalKeeperData();
		if (keeper.IsHelper)
		{
			++helper_Num;
		}

		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			var field_player = this.GetFieldPlayerData(field_player_idx);
			
			if (field_player.IsHelper)
			{
				++helper_Num;
			}
		}

		for (int sub_player_idx = 0; sub_player_idx < 7; ++sub_player_idx)
		{
			var sub_player = this.GetSubPlayerData(sub_player_idx);

			if (sub_player != null && sub_player.IsHelper)
			{
				++helper_Num;
			}
		}

		return helper_Num;
	}

	/// <summary>
	/// Counts helpers like GetFriendPlayerNum and then adds helpers found in the reserve array.
	/// </summary>
	public int GetSettingFriendPlayerNum()
	{
		var friend_player_num = this.GetFriendPlayerNum();
		
		for (int reserve_idx = 0; reserve_idx < this.GetReserveNum(); ++reserve_idx)
		{
			var reserve_player = this.GetReserveData(reserve_idx);

			if (reserve_player != null && reserve_player.IsHelper)
			{
				++friend_player_num;
			}
		}

		return friend_player_num;
	}

	/// <summary>
	/// Search order is keeper, field slots, bench, and the first match wins; starters must be
	/// Pc-type to match, while bench players are compared regardless of type.
	/// </summary>
	public string GetAwardPlayerName(int pc_footballer_id)
	{
		// マッチで使用された固有情報を持たない選手ならば検索しない.
		if (pc_footballer_id <= 0) { return null; }
		GoalKeeper keeper = this.GetGoalKeeperData();
		
		if (keeper.mFootballerType == OwnedFootballerType.Pc)
		{
			if (keeper.m_PcFootballerID == pc_footballer_id)
			{
				return keeper.mName;
			}
		}
		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			FieldPlayer field_player = this.GetFieldPlayerData(field_player_idx);

			if (field_player.mFootballerType == OwnedFootballerType.Pc)
			{
				if (field_player.m_PcFootballerID == pc_footballer_id)
				{
					return field_player.mName;
				}
			}
		}
		for (int sub_player_idx = 0; sub_player_idx < 7; ++sub_player_idx)
		{
			Player sub_player = this.GetSubPlayerData(sub_player_idx);

			if (sub_player != null)
			{
				if (sub_player.m_PcFootballerID == pc_footballer_id)
				{
					return sub_player.mName;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// スタメンに指定のマッチング使用IDの選手がいるかチェック.
	/// </summary>
	/// <param name="user_footballer_id">マッチング使用ID.</param>
	/// <returns></returns>
	public bool IsInPitchFootballerId(int user_footballer_id) {
		var keeper = this.GetGoalKeeperData();
		// キーパーIDチェック.
		if (keeper.m_PcFootballerID == user_footballer_id)
		{
			return true;
		}
		// 10人チェック.
		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			FieldPlayer field_player = this.GetFieldPlayerData(field_player_idx);
			if (field_player.m_PcFootballerID == user_footballer_id)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// スタメンにプレイヤースクリプトが抜けていないかチェック
	/// </summary>
	/// <returns></returns>
	public bool IsExistPlayerScript()
	{
		var keeper = this.GetGoalKeeperData();
		if( keeper == null){
			return false;
		}
		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			FieldPlayer field_player = this.GetFieldPlayerData(field_player_idx);
			if (field_player == null)
			{
				return false;
			}
		}
		return true;
	}

	// ポジションのセットアップ.
	public void SetupPosition()
	{
		// A field player's slot index becomes its position id, so swaps between slots must keep
		// the array and mPositionID in step.
		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			var field_player = this.GetFieldPlayerData(field_player_idx);
			field_player.mPositionID = field_player_idx;
			field_player.mFormationID = this.SelectedFormationIndex;
			field_player.Positioning();
		}

		// フォーメーションをサブにも反映します
		for (int sub_player_idx = 0; sub_player_idx < 7; ++sub_player_idx)
		{
			if (this.mSubPlayers[sub_player_idx] != null)
			{
				FieldPlayer sub_field_player = this.GetSubFieldPlayerData(sub_player_idx);

				if (sub_field_player != null)
				{
					sub_field_player.mFormationID = this.SelectedFormationIndex;
					sub_field_player.Positioning();
				}
			}
		}

		if (this.mReserves != null)
		{
			// フォーメーションをレザーブにも反映します.
			for (int reserve_idx = 0; reserve_idx < this.GetReserveNum(); ++reserve_idx)
			{
				if (this.mReserves[reserve_idx] != null)
				{
					FieldPlayer reserve_field_player = this.GetReserveFieldPlayerData(reserve_idx);

					if (reserve_field_player != null)
					{
						reserve_field_player.mFormationID = this.SelectedFormationIndex;
						reserve_field_player.Positioning();
					}
				}
			}
		}
	}

	public void SetupRole(TeamData team_data)
	{
		// Absent values become -1; present values are passed on still 1-based for the overload
		// below to convert.
		var captain_index = team_data.role_captain_num.HasValue ? (int)team_data.role_captain_num.Value : -1;
		var short_fk_index = team_data.role_kicker_fk_short_num.HasValue ? (int)team_data.role_kicker_fk_short_num.Value : -1;
		var long_fk_index = team_data.role_kicker_fk_long_num.HasValue ? (int)team_data.role_kicker_fk_long_num.Value : -1;
		var left_ck_index = team_data.role_kicker_ck_left_num.HasValue ? (int)team_data.role_kicker_ck_left_num.Value : -1;
		var right_ck_index = team_data.role_kicker_ck_right_num.HasValue ? (int)team_data.role_kicker_ck_right_num.Value : -1;
		var pk_index = team_data.role_kicker_pk_num.HasValue ? (int)team_data.role_kicker_pk_num.Value : -1;

		this.SetupRole(captain_index, short_fk_index, long_fk_index, left_ck_index, right_ck_index, pk_index);
	}

	public void SetupRole(NpcClubData npc_club)
	{
		// NPC club values are passed as stored and go through the same 1-based conversion.
		this.SetupRole(npc_club.role_captain_num, npc_club.role_kicker_fk_short_num, npc_club.role_kicker_fk_long_num,	npc_club.role_kicker_ck_left_num, npc_club.role_kicker_ck_right_num, npc_club.role_kicker_pk_num);
	}

	public void SetupRole(int captain, int short_fk, int long_fk, int left_ck, int right_ck, int pk)
	{
		// セットアップのみ役割番号が-1の時のことしか考えていません
		// 1からマッピングされているので変換する
		if( 11 > captain && -1 < captain){ --captain; }
		if( 11 > short_fk && -1 < short_fk ) {-- short_fk; }
		if( 11 > long_fk && -1 < long_fk ) {-- long_fk; }
		if( 11 > left_ck && -1 < left_ck ) {-- left_ck; }
		if( 11 > right_ck && -1 < right_ck ) {-- right_ck; }
		if( 11 > pk && -1 < pk ) {-- pk; }

		this.mRolePositions[(int)TeamRole.Captain] = captain;
		this.mRolePositions[(int)TeamRole.ShortFreeKick] = short_fk;
		this.mRolePositions[(int)TeamRole.LongFreeKick] = long_fk;
		this.mRolePositions[(int)TeamRole.LeftCornerKick] = left_ck;
		this.mRolePositions[(int)TeamRole.RightCornerKick] = right_ck;
		this.mRolePositions[(int)TeamRole.PK] = pk;

		// PlayerたちがそれぞれのTeamのMemberにreferenceできるようにsetup.
		for (int i = 0; i < this.mRolePositions.Length; i++)
		{
			if (this.mRolePositions[i] != -1)
			{
				Player player = null;
				// GK.
				if (this.mRolePositions[i] == 11)
				{
					if (this.mGoalKeeper != null)
					{
						player = this.GetGoalKeeperData();
					}
				}
				else
				{
					if (this.mFieldPlayers[this.mRolePositions[i]] != null)
					{
						player = this.GetFieldPlayerData(this.mRolePositions[i]);
					}
				}

				if (player != null)
				{
					if (player.mTeamRoleIds == null)
					{
						player.mTeamRoleIds = new List<int>();
					}

					if ( !player.mTeamRoleIds.Contains(i) )
					{
						player.mTeamRoleIds.Add(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the role id lists of players named in role slots but leaves mRolePositions untouched,
	/// so the slots still point at them.
	/// </summary>
	public void ResetPlayerRole()
	{
		for (int i = 0; i < this.mRolePositions.Length; i++)
		{
			if (this.mRolePositions[i] != -1)
			{
				var player = this.GetRolePlayerData(i);
				if (player != null && player.mTeamRoleIds != null)
				{
					player.mTeamRoleIds.Clear();
				}
			}
		}
	}

	/// <summary>
	/// Meant for assigned slots only; a -1 slot would be used directly as a field array index.
	/// </summary>
	public int GetRolePlayerMemberID( int role_position_index )
	{
		var index = this.mRolePositions[role_position_index];
		if (index == 11) { return this.GetGoalKeeperMemberID(); }
		return this.GetFieldPlayerMemberID(index);
	}

	public Player GetRolePlayerData(int role_position_index)
	{
		var index = this.mRolePositions[role_position_index];
		if (index == 11) { return this.GetGoalKeeperData(); }
		return this.GetFieldPlayerData(index);
	}

	// キャプテンシーとそのカテゴリを追加.
	public void UpdateCaptaincyBonus()
	{
		// Holds the captain's role slot value: a field slot 0-9, 11 for the keeper, or -1 for no
		// captain.
		var category = this.mRolePositions[(int)TeamRole.Captain];
		var goal_keeper = this.GetGoalKeeperData();
		
		// The keeper's bonus is cleared first so a previous captaincy bonus cannot remain when the
		// captain changes.
		goal_keeper.CancelBonusCaptaincy();

		if (category != -1)
		{
			if (category == 11)
			{
				// キーパーがキャプテンの場合.
				var calced_bonus = goal_keeper.CalcCaptaincyBonusForCaptain();
				// Others receive the captain's bonus times CAPTAINCY_FACTOR_FOR_OTHERS, truncated;
				// a bonus of 20 with a factor of 0.5 would give 10.
				var to_bonus = (int)(calced_bonus * MatchConstantDataManager.Get("CAPTAINCY_FACTOR_FOR_OTHERS").floatValue);
				goal_keeper.SetBonusCaptaincy(calced_bonus);

				// Walks every field slot without null checks, so all ten must be filled.
				for (var field_player_idx = 0; field_player_idx < this.mFieldPlayers.Length; ++field_player_idx)
				{
					var field_player = this.GetFieldPlayerData(field_player_idx);
					field_player.SetCaptaincyBonus(to_bonus, true);
				}
			}
			else
			{
				// フィールドプレイヤーのみ.
				var player = this.GetFieldPlayerData(category);
				// The field captain gets the full bonus; the keeper and every other field player
				// get the scaled value.
				var calced_bonus = player.CalcCaptaincyBonusForCaptain();
				var to_bonus = (int)(calced_bonus * MatchConstantDataManager.Get("CAPTAINCY_FACTOR_FOR_OTHERS").floatValue);
				goal_keeper.SetBonusCaptaincy(to_bonus);
				player.SetCaptaincyBonus(calced_bonus, true);

				for (var field_player_idx = 0; field_player_idx < this.mFieldPlayers.Length; ++field_player_idx)
				{
					if (category != field_player_idx)
					{
						var field_player = this.GetFieldPlayerData(field_player_idx);
						field_player.SetCaptaincyBonus(to_bonus, true);
					}
				}
			}
		}
		else
		{
			// 一旦全要素をreset.
			goal_keeper.CancelBonusCaptaincy();

			// With no captain, every field player's bonus is set to 0 with the flag cleared.
			for (var field_player_idx = 0; field_player_idx < this.mFieldPlayers.Length; ++field_player_idx)
			{
				var field_player = this.GetFieldPlayerData(field_player_idx);
				field_player.SetCaptaincyBonus(0, false);
			}
		}
	}

	public void UpdateActiveTacticsSkillList()
	{
		//////////////////////////////////////
		// 全員でStringを作ってHash値つくる.
		//////////////////////////////////////

		// 全選手の全真戦術を抽出
		var edit_tactics_skills = new List<EditTacticsSkill>();
		// Collects the non-null field players first and adds the keeper last; the list name aside,
		// the keeper is included.
		var wo_keeper = new List<Player>();
		wo_keeper.AddRange(this.mFieldPlayers.Where(x => (x != null)).Select((obj, idx) => this.GetFieldPlayerData(idx)).ToArray());
		wo_keeper.Add(this.GetGoalKeeperData());
		foreach (var player in wo_keeper)
		{
			// Players without skills, skills missing from SkillDataManager and skills with no
			// tactics entries add nothing.
			var skill_ids = player.GetSkillDataIDList();
			if (skill_ids == null)
			{
				continue;
			}
			foreach (var skill_id in skill_ids)
			{
				var skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill_id);
				if (skill_data == null) { continue; }
				var tactics_skills = TacticsSkillDataManager.FindData(skill_data.skill_id);
				if (tactics_skills == null) { continue; }
				edit_tactics_skills.AddRange(tactics_skills.Select(x => new EditTacticsSkill(player.m_PcFootballerID, x)).ToList());
			}
		}
		// For every ordered pair with the same trigger, a loses one point when b has a higher
		// gain, or equal gain and a higher owner id. Gains 5, 8, 8 with owners 1, 2, 3 give
		// priorities -2, -1 and 0, so only the last stays active; two entries with equal gain and
		// owner both stay at 0.
		edit_tactics_skills.ForEach(a => {
			edit_tactics_skills.ForEach(b => {
				if (a != b && a.tacticsSkill.EqualsTrigger(b.tacticsSkill)) {
					if (a.tacticsSkill.gain == b.tacticsSkill.gain ? (a.pcFootballerId < b.pcFootballerId) : (a.tacticsSkill.gain < b.tacticsSkill.gain)) {
						--a.priority;
					}
				}
			});
		});
		// Sorting by tactics skill id keeps the hash input mostly independent of the order players
		// were visited in.
		edit_tactics_skills.Sort((a, b) => { return a.tacticsSkill.id - b.tacticsSkill.id; });
		var sb = new StringBuilder();
		edit_tactics_skills.ForEach(x => { sb.Append(x.ToString()); });
		// 配列なのでバイト列に変換し、SHA1でハッシュ化
		byte[] src = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
		string hash = CryptUtils.ToHexString(CryptUtils.SHA1Hash(src));

		// 前回とハッシュ値が違っていたら更新を行う.
		if (m_editTacticsSkillListHash != hash)
		{
			// True only when no earlier hash existed, so the first build counts as verified and
			// any later change does not.
			m_isVerifiedTacticsSkillList = string.IsNullOrEmpty(m_editTacticsSkillListHash);

			// ハッシュを記録
			m_editTacticsSkillListHash = hash;
			// リストを更新.
			m_editTacticsSkillList = edit_tactics_skills;

			// 発動状態の戦術を検索可能にする.
			var edit_tactics_skills_active = m_editTacticsSkillList.Where(x => x.priority == 0).Select(x => x.tacticsSkill).ToList();
			var trigger_tactics_types = System.Enum.GetValues(typeof(TacticsSkillData.TriggerTacticsType));
			foreach (TacticsSkillData.TriggerTacticsType trigger_tactics_type in trigger_tactics_types)
			{
				// Every trigger type except None gets its nested dictionaries created if missing
				// and cleared before refilling, so removed skills do not linger.
				if (trigger_tactics_type == TacticsSkillData.TriggerTacticsType.None) { continue; }
				if (!m_activeTacticsSkillDic.ContainsKey((int)trigger_tactics_type))
				{
					m_activeTacticsSkillDic[(int)trigger_tactics_type] = new Dictionary<int, Dictionary<int, List<TacticsSkillData>>>();
				}
				var trigger_tactics_type_view = m_activeTacticsSkillDic[(int)trigger_tactics_type];
				trigger_tactics_type_view.Clear();
				foreach (TacticsSkillData.TriggerAttackTurnType trigger_attack_turn_type in System.Enum.GetValues(typeof(TacticsSkillData.TriggerAttackTurnType)))
				{
					if (!trigger_tactics_type_view.ContainsKey((int)trigger_attack_turn_type))
					{
						trigger_tactics_type_view[(int)trigger_attack_turn_type] = new Dictionary<int, List<TacticsSkillData>>();
					}
					var trigger_attack_turn_type_view = trigger_tactics_type_view[(int)trigger_attack_turn_type];
					trigger_attack_turn_type_view.Clear();
					foreach (TacticsSkillData.TargetTeamType target_team_type in System.Enum.GetValues(typeof(TacticsSkillData.TargetTeamType)))
					{
						if (!trigger_attack_turn_type_view.ContainsKey((int)target_team_type))
						{
							trigger_attack_turn_type_view[(int)target_team_type] = new List<TacticsSkillData>();
						}
						// Each leaf is replaced by the active skills whose trigger matches all
						// three enum values.
						trigger_attack_turn_type_view[(int)target_team_type] = edit_tactics_skills_active.FindAll(x => x.EqualsTrigger(trigger_tactics_type, trigger_attack_turn_type, target_team_type));
					}
				}
			}
		}
	}

	// どっかしらから呼んでもらう.
	// @param is_my_team_attack その戦術の発動元チームが攻撃するターンかどうか.
	// @param is_my_team_member その戦術の発動元が自分のチームかどうか.
	public List<TacticsSkillData> FindActiveTacticsSkillList(TacticsSkillData.TriggerTacticsType trigger_tactics_type, bool is_my_team_attack, bool is_my_team_member)
	{
		// The two flags select enum values that are used as the inner dictionary keys.
		var trigger_attack_turn_type = (TacticsSkillData.TriggerAttackTurnType)(is_my_team_attack ? TacticsSkillData.TriggerAttackTurnType.IsMyteamAttack : TacticsSkillData.TriggerAttackTurnType.IsOpponentAttack);
		var target_team_type = (TacticsSkillData.TargetTeamType)(is_my_team_member ? TacticsSkillData.TargetTeamType.User : TacticsSkillData.TargetTeamType.Opponent);
		// Reads nested dictionaries directly; before a build has filled them, or for the None
		// trigger, the lookup throws KeyNotFoundException.
		return m_activeTacticsSkillDic[(int)trigger_tactics_type][(int)trigger_attack_turn_type][(int)target_team_type];
	}

	public bool CheckBelongOwnedFootballer(OwnedFootballerID owned_footballer_id) {
		// スタメンにそのオーナー選手IDの選手がいるかチェック.
		return (this.PlayersOnThePitch().FirstOrDefault(x => x.OwnedFootballerID == owned_footballer_id) != null);
	}

	public void SetupMemberID(bool is_opposing, bool force = false)
	{
		// Runs only once unless forced; ResetMemberID clears the flag so the next call numbers
		// again.
		if (m_IsSetupedMemberID && !force) return;
		// The opposing side is offset by 100 so member ids from the two teams cannot overlap.
		int start_id = is_opposing ? 100 : 0;

		Player player = null;

		// キーパー.
		player = this.GetGoalKeeperData();
		if (player != null)
		{
			// The keeper gets start + 1, field slot i gets start + i + 2 and bench slot i gets
			// start + i + 12; the opponent's field slot 3 is 105. Reserves receive no id.
			player.mMemberID = start_id + 1;
		}
		
		// 外野プレイヤー.
		for (int i = 0; i < 10; i++)
		{
			player = this.GetFieldPlayerData(i);
			if (player != null)
			{
				player.mMemberID = i + start_id + 2;
			}
		}

		// 控え選手.
		for (int i = 0; i < 7; i++)
		{
			player = this.GetSubPlayerData(i);
			if (player != null)
			{
				player.mMemberID = i + start_id + 12;
			}
		}
		m_IsSetupedMemberID = true;
	}

	/// <summary>
	/// MemberIDを全削除
	/// </summary>
	public void ResetMemberID()
	{
		// Zero is the value SearchPlayerObject treats as "no id", so reset players can no longer
		// be found by member id.
		m_IsSetupedMemberID = false;

		Player player = null;

		// キーパー.
		player = this.GetGoalKeeperData();
		if (player != null)
		{
			player.mMemberID = 0;
		}

		// 外野プレイヤー.
		for (int i = 0; i < 10; i++)
		{
			player = this.GetFieldPlayerData(i);
			if (player != null)
			{
				player.mMemberID = 0;
			}
		}

		// 控え選手.
		for (int i = 0; i < 7; i++)
		{
			player = this.GetSubPlayerData(i);
			if (player != null)
			{
				player.mMemberID = 0;
			}
		}

		//予備選手も
		for (int i = 0; i < this.GetReserveNum(); i++)
		{
			player = this.GetReserveData(i);
			if (player != null)
			{
				player.mMemberID = 0;
			}
		}

	}

	/// <summary>
	/// 評価ログを削除
	/// </summary>
	public void ResetEvaluationLog()
	{
		Player player = null;

		// キーパー.
		player = this.GetGoalKeeperData();
		if (player != null)
		{
			player.DeleteEvaluationLog();
		}

		// 外野プレイヤー.
		for (int i = 0; i < 10; i++)
		{
			player = this.GetFieldPlayerData(i);
			if (player != null)
			{
				player.DeleteEvaluationLog();
			}
		}

		// 控え選手.
		for (int i = 0; i < 7; i++)
		{
			player = this.GetSubPlayerData(i);
			if (player != null)
			{
				player.DeleteEvaluationLog();
			}
		}

		//予備選手も
		for (int i = 0; i < this.GetReserveNum(); i++)
		{
			player = this.GetReserveData(i);
			if (player != null)
			{
				player.DeleteEvaluationLog();
			}
		}

	}


	//
	// MemberIDの取得
	//
	public int GetGoalKeeperMemberID()
	{
		var goal_keeper = this.GetGoalKeeperData();

		if (goal_keeper != null)
		{
			return goal_keeper.mMemberID;
		}

		return 0;
	}

	public int GetFieldPlayerMemberID(int index)
	{
		var field_player = this.GetFieldPlayerData(index);

		if (field_player != null)
		{
			return field_player.mMemberID;
		}

		return 0;
	}

	/// <summary>
	/// Always ten entries, with 0 for empty field slots.
	/// </summary>
	public int[] GetFieldPlayersMemberIDs()
	{
		var ids = new List<int>();

		for (int i = 0; i < 10; i++)
		{
			ids.Add(GetFieldPlayerMemberID(i));
		}

		return ids.ToArray();
	}

	public int GetSubPlayerMemberID(int index)
	{
		var sub_player = this.GetSubPlayerData(index);

		if (sub_player != null)
		{
			return sub_player.mMemberID;
		}

		return 0;
	}

	/// <summary>
	/// Returns the member id of the first bench keeper that has an evaluation log, or 0 when none
	/// has one.
	/// </summary>
	public int GetFirstHalfKeeperFromSubPlayers()
	{
		for (int i = 0; i < 7; i++)
		{
			GoalKeeper sub_goal_keeper = GetSubGoalKeeperData(i);
			if (sub_goal_keeper != null && sub_goal_keeper.IsCreatedEvaluationLog)
			{
				return this.GetSubPlayerMemberID(i);
			}
		}

		return 0;
	}

	/// <summary>
	/// 評価ログを持つベンチ選手の数を取得.
	/// </summary>
	/// <returns></returns>
	public int GetFirstHalfPlayerFromSubPlayersNum()
	{
		var first_half_num = 0;

		for (int i = 0; i < 7; i++)
		{
			if( this.mSubPlayers[i] != null )
			{
				var sub_field_player = this.mSubPlayers[i].GetComponent<Player>();

				if( sub_field_player != null )
				{
					if (sub_field_player.IsCreatedEvaluationLog)
					{
						++first_half_num;
					}
				}
			}
		}

		return first_half_num;
	}

	// 試合でエディットされたスキルを一時的にサーバー側に保存するためのResultData用のバックアップデータを作成する
	public List<PlayerGameBackUpData> GetPlayerGameBackUpDataList()
	{
		var list = new List<PlayerGameBackUpData>();

		GoalKeeper gk = GetGoalKeeperData();

		if (gk != null)
		{
			PlayerGameBackUpData data = new PlayerGameBackUpData(gk);
			list.Add(data);
		}

		for (int i = 0; i < 10; ++i)
		{
			FieldPlayer field_player = GetFieldPlayerData(i);

			if (field_player != null)
			{
				PlayerGameBackUpData data = new PlayerGameBackUpData(field_player);
				list.Add(data);
			}
		}

		for (int i = 0; i < 7; ++i)
		{
			Player sub_player = GetSubPlayerData(i);
			if (sub_player != null)
			{
				if (sub_player.mPositionCategory != (int)Player.Category.GK)
				{
					PlayerGameBackUpData data = new PlayerGameBackUpData(GetSubFieldPlayerData(i));
					list.Add(data);
				}
				else
				{
					PlayerGameBackUpData data = new PlayerGameBackUpData(GetSubGoalKeeperData(i));
					list.Add(data);
				}
			}
		}

		return list;
	}

	// 試合中でエディットされたスキルをResultDataのバックアップデータで戻す
	public int SetPlayerGameBackUpDataList(List<PlayerGameBackUpData> list)
	{
		// 既存データがないものは加算して返す.
		int set_fail_num = 0;
		GoalKeeper gk = GetGoalKeeperData();
		if (gk != null)
		{
			if (!gk.SetBackupData(list))
			{
				++set_fail_num;
			}
		}

		for (int i = 0; i < 10; ++i)
		{
			FieldPlayer field_player = GetFieldPlayerData(i);
			if (field_player != null)
			{
				if (!field_player.SetBackupData(list))
				{
					++set_fail_num;
				}
			}
		}

		for (int i = 0; i < 7; ++i)
		{
			var field_player = GetSubFieldPlayerData(i);
			if (field_player != null)
			{
				if (!field_player.SetBackupData(list))
				{
					++set_fail_num;
				}
			}
			else
			{
				gk = GetSubGoalKeeperData(i);
				if (gk != null)
				{
					if( !gk.SetBackupData(list) )
					{
						++set_fail_num;
					}
				}
			}
		}

		return set_fail_num;
	}

	/// <summary>
	/// Looks up the first TheGame in the scene on first access and caches it; FindObjectOfType
	/// scans the scene, so the cache avoids repeating the search.
	/// </summary>
	protected TheGame theGame
	{
		get
		{
			if (m_theGame == null)
			{
				m_theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
			}
			return m_theGame;
		}
	}
	protected TheGame m_theGame;

	/// <summary>
	/// ゲーム開始ボタンを押した際にチームをセットアップします
	/// </summary>
	public bool UpdateTeamData()
	{
		// Without a TeamManager there is nothing to write, so false is returned.
		if (null == TeamManager.mInstance) return false;

		var team_data = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;
		team_data.formation_id = this.mFormationID;
		// Requires the keeper and all ten field objects, since their components are read without
		// null checks.
		team_data.goalKeeper = this.mGoalKeeper.GetComponent<Player>().m_OwnedFootballerID;
		for (int i = 0; i < 10;i++ )
		{
			team_data.fieldPlayers[i] = this.mFieldPlayers[i].GetComponent<Player>().m_OwnedFootballerID;
		}
		// Non-null bench objects are written to consecutive entries from 0, so gaps close up;
		// entries past the last written one keep their old values.
		int subIndex = 0;
		if (this.mSubPlayers != null)
		{
			foreach (var sub in this.mSubPlayers)
			{
				if (sub != null)
				{
					team_data.subPlayers[subIndex] = sub.GetComponent<Player>().m_OwnedFootballerID;
					subIndex++;
				}
			}
		}
		for (int i = 0; i < 6; i++)
		{
			int role_pos = this.mRolePositions[i];

			// Converts back to TeamData's 1-based form: field slot 2 becomes 3, the keeper marker
			// 11 stays 11, and any negative value becomes -1.
			if (role_pos <= -1)
			{
				role_pos = -1;
			}
			else if ( role_pos < 11 ) // 11がGKなのでこれ入れてあります
			{
				++role_pos;
			}

			switch ((TeamRole)i)
			{
				case TeamRole.Captain:
					team_data.role_captain_num = role_pos;
					break;
				case TeamRole.ShortFreeKick:
					team_data.role_kicker_fk_short_num = role_pos;
					break;
				case TeamRole.LongFreeKick:
					team_data.role_kicker_fk_long_num = role_pos;
					break;
				case TeamRole.LeftCornerKick:
					team_data.role_kicker_ck_left_num = role_pos;
					break;
				case TeamRole.RightCornerKick:
					team_data.role_kicker_ck_right_num = role_pos;
					break;
				case TeamRole.PK:
					team_data.role_kicker_pk_num = role_pos;
					break;
			}
		}

		team_data.WorkToParam();

		return true;
	}

	/// <summary>
	/// ベンチ選手の人数を取得
	/// </summary>
	/// <returns></returns>
	public int GetBenchCount()
	{
		if (mSubPlayers == null)
		{
			mSubPlayers = new GameObject[7];
			return 0;
		}

		var bench_count = 0;

		foreach (var player in mSubPlayers)
		{
			if (player != null)
			{
				++bench_count;
			}
		}

		return bench_count;

	}

	/// <summary>
	/// チームと選手の情報をリセットする
	/// </summary>
	public void ResetTeamAndPlayers()
	{
		// リセットします
		if (this.mGoalKeeper != null)
		{
			// Destroys every player object and finally this team's own GameObject; Unity carries
			// out Destroy at the end of the frame.
			Destroy(mGoalKeeper);
		}

		this.mGoalKeeper = null;
		if (this.mFieldPlayers != null)
		{
			foreach (var player in this.mFieldPlayers)
			{
				Destroy(player);
			}
		}

		if (this.mSubPlayers != null)
		{
			foreach (var player in this.mSubPlayers)
			{
				if (player != null)
				{
					Destroy(player);
				}
			}
		}

		if (this.mReserves != null)
		{
			foreach (var player in this.mReserves)
			{
				if (player != null)
				{
					Destroy(player);
				}
			}
		}
		// 役割ポジションをリセットする
		for (int i = 0; i < this.mRolePositions.Length; ++i)
		{
			this.mRolePositions[i] = -1;
		}

		Destroy(this.gameObject);
	}

	/// <summary>
	/// チーム選手のゲーム内パラメーターをリセットする.
	/// </summary>
	public void ResetPlayersParamInGame()
	{
		if (this.mGoalKeeper != null)
		{
			Player player = this.mGoalKeeper.GetComponent<Player>();
			if (player != null)
			{
				player.mEXPinTheGame = 0;
				player.mRatingOnThePlay = 0;
			}
		}

		if (this.mFieldPlayers != null)
		{
			// UnityEngine.GameObject can be compared with null.
			foreach (GameObject player_object in this.mFieldPlayers)
			{
				if (player_object == null)
				{
					continue;
				}

				Player player = player_object.GetComponent<Player>();

				if (player != null)
				{
					player.mEXPinTheGame = 0;
					player.mRatingOnThePlay = 0;
				}
			}
		}

		if (this.mSubPlayers != null)
		{
			// UnityEngine.GameObject can be compared with null.
			foreach (GameObject player_object in this.mSubPlayers)
			{
				if (player_object == null)
				{
					continue;
				}

				Player player = player_object.GetComponent<Player>();

				if (player != null)
				{
					player.mEXPinTheGame = 0;
					player.mRatingOnThePlay = 0;
				}
			}
		}
	}

	/// <summary>
	/// チーム内の選手のスタミナを回復する
	/// </summary>
	public void ResetPlayersStamina()
	{
		if (this.mGoalKeeper != null)
		{
			Player player = this.mGoalKeeper.GetComponent<Player>();
			if (player != null)
			{
				player.ResetEnergy();
			}
		}

		if (this.mFieldPlayers != null)
		{
			// UnityEngine.GameObject can be compared with null.
			foreach (GameObject player_object in this.mFieldPlayers)
			{
				if (player_object == null)
				{
					continue;
				}

				Player player = player_object.GetComponent<Player>();

				if (player != null)
				{
					player.ResetEnergy();
				}
			}
		}

		if (this.mSubPlayers != null)
		{
			// UnityEngine.GameObject can be compared with null.
			foreach (GameObject player_object in this.mSubPlayers)
			{
				if (player_object == null)
				{
					continue;
				}

				Player player = player_object.GetComponent<Player>();

				if (player != null)
				{
					player.ResetEnergy();
				}
			}
		}
	}
	
	/// <summary>
	/// Enables every SkinnedMeshRenderer under the keeper, field and bench objects; HidePlayers
	/// below disables the same set.
	/// </summary>
	public void ShowPlayers()
	{
		if (mGoalKeeper != null)
		{
			SkinnedMeshRenderer[] body_meshes = mGoalKeeper.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer mesh in body_meshes)
			{
				mesh.enabled = true;
			}
		}

		if (this.mFieldPlayers != null)
		{
			foreach (var player in this.mFieldPlayers)
			{
				SkinnedMeshRenderer[] body_meshes = player.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer mesh in body_meshes)
				{
					mesh.enabled = true;
				}
			}
		}

		if (this.mSubPlayers != null)
		{
			foreach (var player in this.mSubPlayers)
			{
				if (player != null)
				{
					SkinnedMeshRenderer[] body_meshes = player.GetComponentsInChildren<SkinnedMeshRenderer>();
					foreach (SkinnedMeshRenderer mesh in body_meshes)
					{
						mesh.enabled = true;
					}
				}
			}
		}
	}

	public void HidePlayers()
	{
		if (this.mGoalKeeper != null)
		{
			SkinnedMeshRenderer[] body_meshes = this.mGoalKeeper.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer mesh in body_meshes)
			{
				mesh.enabled = false;
			}
		}

		if (this.mFieldPlayers != null)
		{
			foreach (var player in this.mFieldPlayers)
			{
				if (player != null)
				{
					SkinnedMeshRenderer[] body_meshes = player.GetComponentsInChildren<SkinnedMeshRenderer>();
					foreach (SkinnedMeshRenderer mesh in body_meshes)
					{
						mesh.enabled = false;
					}
				}
			}
		}

		if (this.mSubPlayers != null)
		{
			foreach (var player in this.mSubPlayers)
			{
				if (player != null)
				{
					SkinnedMeshRenderer[] body_meshes = player.GetComponentsInChildren<SkinnedMeshRenderer>();
					foreach (SkinnedMeshRenderer mesh in body_meshes)
					{
						mesh.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// プレイヤーのレイヤーを変更する
	/// </summary>
	/// <param name="layer_name">変更したいレイヤーの名前</param>
	public void ChangePlayersLayer(string layer_name)
	{
		if (this.mFieldPlayers != null)
		{
			foreach (var player in this.mFieldPlayers)
			{
				ChangeTargetLayer(player.transform, layer_name);
			}
		}

		ChangeTargetLayer(this.mGoalKeeper.transform, layer_name);
	}

	// 再帰させてすべての子供パーツに層を適用する
	public void ChangeTargetLayer(Transform target, string layer_name)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layer_name);

		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layer_name);

			ChangeTargetLayer(child, layer_name);
		}
	}

	/// <summary>
	/// 各チームのtotalを算出する
	/// </summary>
	public void UpdateTheTotal()
	{
		if (this.mIsSwitchingTeamList)
		{ // 切り替え中は更新しない
			return;
		}

		this.SumTheTotal();

		this.SetTeamCostLabel(m_deckLimit);
	}
	
	/// <summary>
	/// Captaincy bonuses and the tactics lookup are refreshed first so the totals below read
	/// current values.
	/// </summary>
	public void SumTheTotal()
	{
		// 各ポジションのTotal値を調べる
		this.UpdateCaptaincyBonus();
		this.UpdateActiveTacticsSkillList();

		this.mTotalParameter = 0;
		this.mTotalBonus = 0;

		var goal_keeper = this.GetGoalKeeperData();
		// The keeper contributes Total plus mBonusTotal, while each field player contributes
		// mTotal; mTotalBonus collects mBonusTotal from all eleven.
		this.mTotalParameter += goal_keeper.Total + goal_keeper.mBonusTotal;
		this.mTotalBonus += goal_keeper.mBonusTotal;

		for (int i = 0; i < 10; ++i)
		{
			var player = this.GetFieldPlayerData(i);
			this.mTotalParameter += player.mTotal;
			this.mTotalBonus += player.mBonusTotal;
		}
	}
	
	/// <summary>
	/// 公認記録と残り制限を更新する.
	/// </summary>
	public void SetTeamCostLabel(DeckLimit _limit, bool _disp_update = true)
	{
		// Stores the limit and substitutes a new DeckLimit for null, so UpdateTheTotal always has
		// one to pass on.
		m_deckLimit = _limit;
		if (m_deckLimit == null)
		{
			m_deckLimit = new DeckLimit();
		}
		// The status panel is refreshed only when asked and when the front formation view is
		// active in the hierarchy.
		if (_disp_update && MenuCommon.Instance)
		{
			TeamStatus _ts = MenuCommon.Instance.eFrontFormation;
			if (_ts.gameObject.activeInHierarchy)
			{
				_ts.SetParam(this, this.mTeamType);
				m_deckLimit.OnChange();
			}
		}
	}
 
	/// <summary>
	/// 情報からAvaterObjectに背番号を適用してみます
	/// </summary>
	/// <param name="_team_data">背番号表示をおこないたいデータ</param>
	public void InitFieldAndSubUniformNumber(TeamData _team_data, bool _is_opposing = false)
	{
		if (_team_data != null)
		{
			// Collects 18 ids in the order keeper, ten field slots, seven bench slots, matching
			// the layout of m_uniformNumberList.
			List<long> idList = new List<long>();
			idList.Clear();
			//先に選手達のOwnedFootballerIdを集計します
			idList.Add(_team_data.goalKeeper);
			for (int i = 0; i < 10; i++)
			{
				idList.Add(_team_data.fieldPlayers[i]);
			}
			for (int i = 0; i < 7; i++)
			{
				idList.Add(_team_data.subPlayers[i]);
			}

			//uniformNumberListの中身に背番号を生成していきます。
			if (m_uniformNumberList != null) { m_uniformNumberList.Clear(); }
			for (int i = 0; i < idList.Count; i++)
			{
				//-1で検索失敗, -2で空欄をあらわす
				int uniformNumber = -1;
				// An id of 0 marks an empty slot and gets -2, which the second pass turns into -1,
				// meaning no number shown.
				if (idList[i] == 0)
				{//IDが空欄だったので背番号を容れないという識別フラグを立てます
					uniformNumber = -2;
				}
				else
				{
					// The own side reads the numbers from the owned footballer cache, and an id
					// missing there stays -1; the opposing side reads them from mTeamSource.
					if (false == _is_opposing)
					{
						if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey(idList[i]))
						{	//ユーザーのフットボーラーを検索
							uniformNumber = GameStateManager.mOwnedFootballerData.mValue[idList[i]].other_uniform_number;
						}
					}
					else {
						uniformNumber = mTeamSource.userFootballers[idList[i]].other_uniform_number;
					}
					//背番号が未設定ではないかつ、発見した背番号は既に使われている場合は未設定にします
					if (uniformNumber != -1)
					{
						// A number already taken by an earlier entry becomes -1, so the first
						// holder keeps it and later duplicates get new ones.
						for (int j = 0; j < m_uniformNumberList.Count; j++)
						{
							if (m_uniformNumberList[j] == uniformNumber)
							{
								uniformNumber = -1;
							}
						}
					}
				}
				//リストに生成した背番号を入れます
				m_uniformNumberList.Add(uniformNumber);
			}

			//未設定（-1）になっている場合は1から順に空いている番号を見つけて代入していきます
			for (int i = 0; i < m_uniformNumberList.Count; i++)
			{
				int max = 1;
				if (m_uniformNumberList[i] == -1)
				{
					int j = 0;
					while (j < m_uniformNumberList.Count)
					{
						if (max == m_uniformNumberList[j])
						{
							j = 0;
							max++;
						}
						else
						{
							j++;
						}
					}
					m_uniformNumberList[i] = max;
				}
				else if (m_uniformNumberList[i] == -2)
				{
					m_uniformNumberList[i] = -1;
				}
			}
		}
	}

	///<summary>
	///現場の状態から背番号(フィールドプレイヤー＆サブプレイヤー)を更新させます
	///PCキット更新が失敗した場合等で背番号のみ更新し直したい場合に使用してください.
	///</summary>
	public IEnumerator UpdateFieldAndSubUniformNumber()
	{
		updateUniformNumberList();
		settingUniformNumber();

		yield return true;
	}

	///<summary>
	///現場の状態から背番号情報を更新します
	///</summary>
	public void updateUniformNumberList()
	{
		List<Player> playerList = new List<Player>();
		playerList.Clear();
		// The keeper and all ten field objects must exist; empty bench slots are added as null so
		// the 18 positions stay aligned.
		playerList.Add(this.mGoalKeeper.GetComponent<Player>());
		for (int i = 0; i < 10; i++)
		{
			playerList.Add(this.mFieldPlayers[i].GetComponent<Player>());
		}
		for (int i = 0; i < 7; i++)
		{
			if (this.mSubPlayers[i] != null)
			{
				playerList.Add(this.mSubPlayers[i].GetComponent<Player>());
			}
			else
			{
				playerList.Add(null);
			}
		}
		//uniformNumberListの中身に背番号を生成していきます。
		if (m_uniformNumberList != null) { m_uniformNumberList.Clear(); }
		for (int i = 0; i < playerList.Count; i++)
		{
			//-1で検索失敗, -2で空欄をあらわす
			int uniformNumber = -1;
			if (playerList[i] == null)
			{//IDが空欄だったので背番号を容れないという識別フラグを立てます
				uniformNumber = -2;
			}
			else if (false == playerList[i].IsHelper)
			{
				uniformNumber = playerList[i].mOtherUniformNumber;
				//背番号が未設定ではないかつ、発見した背番号は既に使われている場合は未設定にします
				if (uniformNumber != -1)
				{
					for (int j = 0; j < m_uniformNumberList.Count; j++)
					{
						if (m_uniformNumberList[j] == uniformNumber)
						{
							uniformNumber = -1;
						}
					}
				}
			}
			//リストに生成した背番号を入れます
			m_uniformNumberList.Add(uniformNumber);
		}

		//未設定（-1）になっている場合は1から順に空いている番号を見つけて代入していきます
		for (int i = 0; i < m_uniformNumberList.Count; i++)
		{
			int max = 1;
			if (m_uniformNumberList[i] == -1)
			{
				int j = 0;
				while (j < m_uniformNumberList.Count)
				{
					if (max == m_uniformNumberList[j])
					{
						j = 0;
						max++;
					}
					else
					{
						j++;
					}
				}
				m_uniformNumberList[i] = max;
			}
			else if (m_uniformNumberList[i] == -2)
			{
				m_uniformNumberList[i] = -1;
			}
		}
	}

	///<summary>
	///背番号情報をデッキに反映させます
	///</summary>
	private void settingUniformNumber()
	{
		// Entry 0 is the keeper, entries 1-10 are field slots and entries from 11 are bench slots,
		// at bench index i - 11.
		for (int i = 0; i < m_uniformNumberList.Count; i++)
		{
			PlayerAvatar.AvatarController ac = null;
			if (i == 0)
			{
				ac = this.mGoalKeeper.GetComponentInChildren<PlayerAvatar.AvatarController>();
			}
			else if (i < (this.mFieldPlayers.Length + 1))
			{
				ac = this.mFieldPlayers[i - 1].GetComponentInChildren<PlayerAvatar.AvatarController>();
			}
			else
			{
				GameObject subPlayer = this.mSubPlayers[i - (this.mFieldPlayers.Length + 1)];
				if (subPlayer != null)
				{
					// Bench avatars are read from the bench object itself, while the keeper and
					// field players search their children.
					ac = subPlayer.GetComponent<PlayerAvatar.AvatarController>();
				}
			}
			// Only avatars whose shown number differs get updated, which avoids rebuilding
			// unchanged uniforms.
			if (ac != null && ac.mInfomation != null && ac.mInfomation.uniformNumber != m_uniformNumberList[i])
			{
				ac.UpdateUniformNumber(m_uniformNumberList[i]);
			}
		}
	}

	///<summary>
	///初回時、背番号を取得します
	///指定した引数の背番号が未設定（-1）の場合は0を返します。
	///</summary>
	public int GetUniformNumberInit(int _index, bool _reserve = false, bool _keeper = false)
	{
		// Before the list exists, reserves and keepers get 1 and index 10 or less gets index + 1
		// (index 3 gives 4); any other index gets 0.
		if (m_uniformNumberList.Count == 0)
		{
			int _number = 0;
			if (_reserve || _keeper)
			{
				_number = 1;
			}
			else if (_index <= 10)
			{
				_number = _index - 1 + 2;
			}

			return _number;
		}
		else
		{
			// Once the list is built, indexes past its end return 1.
			if (_index < m_uniformNumberList.Count)
			{
				return m_uniformNumberList[_index];
			}
			else
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// ポジションからindexを取得
	/// </summary>
	/// <returns></returns>
	public static int GetDummyIndexInTeam(PositionType position_type)
	{
		// Subtracts 2 from numbers above 1: goalkeeper 11 gives 9, defender 6 gives 4, midfielder
		// 3 gives 1, and forward 1 stays 1.
		int uniformNumber = GetUniformNumber(position_type);

		if (uniformNumber > 1)
		{
			uniformNumber -= 2;
		}

		return uniformNumber;
	}

	public static int GetUniformNumber(PositionType position_type)
	{
		// Fixed number per position type; unlisted types fall back to 1, the same as forwards.
		int uniformNumber = 1;
		switch (position_type)
		{
			case PositionType.GOALKEEPER:
				uniformNumber = 11;
				break;
			case PositionType.DEFENDER:
				uniformNumber = 6;
				break;
			case PositionType.MIDFIELDER:
				uniformNumber = 3;
				break;
			case PositionType.FORWARD:
				uniformNumber = 1;
				break;
			default:
				uniformNumber = 1;
				break;
		}

		return uniformNumber;
	}


	/// <summary>
	/// 背番号を取得
	/// </summary>
	/// <returns></returns>
	public int GetUniformNumber( long owned_footballer_id )
	{
		// Looks through the keeper and then the field players, returning the avatar's shown number
		// for the owned id; bench players are not searched and 0 means not found.
		var goal_keeper = mGoalKeeper.GetComponent<GoalKeeper>();

		if( goal_keeper.m_OwnedFootballerID == owned_footballer_id )
		{
			var ac = goal_keeper.GetComponentInChildren<PlayerAvatar.AvatarController>();
			return ac.mInfomation.uniformNumber;
		}

		foreach (var player_obj in mFieldPlayers)
		{
			var player = player_obj.GetComponent<FieldPlayer>();
			
			if (player.m_OwnedFootballerID == owned_footballer_id)
			{
				var ac = player_obj.GetComponentInChildren<PlayerAvatar.AvatarController>();
				return ac.mInfomation.uniformNumber;
			}
		}

		return 0;
	}

	///<summary>
	///リストから背番号を検索して取得します
	///指定した引数の背番号が未設定（-1）の場合は0を返します。<para></para>
	///</summary>
	public int GetUniformNumber(int _id, List<int> _list)
	{
		TeamData _teamData =TeamManager.mInstance.mEditTeam.m_CurrentTeamData;
		int _number = -1;
		if (_teamData != null)
		{
			_teamData.AfterSetup();
			int _index = -1;
			// Reserve i sits at list index i + 18, so a match at reserves[2] gives index 20.
			for (int i = 0; i < _teamData.reserves.Length; i++)
			{
				if (_id == GameStateManager.mOwnedFootballerData.mValue[_teamData.reserves[i]].footballer_id)
				{
					_index = i + 17 + 1;
					break;
				}
			}

			// A reserve with no number yet takes its own stored number unless it is taken,
			// otherwise the smallest free number, and the list entry is updated in place.
			if (_index != -1 && _list[_index] == -1)
			{
				_number = GameStateManager.mOwnedFootballerData.mValue[_teamData.reserves[_index - 1 - 17]].other_uniform_number;
				for (int i = 0; i < _list.Count; i++)
				{
					if (_number == _list[i])
					{
						_number = -1;
						break;
					}
				}
				if (_number == -1)
				{
					int n = 1;
					int e = 0;
					while (e < _list.Count)
					{
						if (n == _list[e])
						{
							e = 0;
							n++;
						}
						else
						{
							++e;
						}
					}
					_number = n;
				}
				if (_number != -1)
				{
					_list[_index] = _number;
				}
			}
			else
			{
				// Otherwise the stored number is read, searching reserves, then bench, then field,
				// then keeper; -1 is returned when nothing matches.
				if (_number == -1)
				{
					for (int i = 0; i < _teamData.reserves.Length; i++)
					{
						if (_id == GameStateManager.mOwnedFootballerData.mValue[_teamData.reserves[i]].footballer_id)
						{
							_number = _list[i + 1 + 17];
							break;
						}
					}
				}
				if (_number == -1)
				{
					for (int i = 0; i < _teamData.subPlayers.Length; i++)
					{
						// Empty bench entries, stored as id 0, are skipped before the owned
						// footballer lookup.
						if (_teamData.subPlayers[i] != 0 && _id == GameStateManager.mOwnedFootballerData.mValue[_teamData.subPlayers[i]].footballer_id)
						{
							_number = _list[i + 1 + 10];
							break;
						}
					}
				}
				if (_number == -1)
				{
					for (int i = 0; i < _teamData.fieldPlayers.Length; i++)
					{
						if (_id == GameStateManager.mOwnedFootballerData.mValue[_teamData.fieldPlayers[i]].footballer_id)
						{
							_number = _list[i + 1];
							break;
						}
					}
				}
				if (_number == -1 && _id == GameStateManager.mOwnedFootballerData.mValue[_teamData.goalKeeper].footballer_id)
				{
					_number = _list[0];
				}
			}
		}
		return _number;
	}


	/// <summary>
	/// 背番号リストを取得します
	/// </summary>
	/// <returns>The uniform number list.</returns>
	public void GetUniformNumberList(List<int> list)
	{
		// Copies the 18 built numbers and appends -1 for each reserve, giving reserves the slots
		// from 18 that GetUniformNumber fills.
		list.Clear();

		for (int i = 0; i < m_uniformNumberList.Count; i++)
		{
			list.Add(m_uniformNumberList[i]);
		}

		if (mReserves != null)
		{
			for (int i = 0; i < mReserves.Length; ++i) {
				list.Add(-1);
			}
		}
	}

	/// <summary>
	/// チーム内の2選手を入れ替える
	/// </summary>
	/// <param name="target_player">元々居るプレイヤー</param>
	/// <param name="src_player">マウスのドラッグで出した暫定プレイヤー</param>
	/// <param name="is_user_edit">ユーザーによる編集かどうか</param>
	public void ChangePlayer(Player target_player, Player src_player, bool is_user_edit = true)
	{
		// Dispatches on the case: one side empty, a target tagged "Goal Keeper", or two field
		// players; the edit flag is set only for user edits.
		if(target_player == null && src_player == null){ return; }
		// キーパーかどうかフラグを作成
		bool is_keeper = false;
		// もともといるプレイヤーがキーパーなら.
		if (target_player != null)
		{
			is_keeper = (target_player.gameObject.tag == "Goal Keeper");
		}
		// それぞれ違う処理を行う事が決定的なので

		if (target_player == null || src_player == null)
		{
			this.changeNullPlayer(target_player, src_player, this);
		}
		else if(is_keeper)
		{
			this.changeKeeper((GoalKeeper)target_player, src_player, this);
		}
		else
		{
			this.changeTheFieldPlayer((FieldPlayer)target_player, src_player, this);
		}

		if (is_user_edit)
		{
			TeamManager.mInstance.mEditTeam.m_IsEditing = true;
		}
	}

	/// <summary>
	/// もともといる普通のプレイヤーと暫定プレイヤーを入れ替える
	/// </summary>
	/// <param name="target_player">元々居るプレイヤー</param>
	/// <param name="_src_player">マウスのドラッグで出した暫定プレイヤー</param>
	/// <param name="user_team">ユーザーのチーム</param>
	private void changeTheFieldPlayer(FieldPlayer target_player, Player _src_player, Team user_team)
	{
		// Position ids: 0-9 are field slots, 10-16 bench (mSubPlayers[id - 10]) and 17 on reserves
		// (mReserves[id - 17]).
		bool is_keeper = (_src_player.gameObject.tag == "Goal Keeper");

		// ポジションIDを保存
		int this_pos_id = _src_player.mPositionID;
		int target_pos_id = target_player.mPositionID;

		// 役割を変更する
		this.changeRole(_src_player, target_player, user_team);

		// 保持しているポジションIDを交換
		_src_player.mPositionID = target_player.mPositionID;
		target_player.mPositionID = this_pos_id;

		// Each player is written into the array for the position the other one left; objects
		// landing on the pitch get their avatar generated and ShowOrHide(false), and bench or
		// reserve ones are cleaned.
		if (is_keeper == false)
		{
			// もともといる人のmsubplayersの ソース.
			if (this_pos_id < 10)
			{
				user_team.mFieldPlayers[this_pos_id] = target_player.gameObject;
				this.generateCheck(target_player.gameObject);
				target_player.ShowOrHide(false);
			}
			else if (this_pos_id < 17)
			{
				user_team.mSubPlayers[this_pos_id - 10] = target_player.gameObject;
				this.cleanCheck(target_player.gameObject);
			}
			else
			{
				user_team.mReserves[this_pos_id - 17] = target_player.gameObject;
				this.cleanCheck(target_player.gameObject);
			}

			// もともといる人のmsubplayersの デスティネーション.
			if (target_pos_id < 10)
			{
				user_team.mFieldPlayers[target_pos_id] = _src_player.gameObject;
				this.generateCheck(_src_player.gameObject);
				_src_player.ShowOrHide(false);
			}
			else if (target_pos_id < 17)
			{
				user_team.mSubPlayers[target_pos_id - 10] = _src_player.gameObject;
				this.cleanCheck(_src_player.gameObject);
			}
			else
			{
				user_team.mReserves[target_pos_id - 17] = _src_player.gameObject;
				this.cleanCheck(_src_player.gameObject);
				_src_player.ShowOrHide(false);
			}
		}
		else
		{
			// もともといる人のmsubplayersの ソース.
			if (this_pos_id < 10)
			{
			}
			else if (this_pos_id < 17)
			{
				user_team.mSubPlayers[this_pos_id - 10] = target_player.gameObject;
				this.cleanCheck(target_player.gameObject);
			}
			else
			{
				user_team.mReserves[this_pos_id - 17] = target_player.gameObject;
				this.cleanCheck(target_player.gameObject);
			}

			// もともといる人のmsubplayersの デスティネーション.
			if (target_pos_id < 10)
			{
			}
			else if (target_pos_id < 17)
			{
				user_team.mSubPlayers[target_pos_id - 10] = _src_player.gameObject;
				this.cleanCheck(_src_player.gameObject);
			}
			else
			{
				user_team.mReserves[target_pos_id - 17] = _src_player.gameObject;
				this.cleanCheck(_src_player.gameObject);
				_src_player.ShowOrHide(false);
			}
		}

		// カード番号を交換
		int card_number = _src_player.mStartingListIndex;
		_src_player.mStartingListIndex = target_player.mStartingListIndex;
		target_player.mStartingListIndex = card_number;

		if (is_keeper == false)
		{
			_src_player.gameObject.GetComponent<FieldPlayer>().Positioning();
		}

		target_player.Positioning();
	}

	/// <summary>
	/// キーパーと暫定プレイヤーを入れ替える
	/// </summary>
	/// <param name="keeper">元々居るキーパー</param>
	/// <param name="_src_player">ドラッグで出てきた暫定プレイヤー</param>
	/// <param name="user_team">チーム</param>
	private void changeKeeper(GoalKeeper keeper, Player _src_player, Team user_team)
	{
		bool is_keeper = (_src_player.gameObject.tag == "Goal Keeper");

		// ポジションIDを保存
		int this_pos_id = _src_player.mPositionID;
		int target_pos_id = keeper.mPositionID;

		// 役割を変更する
		this.changeRole(_src_player, keeper, user_team);

		// 保持しているポジションIDを交換
		_src_player.mPositionID = keeper.mPositionID;
		keeper.mPositionID = this_pos_id;

		if (is_keeper == false)
		{
			// With a non-keeper dragged onto the starting keeper, no array is updated here; only
			// roles, position ids and list indexes swap.
			if (target_pos_id != 0)
			{
				// もともといる人のmsubplayersの ソース.
				if (this_pos_id < 10)
				{
				}
				else if (this_pos_id < 17)
				{
					user_team.mSubPlayers[this_pos_id - 10] = keeper.gameObject;
					this.cleanCheck(keeper.gameObject);
				}
				else
				{
					user_team.mReserves[this_pos_id - 17] = keeper.gameObject;
					this.cleanCheck(keeper.gameObject);
				}

				// もともといる人のmsubplayersの デスティネーション.
				if (target_pos_id < 17)
				{
					user_team.mSubPlayers[target_pos_id - 10] = _src_player.gameObject;
					this.cleanCheck(_src_player.gameObject);
				}
				else
				{
					user_team.mReserves[target_pos_id - 17] = _src_player.gameObject;
					this.cleanCheck(_src_player.gameObject);
					_src_player.ShowOrHide(false);
				}
			}
		}
		else
		{
			// A keeper dragged onto the starting keeper becomes mGoalKeeper, and defense lines are
			// repositioned for the new keeper.
			if (target_pos_id == 0)
			{
				// もともといる人のmsubplayersの ソース.
				if (this_pos_id < 10)
				{
				}
				else if (this_pos_id < 17)
				{
					user_team.mSubPlayers[this_pos_id - 10] = keeper.gameObject;
					this.cleanCheck(keeper.gameObject);
				}
				else
				{
					user_team.mReserves[this_pos_id - 17] = keeper.gameObject;
					this.cleanCheck(keeper.gameObject);
				}

				// もともといる人のmsubplayersの デスティネーション.
				this.generateCheck(_src_player.gameObject);
				user_team.mGoalKeeper = _src_player.gameObject;
				_src_player.ShowOrHide(false);
				user_team.UpdateDefenseLines();
			}
			else
			{
				// もともといる人のmsubplayersの ソース.
				if (this_pos_id == 0)
				{
					this.generateCheck(keeper.gameObject);
					keeper.ShowOrHide(false);
					user_team.mGoalKeeper = keeper.gameObject;
					user_team.UpdateDefenseLines();
				}
				else
				{
					if (this_pos_id < 10)
					{
					}
					else if (this_pos_id < 17)
					{
						user_team.mSubPlayers[this_pos_id - 10] = keeper.gameObject;
						this.cleanCheck(keeper.gameObject);
					}
					else
					{
						user_team.mReserves[this_pos_id - 17] = keeper.gameObject;
						this.cleanCheck(keeper.gameObject);
					}
				}

				// もともといる人のmsubplayersの デスティネーション.
				if (target_pos_id < 17)
				{
					user_team.mSubPlayers[target_pos_id - 10] = _src_player.gameObject;
					this.cleanCheck(_src_player.gameObject);
				}
				else
				{
					user_team.mReserves[target_pos_id - 17] = _src_player.gameObject;
					this.cleanCheck(_src_player.gameObject);
					_src_player.ShowOrHide(false);
				}
			}
		}

		// カード番号を交換
		int card_number = _src_player.mStartingListIndex;
		_src_player.mStartingListIndex = keeper.mStartingListIndex;
		keeper.mStartingListIndex = card_number;

		if (is_keeper == false)
		{
			_src_player.gameObject.GetComponent<FieldPlayer>().Positioning();
		}

		// Both keepers lose their captaincy bonus so the next UpdateCaptaincyBonus sets it afresh.
		keeper.CancelBonusCaptaincy();
		GoalKeeper temp_keeper = _src_player.gameObject.GetComponent<GoalKeeper>();
		if (temp_keeper != null)
		{
			temp_keeper.CancelBonusCaptaincy();
		}
	}

	/// <summary>
	/// もともと居た選手が何もいない状態に暫定選手を入れ替える
	/// </summary>
	/// <param name="_target_player">もともと居た選手</param>
	/// <param name="_src_player">自由に動かしていい選手</param>
	/// <param name="user_team">チーム</param>
	private void changeNullPlayer(Player _target_player, Player _src_player, Team user_team)
	{
		if (_target_player == null && _src_player != null)
		{
			var src_pos = _src_player.mPositionID;

			// A dragged player with a position of 15 or above is first removed from the reserves
			// through TeamManager.
			if (src_pos < 10)
			{
			}
			else if (src_pos < 15)
			{
			}
			else
			{
				TeamManager.mInstance.RemovePlayerReserves(_src_player);
			}

			// ベンチ人数をカウント
			int bench_count = this.GetBenchCount();

			// ベンチ人数をユニークIDにしてプラスする
			int subs_target_index = bench_count + 10;

			// 適用
			_src_player.mPositionID = subs_target_index;
			this.mSubPlayers[subs_target_index - 10] = _src_player.gameObject;

			this.cleanCheck(_src_player.gameObject);
		}
		else if (_target_player != null && _src_player == null)
		{
			var target_pos = _target_player.mPositionID;

			if (target_pos < 10)
			{
			}
			else if (target_pos < 17)
			{
				// Only bench positions 15 and 16 are cleared here; the player then goes to the
				// reserves through TeamManager.
				if (target_pos < 15)
				{
				}
				else
				{
					user_team.mSubPlayers[target_pos - 10] = null;	// nullを入れないと-1としてGetComponentしてしまう.
				}
			}

			TeamManager.mInstance.AddPlayerReserves(_target_player.gameObject);
		}
	}

	/// <summary>
	/// 二人の戦術役割を交換する
	/// </summary>
	/// <param name="src_player">暫定出してきたやつ</param>
	/// <param name="dest_player">もともと居た同じポジション同士の選手</param>
	/// <param name="user_team">ユーザーチーム</param>
	private void changeRole(Player src_player, Player dest_player, Team user_team)
	{
		List<int> dest_ids = dest_player.mTeamRoleIds;
		List<int> src_ids = src_player.mTeamRoleIds;

		// Nothing to do when neither player holds a role.
		if (dest_ids.Count == 0 && src_ids.Count == 0)
		{
			return;
		}

		// ベンチからベンチ用のときは役割を入れ替える必要はない
		if (src_player.mPositionID >= 10 || dest_player.mPositionID >= 10)
		{
			dest_player.mTeamRoleIds = src_player.mTeamRoleIds;
			src_player.mTeamRoleIds = dest_ids;
		}

		// Role slots held by dest now point at src's current position and vice versa; because
		// callers swap position ids afterwards, in a pitch-to-pitch swap each role stays with the
		// same player at the new slot.
		for (int roleIndex = 0; roleIndex < dest_ids.Count; roleIndex++)
		{
			user_team.mRolePositions[dest_ids[roleIndex]] = src_player.mPositionID;
		}

		for (int roleIndex = 0; roleIndex < src_ids.Count; roleIndex++)
		{
			user_team.mRolePositions[src_ids[roleIndex]] = dest_player.mPositionID;
		}

	}

	/// <summary>
	/// ベンチにいる選手達をデッキに表示させます(サブ選手の背番号を表記させません)
	/// </summary>
	public void GenerateBenchPlayer()
	{
		if (mSubPlayers != null)
		{
			foreach (var player in mSubPlayers)
			{
				if (player != null)
				{
					generateCheck(player);
				}
			}
		}
	}

	/// <summary>
	/// ベンチにいる選手達をデッキから非表示にします(サブ選手の背番号を表記させます)
	/// </summary>
	public void CleanBenchPlayer()
	{
		if (mSubPlayers != null)
		{
			foreach (var player in mSubPlayers)
			{
				if (player != null)
				{
					cleanCheck(player);
				}
			}
		}
	}

	/// <summary>
	/// 選手を背番号を表記させます
	/// </summary>
	/// <param name="_obj"></param>
	private void generateCheck(GameObject _obj)
	{
		// Generation runs only when the avatar is clean, so a repeated call does not rebuild it;
		// cleanCheck likewise cleans only a generated avatar.
		var avatar_controller = _obj.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatar_controller != null && avatar_controller.IsClean(PlayerAvatar.AvatarController.AccessFlag.Normal) )
		{
			avatar_controller.Generate(false, PlayerAvatar.AvatarController.AccessFlag.Normal);
		}
	}

	/// <summary>
	/// 選手を表記させません
	/// </summary>
	/// <param name="_obj"></param>
	private void cleanCheck(GameObject _obj)
	{
		var avatar_controller = _obj.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (avatar_controller != null && avatar_controller.IsClean(PlayerAvatar.AvatarController.AccessFlag.Normal) == false)
		{
			avatar_controller.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
		}
	}

   /// <summary>
	/// 総合力を計算.
	/// </summary>
	/// <param name="data">Opponent</param>
	/// <param name="param">基礎値総合力</param>
	/// <param name="bonus">ボーナス総合力</param>
	/// <param name="boost">上限以上の総合力</param>
	/// <returns>総合力</returns>
	public static int GetPower(Opponent data, ref int param, ref int bonus, ref int boost)
	{
		// A null opponent returns 0 and leaves the ref outputs as they were.
		if (data == null) return 0;
		return GetPower(data.user_team, data.user_footballers.ToArray(), ref param, ref bonus, ref boost);
	}

	/// <summary>
	/// 総合力を計算
	/// </summary>
	/// <param name="team">TeamData</param>
	/// <param name="data">data</param>
	/// <param name="param">Paramデータ</param>
	/// <param name="bonus">ボーナス</param>
	/// <param name="boost">上限以上の値</param>
	/// <param name="is_top_scene">TOP画面での計算</param>
	/// <returns>return total power</returns>
	public static int GetPower(TeamData team, OwnedFootballerData[] data, ref int param, ref int bonus, ref int boost, bool is_top_scene = false)
	{
		// The ref outputs are reset to 0 and filled as the base total, bonus and boost; the return
		// value is their sum.
		var power = 0; // 総合力用.
		param = 0;
		bonus = 0;
		boost = 0;
		var captain_id = (long)0;
		// for coaching.
		var coaching = 0;
		var captaincy_coaching = 0;
		var captain_bonus = 0;
		var to_bonus = 0;

		if (team != null && data != null)
		{
			var passive_skills = team.PassiveSkillsOnThePitch(data);
			// The captain number is 1-based, with 11 meaning the keeper: captain 3 reads
			// fieldPlayers[2].
			var captain_category = team.role_captain_num.HasValue ? (int)team.role_captain_num.Value : -1;
			if (captain_category != -1)
			{
				captain_id = captain_category == 11 ? team.goalKeeper : team.fieldPlayers[captain_category - 1];
				var captain_data = data.FirstOrDefault(d => d.id == captain_id);
				if (captain_data != null)
				{
					captain_bonus = Team.CalcCaptaincyBonusForCaptainForTopScene(captain_data);
					// Non-captains get the captain's bonus times CAPTAINCY_FACTOR_FOR_OTHERS,
					// truncated, as in UpdateCaptaincyBonus.
					to_bonus = (int)(captain_bonus * MatchConstantDataManager.Get("CAPTAINCY_FACTOR_FOR_OTHERS").floatValue);
				}
			}
			var keeper = data.First(d => d.id == team.goalKeeper);
			var coaching_skill_type = passive_skills.First(s => s.OwnerFootballerID.user_footballer_id == keeper.id);
			// The keeper's coaching value is boosted by the keeper's own passive skill when one is
			// found, and feeds every field player's bonus.
			coaching = coaching_skill_type != null ? coaching_skill_type.Boosted(keeper.dynamicData.coarching) : keeper.dynamicData.coarching;
			if (is_top_scene )
			{
				// In the top scene the keeper's captaincy share is added to coaching only if
				// GoalKeeper accepts it as coaching.
				var coaching_bonus = captain_id == team.goalKeeper ? captain_bonus : to_bonus;
				if (GoalKeeper.IsCaptaincyBonusIsCoachingForTopScene(keeper, coaching_bonus))
				{
					captaincy_coaching = coaching_bonus;
				}
			}

			var eleven = team.PlayersOnThePitch();
			// Only data entries for players on the pitch are summed, so bench data passed in is
			// ignored.
			var fp_datas = data.Where(d => eleven.Contains(d.id));
			foreach (var d in fp_datas)
			{
				var fp_id = System.Array.IndexOf(team.fieldPlayers, d.id);
				var skill_type = passive_skills.First(s => s.OwnerFootballerID.user_footballer_id == d.id);
				var total = d.GetTotal();
				var boost_value = d.GetTotalBoost(skill_type);
				param += total;
				boost += boost_value;
				var data_bonus = 0;
				// The position bonus applies only to entries found in fieldPlayers; the keeper's
				// index is -1 and gets none.
				if (fp_id >= 0)
				{
					data_bonus = FieldPlayer.GetBonusTotalPoint(d, skill_type, team, fp_id, coaching + captaincy_coaching, is_top_scene);
					bonus += data_bonus;
				}
				// In the top scene the captain gets the full captaincy bonus and others get the
				// scaled value, applied through the keeper or field player rules.
				if (is_top_scene)
				{
					var bonus_cap = captain_id == d.id ? captain_bonus : to_bonus;
					if (d.commonData.IsGoalKeeper)
					{
						bonus += GoalKeeper.GetApplyCaptaincyBonus(bonus_cap);
					}
					else
					{
						var position = FieldPlayer.GetPositionBonusID(d, team, fp_id, coaching);
						bonus += FieldPlayer.GetApplyCaptaincyBonus(d, team, bonus_cap, position, coaching + captaincy_coaching, skill_type);
					}
				}
			}
			power = param + boost + bonus;
		}
		return power;
	}

	/// <summary>
	/// TOP画面削減用計算.
	/// </summary>
	/// <param name="data">OwnedFootballerData</param>
	/// <returns>captaincy bonus</returns>
	public static int CalcCaptaincyBonusForCaptainForTopScene(OwnedFootballerData data)
	{
		if (data != null)
		{
			int level = data.level;
			int max = FootballerLevelDataManager.GetLevelMax(data.commonData.rarity_id, 0);
			if (level > max)
			{
				level = max;
			}

			// 表示用
			return data.commonData.talent_captaincy * level / max;
		}
		return 0;
	}

	/// <summary>
	/// メンバーIDから検索（スクリプト引き）
	/// </summary>
	/// <returns></returns>
	public Player SearchPlayerData(int member_id)
	{
		Player player = null;

		var player_object = this.SearchPlayerObject(member_id);

		if (player_object != null)
		{
			player = player_object.GetComponent<Player>();
			player_object = null;
		}

		return player;
	}

	/// <summary>
	/// フィールドにいる選手をコルーチンで取得します
	/// </summary>
	/// <returns>フィールドにいる選手</returns>
	public IEnumerable<Player> PlayersOnThePitch(Player.Category position = default(Player.Category))
	{
		var with_all = (position == default(Player.Category));
		for (int field_player_idx = 0; field_player_idx < 10; ++field_player_idx)
		{
			var field_player = this.GetFieldPlayerData(field_player_idx);
			var play_cate = (Player.Category)field_player.mPositionCategory;
			if ( with_all || play_cate == position )
			{
				yield return field_player;
			}
		}

		if (with_all || position == Player.Category.GK)
		{
			var keeper = this.GetGoalKeeperData();
			yield return keeper;
		}
	}
	/// <summary>
	/// ベンチにいる選手を取得します
	/// </summary>
	/// <returns>ベンチにいる選手</returns>
	public IEnumerable<Player> SubstitutePlayers(Player.Category position = default(Player.Category))
	{
		bool with_all = (position == default(Player.Category));
		for (int sub_player_idx = 0; sub_player_idx < 7; ++sub_player_idx)
		{
			Player player = this.GetSubPlayerData(sub_player_idx);
			
			if (player == null){ continue; }
			
			Player.Category play_cate = (Player.Category)player.mPositionCategory;
			if (with_all || play_cate == position)
			{
				yield return player;
			}
		}
	}

	/// <summary>
	/// 予備にいる選手を取得します
	/// </summary>
	/// <param name="position"></param>
	/// <returns></returns>
	public IEnumerable<Player> ReservePlayers(Player.Category position = default(Player.Category))
	{
		bool with_all = (position == default(Player.Category));
		for (int reserve_idx = 0; reserve_idx < this.GetReserveNum(); ++reserve_idx)
		{
			Player player = this.GetReserveData(reserve_idx);
			Player.Category play_cate = (Player.Category)player.mPositionCategory;
			if (with_all || play_cate == position)
			{
				yield return player;
			}
		}
	}

	/// <summary>
	/// チームの全選手を取得します
	/// </summary>
	/// <returns></returns>
	public IEnumerable<Player> Players(Player.Category position = default(Player.Category))
	{
		foreach (var player in PlayersOnThePitch(position))
		{
			yield return player;
		}

		foreach (var player in SubstitutePlayers(position))
		{
			yield return player;
		}

		foreach (var player in ReservePlayers(position))
		{
			yield return player;
		}
	}

	// 選手データを取得する
	public GoalKeeper GetGoalKeeperData()
	{
		GoalKeeper goal_keeper = null;

		if (this.mGoalKeeper != null)
		{
			goal_keeper = this.mGoalKeeper.GetComponent<GoalKeeper>();
		}

		return goal_keeper;
	}

	public FieldPlayer GetFieldPlayerData( int index )
	{
		FieldPlayer field_player = null;

		if (this.mFieldPlayers[index] != null)
		{
			field_player = this.mFieldPlayers[index].GetComponent<FieldPlayer>();
		}

		return field_player;
	}

	public Player GetSubPlayerData( int index )
	{
		Player sub_player = null;

		if (this.mSubPlayers[index] != null)
		{
			sub_player = this.mSubPlayers[index].GetComponent<Player>();
		}

		return sub_player;
	}

	public FieldPlayer GetSubFieldPlayerData(int index)
	{
		FieldPlayer sub_player = null;

		if (this.mSubPlayers[index] != null)
		{
			sub_player = this.mSubPlayers[index].GetComponent<FieldPlayer>();
		}

		return sub_player;
	}

	public GoalKeeper GetSubGoalKeeperData(int index)
	{
		GoalKeeper sub_player = null;

		if (this.mSubPlayers[index] != null)
		{
			sub_player = this.mSubPlayers[index].GetComponent<GoalKeeper>();
		}

		return sub_player;
	}

	public Player GetReserveData( int index )
	{
		Player reserve = null;

		if (this.mReserves[index] != null)
		{
			reserve = this.mReserves[index].GetComponent<Player>();
		}

		return reserve;
	}

	public FieldPlayer GetReserveFieldPlayerData( int index )
	{
		FieldPlayer reserve = null;

		if (this.mReserves[index] != null)
		{
			reserve = this.mReserves[index].GetComponent<FieldPlayer>();
		}

		return reserve;
	}

	public GoalKeeper GetReserveGoalKeeperData(int index)
	{
		GoalKeeper reserve = null;

		if (this.mReserves[index] != null)
		{
			reserve = this.mReserves[index].GetComponent<GoalKeeper>();
		}

		return reserve;
	}

	/// <summary>
	/// 予備人数を取得
	/// </summary>
	/// <returns></returns>
	public int GetReserveNum()
	{
		if (this.mReserves != null)
		{
			return this.mReserves.Length;
		}

		return 0;
	}

	//
	// メンバーIDから選手を検索を取得する
	//
	public GameObject SearchPlayerObject(int member_id)
	{
		// 0 is the reset value, so it never matches a player.
		if (member_id == 0)
		{
			return null;
		}

		// Search order is keeper, field slots, bench, then reserves, and the first object with the
		// id is returned.
		if (this.mGoalKeeper != null && this.mGoalKeeper.GetComponent<Player>().mMemberID == member_id)
		{
			return this.mGoalKeeper;
		}

		if (this.mFieldPlayers != null)
		{
			foreach (var player in this.mFieldPlayers)
			{
				if (player != null && player.GetComponent<Player>().mMemberID == member_id)
				{
					return player;
				}
			}
		}

		if (this.mSubPlayers != null)
		{
			foreach (var player in this.mSubPlayers)
			{
				if (player != null && player.GetComponent<Player>().mMemberID == member_id)
				{
					return player;
				}
			}
		}

		if (this.mReserves != null)
		{
			foreach (var player in this.mReserves)
			{
				if (player != null && player.GetComponent<Player>().mMemberID == member_id)
				{
					return player;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// UpdateTeamなどで編集した結果を表示に反映
	/// </summary>
	public void Refresh()
	{
		if (this.mReserves != null
			&& this.mReserves.Length > 0
			)
		{
			// とりあえず、詰める
			for (int sub_player_idx = 0; sub_player_idx < mSubPlayers.Length; ++sub_player_idx)
			{
				if (mSubPlayers[sub_player_idx] == null)
				{
					// 詰める処理
					for (int reserve_idx = 0; reserve_idx < mReserves.Length; ++reserve_idx)
					{
						if (mReserves[reserve_idx] != null)
						{
							mSubPlayers[sub_player_idx] = mReserves[reserve_idx];
							mReserves[reserve_idx] = null;
							break;
						}
					}
				}
			}

			List<GameObject> new_reserves = new List<GameObject>(this.mReserves);

			// 削除
			new_reserves.RemoveAll((gameObject) => gameObject == null );
			if (new_reserves.Count <= 0)
			{
				this.mReserves = null;
			}
			else
			{
				this.mReserves = new_reserves.ToArray();
			}
		}
	}
}
