/*
 * Models the skill_balls table, where each row ties an item to a skill and to the footballer it
 * may be given to, and checks whether such a ball can be fitted to an owned footballer. A ball's
 * kind is worked out on each access by comparing skill_ball_type with named game constants, and
 * the kind decides whether the linked skill is read from SkillDataManager or
 * PassiveSkillDataManager via skill_primary_id. The manager finds balls by item id or by skill and
 * footballer, and CheckSkillBallUseableSlot uses those lookups to return a target slot or a
 * negative code, plus the slot whose skill would be overwritten.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class SkillBallData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int item_id;
	public readonly int skill_primary_id;
	public readonly int footballer_id;
	public readonly int skill_ball_type;
	public readonly int normal_slot_no;

	//コンストラクタ
	private SkillBallData()
	{
	}
	protected SkillBallData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	//属性アクセッサー
	public bool IsNormalSkillBall { get { return isNormalSkillBall(); } }
	public bool IsSetplaySkillBall { get { return isSetplaySkillBall(); } }
	public bool IsPassiveSkillBall { get { return isPassiveSkillBall(); } }
	public bool IsTacticsSkillBall { get { return isTacticsSkillBall(); } }
	public string SkillName { get { return getSkillName(); } }
	public SkillData SkillData { get { return getSkillData(); } }
	public PassiveSkillData PassiveSkillData { get { return getPassiveSkillData(); } }
	public TacticsSkillData[] TacticsSkillDatas { get { return getTacticsSkillData(); } }

	// ノーマルスキルボールか？
	protected bool isNormalSkillBall()
	{
		GameConstantData cd = GameConstantDataManager.Get("SKILL_BALL_TYPE_NORMAL");
		// If the constant is missing the check is false; with all four constants missing a ball is
		// none of the kinds and the getters below treat it as non-passive.
		return (cd != null) && (skill_ball_type == cd.intValue);
	}

	// セットプレースキルボールか？
	protected bool isSetplaySkillBall()
	{
		GameConstantData cd = GameConstantDataManager.Get("SKILL_BALL_TYPE_SETPLAY");
		return (cd != null) && (skill_ball_type == cd.intValue);
	}

	// パッシブスキルボールか？
	protected bool isPassiveSkillBall()
	{
		GameConstantData cd = GameConstantDataManager.Get("SKILL_BALL_TYPE_PASSIVE");
		return (cd != null) && (skill_ball_type == cd.intValue);
	}

	// タクティクススキルボールか？
	protected bool isTacticsSkillBall()
	{
		GameConstantData cd = GameConstantDataManager.Get("SKILL_BALL_TYPE_TACTICS");
		return (cd != null) && (skill_ball_type == cd.intValue);
	}

	// スキル名を取得する
	protected string getSkillName()
	{
		// Every kind except passive, including setplay and tactics, takes its name from the active
		// skill table.
		if (!IsPassiveSkillBall)
		{
			return SkillData.name;
		}
		return PassiveSkillData.name;
	}

	// スキルデータを取得する
	protected SkillData getSkillData()
	{
		// Passive balls get null here and non-passive balls get null from getPassiveSkillData, so
		// callers must check which kind they hold.
		if (!IsPassiveSkillBall)
		{
			return SkillDataManager.Get(this.skill_primary_id);
		}
		return null;
	}

	// パッシブスキルデータを取得する
	protected PassiveSkillData getPassiveSkillData()
	{
		if (IsPassiveSkillBall)
		{
			return PassiveSkillDataManager.Get(this.skill_primary_id);
		}
		return null;
	}

	// タクティクススキル・データを取得する
	protected TacticsSkillData[] getTacticsSkillData()
	{
		// Tactics entries are found by the skill's skill_id, not by skill_primary_id; null when
		// the ball is not tactics or its skill row is missing.
		if (IsTacticsSkillBall)
		{
			SkillData skillData = getSkillData();
			if (skillData != null)
			{
				return TacticsSkillDataManager.FindData(skillData.skill_id);
			}
		}
		return null;
	}
}

//------------------------------------------------------------

public class SkillBallDataManager : DataBase.ManagerBase<SkillBallDataManager, SkillBallData>
{
	// エラー値
	public static int ErrorInvalidArgument;			// 引数エラー
	public static int ErrorLevelDeficit;				// レベル不足
	public static int ErrorInvalidTargetPlayer;		// 適用先の選手はもらえない
	public static int ErrorInvalidDuplicateTactics;	// タクティクス停止スキルボール重複

	public SkillBallDataManager()
		: base("skill_balls", 1, false, false, false)
	{
	}

	// アイテムidからスキルボールを探す
	public static SkillBallData GetFromSkillBallItemId(int skillBallItemId)
	{
		// The first row whose item_id matches wins; null rows are skipped and null comes back when
		// nothing matches.
		foreach (SkillBallData sbd in AllData)
		{
			if (sbd != null)
			{
				if (sbd.item_id == skillBallItemId)
				{
					return sbd;
				}
			}
		}

		return null;
	}

	// アクティブかパッシブと、スキルIDから、スキルボールを取得します。
	public static SkillBallData GetFromSkillID( bool passive, int skillId, int footballerId )
	{
		SkillBallData ret = null;
		// Stays -1 when the skill id is unknown, so only a row whose skill_primary_id is -1 could
		// match below.
		int sk_id = -1;

		if(passive)
		{
			PassiveSkillData psd = PassiveSkillDataManager.Get(skillId);
			if(psd!=null) sk_id = psd.id;
		}
		else
		{
			SkillData sd = SkillDataManager.Get(skillId);
			if(sd!=null) sk_id = sd.id;
		}

		foreach (SkillBallData sbd in AllData)
		{
			// The passive flag must agree as well, so a passive lookup never returns an active
			// ball with the same primary id and footballer, nor the reverse.
			if (sbd.skill_primary_id==sk_id && sbd.footballer_id==footballerId && sbd.IsPassiveSkillBall==passive)
			{
				ret = sbd;
				break;
			}
		}

		return ret;
	}

	// master.mdb.skill_balls テーブルのデータを取得し検証正否を返す
	// out overrideTarget .... 上書き停止対象となったスキルボールスロット(1-3)。4がセットプレー、5がP-Skill。
	public static int CheckSkillBallUseableSlot(int skillBallItemId, OwnedFootballerData ownedFootballer, out int overrideTarget)
	{
		// 0 means no held skill clashes with the ball. Results: -1 for an unknown item, a null
		// footballer, a ball for another footballer or a ball of no known kind; -3 when a normal
		// ball's skill_type does not suit the position; -2 when a skill with the same logic id
		// (pattern id for passive) and equal or higher level (gain) is already set; -4 for a
		// tactics skill already held; otherwise 1-3 for a normal or tactics slot, 4 for setplay
		// and 5 for passive.
		overrideTarget = 0;

		// スキルボールのデータリストを使って更新可否判断
		SkillBallData sbd = GetFromSkillBallItemId(skillBallItemId);
		if (sbd == null) {
			return -1; // null
		}
		if (ownedFootballer == null) {
			return -1; // null
		}

		// スキルボールの適応選手と、設定できる選手が異なる場合、検証失敗 
		if (sbd.footballer_id != ownedFootballer.footballer_id)
		{
			return -1; // null
		}

		// FW以外に固有ノーマルスキルボールは設定できない 
		if (sbd.IsNormalSkillBall)
		{
			// Non-FW footballers accept only normal balls whose skill_type is 1, and FW
			// footballers only skill_type 2.
			if (ownedFootballer.commonData.position_id != A.FootballerPosition.FW)
			{
				if (sbd.SkillData.skill_type != 1)
				{
					return -3;
				}
			}
			else
			{
				if (sbd.SkillData.skill_type != 2)
				{
					return -3;
				}
			}
		}

		int slot = -1;

		// シチュエーションスキルの更新判定 
		if (sbd.IsSetplaySkillBall)
		{
			// The footballer's own setplay skill is checked first and the commonData one only if
			// the first check did not already give -2; a same-logic match sets overrideTarget to 4
			// even when the result becomes -2. E.g. new level 3 against held level 3 gives -2,
			// while new level 4 gives slot 4 with overrideTarget 4.
			slot = 4;

			SkillData skillData1 = sbd.SkillData;
			SkillData skillData2 = SkillDataManager.Get(ownedFootballer.setplay_skill_id);

			// 同じlogicIDだった場合判定 
			if (skillData2 != null && skillData1.skill_logic_id == skillData2.skill_logic_id)
			{
				// 停止対象変数の格納
				overrideTarget = slot;

				// 使用中のskill_logic_idと同じスキルボールを使う場合
				if (skillData1.level <= skillData2.level)
				{
					// 新しいスキルボールに上書きされを行わない
					slot = -2;
				}
			}

			// 上記判定でslotが-1じゃなかったらここの判定を実施
			if (slot >= 0)
			{
				// 射程範囲スキルがスキルopen機能で競合しているかを検査
				skillData2 = SkillDataManager.Get(ownedFootballer.commonData.setplay_skill_id);

				// 同じlogicIDだった場合判定 
				if (skillData2 != null && skillData1.skill_logic_id == skillData2.skill_logic_id)
				{
					// 停止対象変数の格納
					overrideTarget = slot;

					// 使用中のskill_logic_idと同じスキルボールを使う場合
					if (skillData1.level <= skillData2.level)
					{
						// 新しいスキルボールに上書きされを行わない
						slot = -2;
					}
				}
			}
		}
		// パッシブスキルの更新判定 
		else if (sbd.IsPassiveSkillBall)
		{
			// Same two-step check as setplay, but rows are matched by passive_skill_pattern_id and
			// compared by gain instead of level.
			slot = 5;

			PassiveSkillData passiveSkillData1 = sbd.PassiveSkillData;
			PassiveSkillData passiveSkillData2 = PassiveSkillDataManager.Get(ownedFootballer.passive_skill_id);

			// 同じパターンIDだった場合を判断
			if (passiveSkillData2 != null && passiveSkillData1.passive_skill_pattern_id == passiveSkillData2.passive_skill_pattern_id)
			{
				// 停止対象変数の格納
				overrideTarget = slot;

				// 使用中のスキルパターンIDと同じスキルボールを使う場合
				if (passiveSkillData1.gain <= passiveSkillData2.gain)
				{
					// 新しいスキルボールに上書きされを行わない
					slot = -2;
				}
			}

			// 上記判定でslotが-1じゃなかったらここの判定を実施
			if (slot >= 0)
			{
				// 射程範囲スキルがスキルopen機能で競合しているかを検査
				passiveSkillData2 = PassiveSkillDataManager.Get(ownedFootballer.commonData.passive_skill_id);

				// 同じパターンIDだった場合を判断
				if (passiveSkillData2 != null && passiveSkillData1.passive_skill_pattern_id == passiveSkillData2.passive_skill_pattern_id)
				{
					// 停止対象変数の格納
					overrideTarget = slot;

					// 使用中のスキルパターンIDと同じスキルボールを使う場合
					if (passiveSkillData1.gain <= passiveSkillData2.gain)
					{
						// 新しいスキルボールに上書きされを行わない
						slot = -2;
					}
				}
			}
		}
		// ノーマルスキルの更新判定 
		else if (sbd.IsNormalSkillBall)
		{
			// normal_slot_no(1-3)からスロット番号へ変換 
			slot = sbd.normal_slot_no;

			// Only the first held slot whose skill shares the logic id counts: a higher new level
			// moves the result to that slot, e.g. a match in skill_id2 gives 2 whatever
			// normal_slot_no says, and an equal or lower level gives -2.
			SkillData skillData1 = sbd.SkillData;

			// OwnedFootballerのスキルを取得 
			int[] targetArray = new int[]
			{
				ownedFootballer.skill_id1,
				ownedFootballer.skill_id2,
				ownedFootballer.skill_id3
			};

			// スロット番号から返設定スキルボール番号へ変換
			for (int i = 0; i < 3; ++i)
			{
				SkillData skillData2 = SkillDataManager.Get(targetArray[i]);

				// 重複判定
				if (skillData2 != null && skillData1.skill_logic_id == skillData2.skill_logic_id)
				{
					// 上書き対象をIndex1から設定するため+1
					overrideTarget = i + 1;

					if (skillData1.level <= skillData2.level)
					{
						// 新しいスキルボールに上書きされを行わない
						slot = -2;
					}
					else
					{
						// 新しいスキルボールに上書きされるので、スキルボールV
						slot = i + 1;
					}
					break;
				}
			}

			// 上記重複判定で重複を見つけられなかった場合は、cost・commonのチェック実施
			if (slot >= 0 && overrideTarget == 0)
			{
				// OwnedFootballerCostスキルを取得 
				targetArray = new int[]
				{
					ownedFootballer.commonData.skill_id1,
					ownedFootballer.commonData.skill_id2,
					ownedFootballer.commonData.skill_id3
				};

				// スロット番号から返設定スキルボール番号へ変換
				for (int i = 0; i < 3; ++i)
				{
					// Reached only when no held skill clashed; the commonData skills are matched
					// the same way and give the same slot numbers.
					SkillData skillData2 = SkillDataManager.Get(targetArray[i]);

					// 重複判定
					if (skillData2 != null && skillData1.skill_logic_id == skillData2.skill_logic_id)
					{
						overrideTarget = i + 1;

						// 使用中のskill_logic_idと同じスキルボールを使う場合
						if (skillData1.level <= skillData2.level)
						{
							// 新しいスキルボールに上書きされを行わない
							slot = -2;
						}
						else
						{
							// 新しいスキルボールが使用されるので、スキルボールV
							slot = i + 1;
						}
						break;
					}
				}
			}
		}
		else if (sbd.IsTacticsSkillBall)
		{
			// normal_slot_no(1-3)からスロット番号へ変換 
			slot = sbd.normal_slot_no;

			SkillData skillData1 = sbd.SkillData;

			// OwnedFootballerのスキルを取得 
			int[] targetArray = new int[]
			{
				ownedFootballer.skill_id1,
				ownedFootballer.skill_id2,
				ownedFootballer.skill_id3
			};

			// Tactics skills are compared by skill_id, not logic id; any held copy gives -4 and
			// leaves overrideTarget at 0, with no level comparison and no commonData check.
			for (int i = 0; i < 3; ++i)
			{
				SkillData skillData2 = SkillDataManager.Get(targetArray[i]);

				// 重複判定(タクティクススキルの場合はlogicIDはすべて１であるため、SkillIDで確認）
				if (skillData1 != null && skillData2 != null && skillData1.skill_id == skillData2.skill_id)
				{
					// タクティクススキルは他のスキルと絶対に共有できないのでエラーにする。
					slot = -4;

					break;
				}
			}
		}

		return slot;
	}
}
