/*
 * Holds a field player's twelve abilities and works out how many tactical bonus points each
 * ability earns in its assigned formation slot. Raw abilities come from SetParameter,
 * SetNPCParameter or SetParameterByLevel. Positioning then resolves the slot to a position bonus
 * type, fills the twelve bonus fields, adds the captaincy bonus to one chosen ability and
 * refreshes mTotal. The static methods repeat the same formulas from saved footballer data,
 * without a scene object, for selection and chart screens. Bonus fields are shared state: setBonus
 * overwrites all twelve, so the captaincy amount has to be added after it, never before.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FieldPlayer : Player
{
    /// <summary>
    /// Ability identifiers starting with level and experience; nothing in this class indexes by it.
    /// </summary>
    public enum ParameterIDs
    {
        Level = 0,
        Exp,
        ShotPower,
        Header,
        Speed,
        Toughness,
        Agility,
        Assist,
        Control,
        Defense,
        Tactics,
        Stamina,
        ShotAccuracy,
        Vision,
    }

	/// <summary>
	/// The order of these values is the index order of the twelve-entry arrays built in
	/// addCaptaincyBonus and GetApplyCaptaincyBonus, and of the correction Param indices used in
	/// SetNPCParameter. Reordering it would pair the wrong stat with the wrong bonus.
	/// </summary>
	public enum AbilitySortForCaptaincyBonus
	{
		Agility = 0,
		Header = 1,
		Control = 2,
		Assist = 3,
		Vision = 4,
		Defence = 5,
		Tackle = 6,
		KickPower = 7,
		KickAccuracy = 8,
		Speed = 9,
		Toughness = 10,
		Stamina = 11,
	}

    public int mFormationID;
    /// <summary>
    /// PlayerPower plus mBonusTotal, rewritten by each CalcTotal call.
    /// </summary>
    public int mTotal;
    public int mBonusTotal;

    /// <summary>
    /// False while Positioning() is running and true once it finishes; exposed through
    /// IsPositioningEnd.
    /// </summary>
    private bool m_isPositioningEnd;

    public int mShotBonus;
    public int mShotPowerFirstHalf;
    public int mShotBonusFirstHalf;

    public int mShotAccuracyBonus;
    public int mShotAccuracyFirstHalf;
    public int mShotAccuracyBonusFirstHalf;

    public int mHeaderBonus;
    public int mHeaderFirstHalf;
    public int mHeaderBonusFirstHalf;

    public int mAgilityBonus;
    public int mAgilityFirstHalf;
    public int mAgilityBonusFirstHalf;

    public int mAssistBonus;
    public int mAssistFirstHalf;
    public int mAssistBonusFirstHalf;

    public int mVisionBonus;
    public int mVisionFirstHalf;
    public int mVisionBonusFirstHalf;

    public int mControlBonus;
    public int mControlFirstHalf;
    public int mControlBonusFirstHalf;

    public int mDefenseBonus;
    public int mDefenseFirstHalf;
    public int mDefenseBonusFirstHalf;

    public int mTackleBonus;
    public int mTackleFirstHalf;
    public int mTackleBonusFirstHalf;

    public int mSpeedBonus;
    public int mSpeedFirstHalf;
    public int mSpeedBonusFirstHalf;

    public int mToughnessBonus;
    public int mToughnessFirstHalf;
    public int mToughnessBonusFirstHalf;

    public int mStaminaBonus;
    public int mStaminaFirstHalf;
    public int mStaminaBonusFirstHalf;

    public int mMental;
    public int mCaptaincy;
	/// <summary>
	/// Points added on top of a single ability's bonus by addCaptaincyBonus; Positioning sets it to
	/// 0 for bench slots.
	/// </summary>
	public int mCaptaincyBonus;
	/// <summary>
	/// Selects the mAptitude slot that Aptitude reads, so it must be set before any bonus in that
	/// slot is computed.
	/// </summary>
	public Formation.PositionBonus mPositionType;

	/// <summary>
	/// Static, so every FieldPlayer shares these values; Awake sets them to 1, ReuseReset sets them
	/// to 0, and GetBonusTotalPoint reloads any that are 0 from match constants.
	/// </summary>
	public static float mBonusRate;
    public static float mThreshold;
    public static float mGkBonusFactor;
    public static float mTacticalBonusDenomi;

	/// <summary>
	/// Chooses where defenseBonus gets goalkeeper coaching: from the match team when false, from
	/// the edited team's saved keeper when true.
	/// </summary>
	public bool mIsNoGame;

	/// <summary>
	/// One aptitude per Formation.PositionBonus value, filled by the SetParameter variants and read
	/// through Aptitude.
	/// </summary>
	public int[] mAptitude = new int[18];

    public FieldPlayer()
        : base()
    {
    }

    //プレイヤーの戦力値を取得
    public int PlayerPower
    {
        // Sums the twelve values after Boosted, so it can differ from OrgPlayerPower, which sums
        // the raw values.
        get { return Vision + Tackle + ShotPower + ShotAccuracy + Header + Agility + Assist + Control + Defense + Speed + Stamina + Toughness; }
    }

    public bool IsPositioningEnd
    {
        get { return m_isPositioningEnd; }
    }

    /// <summary>
    /// Raw values are written from outside but read only inside this class; outside code reads them
    /// through the Org* or boosted properties.
    /// </summary>
    public int mShotPower	{ private get; set; }
	public int mShotAccuracy{ private get; set; }
	public int mHeader		{ private get; set; }
	public int mAgility		{ private get; set; }
	public int mAssist		{ private get; set; }
	public int mVision		{ private get; set; }
	public int mControl		{ private get; set; }
	public int mDefense		{ private get; set; }
	public int mTackle		{ private get; set; }
	public int mSpeed		{ private get; set; }
	public int mToughness	{ private get; set; }
	public int mStamina		{ private get; set; }

	/// <summary>
	/// Aptitude for the current mPositionType; bonus calculations read it after setBonus has stored
	/// the type.
	/// </summary>
	public int Aptitude{ get { return mAptitude[(int)mPositionType]; }}

	public int OrgPlayerPower { get { return mVision + mTackle + mShotPower + mShotAccuracy + mHeader + mAgility + mAssist + mControl + mDefense + mSpeed + mStamina + mToughness; } }

	/// <summary>
	/// Each ability has a Boosted reading, used for bonuses and totals, and an Org reading that
	/// returns the stored value unchanged.
	/// </summary>
	public int ShotPower		{ get { return Boosted(mShotPower		); } }
	public int OrgShotPower		{ get { return				 mShotPower		 ; } }
	public int ShotAccuracy		{ get { return Boosted(mShotAccuracy	); } }
	public int OrgShotAccuracy	{ get { return				 mShotAccuracy	 ; } }
	public int Header			{ get { return Boosted(mHeader			); } }
	public int OrgHeader		{ get { return				 mHeader		 ; } }
	public int Agility			{ get { return Boosted(mAgility			); } }
	public int OrgAgility		{ get { return				 mAgility		 ; } }
	public int Assist			{ get { return Boosted(mAssist			); } }
	public int OrgAssist		{ get { return				 mAssist		 ; } }
	public int Vision			{ get { return Boosted(mVision			); } }
	public int OrgVision		{ get { return				 mVision		 ; } }
	public int Control			{ get { return Boosted(mControl			); } }
	public int OrgControl		{ get { return				 mControl		 ; } }
	public int Defense			{ get { return Boosted(mDefense			); } }
	public int OrgDefense		{ get { return				 mDefense		 ; } }
	public int Tackle			{ get { return Boosted(mTackle			); } }
	public int OrgTackle		{ get { return				 mTackle		 ; } }
	public int Speed			{ get { return Boosted(mSpeed			); } }
	public int OrgSpeed			{ get { return				 mSpeed			 ; } }
	public int Toughness		{ get { return Boosted(mToughness		); } }
	public int OrgToughness		{ get { return				 mToughness		 ; } }
	public int Stamina			{ get { return Boosted(mStamina			); } }
	public int OrgStamina		{ get { return				 mStamina		 ; } }

    //**************************************************************************
    // Mono関連メソッド
    //**************************************************************************

    void Awake()
    {
		// Resets the shared static factors to 1 each time any FieldPlayer wakes, which overrides
		// values another instance may have loaded.
		base.Awake();

		mBonusRate = 1.0f;
		mThreshold = 1.0f;
		mGkBonusFactor = 1.0f;
		mTacticalBonusDenomi = 1.0f;
		m_isPositioningEnd = false;
	}

	//選手のリソース登録に変更が入ったため、戦術画面で入れ替わった際にも背番号を変更しないように対応
	public void UpdateUniformNumber(int index)
	{
		// The avatar receives the slot index plus two; index 0 becomes uniform number 2.
		index += 2;
		PlayerAvatar.AvatarController avatar = gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
		// Skips the update when no avatar is found among the children or when IsClean reports true
		// for the Normal flag.
		if(avatar != null && !avatar.IsClean(PlayerAvatar.AvatarController.AccessFlag.Normal)){
			avatar.UpdateUniformNumber(index);
		}
	}


    //**************************************************************************
    // メソッド
    //**************************************************************************
    //スタメンとスタメン、ベンチとベンチの入れ替え用
    public void ExchangeThePosition(FieldPlayer player)
    {
        if (player == null)
            return;

        {
            int tmp = mPositionID;
            mPositionID = player.mPositionID;
            player.mPositionID = tmp;
        }
        {
            int tmp = mStartingListIndex;
            mStartingListIndex = player.mStartingListIndex;
            player.mStartingListIndex = tmp;
        }
        {
            Vector3 vec = this.transform.position;
            this.transform.position = player.gameObject.transform.position;
            player.gameObject.transform.position = vec;
        }

        // Both calls must come after the swaps, because Positioning reads the new mPositionID.
        Positioning();
        player.Positioning();
    }


    /// <summary>ポジショニングを行う</summary>
	public void Positioning()
	{
        m_isPositioningEnd = false;

        Positioning(mPositionID);

        m_isPositioningEnd = true;
    }


    /// <summary>指定したポジションへのポジショニングを行う</summary>
	///
    /// <param name="index"> ポジションIDまたはベンチのインデックス </param>
    public void Positioning(int index)
    {
        // ベンチ選手ならボーナス値はすべて0にする
        if (index > 9)
        {
            // The captaincy bonus is cleared first so that a bench player carries no leftover
            // captaincy value when CalcTotal runs.
            SetCaptaincyBonus(0, false);
            Reset_Bonus();
            CalcTotal();
            return;
        }

        // Must run before addCaptaincyBonus, because setBonus overwrites every bonus field and
        // would erase any captaincy points added earlier.
        SetBonus(index);

        addCaptaincyBonus();

        CalcTotal();
    }


    /// <summary>
    /// Because addCaptaincyBonus writes into the bonus fields themselves, the captaincy points are
    /// already counted in mBonusTotal here.
    /// </summary>
    void CalcTotal()
    {
        mBonusTotal = mVisionBonus + mTackleBonus + mShotBonus + mShotAccuracyBonus + mHeaderBonus + mAgilityBonus + mAssistBonus + mControlBonus + mDefenseBonus + mSpeedBonus + mStaminaBonus + mToughnessBonus;
        mTotal = PlayerPower + mBonusTotal;
    }


    /// <summary>
    /// Stores a new captaincy value and refreshes the totals; only with calc_total_flag are the
    /// bonus fields rebuilt and the captaincy added to them.
    /// </summary>
    public void SetCaptaincyBonus (int captaincy_bonus, bool calc_total_flag = false)
    {
        mCaptaincyBonus = captaincy_bonus;

        // ベンチ選手のポジションボーナス振り分けだけどうしても再スキャンしないといけないので多少強引に対処
        if (mCaptaincyBonus <= 0 && mPositionID >= 0 && mPositionID <= 9)
        {
            SetBonus(mPositionID);
        }

        // With a positive bonus and no flag, only mCaptaincyBonus changes; the bonus fields keep
        // whatever they already held.
        if (calc_total_flag)
        {
            SetBonus(mPositionID);
            addCaptaincyBonus();
        }

        CalcTotal();
    }


    /// <summary>
    /// Adds the captaincy bonus to one ability bonus in place and caps the sum at
    /// FP_MAX_TACTICAL_BONUS.
    /// </summary>
    private void applyCaptaincyBonus(ref int param_bonus)
    {
        param_bonus = param_bonus + mCaptaincyBonus;

        int capa_max = GameConstantDataManager.Get("FP_MAX_TACTICAL_BONUS").intValue;

        if (param_bonus > capa_max) { param_bonus = capa_max; }
    }


    /// <summary>
    /// Returns only the part of the captaincy bonus that fits under the cap. With bonus 18,
    /// captaincy 5 and cap 20, the sum is 23 and the excess is 3, so it returns 2. With bonus 20
    /// and captaincy 5, the excess equals 5, so it returns 0.
    /// </summary>
    private static int getApplyCaptaincyBonus(int param_bonus, int captaincy_bonus)
    {
        int total = param_bonus + captaincy_bonus;
        int capa_max = GameConstantDataManager.Get("FP_MAX_TACTICAL_BONUS").intValue;

        if (total <= capa_max) { return captaincy_bonus; }

        int diff = total - capa_max;

        return (diff < captaincy_bonus) ? (captaincy_bonus - diff) : (0);
    }


    /// <summary>
    /// Chooses the ability that receives the captaincy bonus and adds the bonus to that one field;
    /// the choice uses the current boosted stats and bonuses.
    /// </summary>
    private void addCaptaincyBonus ()
    {
        if (mCaptaincyBonus <= 0)   return;

		// Entries follow the AbilitySortForCaptaincyBonus order, so the returned enum value is
		// also an index into both arrays.
		int[] status_array =
		{
			Agility,
			Header,
			Control,
			Assist,
			Vision,
			Defense,
			Tackle,
			ShotPower,
			ShotAccuracy,
			Speed,
			Toughness,
			Stamina,
		};

		int[] bonus_array =
		{
			mAgilityBonus,
			mHeaderBonus,
			mControlBonus,
			mAssistBonus,
			mVisionBonus,
			mDefenseBonus,
			mTackleBonus,
			mShotBonus,
			mShotAccuracyBonus,
			mSpeedBonus,
			mToughnessBonus,
			mStaminaBonus,
		};

		// The arrays hold copies, so the actual field is updated through the switch that follows.
		AbilitySortForCaptaincyBonus sort_id = getAbilityToApplyCaptaincyBonus(status_array, bonus_array );

		switch ( sort_id )
		{
		case AbilitySortForCaptaincyBonus.Agility:		applyCaptaincyBonus( ref mAgilityBonus      ); break;
		case AbilitySortForCaptaincyBonus.Header:		applyCaptaincyBonus( ref mHeaderBonus	    ); break;
		case AbilitySortForCaptaincyBonus.Control:		applyCaptaincyBonus( ref mControlBonus      ); break;
		case AbilitySortForCaptaincyBonus.Assist:		applyCaptaincyBonus( ref mAssistBonus	    ); break;
		case AbilitySortForCaptaincyBonus.Vision:		applyCaptaincyBonus( ref mVisionBonus       ); break;
		case AbilitySortForCaptaincyBonus.Defence:		applyCaptaincyBonus( ref mDefenseBonus      ); break;
		case AbilitySortForCaptaincyBonus.Tackle:		applyCaptaincyBonus( ref mTackleBonus       ); break;
		case AbilitySortForCaptaincyBonus.KickPower:	applyCaptaincyBonus( ref mShotBonus         ); break;
		case AbilitySortForCaptaincyBonus.KickAccuracy:	applyCaptaincyBonus( ref mShotAccuracyBonus ); break;
		case AbilitySortForCaptaincyBonus.Speed:		applyCaptaincyBonus( ref mSpeedBonus        ); break;
		case AbilitySortForCaptaincyBonus.Toughness:	applyCaptaincyBonus( ref mToughnessBonus    ); break;
		case AbilitySortForCaptaincyBonus.Stamina:		applyCaptaincyBonus( ref mStaminaBonus      ); break;
		}
    }


    /// <summary>
    /// Returns how many captaincy points a saved footballer would actually gain in a given bonus
    /// slot, after capping, without a FieldPlayer instance. It returns 0 when the captaincy bonus
    /// is zero or negative.
    /// </summary>
    public static int GetApplyCaptaincyBonus(OwnedFootballerData data, TeamData team, int captaincy_bonus, int bonus_index, int gk_coarching, PassiveSkill skill = null)
    {
        if (captaincy_bonus <= 0)
            return 0;

        // Without a skill, a default PassiveSkill is created so that every skill.Boosted call
        // below still has an instance.
        if (skill == null)
        {
            skill = new PassiveSkill(0, null, default(Player.Category));
        }

		// The stats used to choose the target ability are raw dynamic data, while the bonuses used
		// as a tie-break are computed from skill.Boosted values.
		int[] abilities =
		{
			data.dynamicData.finish,
			data.dynamicData.heading,
			data.dynamicData.control,
			data.dynamicData.assist,
			data.dynamicData.vision,
			data.dynamicData.defense,
			data.dynamicData.tackle,
			data.dynamicData.kick_power,
			data.dynamicData.kick_accuracy,
			data.dynamicData.speed,
			data.dynamicData.toughness,
			data.dynamicData.stamina,
		};

        // The bonus slot index selects both the rate row and the footballer's aptitude.
        int position_id = Formation.GetPositionBonusID(bonus_index);
        int aptitude = data.commonData.GetPositionBonus(bonus_index);

		// ディフェンスだけ守備ライン専用ボーナスを適用。それ以外は従来通り。
		bool main_defender = (bonus_index == (int)Formation.PositionBonus.CenterBack    ) ||
							 (bonus_index == (int)Formation.PositionBonus.LeftSideBack  ) ||
							 (bonus_index == (int)Formation.PositionBonus.RightSideBack ) ;

		// Only the three back positions add goalkeeper coaching to the defense bonus, through the
		// static line-bonus overload.
		int defense_bonus = main_defender ?
			FieldPlayer.getDefenseLineBonus(
				skill.Boosted(data.dynamicData.defense		), aptitude, 
				PositionBonusDataManager.Get( position_id ).defense, team, gk_coarching) :
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.defense		),
				aptitude, PositionBonusDataManager.Get( position_id ).defense);

        int[] bonus =
		{
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.finish		),
				aptitude, PositionBonusDataManager.Get( position_id ).finish),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.heading		),
				aptitude, PositionBonusDataManager.Get( position_id ).heading),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.control		),
				aptitude, PositionBonusDataManager.Get( position_id ).control),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.assist		),
				aptitude, PositionBonusDataManager.Get( position_id ).assist),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.vision		),
				aptitude, PositionBonusDataManager.Get( position_id ).vision),
			defense_bonus,
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.tackle		),
				aptitude, PositionBonusDataManager.Get( position_id ).tackle),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.kick_power	),
				aptitude, PositionBonusDataManager.Get( position_id ).kick_power),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.kick_accuracy),
				aptitude, PositionBonusDataManager.Get( position_id ).kick_accuracy),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.speed		),
				aptitude, PositionBonusDataManager.Get( position_id ).speed),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.toughness	),
				aptitude, PositionBonusDataManager.Get( position_id ).toughness),
			FieldPlayer.GetBonusPoint(
				skill.Boosted(data.dynamicData.stamina		),
				aptitude, PositionBonusDataManager.Get( position_id ).stamina),
        }; 

		AbilitySortForCaptaincyBonus sort_id = getAbilityToApplyCaptaincyBonus(abilities, bonus );

		switch ( sort_id )
		{
		// Each case reads the bonus at the same index as the enum value, then limits the captaincy
		// amount to what fits under the cap.
		case AbilitySortForCaptaincyBonus.Agility:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 0], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Header:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 1], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Control:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 2], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Assist:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 3], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Vision:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 4], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Defence:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 5], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Tackle:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 6], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.KickPower:	return FieldPlayer.getApplyCaptaincyBonus( bonus[ 7], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.KickAccuracy:	return FieldPlayer.getApplyCaptaincyBonus( bonus[ 8], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Speed:		return FieldPlayer.getApplyCaptaincyBonus( bonus[ 9], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Toughness:	return FieldPlayer.getApplyCaptaincyBonus( bonus[10], captaincy_bonus );
		case AbilitySortForCaptaincyBonus.Stamina:		return FieldPlayer.getApplyCaptaincyBonus( bonus[11], captaincy_bonus );
		}

		return 0;
    }


	/// <summary>
	/// Returns the ability with the highest stat. When stats are tied, it returns the tied ability
	/// with the highest bonus, and remaining ties go to the one earliest in enum order. For
	/// example, Agility 70, Control 80 and Speed 80 give the candidates Control and Speed; bonuses
	/// of 10 and 12 make it Speed. Both arrays must follow the enum order.
	/// </summary>
	private static AbilitySortForCaptaincyBonus getAbilityToApplyCaptaincyBonus( int[] status_array, int[] bonus_array )
	{
		System.Collections.Generic.List<AbilitySortForCaptaincyBonus> list = new System.Collections.Generic.List<AbilitySortForCaptaincyBonus>();

		AbilitySortForCaptaincyBonus id = AbilitySortForCaptaincyBonus.Agility;

		list.Add( id );

		// list holds every index that shares the highest stat found so far; list[0] is always one
		// of them.
		for ( int i = 1; i < status_array.Length; ++i)
		{
			int val  = status_array[(int)list[0]];
			int val2 = status_array[i];

			if ( val2 > val)
			{
				list.Clear();
				list.Add((AbilitySortForCaptaincyBonus)i);
			}
			else if ( val2 == val)
			{
				list.Add((AbilitySortForCaptaincyBonus)i);
			}
		}

		AbilitySortForCaptaincyBonus ret_id = list[0];

		//ステータスが同じ場合はボーナス値を見る
		if (1 < list.Count)
		{
			System.Collections.Generic.List<AbilitySortForCaptaincyBonus> list_bonus = new System.Collections.Generic.List<AbilitySortForCaptaincyBonus>();

			list_bonus.Add( list[0] );

			// Only a strictly larger bonus replaces the leader. Smaller or equal bonuses are
			// appended behind it, so list_bonus[0] stays the first index with the top bonus.
			for ( int i = 1; i < list.Count; ++i)
			{
				int val  = bonus_array[(int)list_bonus[0]];
				int val2 = bonus_array[(int)list[i]];

				if ( val2 > val)
				{
					list_bonus.Clear();
					list_bonus.Add(list[i]);
				}
				else
				{
					list_bonus.Add(list[i]);
				}
			}
			ret_id = list_bonus[0];
		}

		return ret_id;
	}


	/// <summary>
	/// Scales captaincy by current level over maximum level, with both capped at the rarity's level
	/// limit. With captaincy 20, current 30, maximum 50 and limit 40, the maximum becomes 40 and
	/// the result is 20*30/40 = 15, using integer division.
	/// </summary>
	public int CalcCaptaincyBonusForCaptain()
	{
		int Max_limit_break    = mMaxLevel;
		int Cur_limit_break    = mCurrentLevel;
		int creatorLevel_limit = FootballerLevelDataManager.GetLevelMax(mRarityCount, 0);
		if(Max_limit_break > creatorLevel_limit){ Max_limit_break = creatorLevel_limit; }
		if(Cur_limit_break > creatorLevel_limit){ Cur_limit_break = creatorLevel_limit; }
		return mCaptaincy * Cur_limit_break / Max_limit_break;
	}


    /// <summary>
    /// Resolves a formation slot to a bonus type and fills the bonus fields; when no type is found
    /// (-1), the previous bonus values are left as they were.
    /// </summary>
    void SetBonus(int _position_id)
    {
        int bonus_index = GetPositionBonusID(_position_id);

        // 18 matches the size of mAptitude, so Aptitude cannot read outside the array.
        if(bonus_index < 0 || bonus_index >= 18)
            return;

		setBonus( bonus_index );
    }


	private void setBonus(int position_bonus_id)
	{
        // Stored before the switch because the bonus methods read Aptitude, which depends on this
        // field.
        mPositionType = (Formation.PositionBonus)position_bonus_id;

		// Back positions take the defense-line calculation; the other listed positions use the
		// flat per-ability calculation; any other value leaves the bonus fields unchanged.
		switch (mPositionType)
        {
        	case Formation.PositionBonus.CenterBack:
            case Formation.PositionBonus.LeftSideBack:
            case Formation.PositionBonus.RightSideBack:
                defenseBonus();
                break;
			case Formation.PositionBonus.DeffensiveHalf:
			case Formation.PositionBonus.CenterHalf:
			case Formation.PositionBonus.LeftMidFielder:
			case Formation.PositionBonus.RightMidFielder:
			case Formation.PositionBonus.LeftSideHalf:
			case Formation.PositionBonus.RightSideHalf:
			case Formation.PositionBonus.LeftSideAttacker:
			case Formation.PositionBonus.RightSideAttacker:
			case Formation.PositionBonus.OffensiveHalf:
			case Formation.PositionBonus.ShadowStriker:
			case Formation.PositionBonus.Forward:
			case Formation.PositionBonus.LeftWing:
			case Formation.PositionBonus.RightWing:
			case Formation.PositionBonus.CenterForward:
			case Formation.PositionBonus.Striker:
                SetPosBonus();
                break;
		}
    }

    //ディフェンス専用ボーナス計算
    void defenseBonus()
    {
		// Turns the position type into the row id for PositionBonusDataManager; each ability is
		// then scored against its own rate in that row.
		int pos_id = Formation.GetPositionBonusID((int)mPositionType);
      
		mVisionBonus = GetBonusPoint(Vision, Aptitude, PositionBonusDataManager.Get(pos_id).vision );
		mTackleBonus = GetBonusPoint(Tackle, Aptitude, PositionBonusDataManager.Get(pos_id).tackle);
		mHeaderBonus = GetBonusPoint(Header, Aptitude, PositionBonusDataManager.Get(pos_id).heading);
		mShotBonus = GetBonusPoint(ShotPower, Aptitude, PositionBonusDataManager.Get(pos_id).kick_power);
		mShotAccuracyBonus = GetBonusPoint(ShotAccuracy, Aptitude, PositionBonusDataManager.Get(pos_id).kick_accuracy);
		mSpeedBonus = GetBonusPoint(Speed, Aptitude, PositionBonusDataManager.Get(pos_id).speed);
		mToughnessBonus = GetBonusPoint(Toughness, Aptitude, PositionBonusDataManager.Get(pos_id).toughness);
		mAssistBonus = GetBonusPoint(Assist, Aptitude, PositionBonusDataManager.Get(pos_id).assist);
		mControlBonus = GetBonusPoint(Control, Aptitude, PositionBonusDataManager.Get(pos_id).control);
		// During a match the goalkeeper's coaching comes from mHisTeam. Otherwise the edited
		// team's keeper id is searched among the owned footballers, and coaching counts as 0 when
		// the keeper is not found.
		if(!mIsNoGame)
		{
			mDefenseBonus = getDefenseLineBonus(Defense, Aptitude, PositionBonusDataManager.Get(pos_id).defense);
		}
		else
		{
		TeamData team_data = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;
		OwnedFootballerData goalkeeper_data = null;
		foreach( var footballer_data in GameStateManager.mOwnedFootballerData.mValue.Values )
		{
			if ( footballer_data.id == team_data.user_footballer_id_keeper )
			{
			   goalkeeper_data = footballer_data;
			   break;
 			}
		}
		mDefenseBonus = getDefenseLineBonus(Defense, Aptitude, PositionBonusDataManager.Get(pos_id).defense, team_data, (goalkeeper_data != null) ? goalkeeper_data.dynamicData.coarching : 0 ) ;
		}
		// Agility is scored with the finish rate, matching SetParameter, which loads mAgility from
		// the finish ability.
		mAgilityBonus = GetBonusPoint(Agility, Aptitude, PositionBonusDataManager.Get(pos_id).finish);
		mStaminaBonus = GetBonusPoint(Stamina, Aptitude, PositionBonusDataManager.Get(pos_id).stamina);
    }


    /// <summary>
    /// Clears only the twelve ability bonuses; mCaptaincyBonus, mBonusTotal and mTotal stay as they
    /// are until the next CalcTotal.
    /// </summary>
    void Reset_Bonus()
    {
        mVisionBonus = 0;
        mTackleBonus = 0;
        mHeaderBonus = 0;
        mShotBonus = 0;
        mShotAccuracyBonus = 0;
        mSpeedBonus = 0;
        mToughnessBonus = 0;
        mAssistBonus = 0;
        mControlBonus = 0;
        mDefenseBonus = 0;
        mAgilityBonus = 0;
        mStaminaBonus = 0;
    }


    /// <summary>
    /// Looks up the candidate bonus types for a slot in the current formation; mFormationID is
    /// zero-based, hence +1. With a single candidate its id minus one is returned. With several,
    /// each one is scored and the highest mTotal wins, with ties going to the first. Returns -1
    /// when there is no data or no candidate scores above 0.
    /// </summary>
    public int GetPositionBonusID (int position_id)
    {
        int ret_value = -1;

        int bonus_index = FormationDataManager.Get(mFormationID + 1).position_bonus[position_id];
		PositionBonusData[] data_array = PositionBonusDataManager.GetBonusData(bonus_index);

		if (data_array == null)
		{
		}
		else if (data_array.Length == 1)
		{
			ret_value = data_array[0].id - 1;
		}
		else
		{
			int position_bonus_id = 0;
			int max_value_so_far = 0;

			foreach (PositionBonusData child_data in data_array)
			{
				position_bonus_id = child_data.id - 1;

				// Scoring candidates rewrites mPositionType and the bonus fields, which is why
				// they are cleared afterwards; SetBonus then recomputes them for the winner.
				setBonus( position_bonus_id );

				CalcTotal();

				if ( mTotal > max_value_so_far )
				{
					ret_value = position_bonus_id;
					max_value_so_far = mTotal;
				}
			}

			Reset_Bonus();
		}

		return ret_value;
	}
 
    /// <summary>
    /// Computes rate*aptitude*0.01*parameter + parameter*0.1 + 1, truncated and capped at
    /// FP_MAX_TACTICAL_BONUS. With parameter 55, rate 0.5 and aptitude 30: 8.25 + 5.5 + 1 = 14.75,
    /// giving 14. A rate of 0 always gives 0, including the base point.
    /// </summary>
    static int GetBonusPoint(int parameter, int aptitude, float rate)
    {
		if ( rate == 0 )
	        return 0;

		//重み+(能力*適正*0.01+能力*0.1)+1
		float total = parameter * rate * aptitude * 0.01f + parameter * 0.1f + 1f;

        int limit = GameConstantDataManager.Get("FP_MAX_TACTICAL_BONUS").intValue;

		//1で四捨五入せずに、上限を超えた場合上限値をリターン
		return (total > limit) ? limit : (int)total;
    }

    //前半開始時の値を保存
    public void SaveParametersAndTacticalPointsInFirstHalf()
    {
		mVisionFirstHalf = Vision;
		mTackleFirstHalf = Tackle;
		mShotPowerFirstHalf = ShotPower;
		mShotAccuracyFirstHalf = ShotAccuracy;
		mHeaderFirstHalf = Header;
		mSpeedFirstHalf = Speed;
		mToughnessFirstHalf = Toughness;
		mAgilityFirstHalf = Agility;
		mAssistFirstHalf = Assist;
		mControlFirstHalf = Control;
		mDefenseFirstHalf = Defense;
		mStaminaFirstHalf = Stamina;

        mVisionBonusFirstHalf = mVisionBonus;
        mTackleBonusFirstHalf = mTackleBonus;
        mShotBonusFirstHalf = mShotBonus;
        mShotAccuracyBonusFirstHalf = mShotAccuracyBonus;
        mHeaderBonusFirstHalf = mHeaderBonus;
        mSpeedBonusFirstHalf = mSpeedBonus;
        mToughnessBonusFirstHalf = mToughnessBonus;
        mAgilityBonusFirstHalf = mAgilityBonus;
        mAssistBonusFirstHalf = mAssistBonus;
        mControlBonusFirstHalf = mControlBonus;
        mDefenseBonusFirstHalf = mDefenseBonus;
        mStaminaBonusFirstHalf = mStaminaBonus;
	}
    //守備ライン用の守備ボーナス計算
    private int getDefenseLineBonus(int parameter, int aptitude, float rate)
    {
        if (mHisTeam == null)
            return 0;

		GoalKeeper goalkeeper = mHisTeam.GetGoalKeeperData();
		float coarching_factor = MatchConstantDataManager.Get("DEFENSE_LINE_COACHING_FACTOR").floatValue;
		float GK_coarching = goalkeeper.Coarching + goalkeeper.mCoarchingBonus;
        int line_num = 1;

        // Without role data the whole coaching share goes to this one player.
        if (mHisTeam.mRoleIndex != null)
        {
            line_num = mHisTeam.mRoleIndex[(int)Team.Roles.LastLine].Length;
        }
        float def_coarching = ((float)GK_coarching * coarching_factor) / line_num;

		//1で四捨五入せずに、上限を超えた場合上限値をリターン
		int ret = GetBonusPoint(parameter, aptitude, rate);
		// Added after GetBonusPoint, so a zero defense rate still gives the coaching share.
		ret += (int)def_coarching;

		int limit = GameConstantDataManager.Get("FP_MAX_TACTICAL_BONUS").intValue;
		if ( ret > limit )
		{
			ret = limit;
		}
		return ret;
    }
    //守備ライン用の守備ボーナス計算
	private static int getDefenseLineBonus(int parameter, int aptitude, float rate, TeamData team, int _gk_coarching)
    {
		float coarching_factor = MatchConstantDataManager.Get("DEFENSE_LINE_COACHING_FACTOR").floatValue;
		float GK_coarching = _gk_coarching;

		int line_num = Formation.GetLastLineNum(team.formation_id-1);

		float def_coarching = ((float)GK_coarching * coarching_factor) / (float)line_num;

		//1で四捨五入せずに、上限を超えた場合上限値をリターン
		int ret = GetBonusPoint(parameter, aptitude, rate);
		ret += (int)def_coarching;
		int limit = GameConstantDataManager.Get("FP_MAX_TACTICAL_BONUS").intValue;
		if (ret > limit)
		{
			ret = limit;
		}
		return ret;
	}



	/// <summary>
	/// Fills all twelve bonuses with the flat formula; unlike defenseBonus, defense gets no
	/// coaching share.
	/// </summary>
	void SetPosBonus()
	{
		int pos_id = Formation.GetPositionBonusID((int)mPositionType);

		mVisionBonus = GetBonusPoint(Vision, Aptitude, PositionBonusDataManager.Get(pos_id).vision);
		mTackleBonus = GetBonusPoint(Tackle, Aptitude, PositionBonusDataManager.Get(pos_id).tackle);
		mHeaderBonus = GetBonusPoint(Header, Aptitude, PositionBonusDataManager.Get(pos_id).heading);
		mShotBonus = GetBonusPoint(ShotPower, Aptitude, PositionBonusDataManager.Get(pos_id).kick_power);
		mShotAccuracyBonus = GetBonusPoint(ShotAccuracy, Aptitude, PositionBonusDataManager.Get(pos_id).kick_accuracy);
		mSpeedBonus = GetBonusPoint(Speed, Aptitude, PositionBonusDataManager.Get(pos_id).speed);
		mToughnessBonus = GetBonusPoint(Toughness, Aptitude, PositionBonusDataManager.Get(pos_id).toughness);
		mAssistBonus = GetBonusPoint(Assist, Aptitude, PositionBonusDataManager.Get(pos_id).assist);
		mControlBonus = GetBonusPoint(Control, Aptitude, PositionBonusDataManager.Get(pos_id).control);
		mDefenseBonus = GetBonusPoint(Defense, Aptitude, PositionBonusDataManager.Get(pos_id).defense);
		mAgilityBonus = GetBonusPoint(Agility, Aptitude, PositionBonusDataManager.Get(pos_id).finish);
		mStaminaBonus = GetBonusPoint(Stamina, Aptitude, PositionBonusDataManager.Get(pos_id).stamina);
	}


	// 選手ボーナス値取得用 サーチ画面で使用
	public static int GetThisPlayersTotalBonus(OwnedFootballerData data, int bonus_index, PassiveSkill skill = null)
	{
		if (data == null)
			return 0;

		if (skill == null)
		{
			skill = new PassiveSkill(0, null, default(Player.Category));
		}

		int total = 0;
		int position_id = Formation.GetPositionBonusID(bonus_index);
		int aptitude = data.commonData.GetPositionBonus(bonus_index);

		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.vision		),
			aptitude, PositionBonusDataManager.Get(position_id).vision);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.tackle		),
			aptitude, PositionBonusDataManager.Get(position_id).tackle);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.heading		),
			aptitude, PositionBonusDataManager.Get(position_id).heading);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.kick_power	),
			aptitude, PositionBonusDataManager.Get(position_id).kick_power);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.kick_accuracy),
			aptitude, PositionBonusDataManager.Get(position_id).kick_accuracy);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.speed		),
			aptitude, PositionBonusDataManager.Get(position_id).speed);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.toughness	),
			aptitude, PositionBonusDataManager.Get(position_id).toughness);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.assist		),
			aptitude, PositionBonusDataManager.Get(position_id).assist);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.control		),
			aptitude, PositionBonusDataManager.Get(position_id).control);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.defense		),
			aptitude, PositionBonusDataManager.Get(position_id).defense);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.finish		),
			aptitude, PositionBonusDataManager.Get(position_id).finish);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.stamina		),
			aptitude, PositionBonusDataManager.Get(position_id).stamina);

		return total;
	}


	// ディフェンダー用ボーナス値取得 サーチ画面で使用
	public static int GetThisDefendersTotalBonus(OwnedFootballerData data, int bonus_index, TeamData team, int gk_coarching, PassiveSkill skill = null)
	{
		if (data == null)
			return 0;

		if (team == null)
			return 0;

		if (skill == null)
		{
			skill = new PassiveSkill(0, null, default(Player.Category));
		}

		int total = 0;
		int position_id = Formation.GetPositionBonusID(bonus_index);
		int aptitude = data.commonData.GetPositionBonus(bonus_index);

		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.vision		),
			aptitude, PositionBonusDataManager.Get(position_id).vision);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.tackle		),
			aptitude, PositionBonusDataManager.Get(position_id).tackle);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.heading		),
			aptitude, PositionBonusDataManager.Get(position_id).heading);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.kick_power	),
			aptitude, PositionBonusDataManager.Get(position_id).kick_power);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.kick_accuracy),
			aptitude, PositionBonusDataManager.Get(position_id).kick_accuracy);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.speed		),
			aptitude, PositionBonusDataManager.Get(position_id).speed);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.toughness	),
			aptitude, PositionBonusDataManager.Get(position_id).toughness);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.assist		),
			aptitude, PositionBonusDataManager.Get(position_id).assist);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.control		),
			aptitude, PositionBonusDataManager.Get(position_id).control);
		total += FieldPlayer.getDefenseLineBonus(
			skill.Boosted(data.dynamicData.defense		),
			aptitude, PositionBonusDataManager.Get(position_id).defense, team, gk_coarching);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.finish		),
			aptitude, PositionBonusDataManager.Get(position_id).finish);
		total += FieldPlayer.GetBonusPoint(
			skill.Boosted(data.dynamicData.stamina		),
			aptitude, PositionBonusDataManager.Get(position_id).stamina);

		return total;
	}

	// 全体ボーナス値取得用 バトルステージ仲間選択画面やレーダーチャート画面で使用
	public static int GetBonusTotalPoint(OwnedFootballerData data, PassiveSkill skill, TeamData team, int position_id, int gk_coarching, bool is_top_scene = false)
	{
		if (team == null)
			return 0;

		if (team.formation_id == 0)
			return 0;

		int total = 0;
		int formation_id = team.formation_id - 1;

		// Each shared factor is loaded only while it is 0; after Awake they are 1, so loading
		// happens only once ReuseReset has cleared them.
		if ( mTacticalBonusDenomi == 0f) mTacticalBonusDenomi = MatchConstantDataManager.Get( "BASE_TACTICAL_BONUS_DENOMI" ).floatValue;
        if (mBonusRate == 0f) mBonusRate = MatchConstantDataManager.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue;
		if (mThreshold == 0f) mThreshold = MatchConstantDataManager.Get("MAX_TACTICAL_BONUS_RATE").floatValue;
		if (mGkBonusFactor == 0f) mGkBonusFactor = MatchConstantDataManager.Get("GK_DEFENSE_BONUS_DENOMI").floatValue;

        if (data != null)
        {
			int bonus_index ;
			// Outside the top scene the slot's bonus type comes from the formation table; in the
			// top scene the best of the slot's candidate types is chosen for this footballer.
			if(!is_top_scene){
				bonus_index = Formation.mInstance.mPositionBonus[formation_id][position_id];
			}else{
				bonus_index = GetPositionBonusID( data,  team,  position_id,  gk_coarching);
			}
            switch (bonus_index)
			{
        	case (int) Formation.PositionBonus.CenterBack:
            case (int) Formation.PositionBonus.LeftSideBack:
            case (int) Formation.PositionBonus.RightSideBack:
					total = GetThisDefendersTotalBonus(data, bonus_index, team, gk_coarching, skill);
					break;
			default:
					total = GetThisPlayersTotalBonus(data, bonus_index, skill);
					break;
			}
        }

		return total;
	}

	/// <summary>
	/// Static counterpart of the instance lookup: the winner is chosen by summed bonus alone,
	/// without PlayerPower or a skill, and formation_id is used as-is. Ties go to the first
	/// candidate, and -1 is returned when the formation is missing or no candidate totals above 0.
	/// </summary>
	public static int GetPositionBonusID(OwnedFootballerData data, TeamData team, int position_id, int gk_coarching)
	{
		int ret_value = -1;

		FormationData formation_data = FormationDataManager.Get(team.formation_id);

		if (formation_data != null)
		{
			int bonus_index = formation_data.position_bonus[position_id];
			PositionBonusData[] data_array = PositionBonusDataManager.GetBonusData(bonus_index);

			if (data_array == null)
			{
			}
			else if (data_array.Length == 1)
			{
				ret_value = data_array[0].id - 1;
			}
			else
			{
				int position_bonus_id = 0;
				int total = 0;
				int max_value_so_far = 0;

				foreach (PositionBonusData child_data in data_array)
				{
					position_bonus_id = child_data.id - 1;

					switch (position_bonus_id)
					{
					case (int) Formation.PositionBonus.CenterBack:
					case (int) Formation.PositionBonus.LeftSideBack:
					case (int) Formation.PositionBonus.RightSideBack:
						total = GetThisDefendersTotalBonus(data, position_bonus_id, team, gk_coarching);
						break;
					default:
						total = GetThisPlayersTotalBonus(data, position_bonus_id);
						break;
					}

					if (total > max_value_so_far)
					{
						ret_value = position_bonus_id;
						max_value_so_far = total;
					}
				}
			}
		}

		return ret_value;
	}

    /// <summary>
    /// Clears per-player state so the object can be reused, and also zeroes the shared static
    /// factors for every instance.
    /// </summary>
    public override void ReuseReset()
    {
		base.ReuseReset();
        mMental = 0;
        mCaptaincy = 0;
		Array.Clear(mAptitude, 0, mAptitude.Length);
        mFormationID = 0;
        mTotal = 0;
        mBonusTotal = 0;
        m_isPositioningEnd = false;
		// A reset player defaults to the CenterBack type.
		mPositionType = Formation.PositionBonus.CenterBack;
		mBonusRate = 0;
        mThreshold = 0;
        mGkBonusFactor = 0;
        mTacticalBonusDenomi = 0;
		mIsNoGame = false;
        Reset_Bonus();
        mShotBonusFirstHalf = 0;
        mShotAccuracyBonusFirstHalf = 0;
        mHeaderBonusFirstHalf = 0;
        mAgilityBonusFirstHalf = 0;
        mAssistBonusFirstHalf = 0;
        mControlBonusFirstHalf = 0;
        mDefenseBonusFirstHalf = 0;
        mSpeedBonusFirstHalf = 0;
        mToughnessBonusFirstHalf = 0;
        mStaminaBonusFirstHalf = 0;
        mVisionBonusFirstHalf = 0;
        mTackleBonusFirstHalf = 0;
    }

    /// <summary>
    /// Loads leveled abilities, talents and all eighteen aptitudes from an owned footballer; null
    /// data changes nothing and skips the base call.
    /// </summary>
    public override void SetParameter(OwnedFootballerData data)
    {
        if (data != null)
        {
            base.SetParameter(data);
			mShotPower = data.dynamicData.kick_power;
			mShotAccuracy = data.dynamicData.kick_accuracy;
			mHeader = data.dynamicData.heading;
			mAgility = data.dynamicData.finish;
            mAssist = data.dynamicData.assist;
            mControl = data.dynamicData.control;
			mDefense = data.dynamicData.defense;
			mSpeed = data.dynamicData.speed;
			mToughness = data.dynamicData.toughness;
			mStamina = data.dynamicData.stamina;
			mVision = data.dynamicData.vision;
            mTackle = data.dynamicData.tackle;
            mMental = data.commonData.talent_mental_toughness;
            mCaptaincy = data.commonData.talent_captaincy;
			for(int i=0; i < 18; i++)
			{
				mAptitude[i] = data.commonData.GetPositionBonus(i);
			}
        }
    }

	/// <summary>
	/// Prefers the leveled abilities of the owned footballer found for this player and falls back
	/// to the unleveled abilities of the common data; talents and aptitudes always come from the
	/// common data.
	/// </summary>
	public override void SetParameter(CommonFootballerData data)
	{
		if (data != null)
		{
			base.SetParameter(data);
			// Called after base.SetParameter, since the lookup may depend on state the base call
			// sets.
			OwnedFootballerData owned_footballer_data = GetOwnedFootballer();
			if (owned_footballer_data != null)
			{
				mShotPower = owned_footballer_data.AbilityKickPower;
				mShotAccuracy = owned_footballer_data.AbilityKickAccuracy;
				mHeader = owned_footballer_data.AbilityHeading;
				mAgility = owned_footballer_data.AbilityFinish;
				mAssist = owned_footballer_data.AbilityAssist;
				mControl = owned_footballer_data.AbilityControl;
				mDefense = owned_footballer_data.AbilityDeffense;
				mSpeed = owned_footballer_data.AbilitySpeed;
				mToughness = owned_footballer_data.AbilityToughness;
				mStamina = owned_footballer_data.AbilityStamina;
				mVision = owned_footballer_data.AbilityVision;
				mTackle = owned_footballer_data.AbilityTackle;
			}
			else
			{
				mShotPower = data.UnlevelAbilityKickPower;
				mShotAccuracy = data.UnlevelAbilityKickAccuracy;
				mHeader = data.UnlevelAbilityHeading;
				mAgility = data.UnlevelAbilityFinish;
				mAssist = data.UnlevelAbilityAssist;
				mControl = data.UnlevelAbilityControl;
				mDefense = data.UnlevelAbilityDeffense;
				mSpeed = data.UnlevelAbilitySpeed;
				mToughness = data.UnlevelAbilityToughness;
				mStamina = data.UnlevelAbilityStamina;
				mVision = data.UnlevelAbilityVision;
				mTackle = data.UnlevelAbilityTackle;
			}
			mMental = data.talent_mental_toughness;
			mCaptaincy = data.talent_captaincy;
			for (int i = 0; i < 18; i++)
			{
				mAptitude[i] = data.GetPositionBonus(i);
			}
		}
	}

	/// <summary>
	/// Replaces the raw abilities with the values for a given level and limit break, computed
	/// through a temporary owned record, then adds max_data if given. Level 1 or lower with no
	/// limit break returns early, leaving the current values.
	/// </summary>
	public void SetParameterByLevel(CommonFootballerData data, int level, MaxFootballerData max_data = null, int limit_break = 0)
	{
		if (level <= 1 && limit_break <= 0)
			return;

		OwnedFootballerData owned_data = new OwnedFootballerData();
		// A cast in C#: data must actually be a PcFootballerData, or an InvalidCastException is
		// thrown.
		owned_data.pcData = (PcFootballerData)data;
		owned_data.commonData = data;
		owned_data.level = level;
		owned_data.limit_break = limit_break;

		mShotPower = owned_data.AbilityKickPower;
		mShotAccuracy = owned_data.AbilityKickAccuracy;
		mHeader = owned_data.AbilityHeading;
		mAgility = owned_data.AbilityFinish;
		mAssist = owned_data.AbilityAssist;
		mControl = owned_data.AbilityControl;
		mDefense = owned_data.AbilityDeffense;
		mSpeed = owned_data.AbilitySpeed;
		mToughness = owned_data.AbilityToughness;
		mStamina = owned_data.AbilityStamina;
		mVision = owned_data.AbilityVision;
		mTackle = owned_data.AbilityTackle;

		if (max_data != null)
		{
			AddAbility(max_data);
		}
	}

    /// <summary>
    /// NPC abilities are the unleveled values plus the correction row at index; Param indices
    /// follow the AbilitySortForCaptaincyBonus order, so 0 is finish and 7 is kick power. Null data
    /// or correction changes nothing.
    /// </summary>
    public void SetNPCParameter(PcFootballerData data, NpcParamCorrection.NpcParamCorrectionData correction, int index)
    {
        if (data != null && correction != null)
        {
            base.SetNPCParameter(data, correction);
			mShotPower = data.UnlevelAbilityKickPower + correction.FieldPlayerParam[index].Param[7];
			mShotAccuracy = data.UnlevelAbilityKickAccuracy + correction.FieldPlayerParam[index].Param[8];
			mHeader = data.UnlevelAbilityHeading + correction.FieldPlayerParam[index].Param[1];
			mAgility = data.UnlevelAbilityFinish + correction.FieldPlayerParam[index].Param[0];
            mAssist = data.UnlevelAbilityAssist + correction.FieldPlayerParam[index].Param[3];
            mControl = data.UnlevelAbilityControl + correction.FieldPlayerParam[index].Param[2];
			mDefense = data.UnlevelAbilityDeffense + correction.FieldPlayerParam[index].Param[5];
			mSpeed = data.UnlevelAbilitySpeed + correction.FieldPlayerParam[index].Param[9];
			mToughness = data.UnlevelAbilityToughness + correction.FieldPlayerParam[index].Param[10];
			mStamina = data.UnlevelAbilityStamina + correction.FieldPlayerParam[index].Param[11];
			mVision = data.UnlevelAbilityVision + correction.FieldPlayerParam[index].Param[4];
			mTackle = data.UnlevelAbilityTackle + correction.FieldPlayerParam[index].Param[6];
            mMental = data.talent_mental_toughness;
            mCaptaincy = data.talent_captaincy;
			for(int i=0; i < 18; i++)
			{
				mAptitude[i] = data.GetPositionBonus(i);
			}
        }
    }

	/// <summary>
	/// Adds to the current raw values, so calling it twice adds the extra abilities twice.
	/// </summary>
	public void AddAbility(MaxFootballerData max_footballer_data)
    {
        if (max_footballer_data != null)
        {
			mAgility += max_footballer_data.ability_finish;
			mHeader += max_footballer_data.ability_heading;
			mControl += max_footballer_data.ability_control;
			mAssist += max_footballer_data.ability_assist;
			mVision += max_footballer_data.ability_vision;
			mDefense += max_footballer_data.ability_deffense;
			mTackle += max_footballer_data.ability_tackle;
			mShotPower += max_footballer_data.ability_kick_power;
			mShotAccuracy += max_footballer_data.ability_kick_accuracy;
			mSpeed += max_footballer_data.ability_speed;
			mToughness += max_footballer_data.ability_toughness;
			mStamina += max_footballer_data.ability_stamina;
        }
    }

    /// <summary>
    /// Restores from the first entry whose owned, PC and NPC ids all equal this player's, and
    /// returns true; returns false when none matches or the list is null.
    /// </summary>
    public bool SetBackupData (List<PlayerGameBackUpData> list)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++ )
            {
                if (list[i] != null
                    && m_OwnedFootballerID == list[i].m_OwnedFootballerID
                    && m_PcFootballerID == list[i].m_PcFootballerID
                    && m_NpcFootballerID == list[i].m_NpcFootballerID
                )
                {
                    SetBackupData(list[i]);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Copies ids, energy, evaluation log and the first-half snapshots back onto this player; a
    /// null entry changes nothing.
    /// </summary>
    public void SetBackupData (PlayerGameBackUpData data)
    {
        if (data != null)
        {
            m_OwnedFootballerID = data.m_OwnedFootballerID;
            m_PcFootballerID = data.m_PcFootballerID;
            m_NpcFootballerID = data.m_NpcFootballerID;
            mMemberID = data.mMemberID;
            mEnergy = data.mEnergy;
            m_EvaluationLog = data.m_EvaluationLog;
			//値だけSetBackupData内では勿論、GetCurrentBackupDataでも入ってないのでここで対応
			mShotPowerFirstHalf = data.mShotPowerFirstHalf;
			mShotAccuracyFirstHalf = data.mShotAccuracyFirstHalf;
			mHeaderFirstHalf = data.mHeaderFirstHalf;
			mAgilityFirstHalf = data.mAgilityFirstHalf;
			mAssistFirstHalf = data.mAssistFirstHalf;
			mVisionFirstHalf = data.mVisionFirstHalf;
			mControlFirstHalf = data.mControlFirstHalf;
			mDefenseFirstHalf = data.mDefenseFirstHalf;
			mTackleFirstHalf = data.mTackleFirstHalf;
			mSpeedFirstHalf = data.mSpeedFirstHalf;
			mToughnessFirstHalf = data.mToughnessFirstHalf;
			mStaminaFirstHalf = data.mStaminaFirstHalf;
			mShotBonusFirstHalf = data.mShotBonusFirstHalf;
            mShotAccuracyBonusFirstHalf = data.mShotAccuracyBonusFirstHalf;
            mHeaderBonusFirstHalf = data.mHeaderBonusFirstHalf;
            mAgilityBonusFirstHalf = data.mAgilityBonusFirstHalf;
            mAssistBonusFirstHalf = data.mAssistBonusFirstHalf;
            mVisionBonusFirstHalf = data.mVisionBonusFirstHalf;
            mControlBonusFirstHalf = data.mControlBonusFirstHalf;
            mDefenseBonusFirstHalf = data.mDefenseBonusFirstHalf;
            mTackleBonusFirstHalf = data.mTackleBonusFirstHalf;
            mSpeedBonusFirstHalf = data.mSpeedBonusFirstHalf;
            mToughnessBonusFirstHalf = data.mToughnessBonusFirstHalf;
            mStaminaBonusFirstHalf = data.mStaminaBonusFirstHalf;
        }
    }
}
