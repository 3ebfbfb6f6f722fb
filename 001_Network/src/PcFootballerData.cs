/*
 * Holds one footballer row and turns its base abilities, a level and a limit-break count into
 * grown ability values. CalcLeveledAbilities is the entry point. It reseeds the shared
 * AbilityRandom generator from the footballer id. Lower ids then get one weighted random spread.
 * Ids at or above a configured threshold instead get chained spreads: up to the rarity's level
 * max, past it, and for limit breaks. These spreads pass their state to each other through three
 * ref arrays. AbilityData stores the 17 abilities in AbilityIndex order, and every array built
 * here must keep that order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class PcFootballerData : CommonFootballerData
{
  /// <summary>
  /// Like the other_ fields, this is readonly and the public constructor never assigns it, so it
  /// stays 0 unless the serialization constructor fills it. CalcLeveledAbilities uses id both to
  /// seed the ability generator and to choose the growth logic.
  /// </summary>
  public readonly int id;
  public readonly int other_is_dictionary;
  public readonly int other_can_sell;
  public readonly int other_sell_price;
  public readonly int other_sell_medal;
  public readonly int other_can_present;
  public readonly int other_can_trade;
  public readonly int other_can_rename;

	private PcFootballerData() { }

	/// <summary>
	/// This is the deserialization path; loading the fields is delegated to
	/// SerializeHelper.Constructor.
	/// </summary>
	protected PcFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Passes every stat straight to the base constructor in the same order; only the avatar data
	/// is handled here.
	/// </summary>
	public PcFootballerData(
		int      rarity_id
	  , A.FootballerPosition       position_id
	  , int      nationality_id
	  , string   name
	  , string   playing_year
	  , int      kick_power
      , int      kick_accuracy
      , int      heading
      , int      speed
      , int      toughness
      , int      finish
      , int      assist
      , int      control
      , int      vision
	  , int      tackle
      , int      defense
      , int      stamina
	  , int      jump
	  , int      saving
	  , int      positioning
      , int      reaction
      , int      coarching
      , int      skill_id1
      , int      skill_id2
      , int      skill_id3
      , int      setplay_skill_id
	  , int      passive_skill_id
    , PersonAvatarInfomation avatar_info
    )
		: base(
				rarity_id
			, position_id
			, nationality_id
			, name
			, playing_year
			, kick_power
			, kick_accuracy
			, heading
			, speed
			, toughness
			, finish
			, assist
			, control
			, vision
			, tackle
			, defense
			, stamina
			, jump
			, saving
			, positioning
			, reaction
			, coarching
			, skill_id1
			, skill_id2
			, skill_id3
			, setplay_skill_id
			, passive_skill_id
		)
	{
    // With no avatar, the model_ fields keep whatever the base constructor left. model_body_size
    // is not among the copied values, yet GetPersonAvatarInfomation returns it as body_size.
    if (avatar_info != null)
    {
      this.model_skin_no = avatar_info.skin_id;
      this.model_hair_shape_no = avatar_info.hair_shape_id;
      this.model_hair_texture_no = avatar_info.hair_texture_id;
      this.model_hair_color_no = avatar_info.hair_color_id;
      this.model_face_shape_no = avatar_info.face_shape_id;
      this.model_texture_whole_face_no = avatar_info.face_all_id;
      this.model_texture_wrinkle_no = avatar_info.wrinkle_id;
      this.model_texture_eye_no = avatar_info.eye_id;
      this.model_texture_eyebrow_no = avatar_info.eyebrow_id;
      this.model_texture_mouth_no = avatar_info.mouth_id;
      this.model_texture_beard_no = avatar_info.beard_id;
      this.model_body_no = avatar_info.body_id;
    }
  }

  /// <summary>
  /// Reverses the constructor's avatar copy and builds a new object on every call, so changing the
  /// result does not touch this footballer.
  /// </summary>
  public override PersonAvatarInfomation GetPersonAvatarInfomation()
  {
    return new PersonAvatarInfomation
    {
      skin_id = this.model_skin_no,
      hair_shape_id = this.model_hair_shape_no,
      hair_texture_id = this.model_hair_texture_no,
      hair_color_id = this.model_hair_color_no,
      face_shape_id = this.model_face_shape_no,
      face_all_id = this.model_texture_whole_face_no,
      wrinkle_id = this.model_texture_wrinkle_no,
      eye_id = this.model_texture_eye_no,
      eyebrow_id = this.model_texture_eyebrow_no,
      mouth_id = this.model_texture_mouth_no,
      beard_id = this.model_texture_beard_no,
      body_id = this.model_body_no,
      body_size = this.model_body_size
    };
  }

  /// <summary>
  /// Sum of the twelve outfield abilities; toughness counts both here and in the keeper total.
  /// </summary>
  public int GetNpcFieldPlayerTotalParam()
  {
    return ability_assist + ability_control + ability_deffense + ability_finish + ability_heading + ability_kick_accuracy + ability_kick_power + ability_speed + ability_stamina + ability_tackle + ability_toughness + ability_vision;
  }

  /// <summary>
  /// Sum of the six keeper abilities: coaching, jump, positioning, reaction, saving and toughness.
  /// </summary>
  public int GetNpcGoalKeeperTotalParam()
  {
    return ability_coaching + ability_jump + ability_positioning + ability_reaction + ability_saving + ability_toughness;
  }

  /// <summary>
  /// Fixed-size holder for one value per ability, indexed by AbilityIndex. CalcLeveledAbilities
  /// uses it both for the growth being built and to read base values.
  /// </summary>
  public class AbilityData
  {
    public enum AbilityIndex
    {
      FINISH = 0
      , HEADING
      , CONTROL
      , ASSIST
      , VISION
      , DEFFENSE
      , TACKLE
      , KICK_POWER
      , KICK_ACCURACY
      , SPEED
      , TOUGHNESS
      , STAMINA
      , SAVING
      , JUMP
      , POSITIONING
      , REACTION
      , COACHING
      , NUM
    }

    /// <summary>
    /// Length is NUM, which is 17; NUM must stay last in the enum so that it equals the count.
    /// </summary>
    int[] m_abilities = new int[(int)AbilityIndex.NUM];

    public AbilityData()
    {
      for (int i = 0; i < m_abilities.Length; i++)
      {
        m_abilities[i] = 0;
      }
    }

    /// <summary>
    /// Returns the live array, not a copy, so callers that write through it (as
    /// CalcLeveledAbilities does) change this object.
    /// </summary>
    public int[] Abilities
    {
      get
      {
        return m_abilities;
      }
    }

    public int Finish
    {
      get
      {
        return m_abilities[(int)AbilityIndex.FINISH];
      }
    }
    public int Heading
    {
      get
      {
        return m_abilities[(int)AbilityIndex.HEADING];
      }
    }
    public int Control
    {
      get
      {
        return m_abilities[(int)AbilityIndex.CONTROL];
      }
    }
    public int Assist
    {
      get
      {
        return m_abilities[(int)AbilityIndex.ASSIST];
      }
    }
    public int Vision
    {
      get
      {
        return m_abilities[(int)AbilityIndex.VISION];
      }
    }
    public int Deffense
    {
      get
      {
        return m_abilities[(int)AbilityIndex.DEFFENSE];
      }
    }
    public int Tackle
    {
      get
      {
        return m_abilities[(int)AbilityIndex.TACKLE];
      }
    }
    public int Kick_power
    {
      get
      {
        return m_abilities[(int)AbilityIndex.KICK_POWER];
      }
    }
    public int Kick_accuracy
    {
      get
      {
        return m_abilities[(int)AbilityIndex.KICK_ACCURACY];
      }
    }
    public int Speed
    {
      get
      {
        return m_abilities[(int)AbilityIndex.SPEED];
      }
    }
    public int Toughness
    {
      get
      {
        return m_abilities[(int)AbilityIndex.TOUGHNESS];
      }
    }
    public int Stamina
    {
      get
      {
        return m_abilities[(int)AbilityIndex.STAMINA];
      }
    }
    public int Saving
    {
      get
      {
        return m_abilities[(int)AbilityIndex.SAVING];
      }
    }
    public int Jump
    {
      get
      {
        return m_abilities[(int)AbilityIndex.JUMP];
      }
    }
    public int Positioning
    {
      get
      {
        return m_abilities[(int)AbilityIndex.POSITIONING];
      }
    }
    public int Reaction
    {
      get
      {
        return m_abilities[(int)AbilityIndex.REACTION];
      }
    }
    public int Coaching
    {
      get
      {
        return m_abilities[(int)AbilityIndex.COACHING];
      }
    }

    /// <summary>
    /// Adds all 17 entries, keeper abilities included.
    /// </summary>
    public int Sum
    {
      get
      {
        int sum = 0;
        foreach (int a in m_abilities)
        {
          sum += a;
        }
        return sum;
      }
    }

    /// <summary>
    /// Builds a fresh array of pc_data's base abilities, or returns null for a null footballer.
    /// With is_mine set, that same array becomes this object's storage, so a write to the returned
    /// array is also a write to Abilities.
    /// </summary>
    public int[] CreateAbilities(PcFootballerData pc_data, bool is_mine = false)
    {
      if (pc_data == null)
      {
        return null;
      }

      // Element order must match AbilityIndex, because results are read back by those indices.
      int[] abilities = {
        (int)pc_data.ability_finish
      , (int)pc_data.ability_heading
      , (int)pc_data.ability_control
      , (int)pc_data.ability_assist
      , (int)pc_data.ability_vision
      , (int)pc_data.ability_deffense
      , (int)pc_data.ability_tackle
      , (int)pc_data.ability_kick_power
      , (int)pc_data.ability_kick_accuracy
      , (int)pc_data.ability_speed
      , (int)pc_data.ability_toughness
      , (int)pc_data.ability_stamina
      , (int)pc_data.ability_saving
      , (int)pc_data.ability_jump
      , (int)pc_data.ability_positioning
      , (int)pc_data.ability_reaction
      , (int)pc_data.ability_coaching
      };

      if (is_mine)
      {
        this.m_abilities = abilities;
      }

      return abilities;
    }

  }

  /// <summary>
  /// Returns false, with leveled_abilities null, when pc_data is null or a needed table row is
  /// missing. Otherwise it fills leveled_abilities with growth for the given level and
  /// limit_break_count, and adds the base values when is_add_initial is true.
  /// </summary>
  public static bool CalcLeveledAbilities(PcFootballerData pc_data, int level, out PcFootballerData.AbilityData leveled_abilities, bool is_add_initial = true, int limit_break_count = 0)
  {
    leveled_abilities = null;
    if (pc_data == null)
    {
      return false;
    }

    // Ids at or above the NEW_LOGIC_FOOTBALLER_ID constant use the phased calculation; lower ids
    // use the single spread.
    bool is_NewLogic = pc_data.id >= (int)GameConstantDataManager.Get("NEW_LOGIC_FOOTBALLER_ID").intValue;

    // This lookup uses the unclamped level. On the phased path it only serves as an existence
    // check.
    FootballerLevelData dto = FootballerLevelDataManager.AllData.FirstOrDefault(dto_in => dto_in.rarity_id == pc_data.rarity_id && dto_in.level == level);
    if (dto == null)
    {
      return false;
    }

    if (is_NewLogic)
    {
      // *************************************************************
      // 育成値の新計算式
      // *************************************************************
      int can_draw_cnt = 0;

      // レアリティによって異なるLv.Maxを超えているか？
      int rarity_level_max = FootballerLevelDataManager.GetLevelMax(pc_data.rarity_id);

      // A level above the rarity max is split. For example, max 50 and level 55 give can_draw_cnt
      // 5 and level 50, so the first phase runs to 50 and the second from 50 to 55.
      if (level > rarity_level_max)
      {
        can_draw_cnt = level - rarity_level_max;
        level = rarity_level_max;
      }

      // All three phases draw from this one static generator, so they must run in this order with
      // no other draws between them to reproduce the same spread.
      A.CommonUtil.AbilityRandom.Seed = A.CommonUtil.AbilityRandom.SEED_BASE + (uint)pc_data.id;

      decimal[] allocated_abilities = null;
      int[] continous_initial_abilities = null;
      int[] continous_leveled_abilities = null;

      // Each phase leaves the allocated growth and its per-ability state in the three ref arrays
      // for the next phase. The arrays start null and the first phase creates them.
      if (!calcLeveledAbilitiesBeforeBrokenLevel(pc_data, level, rarity_level_max, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities))
      {
        return false;
      }

      // Receives the unclamped level again (can_draw_cnt + max). At or below max, this phase does
      // nothing and returns true.
      if (!calcLeveledAbilitiesAfterBrokenLevel(pc_data, can_draw_cnt + rarity_level_max, rarity_level_max, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities))
      {
        return false;
      }

      // Runs even when limit_break_count is 0, so a limit-break row with that number must exist or
      // the whole call fails.
      if (!calcLimitBrokenAbilities(pc_data, limit_break_count, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities))
      {
        return false;
      }

      leveled_abilities = new PcFootballerData.AbilityData();
      int[] initial_abilities = leveled_abilities.CreateAbilities(pc_data);
      for (int i = 0; i < initial_abilities.Length; i++)
      {
        // Fractional allocated growth is rounded up per ability before the base is added; for
        // example, 12.2 becomes 13.
        leveled_abilities.Abilities[i] = (int)System.Math.Ceiling(allocated_abilities[i]) + (is_add_initial ? initial_abilities[i] : 0);
      }
    }
    else
    {
      // Single-spread path: growth starts at zero and points are drawn one at a time, with each
      // ability weighted by its base value.
      leveled_abilities = new PcFootballerData.AbilityData();
      int[] abilities = leveled_abilities.CreateAbilities(pc_data);
      int footballer_sum = 0;
      for(int i = 0; i < abilities.Length;++i)
      {
        footballer_sum += abilities[i];
      }

      A.CommonUtil.AbilityRandom.Seed = A.CommonUtil.AbilityRandom.SEED_BASE + (uint)pc_data.id;

      decimal ability_rise_ratio = (decimal)dto.ability_rise_ratio;

      // Unlike the phased path, this path tolerates a missing limit-break row, which then adds
      // nothing.
      LimitBreakData limit_break_dto = LimitBreakDataManager.AllData.FirstOrDefault(dto_in => dto_in.limit_break_number == limit_break_count);
      if (limit_break_dto != null)
      {
        ability_rise_ratio += (decimal)limit_break_dto.ability_rise_ratio;
      }

      // Total points to hand out, truncated: a base sum of 1000 with ratio 0.35 gives 350.
      int leveled_sum = (int)(footballer_sum * ability_rise_ratio);


      bool is_repedded = false;
      for (; leveled_sum > 0; --leveled_sum)
      {
        footballer_sum = 0;
        for (int i = 0; i < abilities.Length; ++i)
        {
          // Until a retry, an ability drops out once its growth reaches its base value, which caps
          // growth at 1x base. Once is_repedded is set, no ability is excluded again.
          if (!is_repedded && abilities[i] <= leveled_abilities.Abilities[i])
          {
            abilities[i] = 0;
          }

          footballer_sum += abilities[i];
        }

        // Every ability has reached its cap. With a ratio above 1.0, points remain to be placed,
        // so the weights are restored and this point is not consumed. Otherwise the remaining
        // points are dropped.
        if (footballer_sum == 0)
        {
          // リトライテーブルを作って、無限ループをカット
          if (ability_rise_ratio > 1.0m)
          {
            abilities = leveled_abilities.CreateAbilities(pc_data);
            is_repedded = true;

            ++leveled_sum;
            continue;
          }

          break;
        }

        // Weighted pick: the draw is reduced below the remaining weight total and then mapped
        // through a running sum. For example, weights 30, 0, 20 with target 35 select the third
        // ability.
        uint target = A.CommonUtil.AbilityRandom.Next() % (uint)footballer_sum;

        int sum = 0;
        int target_index = 0;
        int index = 0;
        for (; index < abilities.Length; ++index)
        {
          if (abilities[index] == 0)
          {
            continue;
          }

          sum += abilities[index];
          if (sum > target)
          {
            target_index = index;
            break;
          }
        }

        // Guard for a walk that finds no index; the point is then consumed without being placed.
        if (index >= abilities.Length)
        {
          continue;
        }

        leveled_abilities.Abilities[target_index]++;
      }

      // Turns growth into final values by adding the base abilities.
      if (is_add_initial)
      {
        abilities = leveled_abilities.CreateAbilities(pc_data);
        for (int i = 0; i < abilities.Length; ++i)
        {
          leveled_abilities.Abilities[i] += abilities[i];
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Phase up to the rarity's level max, where growth is expressed as a share of growth at level
  /// max. A ratio of 0.5 at this level and 2.0 at max give lvmax_ratio 0.5 and max_ratio_value
  /// 0.25.
  /// </summary>
  private static bool calcLeveledAbilitiesBeforeBrokenLevel(PcFootballerData pc_data, int level, int level_max, ref decimal[] allocated_abilities, ref int[] continous_initial_abilities, ref int[] continous_leveled_abilities)
  {
    // Lv.maxブレークに至るまでの能力上昇値の最大値を決める
    FootballerLevelData dto = FootballerLevelDataManager.AllData.FirstOrDefault(dto_in => dto_in.rarity_id == pc_data.rarity_id && dto_in.level == level_max);
    if (dto == null)
    {
      return false;
    }

    decimal weight_at_broken = (decimal)dto.ability_rise_ratio;

    decimal lvmax_ratio = 1.0m / weight_at_broken;

    dto = FootballerLevelDataManager.AllData.FirstOrDefault(dto_in => dto_in.rarity_id == pc_data.rarity_id && dto_in.level == level);
    if (dto == null)
    {
      return false;
    }

    decimal max_ratio_value = (decimal)dto.ability_rise_ratio;
    max_ratio_value *= lvmax_ratio;

    // Exactly at max the share is full, so a dedicated path takes the base values as growth
    // instead of drawing them.
    if (level == level_max)
    {
      return calcLeveledAbilitiesBeforeLevelMax(pc_data, lvmax_ratio, max_ratio_value, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities);
    }

    // Below max, only that share of the base sum is spread, and each point later counts
    // 1/lvmax_ratio. For example, base 1000 gives 250 points, each worth 2, for 500 in total.
    return calcLeveledAbilitiesCommon(pc_data, lvmax_ratio, max_ratio_value, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities);
  }

  /// <summary>
  /// Phase for levels beyond the rarity max. It is scaled against the span from the max-level ratio
  /// to the ratio of the rarity's highest listed level.
  /// </summary>
  private static bool calcLeveledAbilitiesAfterBrokenLevel(PcFootballerData pc_data, int level, int level_max, ref decimal[] allocated_abilities, ref int[] continous_initial_abilities, ref int[] continous_leveled_abilities)
  {
    // Nothing is added when the level was not above max; the ref arrays stay as the first phase
    // set them.
    if (level <= level_max)
    {
      return true;
    }

    FootballerLevelData dto = FootballerLevelDataManager.AllData.FirstOrDefault(dto_in => dto_in.rarity_id == pc_data.rarity_id && dto_in.level == level_max);
    if (dto == null)
    {
      return false;
    }

    FootballerLevelData last_dto = FootballerLevelDataManager.AllData.Where(dto_in => dto_in.rarity_id == pc_data.rarity_id).OrderByDescending(dto_in => dto_in.level).FirstOrDefault();
    if (last_dto == null)
    {
      return false;
    }

    // For example, ratio 2.0 at max and 3.0 at the last level give max_weight 1.0; a level with
    // ratio 2.5 then gets max_ratio_value 0.5.
    decimal max_weight = (decimal)last_dto.ability_rise_ratio;
    max_weight -= (decimal)dto.ability_rise_ratio;

    decimal lvmax_ratio = 1.0m / max_weight;

    FootballerLevelData level_dto = FootballerLevelDataManager.AllData.FirstOrDefault(dto_in => dto_in.rarity_id == pc_data.rarity_id && dto_in.level == level);
    if (level_dto == null)
    {
      return false;
    }

    decimal max_ratio_value = (decimal)level_dto.ability_rise_ratio;
    max_ratio_value -= (decimal)dto.ability_rise_ratio;
    max_ratio_value *= lvmax_ratio;

    return calcLeveledAbilitiesCommon(pc_data, lvmax_ratio, max_ratio_value, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities);
  }

  /// <summary>
  /// Limit-break phase, normalised by the ratio of the highest limit_break_number in the table. A
  /// highest ratio of 0.5 and this count's 0.1 give lbmax_ratio 2 and max_ratio_value 0.2.
  /// </summary>
  private static bool calcLimitBrokenAbilities(PcFootballerData pc_data, int limit_break_count, ref decimal[] allocated_abilities, ref int[] continous_initial_abilities, ref int[] continous_leveled_abilities)
  {
    LimitBreakData dto = LimitBreakDataManager.AllData.OrderByDescending(dto_in => dto_in.limit_break_number).FirstOrDefault();
    if (dto == null)
    {
      return false;
    }

    decimal weight_at_broken = (decimal)dto.ability_rise_ratio;
    decimal lbmax_ratio = 1.0m / weight_at_broken;

    dto = LimitBreakDataManager.AllData.FirstOrDefault(dto_in => dto_in.limit_break_number == limit_break_count);
    if (dto == null)
    {
      return false;
    }

    decimal max_ratio_value = (decimal)dto.ability_rise_ratio;
    max_ratio_value *= lbmax_ratio;

    return calcLeveledAbilitiesCommon(pc_data, lbmax_ratio, max_ratio_value, ref allocated_abilities, ref continous_initial_abilities, ref continous_leveled_abilities);
  }

  /// <summary>
  /// Shared spread step. The second argument is the normaliser (1/weight) and the third is the
  /// share of the base sum to distribute; callers pass their lvmax or lbmax ratio and then their
  /// max_ratio_value. The step resumes from the caps and cumulative growth stored by the previous
  /// phase and writes them back for the next.
  /// </summary>
  private static bool calcLeveledAbilitiesCommon(PcFootballerData pc_data, decimal max_ratio_value, decimal ability_rise_ratio, ref decimal[] allocated_abilities, ref int[] continous_initial_abilities, ref int[] continous_leveled_abilities)
  {
    PcFootballerData.AbilityData leveled_abilities = new PcFootballerData.AbilityData();
    int[] abilities = leveled_abilities.CreateAbilities(pc_data);

    // Taken from the base values before the carried-over caps replace them, so the point count
    // always scales the base sum.
    int onlyValue_abilitySum = abilities.Sum();
    int max_abilities_num = abilities.Length;

    // On a later phase, abilities holds the carried caps (0 for abilities already excluded) and
    // growth resumes from the carried cumulative totals.
    if (continous_initial_abilities != null)
    {
      for (int i = 0; i < max_abilities_num; ++i)
      {
        abilities[i] = continous_initial_abilities[i];
        leveled_abilities.Abilities[i] = continous_leveled_abilities[i];
      }
    }

    int leveled_sum = (int)((decimal)onlyValue_abilitySum * ability_rise_ratio);

    int retry_count = 0;
    int[] retry_unit_abilities = leveled_abilities.CreateAbilities(pc_data);
    for (; leveled_sum > 0; --leveled_sum)
    {
      onlyValue_abilitySum = 0;
      for (int i = 0; i < max_abilities_num; ++i)
      {
        // An ability stays eligible while cap > growth - base*retry_count. After a reset the cap
        // is the base, so with base 40, cumulative growth stops at 40 before the first retry and
        // at 80 before the second.
        bool is_under_old_node = abilities[i] <= leveled_abilities.Abilities[i] - retry_unit_abilities[i] * retry_count;
        if (is_under_old_node)
        {
          abilities[i] = 0;
        }

        onlyValue_abilitySum += abilities[i];
      }

      // Every ability is at its cap. Reset the caps to base and raise retry_count, which lifts
      // every limit by one more base value; ++leveled_sum keeps the point. This ends, because
      // leveled_sum is positive only when some base value is.
      if (onlyValue_abilitySum == 0)
      {
        // 最大値を幾ら調整しても、能力値割り振り加算値を使い切れなかった場合に
        // リトライ処理を行う。
        // (能力値が上昇するほど、一定以上伸びなくなるので頭打ちとなる)
        abilities = leveled_abilities.CreateAbilities(pc_data);

        ++retry_count;
        ++leveled_sum;

        continue;
      }

      // Same weighted pick as the single-spread path, drawn from the shared generator.
      uint target = A.CommonUtil.AbilityRandom.Next() % (uint)onlyValue_abilitySum;

      int sum = 0;
      int target_index = 0;
      int index = 0;
      for (; index < max_abilities_num; ++index)
      {
        if (abilities[index] == 0)
        {
          continue;
        }

        sum += abilities[index];
        if (sum > target)
        {
          target_index = index;
          break;
        }
      }

      if (index >= max_abilities_num)
      {
        continue;
      }

      leveled_abilities.Abilities[target_index]++;
    }

    // First phase only: creates the carried-state arrays, filled with zeros.
    if (allocated_abilities == null)
    {
      allocated_abilities = new decimal[max_abilities_num];
      continous_initial_abilities = new int[max_abilities_num];
      continous_leveled_abilities = new int[max_abilities_num];
      for (int i = 0; i < max_abilities_num; ++i)
      {
        allocated_abilities[i] = 0.0m;
        continous_initial_abilities[i] = continous_leveled_abilities[i] = 0;
      }
    }

    // Applies the exclusion once more, so the caps carried forward match the state after the last
    // draw.
    for (int i = 0; i < max_abilities_num; ++i)
    {
      bool is_under_old_node = abilities[i] <= leveled_abilities.Abilities[i] - retry_unit_abilities[i] * retry_count;
      if (is_under_old_node)
      {
        abilities[i] = 0;
      }

      // Growth is cumulative across phases. Subtracting the previous total leaves this phase's
      // points, and the new total is stored for the next phase.
      int total_growth = leveled_abilities.Abilities[i];
      leveled_abilities.Abilities[i] -= continous_leveled_abilities[i];
      continous_initial_abilities[i] = abilities[i];
      continous_leveled_abilities[i] = total_growth;

      // Dividing by the normaliser turns drawn points back into absolute growth; for example, 10
      // points with lvmax_ratio 0.5 add 20.
      allocated_abilities[i] += (decimal)(leveled_abilities.Abilities[i]) / max_ratio_value;
    }

    return true;
  }

  /// <summary>
  /// At exactly max level the growth equals the base values. The calls to AbilityRandom.Next only advance the
  /// generator the same number of steps a real spread would take.
  /// </summary>
  private static bool calcLeveledAbilitiesBeforeLevelMax(PcFootballerData pc_data, decimal max_ratio_value, decimal ability_rise_ratio, ref decimal[] allocated_abilities, ref int[] continous_initial_abilities, ref int[] continous_leveled_abilities)
  {
    PcFootballerData.AbilityData leveled_abilities = new PcFootballerData.AbilityData();
    // With is_mine set, abilities and leveled_abilities.Abilities are the same array, so growth
    // here equals the base values.
    int[] abilities = leveled_abilities.CreateAbilities(pc_data, true);

    int onlyValue_abilitySum = abilities.Sum();
    int max_abilities_num = abilities.Length;

    int leveled_sum = (int)((decimal)onlyValue_abilitySum * ability_rise_ratio);
    for (; leveled_sum > 0; --leveled_sum)
    {
      A.CommonUtil.AbilityRandom.Next();
    }

    // Always replaces the ref arrays, so this must be the first phase. Caps start at 0, which
    // excludes every ability until the next phase's first retry, and cumulative growth equals
    // base.
    allocated_abilities = new decimal[max_abilities_num];
    continous_initial_abilities = new int[max_abilities_num];
    continous_leveled_abilities = new int[max_abilities_num];
    for (int i = 0; i < max_abilities_num; ++i)
    {
      continous_initial_abilities[i] = 0;
      continous_leveled_abilities[i] = abilities[i];
      // Base divided by the normaliser; for example, base 40 with lvmax_ratio 0.5 gives 80.
      allocated_abilities[i] = (decimal)abilities[i] / max_ratio_value;
    }
    return true;
  }
}
