/*
 * Holds a goalkeeper's six ability values with per-ability bonuses, first-half snapshots and the
 * mental and captaincy talents. The SetParameter, SetNPCParameter and SetParameterByLevel
 * overloads fill the raw m-prefixed abilities from footballer data, and AddAbility adds further
 * amounts on top. The Org properties expose the raw values, and the plain-named properties expose
 * them after the base class's Boosted. SetBonusCaptaincy puts a capped captaincy bonus on the
 * highest boosted ability and records that choice, so CancelBonusCaptaincy can clear the same
 * field.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalKeeper : Player
{
	/// <summary>
	/// The order matches the abilityList arrays in addCaptaincyBonus and
	/// IsCaptaincyBonusIsCoachingForTopScene. The loops cast array indexes straight to this enum,
	/// so reordering either side changes which ability receives a bonus.
	/// </summary>
	public enum AbilitySortForCaptaincyBonus : int
	{
		Toughness = 0,
		Saving    = 1,
		Jump      = 2,
		Positioning = 3,
		Reaction	 = 4,
		Coaching = 5,
	}
	/// <summary>
	/// Per-ability bonus fields. Within this class the captaincy bonus methods set or zero them,
	/// and mBonusTotal sums all six.
	/// </summary>
	public int mJumpBonus = 0;
	public int mJumpFirstHalf = 0;
	public int mJumpBonusFirstHalf = 0;

	public int mSavingBonus = 0;
	public int mSavingFirstHalf = 0;
	public int mSavingBonusFirstHalf = 0;

	public int mToughnessBonus = 0;
	public int mToughnessFirstHalf = 0;
	public int mToughnessBonusFirstHalf = 0;

	public int mPositioningBonus = 0;
	public int mPositioningFisrtHalf = 0;
	public int mPositioningBonusFisrtHalf = 0;

	public int mReactionBonus = 0;
	public int mReactionFisrtHalf = 0;
	public int mReactionBonusFisrtHalf = 0;

	public int mCoarchingBonus = 0;
	public int mCoarchingFisrtHalf = 0;
	public int mCoarchingBonusFisrtHalf = 0;

	public int mMental = 0;

	public int mCaptaincy = 0;
	public int mCaptaincyBonus = 0 ;

	/// <summary>
	/// Holds the ability that last received the captaincy bonus. addCaptaincyBonus sets it and
	/// CancelBonusCaptaincy reads it. Before any bonus is applied it holds the enum default,
	/// Toughness.
	/// </summary>
	private AbilitySortForCaptaincyBonus m_captaincyBonusParameter ;


	/// <summary>
	/// The setter is public but the getter is private, so outside code reads these values through
	/// the Org properties or the boosted ones.
	/// </summary>
	public int mJump { private get; set; }
	public int mSaving { private get; set; }
	public int mToughness { private get; set; }
	public int mPositioning { private get; set; }
	public int mReaction { private get; set; }
	public int mCoarching { private get; set; }

	/// <summary>
	/// Sums the six values after Boosted, while OrgTotal sums the raw ones.
	/// </summary>
	public int Total
	{
		get {
			return Jump + Saving + Toughness + Positioning + Reaction + Coarching;
		}
	}

	public int mBonusTotal
	{
		get {
			return mJumpBonus + mSavingBonus + mToughnessBonus + mPositioningBonus + mReactionBonus + mCoarchingBonus;
		}
	}

	public int OrgTotal
	{
		get {
			return mJump + mSaving + mToughness + mPositioning + mReaction + mCoarching;
		}
	}

	public int Jump
	{
		get {
			return Boosted( mJump );
		}
	}

	public int OrgJump
	{
		get {
			return mJump;
		}
	}

	public int Saving
	{
		get {
			return Boosted( mSaving ); 
		}
	}

	public int OrgSaving
	{
		get {
			return mSaving; 
		}
	}

	public int Toughness
	{
		get {
			return Boosted( mToughness );
		}
	}

	public int OrgToughness
	{
		get {
			return mToughness;
		}
	}

	public int Positioning
	{
		get {
			return Boosted( mPositioning ); 
		}
	}

	public int OrgPositioning
	{
		get {
			return mPositioning; 
		}
	}

	public int Reaction
	{
		get {
			return Boosted( mReaction ); 
		}
	}

	public int OrgReaction
	{
		get {
			return mReaction; 
		}
	}

	public int Coarching
	{
		get {
			return Boosted( mCoarching ); 
		}
	}

	public int OrgCoarching
	{
		get {
			return mCoarching; 
		}
	}


	/// <summary>
	/// Copies the boosted abilities, not the raw ones, together with whatever bonus values are
	/// current at the moment of the call.
	/// </summary>
	public void SaveParametersInFirstHalf()
	{
		mJumpFirstHalf = Jump;
		mSavingFirstHalf = Saving;
		mToughnessFirstHalf = Toughness;
		mPositioningFisrtHalf = Positioning;
		mReactionFisrtHalf = Reaction;
		mCoarchingFisrtHalf = Coarching;


		mJumpBonusFirstHalf = mJumpBonus;
		mSavingBonusFirstHalf = mSavingBonus;
		mToughnessBonusFirstHalf = mToughnessBonus;
		mPositioningBonusFisrtHalf = mPositioningBonus;
		mReactionBonusFisrtHalf = mReactionBonus;
		mCoarchingBonusFisrtHalf = mCoarchingBonus;
	}

	/// <summary>
	/// Clears the talents and the first-half snapshots. Raw abilities, bonus fields and
	/// m_captaincyBonusParameter keep their values until the next SetParameter or bonus call.
	/// </summary>
	public override void ReuseReset()
	{
		base.ReuseReset();

		mMental = 0;
		mCaptaincy = 0;

		//ハーフタイムの能力値をリセット
		mJumpFirstHalf = 0;
		mSavingFirstHalf = 0;
		mToughnessFirstHalf = 0;
		mPositioningFisrtHalf = 0;
		mReactionFisrtHalf = 0;
		mCoarchingFisrtHalf = 0;

		mJumpBonusFirstHalf = 0;
		mSavingBonusFirstHalf = 0;
		mToughnessBonusFirstHalf = 0;
		mPositioningBonusFisrtHalf = 0;
		mReactionBonusFisrtHalf = 0;
		mCoarchingBonusFisrtHalf = 0;
	}

	/// <summary>
	/// A null argument leaves every field unchanged, including the base part. Abilities come from
	/// the dynamic data and talents from the common data.
	/// </summary>
	public override void SetParameter(OwnedFootballerData data)
	{
		if(data != null)
		{
			base.SetParameter(data);
			mJump = data.dynamicData.jump;
			mSaving = data.dynamicData.saving;
			mToughness = data.dynamicData.toughness;
			mPositioning = data.dynamicData.positioning;
			mReaction = data.dynamicData.reaction;
			mCoarching = data.dynamicData.coarching;
			mMental = data.commonData.talent_mental_toughness;
			mCaptaincy = data.commonData.talent_captaincy;
		}
	}

	/// <summary>
	/// If the base GetOwnedFootballer finds an owned record, its levelled Ability values are used.
	/// Otherwise the Unlevel abilities on the common data are used. Talents always come from the
	/// argument.
	/// </summary>
	public override void SetParameter(CommonFootballerData data)
	{
		if(data != null)
		{
			base.SetParameter(data);

			OwnedFootballerData ownedData = GetOwnedFootballer();
			if(ownedData != null)
			{
				mJump = ownedData.AbilityJump;
				mSaving = ownedData.AbilitySaving;
				mToughness = ownedData.AbilityToughness;
				mPositioning = ownedData.AbilityPositioning;
				mReaction = ownedData.AbilityReaction;
				mCoarching = ownedData.AbilityCoaching;
			}
			else
			{
				mJump = data.UnlevelAbilityJump;
				mSaving = data.UnlevelAbilitySaving;
				mToughness = data.UnlevelAbilityToughness;
				mPositioning = data.UnlevelAbilityPositioning;
				mReaction = data.UnlevelAbilityReaction;
				mCoarching = data.UnlevelAbilityCoaching;
			}

			mMental = data.talent_mental_toughness;
			mCaptaincy = data.talent_captaincy;
		}
	}

	public void SetParameterByLevel( CommonFootballerData data, int level, MaxFootballerData max_data=null, int limit_break=0 )
	{
		// At level 1 or below with no limit break, the method returns before touching anything, so
		// earlier abilities stay and max_data is not added.
		if ( level <= 1 && limit_break <= 0) {
			return;
		}

		// This temporary owned record exists only to compute levelled abilities. The explicit cast
		// throws InvalidCastException when data is not a PcFootballerData.
		OwnedFootballerData ownedData = new OwnedFootballerData();
		ownedData.pcData = (PcFootballerData)data;
		ownedData.commonData = data;
		ownedData.level = level;
		ownedData.limit_break = limit_break;
		mJump = ownedData.AbilityJump;
		mSaving = ownedData.AbilitySaving;
		mToughness = ownedData.AbilityToughness;
		mPositioning = ownedData.AbilityPositioning;
		mReaction = ownedData.AbilityReaction;
		mCoarching = ownedData.AbilityCoaching;

		// Runs after the levelled values are set, so max_data raises them rather than replacing
		// them.
		if ( max_data != null )
		{
			AddAbility( max_data );
		}
	}

	public override void SetNPCParameter(PcFootballerData data, NpcParamCorrection.NpcParamCorrectionData correction)
	{
		// Each ability is the unlevelled value plus the correction entry at the matching
		// ParamTypeGK index. For example, an unlevelled jump of 40 with a JUMP correction of 5
		// gives mJump 45.
		if (data != null && correction != null) {
			base.SetNPCParameter(data, correction);
			mJump = data.UnlevelAbilityJump + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.JUMP];
			mToughness = data.UnlevelAbilityToughness + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.TOUGHNESS];
			mSaving = data.UnlevelAbilitySaving + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.SAVING];
			mPositioning = data.UnlevelAbilityPositioning + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.POSITIONING];
			mReaction = data.UnlevelAbilityReaction + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.REACTION];
			mCoarching = data.UnlevelAbilityCoaching + correction.GoalkeeperParam.Param[(int)NpcParamCorrection.ParamTypeGK.COACHING];

			mMental = data.talent_mental_toughness;
			mCaptaincy = data.talent_captaincy;
		}
	}

	/// <summary>
	/// Additive: calling it twice with the same data adds the amounts twice.
	/// </summary>
	public void AddAbility( MaxFootballerData max_footballer_data )
	{
		if ( max_footballer_data != null )
		{
			mToughness += max_footballer_data.ability_toughness;
			mSaving += max_footballer_data.ability_saving;
			mJump += max_footballer_data.ability_jump;
			mPositioning += max_footballer_data.ability_positioning;
			mReaction += max_footballer_data.ability_reaction;
			mCoarching += max_footballer_data.ability_coaching;
		}
	}
	
	/// <summary>
	/// 自身がキャプテンの場合、キャプテンマークボーナスの計算結果を返す
	/// </summary>
	/// <returns></returns>
	public int CalcCaptaincyBonusForCaptain()
	{
		// (計算方法)
		// キャプテンマークレベル * 個体レベル / グレード上限

		int max = mMaxLevel;
		int current = mCurrentLevel;
		// Both levels are clamped to the grade cap before dividing, and integer division
		// truncates. Example: captaincy 10, current 30, max 50 and grade cap 40 give max 40, so
		// 300 / 40 = 7.
		int gradeMax = FootballerLevelDataManager.GetLevelMax(mRarityCount, 0);

		if ( max > gradeMax ) max = gradeMax ;
		if ( current > gradeMax ) current = gradeMax ;
	
		return ( mCaptaincy * current ) / max ;
	}

	/// <summary>
	/// キャプテンボーナスを設定する
	/// </summary>
 	/// <param name="bonus_captaincy"></param>
	public void SetBonusCaptaincy( int bonus_captaincy )
	{
		// Stored first because addCaptaincyBonus reads mCaptaincyBonus. A value of zero or less is
		// stored but applied to no ability.
		mCaptaincyBonus = bonus_captaincy;
		addCaptaincyBonus() ;
	}

	/// <summary>
	/// キャプテンボーナスを解除する
	/// </summary>
	public void CancelBonusCaptaincy()
	{
		// Zeros only the field named by m_captaincyBonusParameter. Other bonus fields are left as
		// they are.
		switch( m_captaincyBonusParameter )
		{
		case AbilitySortForCaptaincyBonus.Toughness :	mToughnessBonus = 0 ; break ;
		case AbilitySortForCaptaincyBonus.Saving    :	mSavingBonus = 0 ; break ;
		case AbilitySortForCaptaincyBonus.Jump      :	mJumpBonus = 0 ; break ;
		case AbilitySortForCaptaincyBonus.Positioning :	mPositioningBonus = 0 ; break ;
		case AbilitySortForCaptaincyBonus.Reaction	  :	mReactionBonus = 0 ; break ;
		case AbilitySortForCaptaincyBonus.Coaching :	mCoarchingBonus = 0 ; break ;
		}
		
		mCaptaincyBonus = 0;
	}

	/// <summary>
	/// キャプテンボーナスのの設定が反映可能であれば反映する
	/// </summary>
	/// <param name="param_bonus"></param>
	private void applyCaptaincyBonus( ref int param_bonus )
	{
		// Overwrites the target field rather than adding to it, capped at GK_MAX_TACTICAL_BONUS. A
		// bonus of 12 with a cap of 10 stores 10, and a bonus of 7 stores 7.
		param_bonus = mCaptaincyBonus;
		int capBounus = GameConstantDataManager.Get( GameConstantDefineType.GK_MAX_TACTICAL_BONUS ).intValue;

		if ( param_bonus > capBounus )
		{
			param_bonus = capBounus;
		}
	}

	/// <summary>
	/// キャプテンボーナスを反映させる
	/// </summary>
	private void addCaptaincyBonus()
	{
		// A bonus of zero or less changes no field and leaves m_captaincyBonusParameter as it was.
		if ( mCaptaincyBonus <= 0 )
		{
			return ;
		}

		// Uses boosted values in the enum's order, so each index equals the matching
		// AbilitySortForCaptaincyBonus value.
		int[] abilityList = {
			Toughness,
			Saving ,
			Jump ,
			Positioning , 
			Reaction ,
			Coarching
		};

		// Ties are appended and a larger value resets the list, so the first entry is the earliest
		// index holding the maximum. Example: 50, 60, 60, 40, 55, 30 ends with Saving then Jump in
		// the list, and Saving takes the bonus.
		List<AbilitySortForCaptaincyBonus>  topSortList = new List<AbilitySortForCaptaincyBonus>( ) ;

		topSortList.Add( AbilitySortForCaptaincyBonus.Toughness ); 

		for ( int count = 1 ; count < abilityList.Length ; count++ )
		{
			int compare = abilityList[ (int)topSortList[0] ];
			int current = abilityList[ count ];

			if ( current > compare )
			{
				topSortList.Clear();
				topSortList.Add( (AbilitySortForCaptaincyBonus)count );
			}
			else if ( current == compare )
			{
				topSortList.Add( (AbilitySortForCaptaincyBonus)count );
			}
		}

		AbilitySortForCaptaincyBonus sortList = topSortList[0];
		m_captaincyBonusParameter = sortList;
		switch ( sortList )
		{
		case AbilitySortForCaptaincyBonus.Toughness :	applyCaptaincyBonus( ref mToughnessBonus ) ; break ;
		case AbilitySortForCaptaincyBonus.Saving    :	applyCaptaincyBonus( ref mSavingBonus ) ; break ;
		case AbilitySortForCaptaincyBonus.Jump      :	applyCaptaincyBonus( ref mJumpBonus ) ; break ;
		case AbilitySortForCaptaincyBonus.Positioning :	applyCaptaincyBonus( ref mPositioningBonus ) ; break ;
		case AbilitySortForCaptaincyBonus.Reaction	  :	applyCaptaincyBonus( ref mReactionBonus ) ; break ;
		case AbilitySortForCaptaincyBonus.Coaching :	applyCaptaincyBonus( ref mCoarchingBonus ) ; break ;
		}
	}

	/// <summary>
	/// 能力値が最大値を超えていた場合は、キャプテンボーナス(現象値)返し
	/// 超えていなければ、キャプテンボーナス値返し
	/// </summary>
	/// <returns></returns>
	public static int GetApplyCaptaincyBonus( int captaincy_bonus)
	{
		// At or below the cap, the bonus is returned unchanged. Above it, remainder is the excess,
		// and with a positive cap the result is bonus minus excess, which equals the cap: 15 with
		// cap 10 gives 15 - 5 = 10. With a cap of zero or less, remainder is never below the
		// bonus, so 0 is returned.
		int capBounus = GameConstantDataManager.Get( GameConstantDefineType.GK_MAX_TACTICAL_BONUS ).intValue;

		if ( captaincy_bonus <= capBounus )
		{
			return captaincy_bonus ;
		}
		
		int remainder = captaincy_bonus - capBounus ;
		int bonusParam ;

		if ( remainder < captaincy_bonus )
		{
			bonusParam = captaincy_bonus - remainder ;
		}
		else
		{
			bonusParam = 0 ;
		}
		
		return bonusParam ;
	}

	/// <summary>
	/// キャプテンボーナスは、コーチに振り分けられているか
	/// </summary>
	/// <returns></returns>
	public static bool IsCaptaincyBonusIsCoachingForTopScene( OwnedFootballerData data , int captain_bonus )
	{
		// A bonus of zero or less returns false without reading data. Otherwise data must be
		// non-null.
		if ( captain_bonus <= 0 )
		{
			return false ;
		}

		// Uses the same tie-break as addCaptaincyBonus, but on the raw ability fields of the owned
		// data rather than boosted values. Coaching is the last index, so it wins only when it is
		// strictly greater than all five others; any tie gives false.
		int[] abilityList = {
			data.ability_toughness,
			data.ability_saving ,
			data.ability_jump ,
			data.ability_positioning , 
			data.ability_reaction ,
			data.ability_coaching
		};

		List<AbilitySortForCaptaincyBonus>  topSortList = new List<AbilitySortForCaptaincyBonus>( ) ;

		topSortList.Add( AbilitySortForCaptaincyBonus.Toughness ); 
		
		for ( int count = 1 ; count < abilityList.Length ; count++ )
		{
			int compare = abilityList[ (int)topSortList[0] ];
			int current = abilityList[ count ];
			
			if ( current > compare )
			{
				topSortList.Clear();
				topSortList.Add( (AbilitySortForCaptaincyBonus)count );
			}
			else if ( current == compare )
			{
				topSortList.Add( (AbilitySortForCaptaincyBonus)count );
			}
		}

		AbilitySortForCaptaincyBonus sortList = topSortList[0];

		switch ( sortList )
		{
		case AbilitySortForCaptaincyBonus.Coaching :	return true ;
		default :										return false ;
		}
	}

	/// <summary>
	/// The first non-null entry whose owned, PC and NPC footballer IDs all match is applied, and
	/// the method returns true. A null list or no match returns false with nothing changed.
	/// </summary>
	public bool SetBackupData( List<PlayerGameBackUpData> list )
	{
		if( list != null )
		{
			for ( int i = 0; i < list.Count; i++ )
			{
				if( list[ i ] != null )
				{
					if ( m_OwnedFootballerID == list[ i ].m_OwnedFootballerID 
					&& m_PcFootballerID == list[ i ].m_PcFootballerID 
					&& m_NpcFootballerID == list[ i ].m_NpcFootballerID) 
					{
						SetBackupData(list[ i ]);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Restores IDs, member, energy, evaluation log and first-half snapshots. Raw abilities and
	/// current bonuses are not touched.
	/// </summary>
	public void SetBackupData( PlayerGameBackUpData data )
	{
		if( data != null )
		{
			m_OwnedFootballerID = data.m_OwnedFootballerID;
			m_PcFootballerID = data.m_PcFootballerID;
			m_NpcFootballerID = data.m_NpcFootballerID;
			mMemberID = data.mMemberID;
			mEnergy =data.mEnergy;
			m_EvaluationLog = data.m_EvaluationLog;
			mJumpFirstHalf = data.mJumpFirstHalf;
			mSavingFirstHalf = data.mSavingFirstHalf;
			mToughnessFirstHalf = data.mToughnessFirstHalf;
			mPositioningFisrtHalf = data.mPositioningFisrtHalf;
			mReactionFisrtHalf = data.mReactionFisrtHalf;
			mCoarchingFisrtHalf = data.mCoarchingFisrtHalf;
			mJumpBonusFirstHalf = data.mJumpBonusFirstHalf;
			mSavingBonusFirstHalf = data.mSavingBonusFirstHalf;
			mToughnessBonusFirstHalf = data.mToughnessBonusFirstHalf;
			mPositioningBonusFisrtHalf = data.mPositioningBonusFisrtHalf;
			mReactionBonusFisrtHalf = data.mReactionBonusFisrtHalf;
			mCoarchingBonusFisrtHalf = data.mCoarchingBonusFisrtHalf;
		}
	}
}
