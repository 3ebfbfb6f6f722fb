/*
 * Raises the training levels of an NPC team's ten field players and keeper until one more level
 * would move the team's summed ability total further from a target club power, then spends the
 * remaining gap as one-point changes to single abilities. SetNpcParamCorrection drives the process
 * on an NpcParamCorrectionData: it steps levels through SetFieldPlayerLevel and SetGoalKeeperLevel
 * and measures each step with getTeamPower, which caches per-slot totals in this instance's
 * fields. It then seeds new FieldPlayerCorrectionParam and GoalkeeperCorrectionParam objects with
 * leveled abilities and ranks each field slot's abilities by the formation's position bonus. Next
 * it repeatedly lets setFieldPlayerCorrectParam and setGkParam make weighted random one-point
 * changes until the gap is used up or a full pass changes nothing. The finished objects replace
 * those on the data object.
 */
using UnityEngine;
using System;
using System.Linq;
using PlayerAvatar;

public class NpcParamCorrection
{
	// data
	public class NpcParamCorrectionData
	{
		/// <summary>
		/// Slot-indexed lookup keys for the ten field players; index i lines up with
		/// FieldPlayerLevel[i], FieldPlayerParam[i] and the formation's position_bonus[i].
		/// </summary>
		private int[] m_footballerID = new int[ 10 ];
		private int m_footballerIDKeeper = 0;
		private int m_clubPower = 0;
		private int m_teamPower = 0;
		/// <summary>
		/// The ten elements start as null; SetNpcParamCorrection replaces the whole array with
		/// newly built entries.
		/// </summary>
		private FieldPlayerCorrectionParam[] m_fieldPlayerParam = new FieldPlayerCorrectionParam[ 10 ];
		private GoalkeeperCorrectionParam m_goalkeeperParam = new GoalkeeperCorrectionParam();

		private int[] m_fieldPlayerLevel = new int[ 10 ] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		private int m_goalKeeperLevel = 1;
		private int m_skill1Level = 0;
		private int m_skill2Level = 0;
		private int m_skill3Level = 0;
		private int m_setplaySkillLevel = 0;

		public NpcParamCorrectionData()
		{
		}

		public int[] FootballerID
		{
			get{ return( m_footballerID ); }
			set{ m_footballerID = value; }
		}

		public int FootballerIDKeeper
		{
			get{ return( m_footballerIDKeeper ); }
			set{ m_footballerIDKeeper = value; }
		}

		public int ClubPower
		{
			get{ return( m_clubPower ); }
			set{ m_clubPower = value; }
		}

		public int TeamPower
		{
			get{ return( m_teamPower ); }
			set{ m_teamPower = value; }
		}

		public FieldPlayerCorrectionParam[] FieldPlayerParam
		{
			get{ return( m_fieldPlayerParam ); }
			set{ m_fieldPlayerParam = value; }
		}

		public GoalkeeperCorrectionParam GoalkeeperParam
		{
			get{ return( m_goalkeeperParam ); }
			set{ m_goalkeeperParam = value; }
		}

		public int[] FieldPlayerLevel
		{
			get{ return( m_fieldPlayerLevel ); }
		}

		public int GoalKeeperLevel
		{
			get{ return( m_goalKeeperLevel ); }
		}

		public int Skill1Level
		{
			get{ return( m_skill1Level ); }
			set{ m_skill1Level = value; }
		}

		public int Skill2Level
		{
			get{ return( m_skill2Level ); }
			set{ m_skill2Level = value; }
		}

		public int Skill3Level
		{
			get{ return( m_skill3Level ); }
			set{ m_skill3Level = value; }
		}

		public int SetplaySkillLevel
		{
			get{ return( m_setplaySkillLevel ); }
			set{ m_setplaySkillLevel = value; }
		}

		/// <summary>
		/// Stores a level for slot index, capped above at the UnlimitedLevelMax entry for the
		/// player's rarity_id, and returns the level actually stored. There is no lower bound, and
		/// if the player lookup fails the old level is kept, so a caller adding 1 can read back an
		/// unchanged value. Example: with a cap of 50, a request for 51 stores and returns 50.
		/// </summary>
		public int SetFieldPlayerLevel( int index, int level )
		{
			PcFootballerData footballerData = PcFootballerDataManager.Get( this.FootballerID[ index ] ); 
			if( footballerData != null )
			{
				if( level > FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ] )
				{
					m_fieldPlayerLevel[ index ] = FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ];
				}
				else
				{
					m_fieldPlayerLevel[ index ] = level;
				}
			}	
		
			return m_fieldPlayerLevel[ index ] ;
		}

		/// <summary>
		/// Same capping rule as SetFieldPlayerLevel, applied to the keeper found through
		/// FootballerIDKeeper.
		/// </summary>
		public int SetGoalKeeperLevel( int level )
		{
			PcFootballerData footballerData = PcFootballerDataManager.Get( this.FootballerIDKeeper ); 
			if( footballerData != null )
			{
				if( level > FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ] )
				{
					m_goalKeeperLevel = FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ];
				}
				else
				{
					m_goalKeeperLevel = level;
				}
			}

			return m_goalKeeperLevel;
		}
	}

	// field player param
	public class FieldPlayerCorrectionParam
	{
		/// <summary>
		/// One slot per ParamType value before PARAM_TYPE_MAX, so twelve entries indexed by the
		/// enum's integer values.
		/// </summary>
		private int[] m_param = new int[ (int)ParamType.PARAM_TYPE_MAX ];
		private int m_level = 0;

		public FieldPlayerCorrectionParam()
		{
			return;
		}

		public int[] Param
		{
			get{ return( m_param ); }
			set{ m_param = value; }
		}

		/// <summary>
		/// Caps level at the rarity's UnlimitedLevelMax and fills Param with the player's leveled
		/// abilities, which SetNpcParamCorrection then adjusts one point at a time. If the player
		/// lookup fails nothing changes; if CalcLeveledAbilities returns false the level is stored
		/// but Param keeps its previous values.
		/// </summary>
		public void SetLevel( int pc_footballer_id, int level )
		{
			PcFootballerData pc_footballer_data = PcFootballerDataManager.Get(pc_footballer_id);
			if (pc_footballer_data == null)
			{
				return;
			}


			m_level = level;
			if( m_level > FootballerLevelDataManager.Instance.UnlimitedLevelMax[ pc_footballer_data.rarity_id ] )
			{
				m_level = FootballerLevelDataManager.Instance.UnlimitedLevelMax[ pc_footballer_data.rarity_id ];
			}

			PcFootballerData.AbilityData ability;
			if (PcFootballerData.CalcLeveledAbilities(pc_footballer_data, m_level, out ability, false))
			{
				m_param[(int)ParamType.FINISH] = ability.Finish;
				m_param[(int)ParamType.HEADING] = ability.Heading;
				m_param[(int)ParamType.CONTROL] = ability.Control;
				m_param[(int)ParamType.ASSIST] = ability.Assist;
				m_param[(int)ParamType.VISION] = ability.Vision;
				m_param[(int)ParamType.DEFENSE] = ability.Deffense;
				m_param[(int)ParamType.TACKLE] = ability.Tackle;
				m_param[(int)ParamType.KICK_POWER] = ability.Kick_power;
				m_param[(int)ParamType.KICK_ACCURACY] = ability.Kick_accuracy;
				m_param[(int)ParamType.SPEED] = ability.Speed;
				m_param[(int)ParamType.TOUGHNESS] = ability.Toughness;
				m_param[(int)ParamType.STAMINA] = ability.Stamina;
			}
		}
	}

	// goalkeeper param
	public class GoalkeeperCorrectionParam
	{
		/// <summary>
		/// Six entries indexed by ParamTypeGK; setGkParam uses the same positions for its
		/// base-value array.
		/// </summary>
		public int[] m_param = new int[ (int)ParamTypeGK.PARAM_TYPE_MAX ];
		private int m_level = 0;

		public GoalkeeperCorrectionParam()
		{
			return;
		}

		public int[] Param
		{
			get{ return( m_param ); }
			set{ m_param = value; }
		}

		/// <summary>
		/// Mirrors the field player SetLevel for the six keeper abilities, with the same cap and
		/// the same no-change cases.
		/// </summary>
		public void SetLevel( int pc_footballer_id, int level )
		{
			PcFootballerData pc_footballer_data = PcFootballerDataManager.Get(pc_footballer_id);
			if (pc_footballer_data == null)
			{
				return;
			}

			m_level = level;
			if( m_level > FootballerLevelDataManager.Instance.UnlimitedLevelMax[ pc_footballer_data.rarity_id ] )
			{
				m_level = FootballerLevelDataManager.Instance.UnlimitedLevelMax[ pc_footballer_data.rarity_id ];
			}

			PcFootballerData.AbilityData ability;
			if (PcFootballerData.CalcLeveledAbilities(pc_footballer_data, m_level, out ability, false))
			{
				m_param[(int)ParamTypeGK.TOUGHNESS] = ability.Toughness;
				m_param[(int)ParamTypeGK.SAVING] = ability.Saving;
				m_param[(int)ParamTypeGK.JUMP] = ability.Jump;
				m_param[(int)ParamTypeGK.POSITIONING] = ability.Positioning;
				m_param[(int)ParamTypeGK.REACTION] = ability.Reaction;
				m_param[(int)ParamTypeGK.COACHING] = ability.Coaching;
			}
		}
	
	}

	// param type
	public enum ParamType
	{
		FINISH = 0,
		HEADING,
		CONTROL,
		ASSIST,
		VISION,
		DEFENSE,
		TACKLE,
		KICK_POWER,
		KICK_ACCURACY,
		SPEED,
		TOUGHNESS,
		STAMINA,
		PARAM_TYPE_MAX
	}

	// param type GK
	public enum ParamTypeGK
	{
		TOUGHNESS = 0,
		SAVING,
		JUMP,
		POSITIONING,
		REACTION,
		COACHING,
		PARAM_TYPE_MAX
	}

	// paramプライオリティ
	public struct CorrectParamPriority
	{
		public int mParamType;
		public float mBonusNum;
	}
	
	private static int RANDOM_MAX = 200;
	private static int NPC_PARAMETER_MAX = 200;
	/// <summary>
	/// Row n-1 holds the weights used when n abilities are candidates. Each row adds up to 200, so
	/// a draw from 0 to 199 falls into exactly one bucket, and earlier, higher-ranked positions get
	/// larger shares. Example: with three candidates the row is 100, 60, 40, so the first is picked
	/// for 100 of the 200 values.
	/// </summary>
	private readonly int[][] PARAM_CORRECT_DIRECTION = new int[][]
	{
		new int[]{200},
		new int[]{125, 75},
		new int[]{100, 60, 40},
		new int[]{80, 60, 40, 20},
		new int[]{65, 55, 40, 20, 20},
		new int[]{55, 50, 40, 25, 20, 10},
		new int[]{45, 40, 35, 25, 20, 20, 15},
		new int[]{40, 40, 35, 25, 20, 20, 10, 10},
		new int[]{35, 30, 30, 25, 25, 20, 15, 10, 10},
		new int[]{30, 25, 25, 25, 20, 20, 15, 15, 15, 10},
		new int[]{25, 25, 25, 25, 20, 15, 15, 15, 15, 10, 10},
		new int[]{20, 20, 20, 20, 20, 20, 15, 15, 15, 15, 10, 10},
	};
	/// <summary>
	/// ベースパラの更新方式指定
	/// </summary>
	private bool m_isPlusCorrection = false;
	/// <summary>
	/// Per-slot cache for getTeamPower: the level last seen for each slot and the ability total
	/// computed at that level, so a total is recomputed only when the slot's level changes. The
	/// cache belongs to this instance and is keyed by level alone.
	/// </summary>
	private int m_goalKeeperLevel = 0;
	private int m_goalKeeperTotalParam = 0;
	private int[] m_fieldPlayerLevels = new int[ 10 ];
	private int[] m_fieldPlayerTotalParam = new int[ 10 ];

	public NpcParamCorrection()
	{
		return;
	}

	/// <summary>
	/// NPCパラ補正
	/// </summary>
	/// <param name="npc_param_correction">更新対象のNPCパラ補正情報</param>
	/// <param name="formation">フォーメーション番号</param>
	/// <param name="seed">シード値</param>
	public void SetNpcParamCorrection
		( ref NpcParamCorrectionData npc_param_correction, int formation, int seed )
	{
		// 引数エラーチェック
		if( npc_param_correction == null )
		{
			return;
		}

		// 補正値合計
		int correctSum = 1;

		PcFootballerData footballerData;

		// 育成レベルの更新だけ行う初期NPCパワー作成
		int tmpTeamPower = npc_param_correction.ClubPower - getTeamPower(npc_param_correction);
		int gapValue = 0;
		bool overMaxLvFlg = false;
		// Raises levels round robin, field slots 0 to 9 and then the keeper as slot 10, one level
		// per slot per pass. A step is kept while the absolute gap does not grow; the first step
		// that makes it larger is undone and ends both loops. Example: target 1000 and total 990
		// give gap 10; a step to 1003 gives -3 and is kept because 3 <= 10; a next step to 1012
		// gives -12 and is undone. The loop also stops once every found player is at its cap.
		while( isAllMemberLevelMax(npc_param_correction) == false ) 
		{
			if (overMaxLvFlg)
			{
				break;
			}

			// 選手の育成レベルを1ずつ上げていく
			for( int mp_no = 0; mp_no < 11; ++mp_no )
			{
				// MAXレベルになるまで繰り返し
				if( mp_no == 10 )
				{
					npc_param_correction.SetGoalKeeperLevel( npc_param_correction.GoalKeeperLevel + 1 );
				}
				else 
				{
					npc_param_correction.SetFieldPlayerLevel( mp_no, npc_param_correction.FieldPlayerLevel[ mp_no ] + 1 );
				}

				gapValue = npc_param_correction.ClubPower - getTeamPower(npc_param_correction);
				// 既存のものより近い	
				if( Math.Abs( gapValue ) <= Math.Abs( tmpTeamPower ) ) 
				{
					tmpTeamPower = gapValue;
				}
				else 
				{
					// 一つ戻してループから抜ける
					if( mp_no == 10 )
					{
						npc_param_correction.SetGoalKeeperLevel( npc_param_correction.GoalKeeperLevel - 1 );
					}
					else
					{
						npc_param_correction.SetFieldPlayerLevel( mp_no, npc_param_correction.FieldPlayerLevel[ mp_no ] - 1 );
					}
					overMaxLvFlg = true;
					break;
				}		
			}
		}




		// 更新方式決定
		if( tmpTeamPower >= 0 )
		{
			// A gap of zero or more means the team is at or below target, so abilities are raised;
			// a negative gap switches to lowering them, and its sign is dropped.
			m_isPlusCorrection = false;
		}
		else
		{
			m_isPlusCorrection = true;
			tmpTeamPower = tmpTeamPower * -1;
		}

		// correctSum is the number of one-point ability changes still to make; the helpers
		// decrement it through their ref parameter for each point they apply. Example: a final gap
		// of -7 yields seven one-point reductions.
		correctSum = tmpTeamPower;
		// New objects filled with each player's leveled abilities at the chosen levels when lookup
		// and calculation succeed; otherwise their entries stay zero.
		FieldPlayerCorrectionParam[] fp_correction_param = new FieldPlayerCorrectionParam[ 10 ];
		for( int mp_no = 0; mp_no < 10; ++mp_no )
		{
			if (fp_correction_param[mp_no] == null)
			{
				fp_correction_param[ mp_no ] = new FieldPlayerCorrectionParam();
			}
			fp_correction_param[ mp_no ].SetLevel(
				npc_param_correction.FootballerID[ mp_no ], npc_param_correction.FieldPlayerLevel[ mp_no ] );
		}

		GoalkeeperCorrectionParam gk_correction_param = new GoalkeeperCorrectionParam();
		gk_correction_param.SetLevel(
			npc_param_correction.FootballerIDKeeper, npc_param_correction.GoalKeeperLevel );


		// 補正用パラ
		CorrectParamPriority[][] paramCorrection = new CorrectParamPriority[ 10 ][]; 
		// position_bonus gives one position id per field slot, and that position's bonus table
		// decides which abilities the slot may adjust.
		int[] _pos = FormationDataManager.Get(formation).position_bonus;
		for( int mp_no = 0; mp_no < 10; ++mp_no )
		{
			// Twelve entries in ParamType order, so mParamType is also the index into Param. After
			// the sort below, only abilities with a positive bonus remain, highest bonus first and
			// ties broken by lower type index; the resulting length is the candidate count that
			// selects a weight row.
			paramCorrection[ mp_no ] = new CorrectParamPriority[ 12 ];
			
			PositionBonusData _pos_bonus = PositionBonusDataManager.GetConstantData(_pos[mp_no]);
			
			for( int _no = 0; _no < 12; ++_no )
			{
				paramCorrection[ mp_no ][ _no ] = new CorrectParamPriority();
				paramCorrection[ mp_no ][ _no ].mParamType = _no;
			}

			paramCorrection[ mp_no ][ 0 ].mBonusNum = _pos_bonus.finish ;					// 得点力		
			paramCorrection[ mp_no ][ 1 ].mBonusNum = _pos_bonus.heading ;					// 高打点
			paramCorrection[ mp_no ][ 2 ].mBonusNum = _pos_bonus.control ;					// キープ力
			paramCorrection[ mp_no ][ 3 ].mBonusNum = _pos_bonus.assist ;					// 突破力
			paramCorrection[ mp_no ][ 4 ].mBonusNum = _pos_bonus.vision ;					// パス出し力
			paramCorrection[ mp_no ][ 5 ].mBonusNum = _pos_bonus.defense ;					// 守備力
			paramCorrection[ mp_no ][ 6 ].mBonusNum = _pos_bonus.tackle ;					// タックル力
			paramCorrection[ mp_no ][ 7 ].mBonusNum = _pos_bonus.kick_power ;				// 威力
			paramCorrection[ mp_no ][ 8 ].mBonusNum = _pos_bonus.kick_accuracy ;			// 精度
			paramCorrection[ mp_no ][ 9 ].mBonusNum = _pos_bonus.speed ;					// スピード
			paramCorrection[ mp_no ][ 10 ].mBonusNum = _pos_bonus.toughness ;
			paramCorrection[ mp_no ][ 11 ].mBonusNum = _pos_bonus.stamina ;					// 走行能力

			// ポジションボーナスで降順にソートし、次にパラメータ種別でソートしたうえで、ボーナスが0以下のものを除去
			paramCorrection[ mp_no ] = (from param in paramCorrection[ mp_no ].ToList<CorrectParamPriority>() orderby param.mBonusNum descending 
			            				select param).ThenBy((param) => (param.mParamType)).Where( 
												param => param.mBonusNum > 0.0f ).ToArray();
		}

		// 乱数制御
		System.Random rng = null;
		// With a positive seed the draws repeat for the same seed and inputs; otherwise null is
		// passed to RandomUtil.Range.
		if( seed > 0 )
		{
			rng = new System.Random( seed );
		}

		PcFootballerData footballerGkData;


		// Each pass gives every field player with data one chance at a one-point change, then
		// gives the keeper one chance, stopping as soon as correctSum reaches zero. If a whole
		// pass leaves correctSum unchanged, nothing could be changed, and the loop ends with part
		// of the gap unspent.
		while(true)
		{
			int loop_before = correctSum;

			// フィールドプレイヤー用補正値計算
			for( int _i = 0; _i < 10; _i ++ )
			{
				if(correctSum == 0)
				{
					break;
				}
	
				footballerData = PcFootballerDataManager.Get( npc_param_correction.FootballerID[_i] );
				if( footballerData == null ) continue;
				
				// 0～200の乱数を取得
				int rndAnchoke = RandomUtil.Range(0, 200, rng);
				// The priority array for slot _i comes from the same position index, so
				// fp_correction_param, FootballerID and paramCorrection must stay aligned by slot.
				setFieldPlayerCorrectParam( fp_correction_param[ _i ], rndAnchoke, footballerData, paramCorrection[ _i ], ref correctSum );
			}
			
			if( correctSum == 0 )
			{
				break;
			}

			// ゴールキーパー用補正値計算
			footballerGkData = PcFootballerDataManager.Get( npc_param_correction.FootballerIDKeeper );
			// The keeper's value is drawn even when its data lookup fails, so the sequence of
			// seeded draws is the same in both cases.
			int rndGK = RandomUtil.Range(0, 200, rng);
			if( footballerGkData != null ) setGkParam( gk_correction_param, rndGK, footballerGkData, ref correctSum);

			if (loop_before == correctSum)
			{
				break;
			}
		}



		// The data object's previous parameter objects are replaced, not merged.
		npc_param_correction.FieldPlayerParam = fp_correction_param;
		npc_param_correction.GoalkeeperParam = gk_correction_param;
	}

	/// <summary>
	/// フィールドプレイヤー補正値算出
	/// </summary>
	/// <param name="fp_correction">フィールドプレイヤー用パラの補正情報</param>
	/// <param name="rnd">乱数の値</param>
	/// <param name="npc_data">NPCのデータ</param>
	/// <param name="priority">補正するパラの優先順</param>
	/// <param name="loop">ループ回数</param>
	private void setFieldPlayerCorrectParam( FieldPlayerCorrectionParam fp_correction, int rnd, PcFootballerData npc_data, CorrectParamPriority[] priority, ref int loop )
	{
		// リザルト画面は更新前のレベルで計算されているので
		int[]parame = new int[]
		{
			npc_data.UnlevelAbilityFinish,
			npc_data.UnlevelAbilityHeading,			
			npc_data.UnlevelAbilityControl,		 	
			npc_data.UnlevelAbilityAssist,	 			
			npc_data.UnlevelAbilityVision,		 		
			npc_data.UnlevelAbilityDeffense,		
			npc_data.UnlevelAbilityTackle,	 			
			npc_data.UnlevelAbilityKickPower,			
			npc_data.UnlevelAbilityKickAccuracy,			 	
			npc_data.UnlevelAbilitySpeed,	 				
			npc_data.UnlevelAbilityToughness,		 		
			npc_data.UnlevelAbilityStamina
		 };

		// The limit checks below add each ability's unleveled base value to the current Param
		// entry, which SetLevel filled with the leveled value and earlier passes have adjusted.
		int _point = rnd;
		int _num = priority.Length;

		// Only candidate counts of 1 to 11 go on. With 12 candidates the method returns; with 0,
		// both loops below run zero times. In either case nothing changes and loop is untouched.
		if(_num < 0 || _num >= (int)ParamType.PARAM_TYPE_MAX)
		{
			return;
		}

		// どのポジショパラから選べばいいか
		int _pointPos = 0;
		// Walks the weight row for _num candidates, subtracting each weight until the remaining
		// draw falls inside one. Example: _num 3 (weights 100, 60, 40) and rnd 130: 130 is not
		// below 100, leaving 30, which is below 60, so the second candidate is picked. A draw at
		// or above the row total leaves the pick at the first candidate.
		for( int _i = 0; _i < _num; ++_i )
		{
			if( _point < PARAM_CORRECT_DIRECTION[_num-1][_i] )
			{
				_pointPos = _i;
				break;
			}
			
			_point -= PARAM_CORRECT_DIRECTION[_num-1][_i];
		}

		// Tries at most _num candidates, starting at the picked one and stepping backwards with
		// wraparound, so from index 0 with five candidates the order is 0, 4, 3, 2, 1. The first
		// candidate still inside its limit gets the one-point change and consumes one unit of
		// loop.
		for( int i = 0; i < _num; i++ )
		{
			if (!m_isPlusCorrection)
			{
				// 全部200を超えたらダメぽ
				if (parame[priority[_pointPos].mParamType] + fp_correction.Param[priority[_pointPos].mParamType] < 200)
				{
					// Raising happens only while base plus current value is below 200, so the sum
					// can reach 200 but not pass it.
					fp_correction.Param[priority[_pointPos].mParamType]++;
					loop--;
					break;
				}
			}
			else
			{
				// Lowering happens only while base plus current value is above 1, so this step
				// never takes the sum below 1.
				if (parame[priority[_pointPos].mParamType] + fp_correction.Param[priority[_pointPos].mParamType] > 1)	//ResultDemoに送るデータ入れる時にSetRankKeyRangeしているので
				{
					fp_correction.Param[priority[_pointPos].mParamType]--;
					loop--;
					break;
				}
			}
			_pointPos = (_num + _pointPos - 1) % _num;
		}
	}

	/// <summary>
	/// ゴールキーパー補正値算出
	/// </summary>
	/// <param name="rnd">乱数の値</param>
	/// <param name="gk_correction">ゴールキーパー用パラの補正情報</param>
	/// <param name="npc_data">NPCのデータ</param>
	/// <param name="loop">ループ回数</param>
	private void setGkParam( GoalkeeperCorrectionParam gk_correction, int rnd, PcFootballerData npc_data, ref int loop )
	{
		// The six base values are in ParamTypeGK order, so _pointPos indexes both this array and
		// Param directly, with no position ranking.
		int[] base_parame = new int[]{	npc_data.UnlevelAbilityToughness, 
										npc_data.UnlevelAbilitySaving, 
										npc_data.UnlevelAbilityJump, 
										npc_data.UnlevelAbilityPositioning, 
										npc_data.UnlevelAbilityReaction, 
										npc_data.UnlevelAbilityCoaching}; 
		
		int _point = rnd;
		// Always six candidates, so the weights come from row 5: 55, 50, 40, 25, 20, 10. Example:
		// rnd 120 passes 55 and then 50, leaving 15, which is below 40, so JUMP is picked.
		int _num = (int)ParamTypeGK.PARAM_TYPE_MAX;
		
		// どのポジショパラから選べばいいか
		int _pointPos = 0;
		for( int _i = 0; _i < _num; ++_i )
		{
			if( _point < PARAM_CORRECT_DIRECTION[_num-1][_i] )
			{
				_pointPos = _i;
				break;
			}
			
			_point -= PARAM_CORRECT_DIRECTION[_num-1][_i];
		}

		for( int i = 0; i < _num; i++ )
		{
			if (!m_isPlusCorrection)
			{
				// 全部200を超えたらダメぽ
				if( base_parame[ _pointPos ] + gk_correction.Param[ _pointPos ] < 200 )
				{
					// Same limits and backward wraparound as the field player version: raise while
					// the sum is below 200, lower while it is above 1.
					gk_correction.Param[ _pointPos ] ++;
					loop--;
					break;
				}
			}
			else
			{
				if (base_parame[_pointPos] + gk_correction.Param[_pointPos] > 1)	//ResultDemoに送るデータ入れる時にSetRankKeyRangeしているので
				{
					gk_correction.Param[_pointPos] --;
					loop--;
					break;
				}
			}
			_pointPos = ( _num + _pointPos - 1 ) % _num;
		}
	}

	/// <summary>
	/// NPCの育成レベルが全部マックスになったかどうか
	/// </summary>
	/// <returns>The all member level max.</returns>
	private bool isAllMemberLevelMax( NpcParamCorrectionData npc_param_correction )
	{
		// 引数チェック
		if( npc_param_correction == null )
		{
			// A null argument counts as all at max, so the level-raising loop does not run.
			return true;
		}

		PcFootballerData footballerData = null;
		for( int _i = 0; _i < 10; _i++ )
		{
			footballerData = PcFootballerDataManager.Get( npc_param_correction.FootballerID[_i] );

			// Slots whose player cannot be found are ignored, so a team with no valid players
			// counts as fully leveled.
			if( footballerData == null ) continue;
			if( npc_param_correction.FieldPlayerLevel[ _i ] < FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ] ) 
			{
				return false;
			}
		}
	
		footballerData = null;
		footballerData = PcFootballerDataManager.Get( npc_param_correction.FootballerIDKeeper );
		if( footballerData != null )
		{
			if( npc_param_correction.GoalKeeperLevel < FootballerLevelDataManager.Instance.UnlimitedLevelMax[ footballerData.rarity_id ] ) 
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// チームパワーを求める
	/// </summary>
	/// <returns>The team power.</returns>
	/// <param name="npc_param_correction">NPCパラ補正情報</param>
	private int getTeamPower( NpcParamCorrectionData npc_param_correction )
	{
		// 引数チェック
		if( npc_param_correction == null )
		{
			return 0;
		}

		int team_power = 0;
		int total_para = 0;

		PcFootballerData footballerData = null;


		// フィールドプレイヤーのトータルパラ加算 ---------------------------------------------
		for( int _i = 0; _i < 10; _i++ )
		{
			 // Recomputes a slot's total only when its level differs from the cached one. The
			 // cache starts at level 0 while data levels start at 1, so the first call fills every
			 // slot whose player exists. The cache is not keyed by footballer ID, so a reused
			 // instance seeing the same levels returns the earlier totals.
			 if (m_fieldPlayerLevels[_i] != npc_param_correction.FieldPlayerLevel[_i])
			 {
				m_fieldPlayerLevels[_i] = npc_param_correction.FieldPlayerLevel[_i];
				footballerData = PcFootballerDataManager.Get(npc_param_correction.FootballerID[_i]);

				// When the lookup fails, continue also skips the addition below, so the slot adds
				// nothing on this call; later calls with an unchanged level add its cached total.
				if(footballerData == null ) continue;

				PcFootballerData.AbilityData ability;
				// The leveled abilities computed with the last argument true are summed; if that
				// calculation fails, the player's NPC total is used instead.
				if (PcFootballerData.CalcLeveledAbilities(footballerData, npc_param_correction.FieldPlayerLevel[_i], out ability, true))
				{
					m_fieldPlayerTotalParam[_i] = ability.Sum;
				}
				else
				{
					m_fieldPlayerTotalParam[_i] = footballerData.GetNpcFieldPlayerTotalParam();
				}
			 }
			total_para += m_fieldPlayerTotalParam[_i];
		} 
		//---------------------------------------------------------------------------------------

		footballerData = null;

		// GKのトータルパラ加算 -----------------------------------------------------------------
		if (m_goalKeeperLevel != npc_param_correction.GoalKeeperLevel)
		{
			// Works like the field slots, except that a failed lookup still adds the previously
			// cached keeper total below.
			m_goalKeeperLevel = npc_param_correction.GoalKeeperLevel;
			footballerData = PcFootballerDataManager.Get(npc_param_correction.FootballerIDKeeper);
			if(footballerData != null)
			{
				// リザルトでは左記で基礎パラのみ取得しているので、スキルは乗せない
				PcFootballerData.AbilityData ability;
				if (PcFootballerData.CalcLeveledAbilities(footballerData, npc_param_correction.GoalKeeperLevel, out ability, true))
				{			
					m_goalKeeperTotalParam = ability.Sum;
				}
				else
				{
					m_goalKeeperTotalParam = footballerData.GetNpcGoalKeeperTotalParam();
				}
			}
		}

		total_para += m_goalKeeperTotalParam;

		//---------------------------------------------------------------------------------------

		team_power += total_para;

		// Team power is the plain sum of the ten field totals and the keeper total, with no
		// position weighting.
		return team_power;
	}
}
