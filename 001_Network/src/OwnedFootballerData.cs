/*
 * Holds one owned footballer: JSON fills id, type, level, raw abilities, skill slots and trade and
 * present flags, and a Setup call then looks up master data to derive the non-serialized fields.
 * SetupMyTeam, SetupOtherTeam, SetupHelper and SetupMaxFootballer each end in SetupCommon, which
 * clears pcData, commonData, levelData, levelMax and dynamicData and rebuilds them from
 * footballer_id, rarity and level; AfterSetup and ParamCopyFrom route there too. The leveled
 * Ability properties, the totals, avatar creation and the GoalKeeper and FieldPlayer fillers read
 * those derived fields, so a Setup call must come first. NPC correction can rewrite skill slots,
 * and gift or gacha records set the present and trade flags.
 */
using System;
using System.Linq;
using UnityEngine;

[JsonSerializable]
public class OwnedFootballerData : IDataAfterSetup
{
    /// <summary>
    /// Key for OpponentData's dictionary and half of OwnedFootballerID.
    /// </summary>
    public readonly long id;
    [JsonNonSerializedAttribute]
    public int user_id;
    public readonly OwnedFootballerType footballer_type;
    public readonly int footballer_id;
    public int level;
    public int level_experience;
    public long experience;
    public int limit_break;
    public int is_trade;
    public int ability_bonus_point;
    public int ability_finish;
    public int ability_heading;
    public int ability_control;
    public int ability_assist;
    public int ability_vision;
    public int ability_deffense;
    public int ability_tackle;
    public int ability_kick_power;
    public int ability_kick_accuracy;
    public int ability_speed;
    public int ability_toughness;
    public int ability_stamina;
    public int ability_saving;
    public int ability_jump;
    public int ability_positioning;
    public int ability_reaction;
    public int ability_coaching;
    public int skill_id1;
    public int skill_id2;
    public int skill_id3;
    public int setplay_skill_id;
    public int passive_skill_id;
    public int skill_ball_item_id1;
    public int skill_ball_item_id2;
    public int skill_ball_item_id3;
    public int setplay_skill_ball_item_id;
    public int passive_skill_ball_item_id;
    public int other_uniform_number;
    public int other_trade;
    public int other_is_cup_helper;
    public int other_protect;
    public int other_abroad;
    public int other_can_present;
    public int other_can_trade;
    public string other_user_footballer_name;
    public int awake_level;
    /// <summary>
    /// SetupCommon fills this only for Pc footballers; Npc footballers get commonData from the same
    /// table while this stays null.
    /// </summary>
    [JsonNonSerializedAttribute]
    public PcFootballerData pcData;
    [JsonNonSerializedAttribute]
    public CommonFootballerData commonData;
    [JsonNonSerializedAttribute]
    public DynamicFootballerData dynamicData;
    [JsonNonSerializedAttribute]
    public FootballerLevelData levelData;
    /// <summary>
    /// Fallback read by LimitedLevelMax when no level row matches the current rarity and limit
    /// break; SetupCommon writes it through the LimitedLevelMax setter.
    /// </summary>
    [JsonNonSerializedAttribute]
    public int levelMax;
    /// <summary>
    /// This and the next field record the level and limit break that m_leveledAbilities was
    /// computed for; calcLeveledAbility reuses the cached array only while both still match.
    /// </summary>
    [JsonNonSerializedAttribute]
    private int m_abilityCalcLevel;
    [JsonNonSerializedAttribute]
    private int m_abilityCalcLimitBreak;
    [JsonNonSerializedAttribute]
    private PcFootballerData.AbilityData m_leveledAbilities;
    public static readonly int LEVEL_1 = 1;

    public OwnedFootballerData() { }

    public OwnedFootballerData(long _id, int _user_id, OwnedFootballerType _type, int _footballer_id)
    {
        this.id = _id;
        this.user_id = _user_id;
        this.footballer_type = _type;
        this.footballer_id = _footballer_id;
    }

    /// <summary>
    /// Built fresh on each read, so it reflects the current user_id, which JSON loading leaves
    /// unset.
    /// </summary>
    public OwnedFootballerID OwnedFootballerID
    {
        get
        {
            return new OwnedFootballerID(this.user_id, this.id);
        }
    }

    public int LimitedLevelMax
    {
        get
        {
            // Before setup there is no rarity to look up, so the cap reads as 1.
            if (this.commonData == null)
            {
                return 1;
            }
            int maxLevel = this.levelMax;
            // Picks the highest level among rows for this rarity and limit break; e.g. rows for
            // rarity 4 at limit break 2 spanning levels 1 to 60 give 60. The whole table is
            // scanned on every read.
            FootballerLevelData footballerLevelData = (from dto in DataBase.ManagerBase <FootballerLevelDataManager, FootballerLevelData>.AllData
            where dto.rarity_id == this.commonData.rarity_id && dto.limit_break_number == this.limit_break
            orderby dto.level descending
            select dto).FirstOrDefault<FootballerLevelData>();
            if (footballerLevelData != null)
            {
                maxLevel = footballerLevelData.level;
            }
            return maxLevel;
        }
        // Stores only the fallback; the getter still prefers a matching level row, so reading back
        // can return a different value from the one written.
        set
        {
            this.levelMax = value;
        }
    }

	/// <summary>
	/// Rarity's total bonus points plus the awake bonus per awake level; e.g. a total of 120, a
	/// constant of 5 and awake_level 2 give 130. Needs commonData, so a Setup call must have run.
	/// </summary>
	public int GetMaxAllocatableAbility()
	{
		int total = FootballerLevelDataManager.GetTotalBonusPoint(commonData.rarity_id);
		int point = GameConstantDataManager.Get("AWAKE_ABILITY_BONUS_POINT").intValue;
		total += point * awake_level;
		return total;
    }

    /// <summary>
    /// Returns one entry of the leveled ability array, computing the whole array once per level and
    /// limit-break pair and reusing it for later reads of any ability. When CalcLeveledAbilities
    /// fails, the stamps are zeroed so the next read retries, and the given unleveled value is
    /// returned instead.
    /// </summary>
    private int calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex ability_index, int unlevel_ability_value)
    {
        if (this.m_abilityCalcLevel == this.level && this.m_abilityCalcLimitBreak == this.limit_break && this.m_leveledAbilities != null)
        {
            return this.m_leveledAbilities.Abilities[(int)ability_index];
        }
        // The out argument writes straight into the cache field, before success is known.
        if (!PcFootballerData.CalcLeveledAbilities(this.pcData, this.level, out this.m_leveledAbilities, true, this.limit_break))
        {
            this.m_abilityCalcLevel = 0;
            this.m_abilityCalcLimitBreak = 0;
            return unlevel_ability_value;
        }
        this.m_abilityCalcLevel = this.level;
        this.m_abilityCalcLimitBreak = this.limit_break;
        return this.m_leveledAbilities.Abilities[(int)ability_index];
    }

    /// <summary>
    /// Leveled value, or 0 before setup. Every Ability property below follows this shape, passing
    /// its own index and the matching unleveled value from commonData as the fallback for a failed
    /// calculation.
    /// </summary>
    public int AbilityFinish
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.FINISH, this.commonData.UnlevelAbilityFinish);
        }
    }

    public int AbilityHeading
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.HEADING, this.commonData.UnlevelAbilityHeading);
        }
    }

    public int AbilityControl
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.CONTROL, this.commonData.UnlevelAbilityControl);
        }
    }

    public int AbilityAssist
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.ASSIST, this.commonData.UnlevelAbilityAssist);
        }
    }

    public int AbilityVision
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.VISION, this.commonData.UnlevelAbilityVision);
        }
    }

    public int AbilityDeffense
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.DEFFENSE, this.commonData.UnlevelAbilityDeffense);
        }
    }

    public int AbilityTackle
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.TACKLE, this.commonData.UnlevelAbilityTackle);
        }
    }

    public int AbilityKickPower
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.KICK_POWER, this.commonData.UnlevelAbilityKickPower);
        }
    }

    public int AbilityKickAccuracy
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.KICK_ACCURACY, this.commonData.UnlevelAbilityKickAccuracy);
        }
    }

    public int AbilitySpeed
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.SPEED, this.commonData.UnlevelAbilitySpeed);
        }
    }

    public int AbilityToughness
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.TOUGHNESS, this.commonData.UnlevelAbilityToughness);
        }
    }

    public int AbilityStamina
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.STAMINA, this.commonData.UnlevelAbilityStamina);
        }
    }

    public int AbilitySaving
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.SAVING, this.commonData.UnlevelAbilitySaving);
        }
    }

    public int AbilityJump
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.JUMP, this.commonData.UnlevelAbilityJump);
        }
    }

    public int AbilityPositioning
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.POSITIONING, this.commonData.UnlevelAbilityPositioning);
        }
    }

    public int AbilityReaction
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.REACTION, this.commonData.UnlevelAbilityReaction);
        }
    }

    public int AbilityCoaching
    {
        get
        {
            if (this.commonData == null)
            {
                return 0;
            }
            return this.calcLeveledAbility(PcFootballerData.AbilityData.AbilityIndex.COACHING, this.commonData.UnlevelAbilityCoaching);
        }
    }

    /// <summary>
    /// ParamCopyFrom calls this after copying; it rebuilds derived data at the current level.
    /// </summary>
    public void AfterSetup()
    {
        this.SetupMyTeam();
    }

    /// <summary>
    /// A _level of 0 keeps the stored level; any other value replaces it before the lookups, so
    /// levelData follows the new level.
    /// </summary>
    public void SetupMyTeam(int _level = 0)
    {
        if (_level != 0)
        {
            this.level = _level;
        }
        this.SetupCommon();
    }

    /// <summary>
    /// Same steps as SetupMyTeam.
    /// </summary>
    public void SetupOtherTeam(int _level = 0)
    {
        if (_level != 0)
        {
            this.level = _level;
        }
        this.SetupCommon();
    }

    /// <summary>
    /// Same steps as SetupMyTeam.
    /// </summary>
    public void SetupHelper(int _level = 0)
    {
        if (_level != 0)
        {
            this.level = _level;
        }
        this.SetupCommon();
    }

	/// <summary>
	/// Copies level and the seventeen stored ability values from the max row, then rebuilds derived
	/// data; with a null row only the rebuild runs, on the current level.
	/// </summary>
	public void SetupMaxFootballer(MaxFootballerData max) {
		if (max != null) {
			this.level = max.level;
			this.ability_finish = max.ability_finish;
			this.ability_heading = max.ability_heading;
			this.ability_control = max.ability_control;
			this.ability_assist = max.ability_assist;
			this.ability_vision = max.ability_vision;
			this.ability_deffense = max.ability_deffense;
			this.ability_tackle = max.ability_tackle;
			this.ability_kick_power = max.ability_kick_power;
			this.ability_kick_accuracy = max.ability_kick_accuracy;
			this.ability_speed = max.ability_speed;
			this.ability_toughness = max.ability_toughness;
			this.ability_stamina = max.ability_stamina;
			this.ability_saving = max.ability_saving;
			this.ability_jump = max.ability_jump;
			this.ability_positioning = max.ability_positioning;
			this.ability_reaction = max.ability_reaction;
			this.ability_coaching = max.ability_coaching;
		}
		this.SetupCommon();
	}

	/// <summary>
	/// Raw stored values, not leveled ones, in field declaration order from finish to coaching: 17
	/// entries.
	/// </summary>
	public int[] GetAbilityArray()
    {
        return new int[]{
            this.ability_finish,
            this.ability_heading,
            this.ability_control,
            this.ability_assist,
            this.ability_vision,
            this.ability_deffense,
            this.ability_tackle,
            this.ability_kick_power,
            this.ability_kick_accuracy,
            this.ability_speed,
            this.ability_toughness,
            this.ability_stamina,
            this.ability_saving,
            this.ability_jump,
            this.ability_positioning,
            this.ability_reaction,
            this.ability_coaching
        };
    }

    /// <summary>
    /// Applies a gift box entry: the target type picks either a level from cnt or a max-footballer
    /// row, then the sub type and the present reason set the trade and present flags.
    /// </summary>
    public void SetupUserBox(UserBox user_box)
    {
        bool loadedPresentReasons = false;
        // Each master table is loaded only when empty, and that is recorded, so the resets at the
        // end undo only loads made by this call and leave data loaded earlier in place.
        if (DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Count == 0L)
        {
            DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Instance.Load(-1);
            loadedPresentReasons = true;
        }
        bool loadedMaxFootballers = false;
        if (DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.Count == 0L)
        {
            DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.Instance.Load(-1);
            loadedMaxFootballers = true;
        }
        if (user_box != null)
        {
			int target_type_pc = GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue;
			int target_type_max = GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue;

			PresentReasonsData present_reasons = DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Get(user_box.present_reason_id);
			// For a PC target, cnt is passed as the level, so a cnt of 0 keeps the current level.
			if (user_box.target_type == target_type_pc) {
				this.SetupMyTeam(user_box.cnt);
			}
			else if (user_box.target_type == target_type_max) {
				MaxFootballerData max = MaxFootballerDataManager.Get(user_box.target_value);
				this.SetupMaxFootballer(max);
			}
			
			// A sub type of 2 marks the footballer as a trade one; any other value clears the
			// flag.
			if (user_box.target_sub_type != null  &&  user_box.target_sub_type == 2) {
				this.other_trade = 1;
            }
            else {
                this.other_trade = 0;
            }

			// A reason with can_gift 0 blocks both present and trade; otherwise both are allowed
			// only when pcData was found, and if neither holds the flags keep their values.
			if (present_reasons != null && present_reasons.can_gift == 0) {
				this.other_can_present = 0;
				this.other_can_trade = 0;
			}
			else if (this.pcData != null) {
				this.other_can_present = 1;
				this.other_can_trade = 1;
			}
		}
        // The resets come after every lookup above, including the MaxFootballerDataManager lookup,
        // which reads the table loaded at the start.
        if (loadedPresentReasons && DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.IsExistInstance)
        {
            DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Instance.Reset();
        }
        if (loadedMaxFootballers && DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.IsExistInstance)
        {
            DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.Instance.Reset();
        }
    }

    /// <summary>
    /// Same target handling as SetupUserBox, using ScoutScene's type values; a null max row skips
    /// setup entirely, leaving derived fields as they were. The flags depend only on my_ticket:
    /// true blocks present and trade, false allows both.
    /// </summary>
    public void SetupUserGachaResult(GachaResult result, bool my_ticket = false)
    {
        if (result != null)
        {
			if(result.target_type == ScoutScene.TargetTypePcFootballer)
			{
				this.SetupMyTeam(result.cnt);
			}
			else if(result.target_type == ScoutScene.TargetTypeMaxFootballer)
			{
				MaxFootballerData max = MaxFootballerDataManager.Get(result.target_value);
				if(max != null)
				{
					this.SetupMaxFootballer(max);
				}
			}
            if (my_ticket)
            {
                this.other_can_present = 0;
                this.other_can_trade = 0;
            }
            else
            {
                this.other_can_present = 1;
                this.other_can_trade = 1;
            }
        }
    }

    /// <summary>
    /// Clears all derived fields first, so an unknown footballer_id leaves them null and levelMax 0
    /// rather than holding values from an earlier setup. Pc sets both pcData and commonData, Npc
    /// sets only commonData, and any other type throws.
    /// </summary>
    private void SetupCommon()
    {
        this.pcData = null;
        this.commonData = null;
        this.dynamicData = null;
        this.levelData = null;
        this.levelMax = 0;
        if (this.footballer_type == OwnedFootballerType.Pc)
        {
            this.pcData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(this.footballer_id);
            this.commonData = this.pcData;
        }
        else
        {
            if (this.footballer_type != OwnedFootballerType.Npc)
            {
                throw new Exception("OwnedFootballerData#SetupCommon wrong footballer_type=" + this.footballer_type);
            }
            this.commonData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(this.footballer_id);
        }
        if (this.commonData != null)
        {
            // levelData is the row for this rarity at the current level; the LimitedLevelMax
            // setter stores the rarity's unlimited cap as levelMax, and dynamicData is built last,
            // after the other derived fields are set.
            this.levelData = FootballerLevelDataManager.Get(this.commonData.rarity_id, this.level);
            this.LimitedLevelMax = DataBase.ManagerBase<FootballerLevelDataManager, FootballerLevelData>.Instance.UnlimitedLevelMax[this.commonData.rarity_id];
            this.dynamicData = new DynamicFootballerData(this);
        }
    }

    public override string ToString()
    {
        return JsonHandler.ToPrettyJson(this);
    }

    /// <summary>
    /// Copies progress, abilities, skills and flags; user_id, other_is_cup_helper, other_protect,
    /// other_abroad and other_user_footballer_name are also left unchanged. A null src does
    /// nothing, not even the rebuild.
    /// </summary>
    public void ParamCopyFrom(OwnedFootballerData src)
    {
        if(src != null)
        {
            this.level                      = src.level;
            this.experience                 = src.experience;
            this.level_experience           = src.level_experience;
            this.limit_break                = src.limit_break;
            this.is_trade                   = src.is_trade;
            this.ability_bonus_point        = src.ability_bonus_point;
            this.ability_finish             = src.ability_finish;
            this.ability_heading            = src.ability_heading;
            this.ability_control            = src.ability_control;
            this.ability_assist             = src.ability_assist;
            this.ability_vision             = src.ability_vision;
            this.ability_deffense           = src.ability_deffense;
            this.ability_tackle             = src.ability_tackle;
            this.ability_kick_power         = src.ability_kick_power;
            this.ability_kick_accuracy      = src.ability_kick_accuracy;
            this.ability_speed              = src.ability_speed;
            this.ability_toughness          = src.ability_toughness;
            this.ability_stamina            = src.ability_stamina;
            this.ability_saving             = src.ability_saving;
            this.ability_jump               = src.ability_jump;
            this.ability_positioning        = src.ability_positioning;
            this.ability_reaction           = src.ability_reaction;
            this.ability_coaching           = src.ability_coaching;
            this.skill_id1                  = src.skill_id1;
            this.skill_id2                  = src.skill_id2;
            this.skill_id3                  = src.skill_id3;
            this.setplay_skill_id           = src.setplay_skill_id;
            this.passive_skill_id           = src.passive_skill_id;
            this.skill_ball_item_id1        = src.skill_ball_item_id1;
            this.skill_ball_item_id2        = src.skill_ball_item_id2;
            this.skill_ball_item_id3        = src.skill_ball_item_id3;
            this.setplay_skill_ball_item_id = src.setplay_skill_ball_item_id;
            this.passive_skill_ball_item_id = src.passive_skill_ball_item_id;
            this.other_uniform_number       = src.other_uniform_number;
            this.other_trade                = src.other_trade;
            this.other_can_present          = src.other_can_present;
            this.other_can_trade            = src.other_can_trade;
            this.awake_level				= src.awake_level;

            // Rebuilds derived data for the copied level. id, type and footballer_id are not
            // copied.
            this.AfterSetup();
        }
    }
    
    /// <summary>
    /// Sums the dynamic stats for the position: eight for a goalkeeper, twelve for the others.
    /// Returns 0 until SetupCommon has found master data, since dynamicData exists only then.
    /// </summary>
    public int GetTotal()
    {
        int total = 0;
        if (this.commonData != null && this.dynamicData != null)
        {
            //ポジション依存の取得方法処理
            if (commonData.position_id == A.FootballerPosition.GK)
            {
                total = dynamicData.jump
                    + dynamicData.saving
                    + dynamicData.defense
                    + dynamicData.toughness
                    + dynamicData.stamina
                    + dynamicData.positioning
                    + dynamicData.reaction
                    + dynamicData.coarching;
			}
            else
            {
                total = dynamicData.kick_power
                    + dynamicData.kick_accuracy
                    + dynamicData.heading
                    + dynamicData.finish
                    + dynamicData.assist
                    + dynamicData.control
                    + dynamicData.defense
                    + dynamicData.speed
                    + dynamicData.toughness
                    + dynamicData.stamina
                    + dynamicData.vision
                    + dynamicData.tackle;
            }
        }
        return total;
    }

    //スキル・装備で計算する（スキル入れ替え表示用）
    public int GetTotalBoost(PassiveSkill skill)
    {
        // Returns the gain from skill: the same stats as GetTotal, each passed through
        // skill.Boosted, minus the unboosted total; e.g. a boosted 460 against 430 gives 30. skill
        // must be non-null when data is present; without data the result is 0.
        int total = 0;
        if (this.commonData != null && this.dynamicData != null)
        {
            //ポジション依存の取得方法処理
            if (commonData.position_id == A.FootballerPosition.GK)
            {
                total = -(GetTotal()) + skill.Boosted(dynamicData.jump)
                    + skill.Boosted(dynamicData.saving)
                    + skill.Boosted(dynamicData.defense)
                    + skill.Boosted(dynamicData.toughness)
                    + skill.Boosted(dynamicData.stamina)
                    + skill.Boosted(dynamicData.positioning)
                    + skill.Boosted(dynamicData.reaction)
                    + skill.Boosted(dynamicData.coarching);
			}
            else
            {
                total = -(GetTotal()) + skill.Boosted(dynamicData.kick_power)
                    + skill.Boosted(dynamicData.kick_accuracy)
                    + skill.Boosted(dynamicData.heading)
                    + skill.Boosted(dynamicData.finish)
                    + skill.Boosted(dynamicData.assist)
                    + skill.Boosted(dynamicData.control)
                    + skill.Boosted(dynamicData.defense)
                    + skill.Boosted(dynamicData.speed)
                    + skill.Boosted(dynamicData.toughness)
                    + skill.Boosted(dynamicData.stamina)
                    + skill.Boosted(dynamicData.vision)
                    + skill.Boosted(dynamicData.tackle);
			}
        }
        return total;
    }

    /// <summary>
    /// Raw stored values plus unspent bonus points, independent of setup; e.g. abilities summing
    /// 500 with 20 bonus points give 520.
    /// </summary>
    public int GetParamTotal()
    {
        int total = this.ability_bonus_point + this.ability_finish + this.ability_heading + this.ability_control + this.ability_assist + this.ability_vision + this.ability_deffense + this.ability_tackle + this.ability_kick_power + this.ability_kick_accuracy + this.ability_speed + this.ability_toughness + this.ability_stamina + this.ability_saving + this.ability_jump + this.ability_positioning + this.ability_reaction + this.ability_coaching;
        return total;
    }

    /// <summary>
    /// Each flag check below treats any nonzero value as true.
    /// </summary>
    public bool IsTrade()
    {
        return this.other_trade != 0;
    }

    public bool IsRental()
    {
        return this.other_is_cup_helper != 0;
    }

    public bool IsProtect()
    {
        return this.other_protect != 0;
    }

    public bool IsAbroad()
    {
        return this.other_abroad != 0;
    }

    /// <summary>
    /// Both the owned flag and the footballer's master flag must be nonzero; this reads pcData, so
    /// it needs a Pc footballer after setup.
    /// </summary>
    public bool IsCanPresent()
    {
        return this.other_can_present != 0 && this.pcData.other_can_present != 0;
    }

    /// <summary>
    /// Same two-flag rule as IsCanPresent, for trading.
    /// </summary>
    public bool IsCanTrade()
    {
        return this.other_can_trade != 0 && this.pcData.other_can_trade != 0;
    }

    /// <summary>
    /// Builds an avatar under parent in the owning user's uniform, then tags it and attaches a
    /// GoalKeeper or FieldPlayer filled from this footballer. Uses other_user's converted data when
    /// given, otherwise the current user's. With create false, no uniform texture is built and the
    /// avatar info is left unfilled.
    /// </summary>
    public PlayerAvatar.AvatarController CreateAvatar(Transform parent, OtherUser other_user = null, bool create = true, int position_id = 0)
    {
        PlayerAvatar.AvatarController result = null;
        Color32[] texture = null;
        UserData userData = null;
        if (other_user != null)
        {
            userData = other_user.GetConvertUserData();
        }
        else
        {
            userData = GameStateManager.mUserData.mValue;
        }
        UniformAvatarInfomation uAvatarInfo = new UniformAvatarInfomation();
        if (userData != null)
        {
            // Goalkeepers take the keeper uniform and other positions the field uniform; NONE gets
            // neither, leaving uAvatarInfo at its defaults.
            if (this.commonData.position_id == A.FootballerPosition.GK)
            {
                uAvatarInfo.CopyFrom(userData.keeper_uniform);
                uAvatarInfo.SetItem(userData.keeper_uniform_items);
                if (create)
                {
                    texture = TeamManager.FastCreateUserUniformTexture(userData.keeper_uniform_items, false);
                }
            }
            else if (this.commonData.position_id != A.FootballerPosition.NONE)
            {
                uAvatarInfo.CopyFrom(userData.field_uniform);
                uAvatarInfo.SetItem(userData.field_uniform_items);
                if (create)
                {
                    texture = TeamManager.FastCreateUserUniformTexture(userData.field_uniform_items, true);
                }
            }
            // Every avatar gets number 10 here, whatever other_uniform_number holds.
            var uniform_number = 10;
            result = this.createAvatar(uniform_number, this.commonData.GetPersonAvatarInfomation(), uAvatarInfo, texture, parent, create);
            result.name = this.commonData.name;
        }
        texture = null;
        if (this.commonData.position_id == A.FootballerPosition.GK)
        {
            result.gameObject.tag = "Goal Keeper";
            GoalKeeper comp = result.gameObject.GetComponent<GoalKeeper>();
            if (comp == null)
            {
                comp = result.gameObject.AddComponent<GoalKeeper>();
            }
            // position_id is the caller's argument, separate from commonData.position_id.
            comp.mPositionID = position_id;
            setComponentGoalKeeper(ref comp);
        }
        else
        {
            if (this.commonData.position_id == A.FootballerPosition.NONE)
            {
                // NONE returns the avatar without a tag or player component.
                return result;
            }
            result.gameObject.tag = "Field Player";
            FieldPlayer comp2 = result.gameObject.GetComponent<FieldPlayer>();
            if (comp2 == null)
            {
                comp2 = result.gameObject.AddComponent<FieldPlayer>();
            }
            // formation_id is stored one lower on the component, e.g. 3 becomes 2; without team
            // data the component keeps its current value.
            TeamData teamData = GameStateManager.GetTeamData(1);
            if (teamData != null)
            {
                comp2.mFormationID = teamData.formation_id - 1;
            }
            comp2.mPositionID = position_id;
            setComponentFieldPlayer(ref comp2);
        }
        return result;
    }

    /// <summary>
    /// Assembles the info, creates the controller and parents it with worldPositionStays false, so
    /// its local transform stays relative to parent. The parent's Animator, if any, is rebound so
    /// it binds to the newly added hierarchy.
    /// </summary>
    private PlayerAvatar.AvatarController createAvatar(int number, PersonAvatarInfomation person, UniformAvatarInfomation uData, Color32[] _bodyTextures, Transform parent, bool create = true)
    {
        PlayerAvatarInfomation playerInfo = null;
        playerInfo = new PlayerAvatarInfomation();
        playerInfo.number = number;
        playerInfo.person = person;
        playerInfo.uniform = uData;
        PlayerAvatar.AvatarInfomation avatarInfo = null;
        avatarInfo = new PlayerAvatar.AvatarInfomation();
        if (create)
        {
            avatarInfo.SetInfomation(playerInfo, _bodyTextures);
        }
        PlayerAvatar.AvatarController avatarController = PlayerAvatar.AvatarController.Create(avatarInfo, create, false);
        var transform = avatarController.transform;
        transform.SetParent(parent, false);
        Animator component = parent.gameObject.GetComponent<Animator>();
        if (component != null)
        {
            component.Rebind();
        }
        return avatarController;
    }

    /// <summary>
    /// Null-guard wrappers; the setters below check null again.
    /// </summary>
    private void setComponentGoalKeeper(ref GoalKeeper player)
    {
        if (player != null)
        {
            this.setGoalKeeper(ref player);
        }
    }

    private void setComponentFieldPlayer(ref FieldPlayer player)
    {
        if (player != null)
        {
            this.setFieldPlayer(ref player);
        }
    }

    /// <summary>
    /// Copies identity, dynamicData stats and progress onto the component, then calls Positioning
    /// last so it runs with every value set. Needs commonData, dynamicData and levelData from
    /// SetupCommon; mAgility receives finish.
    /// </summary>
    private void setFieldPlayer(ref FieldPlayer player)
    {
        if (player != null)
        {
            player.mName = this.commonData.name;
            player.mPlayingYear = this.commonData.playing_year;
            player.m_OwnedFootballerID = this.id;
            player.mPositionCategory = (int)this.commonData.position_id;
            player.mFoot = this.commonData.preferred_foot;
            player.mShotPower = this.dynamicData.kick_power;
            player.mShotAccuracy = this.dynamicData.kick_accuracy;
            player.mHeader = this.dynamicData.heading;
            player.mAgility = this.dynamicData.finish;
            player.mAssist = this.dynamicData.assist;
            player.mControl = this.dynamicData.control;
            player.mDefense = this.dynamicData.defense;
            player.mSpeed = this.dynamicData.speed;
            player.mToughness = this.dynamicData.toughness;
            player.mStamina = this.dynamicData.stamina;
            player.mVision = this.dynamicData.vision;
            player.mTackle = this.dynamicData.tackle;
            player.mMental = this.commonData.talent_mental_toughness;
            player.mCaptaincy = this.commonData.talent_captaincy;
            // Fills 18 aptitude slots from GetPositionBonus with indices 0 to 17, so mAptitude
            // must hold at least 18 entries.
            for (int i = 0; i < 18; i++)
            {
                player.mAptitude[i] = this.commonData.GetPositionBonus(i);
            }
            player.mCurrentLevel = this.level;
            player.mMaxLevel = this.LimitedLevelMax;
            player.mCurrentEXP = this.level_experience;
            // Experience still needed for the next level: e.g. a level row of 1000 with 250 gained
            // gives 750.
            player.mNeededEXP = this.levelData.experience - this.level_experience;
            player.mAllocatablePt = this.ability_bonus_point;
            player.mLimitBreak = this.limit_break;
            player.mIsTrade = this.is_trade;
            player.SetSkill(this.commonData.skill_id1, this.commonData.skill_id2, this.commonData.skill_id3, this.commonData.setplay_skill_id, this.commonData.passive_skill_id);
            player.mWeight = this.commonData.weight;
            // The rarity row must exist, since its id is read without a null check.
            player.mRarityCount = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(this.commonData.rarity_id).id;
            player.mRarityType = this.commonData.other_pc_footballers_specialty_id;
            player.mNationalityID = this.commonData.nationality_id;
            player.mFootballerType = OwnedFootballerType.Pc;
            player.m_PcFootballerID = this.footballer_id;
            player.mCanPresent = this.other_can_present;
            // Trade permission comes from GameCommonManager rather than straight from
            // other_can_trade, and is stored as 1 or 0.
            bool canTrade = GameCommonManager.IsCanTrade(this);
            player.mCanTrade = ((!canTrade) ? 0 : 1);
			player.mAwakeLevel = this.awake_level;
			//設置
			player.Positioning();
		}
	}

    /// <summary>
    /// Goalkeeper version of setFieldPlayer: copies the keeper stats in place of the outfield ones
    /// and does not call Positioning.
    /// </summary>
    private void setGoalKeeper(ref GoalKeeper player)
    {
        if (player != null)
        {
            player.mName = this.commonData.name;
            player.mPlayingYear = this.commonData.playing_year;
			player.m_OwnedFootballerID = this.id;
            player.mPositionCategory = (int)this.commonData.position_id;
            player.mFoot = this.commonData.preferred_foot;
            player.mJump = this.dynamicData.jump;
            player.mSaving = this.dynamicData.saving;
            player.mToughness = this.dynamicData.toughness;
            player.mPositioning = this.dynamicData.positioning;
            player.mReaction = this.dynamicData.reaction;
            player.mCoarching = this.dynamicData.coarching;
            player.mMental = this.commonData.talent_mental_toughness;
            player.mCaptaincy = this.commonData.talent_captaincy;
            player.mCurrentLevel = this.level;
            player.mMaxLevel = this.LimitedLevelMax;
            player.mCurrentEXP = this.level_experience;
            player.mNeededEXP = this.levelData.experience;
            player.mAllocatablePt = this.ability_bonus_point;
            player.mLimitBreak = this.limit_break;
            player.mIsTrade = this.is_trade;
            player.SetSkill(this.commonData.skill_id1, this.commonData.skill_id2, this.commonData.skill_id3, this.commonData.setplay_skill_id, this.commonData.passive_skill_id);
            player.mWeight = this.commonData.weight;
            player.mRarityCount = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(this.commonData.rarity_id).id;
            player.mRarityType = this.commonData.other_pc_footballers_specialty_id;
            player.mNationalityID = this.commonData.nationality_id;
            player.mFootballerType = OwnedFootballerType.Pc;
            player.m_PcFootballerID = this.footballer_id;
            player.mCanPresent = this.other_can_present;
            bool canTrade = GameCommonManager.IsCanTrade(this);
            player.mCanTrade = ((!canTrade) ? 0 : 1);
			player.mAwakeLevel = this.awake_level;
		}
	}

	/// <summary>
	/// Rewrites the three active skill slots and the set-play slot to the same skills at the
	/// correction's levels; the passive slot is untouched. Slots at 0 or below stay as they are,
	/// and a correction level of 0 empties a slot.
	/// </summary>
	public void SetNpcSkillLevel(NpcParamCorrection.NpcParamCorrectionData correction)
    {
        this.skill_id1 = ((this.skill_id1 <= 0) ? this.skill_id1 : this.getNpcSkillData(this.skill_id1, correction.Skill1Level));
        this.skill_id2 = ((this.skill_id2 <= 0) ? this.skill_id2 : this.getNpcSkillData(this.skill_id2, correction.Skill2Level));
        this.skill_id3 = ((this.skill_id3 <= 0) ? this.skill_id3 : this.getNpcSkillData(this.skill_id3, correction.Skill3Level));
        this.setplay_skill_id = ((this.setplay_skill_id <= 0) ? this.setplay_skill_id : this.getNpcSkillData(this.setplay_skill_id, correction.SetplaySkillLevel));
    }

    /// <summary>
    /// This and the next three methods are single-slot forms of SetNpcSkillLevel with the same
    /// rules.
    /// </summary>
    public void SetNpcSkill1Level(NpcParamCorrection.NpcParamCorrectionData correction)
    {
        this.skill_id1 = ((this.skill_id1 <= 0) ? this.skill_id1 : this.getNpcSkillData(this.skill_id1, correction.Skill1Level));
    }

    public void SetNpcSkill2Level(NpcParamCorrection.NpcParamCorrectionData correction)
    {
        this.skill_id2 = ((this.skill_id2 <= 0) ? this.skill_id2 : this.getNpcSkillData(this.skill_id2, correction.Skill2Level));
    }

    public void SetNpcSkill3Level(NpcParamCorrection.NpcParamCorrectionData correction)
    {
        this.skill_id3 = ((this.skill_id3 <= 0) ? this.skill_id3 : this.getNpcSkillData(this.skill_id3, correction.Skill3Level));
    }

    public void SetNpcSetplaySkillLevel(NpcParamCorrection.NpcParamCorrectionData correction)
    {
        this.setplay_skill_id = ((this.setplay_skill_id <= 0) ? this.setplay_skill_id : this.getNpcSkillData(this.setplay_skill_id, correction.SetplaySkillLevel));
    }

    /// <summary>
    /// Maps a skill row id to the id of the row with the same skill_id at skill_level; e.g. row 501
    /// with skill_id 50 and level 3 returns the id of row (50, 3). Returns 0 for level 0, an
    /// unknown id or a missing level row, which clears the slot.
    /// </summary>
    private int getNpcSkillData(int skill_id, int skill_level)
    {
        if (skill_level == 0)
        {
            return 0;
        }
        SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill_id);
        if (skillData == null)
        {
            return 0;
        }
        SkillData skillData2 = SkillDataManager.Get(skillData.skill_id, skill_level);
        if (skillData2 == null)
        {
            return 0;
        }
        return skillData2.id;
    }
}
