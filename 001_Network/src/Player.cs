/*
 * Unity component holding one footballer's profile, level, skill slots, passive skill, in-match
 * experience and evaluation log, plus helpers that prepare its GameObject for different scenes.
 * SetParameter (two overloads) and SetNPCParameter copy server or master data in; all of them end
 * in SetSkill or setNpcSkill, which fill the 4x3 mOwnedSkill table and reinitialise mPassiveSkill
 * with this player and mPositionCategory, so the position must be set before the skills. The boost
 * shown in play is the field-effect rate plus the passive skill's extra gain. Skill queries scan
 * the four slots in eSkillIndex order and use the first match. ReuseReset returns a pooled
 * instance to defaults before it is filled again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{
	public enum Category
	{
		NONE		= 0,
		FW			= 1,
		MF			= 2,
		DF			= 3,
		GK			= 4,
	}

	public enum eSkillIndex
	{
		ONE			= 0,
		TWO			= 1,
		THREE		= 2,
		SETPLAY		= 3,
		NUM			= 4,
	}

	public enum OwnedSkillType
	{
		SKILL_ID	= 0,
		LEVEL		= 1,
		SKILL_LOGIC_ID	= 2,
		NUM			= 3,
	}

	public static int FOOT_NUM;
	public static int SKILL_NUM;
	public static int NORMAL_SKILL;
	/// <summary>
	/// One past GK; cast to Category it acts as the "every position" wildcard that PassiveSkill
	/// checks for.
	/// </summary>
	public const int CATEGORY_ALL = 5;
	public const Category TYPED_CATEGORY_ALL = (Category)CATEGORY_ALL;

	/// <summary>
	/// Text keys indexed by Category value, index 0 standing for NONE; GetPositionName resolves
	/// them through TextDataManager.Change.
	/// </summary>
	private static readonly string[] POSITION_NAME =
	{
		"",
		"MSG_COMMON_T_POSITION1",
		"MSG_COMMON_T_POSITION2",
		"MSG_COMMON_T_POSITION3",
		"MSG_COMMON_T_POSITION4",
	};
	
	/// <summary>
	/// One RGBA colour per Category value, with index 0 for NONE.
	/// </summary>
	public static readonly Color[] POSITION_COLOR =
	{
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),
		new Color( 1.0f, 0.2f, 0.0f, 1.0f ),
		new Color( 1.0f, 1.0f, 0.0f, 1.0f ),
		new Color( 0.0f, 0.6f, 1.0f, 1.0f ),
		new Color( 0.0f, 0.8f, 0.0f, 1.0f ),
	};

	public List<int> mTeamRoleIds = new List<int>();
	
	/// <summary>
	/// Used only when the player is not a helper; UserID returns the helper's user id instead.
	/// </summary>
	protected int m_userID;	//ユーザーのUserTableのidを指定
	///<summary>星組かどうか。IsHelperを優先して使用してください</summary>
	public bool IsHelper {
		get {
			// Helper status depends solely on whether helper data is attached.
			return mHelperData != null;
		}
	}

	public long	   m_OwnedFootballerID;	// ユーザ持ちの場合はOwnedFootball.ID、NPCの場合はPcFootball.ID 上のフィールドとややこしい
	public int	   m_PcFootballerID;	// 上記フィールドと同値（らしい）
    public int     m_NpcFootballerID;	// NPCフラグでもある（らしい）

	public int mMemberID;

	public int mPositionID;
	
	/// <summary>
	/// 選手の育成限界レベル
	/// </summary>
	public int mMaxLevel;
	
	/// <summary>
	/// 選手の現存のレベル
	/// </summary>
	public int mCurrentLevel;

	/// <summary>
	/// 現存のレベルの経験値
	/// </summary>
	public int mCurrentEXP;

	/// <summary>
	/// レベルを上がるために必要な経験値
	/// </summary>
	public int mNeededEXP;

	public int mAllocatablePt;
	
	/// <summary>
	/// 選手の名前
	/// </summary>
	public string mName;
	
	/// <summary>
	/// 選手の年齢
	/// </summary>
	public string mPlayingYear;

	public string mUserFootballerName;

	/// <summary>
	/// 選手の最大スタミナ値
	/// </summary>
	public float mMaxEnergy = 100.0f;

	/// <summary>
	/// 選手の現存のスタミナ値
	/// </summary>
	public float mEnergy = 100.0f;

    /// <summary>
    /// 選手のゲーム中ユニフォーム番号
    /// </summary>
    public int mOtherUniformNumber = -1;

	/// <summary>
	/// 選手の利き足
	/// org: UnionPlayer.eFOOT
	/// </summary>
	public int mFoot;
	
	// どのスタメンかはif文が面倒いので番号に統一する
	// 管理画面から試合画面に送るときにKeyを作成する
	public int mStartingListIndex;

	/// <summary>
	/// 選手の所属チーム
	/// </summary>
	public Team mHisTeam;
	
	/// <summary>
	/// 試合中の経験値加算は一度記憶してから最後に反映する
	/// </summary>
	public int mEXPinTheGame;
	
	/// <summary>
	/// プレー対する評価値
	/// </summary>
	public float mRatingOnThePlay;
	
	/// <summary>
	/// 選手の取得EXPを記憶するときに利用。記憶したあと0に戻す
	/// </summary>
	public int m_backupEXPinTheGame;
	
	/// <summary>
	/// プレー対する評価値を記憶するときに利用。記憶したあと0に戻す
	/// </summary>
	public float m_backupRatingOnThePlay;

    public int mLimitBreak = 0;

    public int mIsTrade = 0;

	public OwnedFootballerType mFootballerType = OwnedFootballerType.Pc;

	/// <summary>
	///  ポジション
	///  1:FW 2:MF 3:DF 4:GK
	/// </summary>
	public int mPositionCategory;
	
	/// <summary>
	/// 選手の体重
	/// </summary>
	public int mWeight;
	
	/// <summary>
	/// 選手のレアリティ数
	/// </summary>
	public int mRarityCount;
	/// <summary>
	/// 選手のレアリティ記号
	/// </summary>
	public int mRarityType;

	/// <summary>
	/// 選手の国籍
	/// </summary>
	public int mNationalityID;

//	目標スコア
    public int mScore;
	
	public int[] mSkillIdByName = new int[(int)eSkillIndex.NUM];
	
	/// <summary>
	/// アビリティスキル
	/// </summary>
	public int[,] mOwnedSkill = new int[(int)eSkillIndex.NUM, (int)OwnedSkillType.NUM];

	/// <summary>
	/// パッシブスキル。試合中のスキル発動が変化する。
	/// </summary>
	public readonly PassiveSkill mPassiveSkill =
		new PassiveSkill();

	public int mCanPresent = 0;
	public int mCanTrade = 0;

	/// <summary>
	/// When set, UserID and therefore OwnedFootballerID take the helper's other user id.
	/// </summary>
	public CupHelper				mHelperData = null;		// 試合に参加する星組選手の情報
	[NonSerialized]
	public PlayerEvaluationLog		m_EvaluationLog = null;
	
	/// 選手の覚醒レベル
	public int            mAwakeLevel;

	/// <summary>
	/// Field effect in percent; 100 is neutral and is what IsFieldEffect compares against.
	/// </summary>
	private int m_fieldEffectRate = 100; // フィールド効果値

	PlayerAvatar.AvatarController m_avatarCtrl = null;

    public bool IsMaxAwakeLevel 
    {
        get
        {
            // Awake limit comes from the specialty table keyed by mRarityType; with no entry the
            // player never counts as maxed.
            var spec = PcFootballerSpecialtiesDataManager.Get( mRarityType );
            return spec != null && spec.awake_limit <= mAwakeLevel;
        }
    }
    
    public bool IsTrading
    {
        get
        {
            var footballer_data = GetOwnedFootballer();
            // Missing footballer data counts as not trading.
            return footballer_data != null && footballer_data.IsTrade();
        }
    }
    /// <summary>
    /// Calling without an argument restores the neutral rate of 100.
    /// </summary>
    public void SetFieldEffectRate( int rate = 100 )
    {
        m_fieldEffectRate = rate;
    }
    public bool IsFieldEffect
    {
        get{ return m_fieldEffectRate != 100; }
    }

    public bool IsBoostedByPassiveSkill {
        get { return mPassiveSkill.IsBoosting; }
    }

    // フィールド効果や試合演出のブーストを考慮したブーストゲイン。
    public int BoostGain {
        get {
            // Combines additively: field rate 110 and passive gain 130 give 110 + (130 - 100) =
            // 140, not 110% of 130%.
            return fieldEffectRate + mPassiveSkill.ExtraBoostGain;
        }
    }

    /// <summary>
    /// Amount above neutral of the combined gain, e.g. 140 gives 40.
    /// </summary>
    public int ExtraBoostGain { get { return BoostGain - PassiveSkill.NEUTRAL_BOOST_GAIN; } }

    // 何らかのスキルが発動中かどうか。
    public bool IsBoosted {
        get {
            return BoostGain != PassiveSkill.NEUTRAL_BOOST_GAIN;
        }
    }

    protected int fieldEffectRate {
        get { return m_fieldEffectRate; }
    }

    /// <summary>
    /// Same integer scaling as PassiveSkill.Boosted but with the combined gain: 50 at gain 140
    /// gives 7000 / 100 = 70.
    /// </summary>
    public int Boosted(int val) {
        return val * BoostGain / PassiveSkill.NEUTRAL_BOOST_GAIN;
    }

    public int UserID {
        get { return IsHelper ? mHelperData.other_user.user_id : m_userID; }
        protected set { m_userID = value; }
    }

    public OwnedFootballerID OwnedFootballerID {
        // Pairs the resolved user id with the footballer id, so for a helper the key names the
        // other user's footballer.
        get { return new OwnedFootballerID(UserID, m_OwnedFootballerID); }
    }

	/// <summary>
	/// 生成時の呼び出しでも使用する
	/// 初期化された情報をいれることが前提
	/// </summary>
	public void Awake()
	{
	}
	
	/// <summary>
	/// Resets the fields filled by the setters, but leaves mName, mPlayingYear, mPositionCategory,
	/// m_PcFootballerID, mFootballerType, mWeight, rarity, nationality, m_fieldEffectRate and
	/// m_EvaluationLog as they were.
	/// </summary>
	public virtual void ReuseReset(){
		mUserFootballerName = null;
		// Goes through the protected setter, so only m_userID is changed.
		UserID = 0;
		m_OwnedFootballerID = 0;
		m_NpcFootballerID = 0;
		mFoot = 0;
		mCurrentLevel = 0;
		mMaxLevel = 0;
		mCurrentEXP = 0;
		mNeededEXP = 0;
		mAllocatablePt = 0;
		mCanPresent = 0;
		mCanTrade = 0;
        mLimitBreak = 0;
        mIsTrade = 0;
        mPositionID = 0;
        // Replaces the list instead of clearing it, so a list still referenced elsewhere, for
        // example by a Clone, keeps its contents.
        mTeamRoleIds = new List<int>();
		mEnergy = 100.0f;
		mMaxEnergy = 100.0f;
		mStartingListIndex = 0;
		mHisTeam = null;
        mScore = 0;
        mHelperData = null;

        Array.Clear( mSkillIdByName, 0, mSkillIdByName.Length );
        // Length of a two-dimensional array counts every element, so all 4 x 3 entries become 0.
        Array.Clear( mOwnedSkill, 0, mOwnedSkill.Length );
		// Back to id 0 with no player and no footballer data; the passive skill has no owner until
		// SetPassiveSkill runs again.
		mPassiveSkill.Init();
		
		mEXPinTheGame = 0;
		mRatingOnThePlay = 0.0f;
		m_backupEXPinTheGame = 0;
		m_backupRatingOnThePlay = 0.0f;
		mAwakeLevel = 0;
    }


    /// <summary>
    /// OwnedFootballerDataを取得
    /// </summary>
    public OwnedFootballerData GetOwnedFootballer()
    {
        // Looks in the stockyard first and falls back to the game-state dictionary; both are keyed
        // by m_OwnedFootballerID, and the result is null if neither has it.
        OwnedFootballerData footballer_data = StockyardDataManager.mInstance.Get(m_OwnedFootballerID);

        if (footballer_data == null){
            GameStateManager.mOwnedFootballerData.mValue.TryGetValue(m_OwnedFootballerID, out footballer_data);
        }

        return footballer_data;
    }
	
	public virtual void SetParameter( OwnedFootballerData data )
	{
		if (data != null)
		{
			mName					= data.commonData.name;
			mPlayingYear			= data.commonData.playing_year;
            mUserFootballerName     = data.other_user_footballer_name;

			UserID					= data.user_id;
			m_OwnedFootballerID		= data.id;
			// Position is set before SetSkill below, because SetPassiveSkill reads
			// mPositionCategory to give the passive skill its owner position.
			mPositionCategory		= (int)data.commonData.position_id;
			mFoot					= data.commonData.preferred_foot;
			mCurrentLevel			= data.level;
			mMaxLevel				= data.LimitedLevelMax;
			mCurrentEXP				= data.level_experience;
			mNeededEXP				= data.levelData.experience;
			mAllocatablePt			= data.ability_bonus_point;
			mCanPresent				= data.other_can_present;
			// Stored as 1 or 0 rather than as a bool.
			mCanTrade				= GameCommonManager.IsCanTrade( data ) ? 1 : 0;
			mLimitBreak				= data.limit_break;
            mIsTrade				= data.is_trade;
			
			// Slots with id 0 or less are cleared here, and the passive skill is reinitialised
			// with this player as owner.
			SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id);

			mWeight					= data.commonData.weight;
            setRarity(data.commonData.rarity_id, data.commonData.other_pc_footballers_specialty_id);
			mNationalityID			= data.commonData.nationality_id;
			mFootballerType			= data.footballer_type;
			m_PcFootballerID		= data.footballer_id;
            mOtherUniformNumber     = data.other_uniform_number;
            mAwakeLevel             = data.awake_level;
			// For NPC data footballer_id also becomes the NPC id; for other types
			// m_NpcFootballerID keeps its previous value.
			if( data.footballer_type == OwnedFootballerType.Npc )
			{
				m_NpcFootballerID	= data.footballer_id;
			}
		}
	}

    /// <summary>
    /// Existing this for FootballerParam (non city code)
    /// </summary>
    public virtual void SetParameter(CommonFootballerData data)
    {

        if (data != null)
        {
            mName = data.name;
            mPlayingYear = data.playing_year;

            // Master data has no user-given name.
            mUserFootballerName = null;

            mPositionCategory = (int)data.position_id;
            mFoot = data.preferred_foot;
            // Level cap comes from rarity alone, passing 0 as the second argument.
            mMaxLevel = FootballerLevelDataManager.GetLevelMax(data.rarity_id, 0);

            SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id);
            mWeight = data.weight;
            setRarity(data.rarity_id, data.other_pc_footballers_specialty_id);
            // Only PcFootballerData carries a trade flag; any other data type is marked as not
            // tradable.
            var pc_footballer_data = data as PcFootballerData;
            if (pc_footballer_data != null)
            {
                bool can_trade_mergeded = GameCommonManager.IsCanTrade(pc_footballer_data.other_can_trade, data.rarity_id, data.other_pc_footballers_specialty_id);
                mCanTrade = can_trade_mergeded ? 1 : 0;

            }
            else
            {
                mCanTrade = 0;
            }
            mNationalityID = data.nationality_id;

        }
    }
	
	/// <summary>
	/// Builds an NPC at level 1 with 0 experience and 1 needed; unlike the other setters it has no
	/// null check on data.
	/// </summary>
	public virtual void SetNPCParameter( PcFootballerData data, NpcParamCorrection.NpcParamCorrectionData correction )
	{
		mName			= data.name;
		mPlayingYear	= data.playing_year;

		mUserFootballerName = null;

		m_NpcFootballerID = data.id;
		mPositionCategory	= (int)data.position_id;
		mFoot				= data.preferred_foot;
		mCurrentLevel		= 1;
		mMaxLevel			= FootballerLevelDataManager.GetLevelMax( data.rarity_id, 0 );
		mCurrentEXP			= 0;
		mNeededEXP			= 1;
		// Uses per-slot level corrections; slots whose id is 0 or less are left as they were
		// rather than cleared.
		setNpcSkill( data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id, correction );
		mWeight				= data.weight;
		// NPCs always get rarity type 0.
		setRarity( data.rarity_id, 0  );
		
		bool can_trade_mergeded = GameCommonManager.IsCanTrade(data.other_can_trade, data.rarity_id, data.other_pc_footballers_specialty_id) ;
		mCanTrade			= can_trade_mergeded ? 1 : 0;
		mNationalityID		= data.nationality_id;
	}

	/// <summary>
	/// レアリティカウントとレアリティ種別をセットする
	/// </summary>
	/// <param name="rarity_id">開放条件レアリティID</param>
	private void setRarity( int rarity_id, int rarity_type )
	{
		// If the rarity id has no data, mRarityCount keeps its previous value while mRarityType is
		// still overwritten.
		RarityData rarity_data = RarityDataManager.Get( rarity_id );
		if ( rarity_data != null )
		{
			mRarityCount = rarity_data.id;
		}
		mRarityType = rarity_type;
	}

	public void SetSkill( int skill_id1, int skill_id2, int skill_id3, int setplay_skill, int passive_skill )
	{
		// Order matches eSkillIndex ONE, TWO, THREE, SETPLAY, so array index i is the slot row in
		// mOwnedSkill.
		int[] skills = { skill_id1, skill_id2, skill_id3, setplay_skill };
		for( int i = 0 ; i < skills.Length ; ++i ){
			var skill_id = skills[i];
			if( skill_id > 0 ){
				copySkillData( i, skill_id );
			} else {
				mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID] = 0;
				mOwnedSkill[i, (int)OwnedSkillType.LEVEL] = 0;
				mOwnedSkill[i, (int)OwnedSkillType.SKILL_LOGIC_ID] = 0;
			}
		}
		SetPassiveSkill( passive_skill );
	}

	void copySkillData( int index, int skill_id ){

		// Unknown skill ids leave the slot untouched instead of clearing it.
		var data = SkillDataManager.Get( skill_id );
		if ( data == null )
		{
			return;
		}
		mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID]		= data.skill_id;
		mOwnedSkill[index, (int)OwnedSkillType.LEVEL]			= data.level;
		mOwnedSkill[index, (int)OwnedSkillType.SKILL_LOGIC_ID]	= data.skill_logic_id;
	}

	public void SetPassiveSkill( int passive_skill_id )
	{
		// Passing this makes the passive skill resolve its owner through this player; the position
		// is mPositionCategory cast to Category.
		mPassiveSkill.Init( passive_skill_id, this, (Player.Category)mPositionCategory );

		// 存在チェック
		var data = mPassiveSkill.GetData();
	}
	
	private void setNpcSkill( int skill_id1, int skill_id2, int skill_id3, int setplay_skill_id, int passive_skill_id,
			NpcParamCorrection.NpcParamCorrectionData correction )
	{
		if ( 0 < skill_id1 )
		{
			copyNpcSkillData( (int)eSkillIndex.ONE, skill_id1, correction.Skill1Level );
		}
		if ( 0 < skill_id2 )
		{
			copyNpcSkillData( (int)eSkillIndex.TWO, skill_id2, correction.Skill2Level );
		}
		if ( 0 < skill_id3 )	
		{
			copyNpcSkillData( (int)eSkillIndex.THREE, skill_id3, correction.Skill3Level );
		}
		
		if ( 0 < setplay_skill_id )	
		{
			copyNpcSkillData( (int)eSkillIndex.SETPLAY, setplay_skill_id, correction.SetplaySkillLevel );
		}

		SetPassiveSkill( passive_skill_id );
	}

	void copyNpcSkillData( int index, int skill_id, int skill_level )
	{
		// A correction level of 0 means the master level from SkillData is used unchanged.
		if ( skill_level == 0 )
		{
			copySkillData( index, skill_id );
			return;
		}

		var data = SkillDataManager.Get( skill_id );
		if ( data == null )
		{
			return;
		}
		mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID]		= data.skill_id;
		// The corrected level replaces the master level, while id and logic id still come from
		// master data.
		mOwnedSkill[index, (int)OwnedSkillType.LEVEL]			= skill_level;
		mOwnedSkill[index, (int)OwnedSkillType.SKILL_LOGIC_ID]	= data.skill_logic_id;
	}


	/// <summary>
	/// Returns the activation chance of the first slot holding this skill id at that slot's level,
	/// or 0 if no slot holds it.
	/// </summary>
	public int GetSkillUseRatio( int skill_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID] == skill_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(skill_id, mOwnedSkill[i,(int)OwnedSkillType.LEVEL]);
				return data.possibility;
			}
		}
		return 0;	
	}
	
	/// <summary>
	/// スキルの発動確率を取得
	/// </summary>
	/// <param name="logic_id">スキルのロジック定義ID</param>
	public int GetSkillUseRatioByLogicID( int logic_id )
	{
		return GetSkillUseRatioByLogicID( logic_id, mOwnedSkill );
	}
	/// <summary>
	/// スキルの発動確率を取得
	/// </summary>
	public static int GetSkillUseRatioByLogicID( int logic_id, int[,] skill_array )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (skill_array[i, (int)OwnedSkillType.SKILL_LOGIC_ID] == logic_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(skill_array[i,(int)OwnedSkillType.SKILL_ID], skill_array[i,(int)OwnedSkillType.LEVEL]);
				return data.possibility;
			}
		}
		return 0;	
	}

	/// <summary>
	/// Resolves the per-level SkillData row, so the id returned differs from the plain skill id
	/// stored in the slot.
	/// </summary>
	public int GetSkillDataIDByLogicID( int logic_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_LOGIC_ID] == logic_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID], mOwnedSkill[i,(int)OwnedSkillType.LEVEL]);
				return data.id;
			}
		}
		return 0;
	}

    public int[] GetSkillDataIDList()
    {
        // One entry per slot, in eSkillIndex order; slots whose id and level have no data give -1.
        int[] res = new int[(int)eSkillIndex.NUM];
        for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
        {
            SkillData data =
                SkillDataManager.GetFromSkillIdAndLevel(
                    mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID],
                    mOwnedSkill[i, (int)OwnedSkillType.LEVEL]
                );
            res[i] = data == null ? -1 : data.id;
        }

        return res;
    }
	
	/// <summary>
	/// 選手の現存のスタミナ値をリセットする
	/// </summary>
	public void ResetEnergy()
	{
		// Refills stamina to the current maximum, not to a fixed 100.
		mEnergy = mMaxEnergy;
	}
	
	/// <summary>
	/// スタメンかどうか
	/// </summary>
	public bool IsStartingMember
	{
		get
		{
			// Without a log the player is reported as not starting.
			return ((m_EvaluationLog != null) && (m_EvaluationLog.mIsStartingMember == true));
		}
		set
		{
			// Setting the flag creates the log on demand, so IsCreatedEvaluationLog may become
			// true as a side effect.
			if (m_EvaluationLog == null) m_EvaluationLog = new PlayerEvaluationLog();
			m_EvaluationLog.mIsStartingMember = value;
		}
	}
	
	/// <summary>
	/// ログが生成済みかどうか
	/// </summary>
	public bool IsCreatedEvaluationLog
	{
		get
		{
			return m_EvaluationLog != null;
		}
	}
	
	/// <summary>
	/// ログを生成する
	/// </summary>
	public void CreateEvaluationLog()
	{
		m_EvaluationLog = new PlayerEvaluationLog();
	}
	
	/// <summary>
	/// ログを破棄する
	/// </summary>
	public void DeleteEvaluationLog()
	{
		m_EvaluationLog = null;
	}
	
	/// <summary>
	/// ログの値を増やす
	/// </summary>
	public void AddLogCount(int type, int add_value)
	{
		// type indexes the log's counters; without a log the call does nothing.
		if (m_EvaluationLog != null) m_EvaluationLog.mCount[type] += add_value;
	}
	
	/// <summary>
	/// バックアップをとる
	/// </summary>
	public void SetBackUp()
	{
		// Snapshot for RestoreBackUp; experience and rating are copied, the log keeps its own
		// backup.
		m_backupEXPinTheGame = mEXPinTheGame;
		m_backupRatingOnThePlay = mRatingOnThePlay;
		if (m_EvaluationLog != null) m_EvaluationLog.SetBackUp();
	}

	/// <summary>
	/// バックアップから値を戻す
	/// </summary>
	public void RestoreBackUp()
	{
		mEXPinTheGame = m_backupEXPinTheGame;
		mRatingOnThePlay = m_backupRatingOnThePlay;
		// A log that exists but has no backup was created after SetBackUp, so restoring drops it
		// to return to the earlier state.
		if ( m_EvaluationLog != null)
		{
			// 対戦中にログが生成されていた場合
			if (m_EvaluationLog.mHasBackUp == true) m_EvaluationLog.RestoreBackUp();
			// もともとログがなかった場合は
			else m_EvaluationLog = null;
		}
	}

	/// <summary>
	/// 選手が使用するアバターコントローラの設定。
	/// </summary>
	public PlayerAvatar.AvatarController AvatarCtrl
	{
		get 
		{
			// Looks the component up once and caches it; the setter can replace the cached value.
			if(m_avatarCtrl == null)
			{
				m_avatarCtrl = GetComponent<PlayerAvatar.AvatarController>();
			}
			return m_avatarCtrl;
		}
		set { m_avatarCtrl = value; } 
	}

	// Monobehaviourのcloneだと（意味不明だが）動かないので代替。
	public Player Clone() {
		// MemberwiseClone is shallow, so the clone shares mOwnedSkill, mSkillIdByName,
		// mTeamRoleIds, mPassiveSkill, mHelperData and the log with the original.
		return MemberwiseClone() as Player;
	}

	public static string GetPositionName(int category)
	{
		string res = string.Empty;
		// Only 1 to 4 (FW to GK) have names; 0, 5 and any other value give an empty string.
		if ( 1 <= category && category <= 4 )
		{
			res = TextDataManager.Change( POSITION_NAME[category] );
		}
		return res;
	}

	/// <summary>
	/// Level of the first slot whose skill id matches, or 0 when none does.
	/// </summary>
	public int GetSkillLevel( int skill_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID] == skill_id)
			{
				return mOwnedSkill[i, (int)OwnedSkillType.LEVEL];					
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 現在所持しているスキルのレベルを返す
	/// </summary>
	/// <param name="logic_id">ロジックのスキルID</param>
	public int GetSkillLevelByLogicID( int logic_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_LOGIC_ID] == logic_id)
			{
				return mOwnedSkill[i, (int)OwnedSkillType.LEVEL];					
			}
		}
		return 0;
	}

	/// <summary>
	/// 選手が所持しているスキルの名前を取得
	/// 0:必殺技 1:ドリブル 2:シュート
	/// </summary>
	public string GetSkillNameByIndex( int index )
	{
		// Slot index is not range-checked; an id of 0 marks an empty slot.
		if ( this.mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID] != 0 )
		{
			SkillData data = SkillDataManager.GetFromSkillIdAndLevel ( this.mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID], this.mOwnedSkill[index, (int)OwnedSkillType.LEVEL] );
			return data.name;
		}
		return string.Empty;
	}
	
	public string GetSkillShortNameByIndex( int index )
	{
		if ( this.mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID] != 0 )
		{
			SkillData data = SkillDataManager.GetFromSkillIdAndLevel ( this.mOwnedSkill[index, (int)OwnedSkillType.SKILL_ID], this.mOwnedSkill[index, (int)OwnedSkillType.LEVEL] );
			return data.short_name;
		}
		return string.Empty;
	}

	public string GetSkillNameByID( int skill_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID] == skill_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(skill_id, mOwnedSkill[i,(int)OwnedSkillType.LEVEL]);
				return data.name;
			}
		}
		return string.Empty;	
	}
	
	/// <summary>
	/// 選手が所持しているスキルの名前を取得
	/// </summary>
	/// <param name="logic_id">SkillDataのskill_logic_id</param>
	public string GetSkillNameByLogicID( int logic_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_LOGIC_ID] == logic_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID], mOwnedSkill[i,(int)OwnedSkillType.LEVEL]);
				return data.name;
			}
		}
		return string.Empty;	
	}

	/// <summary>
	/// Returns -1 when no slot has the id, unlike the 0 used by the other lookups.
	/// </summary>
	public int GetSkillLogicID( int skill_id )
	{
		for (int i = 0; i < (int)eSkillIndex.NUM; ++i)
		{
			if (mOwnedSkill[i, (int)OwnedSkillType.SKILL_ID] == skill_id)
			{
				SkillData data = SkillDataManager.GetFromSkillIdAndLevel(skill_id, mOwnedSkill[i,(int)OwnedSkillType.LEVEL]);
				return data.skill_logic_id;
			}
		}
		return -1;
	}
	
	public void ResetAnimationState()
	{
		// Looks up the four states by name through the Animation indexer, so each must exist on
		// the first Animation found in the children.
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		
		if ( anim != null )
		{
			anim["FullSpeed"].speed = 1.0f;
			anim["HalfSpeed"].speed = 1.0f;
			anim["Walk"].speed = 1.0f;
			anim["Decline"].speed = 1.0f;
		}
	}

	public Animation GetAnimation()
	{
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		return anim;
	}
	
	public void ReadyForCutScene()
	{
		// スケールをリセットする
		gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// 座標をリセットする
		gameObject.transform.position = new Vector3(0.0f, 180.0f, 0.0f);

		// BoxCollider サイズとセンターをリセットする
		BoxCollider box_collider = gameObject.GetComponent<BoxCollider>();

		if ( box_collider != null )
		{
			box_collider.size = new Vector3(1.0f, 1.0f, 1.0f);
			box_collider.center = Vector3.zero;
		}

		// 挙動を与える為に必要
		Rigidbody body = gameObject.AddComponent<Rigidbody>();
		
		if(body != null)
		{
			// Kinematic and gravity-free, so the body is moved by code and animation rather than
			// by physics, with interpolation for smooth motion.
			body.useGravity = false;
			body.isKinematic = true;
			body.interpolation = RigidbodyInterpolation.Interpolate;
		}
		
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		
		if ( anim != null )
		{
			// Animation then runs in the physics loop, in step with the kinematic Rigidbody.
			anim.animatePhysics = true;
		}

		// 非表示に
		ShowOrHide(false);
	}
	
	
	public void ReadyForManagement()
	{
		// BoxCollider を倍のサイズに修正する
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		
		if ( box == null )
		{
			box = gameObject.AddComponent<BoxCollider>();
		}
		
		// Twice the height and depth of the unit box used for cut scenes, raised so its base sits
		// at the origin.
		box.center = new Vector3(0.0f, 1.0f, 0.0f);
		box.size = new Vector3(1.0f, 2.0f, 2.0f);
		
		// Management scenes run without the Rigidbody the cut-scene setup adds.
		RemoveRigidBody();
	}
	
	public void ReadyForNormalScene()
	{
		// スケールをリセットする
		gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		// 座標をリセットする
		gameObject.transform.position = new Vector3(0.0f, 180.0f, 0.0f);
		
		// 非表示に
		ShowOrHide(false);
	}
	
	public void RemoveRigidBody()
	{
		Rigidbody body = gameObject.GetComponent<Rigidbody>();
		
		if(body != null)
		{
			GameObject.Destroy(body);
		}
	}
	
	public void ChangeLayerTo(Transform target, string layer_name)
	{
		// Recursion reaches every descendant; each child's layer is set before its own children
		// are visited.
		target.gameObject.layer = LayerMask.NameToLayer(layer_name);

		foreach(Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layer_name);
			ChangeLayerTo(child, layer_name);
		}
	}
	
	public void ShowOrHide( bool show )
	{
		// Prefers the avatar controller; only without it does the first SkinnedMeshRenderer found
		// get toggled.
		PlayerAvatar.AvatarController avatarCtrl = gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if ( avatarCtrl != null )
		{
			avatarCtrl.SetVisible(show);
		}
		else
		{
			SkinnedMeshRenderer skinned = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			if ( skinned != null )
			{
				skinned.enabled = show;
			}
		}

		// 当たり判定も合わせて切り替える
		ColliderOnOff( show );
	}

    public void ColliderOnOff(bool on_off)
    {
        // Only a BoxCollider on this object is switched, not colliders on children.
        var collider = gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = on_off;
        }
    }

	/// <summary>
	/// 顔の変更。PlayerAvatar.AvatarController上ですでに作ってあった処理を使用。
	/// </summary>
	public void MakeFaceLook( PlayerAvatar.AvatarDefine.FaceLookType face_look_type, float wait_time = 0.0f, float anim_duration = 0.0f )
	{
		if( AvatarCtrl != null )
		{
			// Uses the PC footballer id, falling back to the NPC id when the PC id is 0 and an NPC
			// id is set.
			var footballer_id = m_PcFootballerID;		// 指定されない場合はNPC
			if( footballer_id == 0 && m_NpcFootballerID > 0 ) { footballer_id = m_NpcFootballerID; }
			CommonFootballerData footballer = PcFootballerDataManager.Get( footballer_id );

			AvatarCtrl.SetFaceLook( face_look_type, footballer, wait_time, anim_duration  );
		}
	}
}
