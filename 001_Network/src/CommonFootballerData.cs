/*
 * Holds the fields that every player master record shares, filled as readonly values either by the
 * full constructor or by deserialization through the parameterless one. Once the fields are set,
 * AfterSetup parses the position_bonus JSON text into an int array, and GetPositionBonus reads
 * that array with a bounds check. The Unlevel properties expose the raw master abilities, and
 * subclasses supply the avatar description.
 */
using System;
using System.Collections;
using MiniJSON;

/// <summary>
/// 選手マスター（PC 選手・チュートリアル選手）の共通項目
/// </summary>
[Serializable]
public abstract class CommonFootballerData : DataBase.DataBasis
{
	public readonly int rarity_id;
	public readonly A.FootballerPosition position_id;
	public readonly int nationality_id;
	public readonly string name;
	public readonly string playing_year;
	public readonly int other_pc_footballers_specialty_id;
	public readonly int preferred_foot;
	public readonly int weight;
	public readonly int talent_captaincy;
	public readonly int talent_mental_toughness;

	public readonly int ability_kick_power;
	public readonly int ability_kick_accuracy;
	public readonly int ability_heading;
	public readonly int ability_speed;
	public readonly int ability_toughness;
	public readonly int ability_finish;
	public readonly int ability_assist;
	public readonly int ability_control;
	public readonly int ability_vision;
	public readonly int ability_tackle;
	public readonly int ability_deffense;
	public readonly int ability_stamina;
	public readonly int ability_jump;
	public readonly int ability_saving;
	public readonly int ability_positioning;
	public readonly int ability_reaction;
	public readonly int ability_coaching;

	public readonly int skill_id1;
	public readonly int skill_id2;
	public readonly int skill_id3;
	public readonly int setplay_skill_id;
	public readonly int passive_skill_id;

	/// <summary>ポジション毎の適性（JSON の配列、ポジションの並び順）</summary>
	public readonly string position_bonus;

	/// <summary>
	/// The model and face fields are not readonly and the full constructor does not set them, so
	/// they stay 0 unless something sets them later.
	/// </summary>
	public int model_skin_no;
	public int model_hair_shape_no;
	public int model_hair_texture_no;
	public int model_hair_color_no;
	public int model_face_shape_no;
	public int model_texture_whole_face_no;
	public int model_texture_wrinkle_no;
	public int model_texture_eye_no;
	public int model_texture_eyebrow_no;
	public int model_texture_mouth_no;
	public int model_texture_beard_no;
	public int model_body_no;
	public int model_body_size;

	/// <summary>表情（笑顔・悲しみ）の目と口の歪み（3 桁: 横・縦・強さ）</summary>
	public int face_param_smile_eye;
	public int face_param_smile_mouth;
	public int face_param_sad_eye;
	public int face_param_sad_mouth;

	/// <summary>
	/// Excluded from serialization, so after any deserialization it stays null until AfterSetup
	/// rebuilds it from position_bonus.
	/// </summary>
	[NonSerialized]
	private int[] m_positionBonus;

	protected CommonFootballerData()
	{
	}

	/// <summary>
	/// Parameters map by position: defense fills ability_deffense and coarching fills
	/// ability_coaching. position_bonus is not a parameter, so it stays null and AfterSetup then
	/// yields an empty array.
	/// </summary>
	protected CommonFootballerData(int rarity_id, A.FootballerPosition position_id, int nationality_id, string name, string playing_year,
		int kick_power, int kick_accuracy, int heading, int speed, int toughness, int finish, int assist, int control,
		int vision, int tackle, int defense, int stamina, int jump, int saving, int positioning, int reaction, int coarching,
		int skill_id1, int skill_id2, int skill_id3, int setplay_skill_id, int passive_skill_id)
	{
		this.rarity_id = rarity_id;
		this.position_id = position_id;
		this.nationality_id = nationality_id;
		this.name = name;
		this.playing_year = playing_year;
		ability_kick_power = kick_power;
		ability_kick_accuracy = kick_accuracy;
		ability_heading = heading;
		ability_speed = speed;
		ability_toughness = toughness;
		ability_finish = finish;
		ability_assist = assist;
		ability_control = control;
		ability_vision = vision;
		ability_tackle = tackle;
		ability_deffense = defense;
		ability_stamina = stamina;
		ability_jump = jump;
		ability_saving = saving;
		ability_positioning = positioning;
		ability_reaction = reaction;
		ability_coaching = coarching;
		this.skill_id1 = skill_id1;
		this.skill_id2 = skill_id2;
		this.skill_id3 = skill_id3;
		this.setplay_skill_id = setplay_skill_id;
		this.passive_skill_id = passive_skill_id;
	}

	public override void AfterSetup()
	{
		// Null or empty text, or JSON that is not an array, gives a null list and so a zero-length
		// array. For example, "[10,0,5]" gives {10,0,5}.
		IList list = string.IsNullOrEmpty(position_bonus) ? null : Json.Deserialize(position_bonus) as IList;
		m_positionBonus = new int[list != null ? list.Count : 0];
		for (int i = 0; i < m_positionBonus.Length; i++)
		{
			// Convert.ToInt32 accepts whichever boxed numeric type the parser produced, and a
			// non-numeric element throws here.
			m_positionBonus[i] = Convert.ToInt32(list[i]);
		}
	}

	public abstract PersonAvatarInfomation GetPersonAvatarInfomation();

	/// <summary>ポジションの適性（範囲外は 0）</summary>
	public int GetPositionBonus(int position_index)
	{
		// Returns 0 both before AfterSetup runs and for an index outside the array: with {10,0,5},
		// index 2 gives 5 and index 3 gives 0.
		if (m_positionBonus == null || position_index < 0 || position_index >= m_positionBonus.Length)
		{
			return 0;
		}
		return m_positionBonus[position_index];
	}

	/// <summary>
	/// True only for FB_GOALKEEPER; every other position counts as outfield whatever its
	/// position_bonus.
	/// </summary>
	public bool IsGoalKeeper { get { return position_id == A.FootballerPosition.FB_GOALKEEPER; } }

	// レベルによる上昇前の能力
	public int UnlevelAbilityKickPower { get { return ability_kick_power; } }
	public int UnlevelAbilityKickAccuracy { get { return ability_kick_accuracy; } }
	public int UnlevelAbilityHeading { get { return ability_heading; } }
	public int UnlevelAbilitySpeed { get { return ability_speed; } }
	public int UnlevelAbilityToughness { get { return ability_toughness; } }
	public int UnlevelAbilityFinish { get { return ability_finish; } }
	public int UnlevelAbilityAssist { get { return ability_assist; } }
	public int UnlevelAbilityControl { get { return ability_control; } }
	public int UnlevelAbilityVision { get { return ability_vision; } }
	public int UnlevelAbilityTackle { get { return ability_tackle; } }
	public int UnlevelAbilityDeffense { get { return ability_deffense; } }
	public int UnlevelAbilityStamina { get { return ability_stamina; } }
	public int UnlevelAbilityJump { get { return ability_jump; } }
	public int UnlevelAbilitySaving { get { return ability_saving; } }
	public int UnlevelAbilityPositioning { get { return ability_positioning; } }
	public int UnlevelAbilityReaction { get { return ability_reaction; } }
	public int UnlevelAbilityCoaching { get { return ability_coaching; } }
}
