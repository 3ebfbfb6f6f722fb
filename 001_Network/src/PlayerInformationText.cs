/// <summary>
/// Caches localized labels for player stats and skills in two arrays indexed by StatusLabel, one
/// regular and one shorter "one byte" set. SetTextData must run before GetText, because it first
/// sets every entry to an empty string and then fills them from TextDataManager. GetText with
/// half_width returns the one-byte label when it is non-empty and otherwise falls back to the
/// regular label. LEVEL and EXP have no one-byte text, so they always fall back. INVALID, ALL and
/// out-of-range integers return an empty string.
/// </summary>
public class PlayerInformationText
{
	public enum StatusLabel
	{
		/// <summary>
		/// INVALID is -1 so that FP_KICK_POWER starts at 0 and every real label maps directly to an
		/// array index.
		/// </summary>
		INVALID = -1,

		FP_KICK_POWER,
		FP_KICK_ACCURACY,
		FP_HEADER,
		FP_SPEED,
		FP_AGILTY, 
		FP_ASSIST,
		FP_CONTROL,
		FP_VISION,
		FP_TACKLE,

		GK_JUMP,
		GK_SAVING,
		GK_POSITIONING,
		GK_REACTION, 
		GK_COARCHING,

		MENTAL,
		CAPTAINCY,
		TOUGHNESS,
		STAMINA,
		DEFENSE,

		LEVEL,
		EXP,

		SKILL1,
		SKILL2,
		SKILL3,
		SETPLAY_SKILL,
		PASSIVE_SKILL,

		/// <summary>
		/// ALL is not a label; its value is the number of real labels and sizes both arrays.
		/// </summary>
		ALL,
	}
	
	/// <summary>
	/// Regular labels, null until SetTextData fills them.
	/// </summary>
	private static string[] mTextData = new string[(int)StatusLabel.ALL];
	/// <summary>
	/// Short labels used when half_width is requested; an empty entry means "use mTextData".
	/// </summary>
	private static string[] mOneByteTextData = new string[(int)StatusLabel.ALL];

	public static string GetText(int id, bool half_width = false)
	{
		// Accepts -1 through ALL inclusive, so -1 and ALL reach the enum overload, which then
		// returns empty; for example, 3 yields the FP_SPEED text and 99 yields empty.
		if (id < (int)StatusLabel.INVALID || id > (int)StatusLabel.ALL)
		{
			return string.Empty;
		}

		return GetText((StatusLabel)id, half_width);
	}

	public static string GetText(StatusLabel label, bool half_width = false)
	{
		if (label == StatusLabel.INVALID || label == StatusLabel.ALL)
		{
			return string.Empty;
		}

		int id = (int)label;
		// Reading Length requires SetTextData to have run; afterwards an empty one-byte entry
		// falls back to the regular label.
		if (half_width && mOneByteTextData[id].Length != 0)
		{
			return mOneByteTextData[id];
		}

		return mTextData[id];
	}

	public static void SetTextData()
	{
		int i = 0;
		// Clearing every slot first guarantees that labels not assigned below are empty rather
		// than null, which the fallback in GetText relies on.
		for (i = 0; i < (int)StatusLabel.ALL; i++)
		{
			mTextData[i] = string.Empty;
			mOneByteTextData[i] = string.Empty;
		}

		// The message keys are assigned per label and do not follow the enum order.
		mTextData[(int)StatusLabel.FP_AGILTY] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_01");
		mTextData[(int)StatusLabel.FP_HEADER] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_02");
		mTextData[(int)StatusLabel.FP_CONTROL] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_03");
		mTextData[(int)StatusLabel.FP_ASSIST] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_04");
		mTextData[(int)StatusLabel.FP_VISION] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_05");
		mTextData[(int)StatusLabel.DEFENSE] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_06");
		mTextData[(int)StatusLabel.FP_TACKLE] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_07");
		mTextData[(int)StatusLabel.FP_KICK_POWER] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_08");
		mTextData[(int)StatusLabel.FP_KICK_ACCURACY] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_09");
		mTextData[(int)StatusLabel.FP_SPEED] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_10");
		mTextData[(int)StatusLabel.TOUGHNESS] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_11");
		mTextData[(int)StatusLabel.STAMINA] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_12");
		mTextData[(int)StatusLabel.MENTAL] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_20");
		mTextData[(int)StatusLabel.CAPTAINCY] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_21");
		mTextData[(int)StatusLabel.GK_SAVING] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_15");
		mTextData[(int)StatusLabel.GK_JUMP] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_16");
		mTextData[(int)StatusLabel.GK_POSITIONING] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_17");
		mTextData[(int)StatusLabel.GK_REACTION] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_18");
		mTextData[(int)StatusLabel.GK_COARCHING] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_19");
		mTextData[(int)StatusLabel.LEVEL] = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL");
		mTextData[(int)StatusLabel.EXP] = TextDataManager.Change("MSG_PLAYERSTATUS_T_EXP_TITLE_01");
		mTextData[(int)StatusLabel.SKILL1] = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_01");
		mTextData[(int)StatusLabel.SKILL2] = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_02");
		mTextData[(int)StatusLabel.SKILL3] = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_03");
		mTextData[(int)StatusLabel.SETPLAY_SKILL] = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_04");
		mTextData[(int)StatusLabel.PASSIVE_SKILL] = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_05");

		// Only the labels listed here get a one-byte form; LEVEL and EXP stay empty and fall back
		// to mTextData.
		mOneByteTextData[(int)StatusLabel.FP_AGILTY] = TextDataManager.Change("MSG_FORMATION_T_PARAM_42");
		mOneByteTextData[(int)StatusLabel.FP_HEADER] = TextDataManager.Change("MSG_FORMATION_T_PARAM_45");
		mOneByteTextData[(int)StatusLabel.FP_CONTROL] = TextDataManager.Change("MSG_FORMATION_T_PARAM_48");
		mOneByteTextData[(int)StatusLabel.FP_ASSIST] = TextDataManager.Change("MSG_FORMATION_T_PARAM_51");
		mOneByteTextData[(int)StatusLabel.FP_VISION] = TextDataManager.Change("MSG_FORMATION_T_PARAM_54");
		mOneByteTextData[(int)StatusLabel.DEFENSE] = TextDataManager.Change("MSG_FORMATION_T_PARAM_57");
		mOneByteTextData[(int)StatusLabel.FP_TACKLE] = TextDataManager.Change("MSG_FORMATION_T_PARAM_60");
		mOneByteTextData[(int)StatusLabel.FP_KICK_POWER] = TextDataManager.Change("MSG_FORMATION_T_PARAM_63");
		mOneByteTextData[(int)StatusLabel.FP_KICK_ACCURACY] = TextDataManager.Change("MSG_FORMATION_T_PARAM_66");
		mOneByteTextData[(int)StatusLabel.FP_SPEED] = TextDataManager.Change("MSG_FORMATION_T_PARAM_69");
		mOneByteTextData[(int)StatusLabel.TOUGHNESS] = TextDataManager.Change("MSG_FORMATION_T_PARAM_72");
		mOneByteTextData[(int)StatusLabel.STAMINA] = TextDataManager.Change("MSG_FORMATION_T_PARAM_75");
		mOneByteTextData[(int)StatusLabel.MENTAL] = TextDataManager.Change("MSG_FORMATION_T_PARAM_78");
		mOneByteTextData[(int)StatusLabel.CAPTAINCY] = TextDataManager.Change("MSG_FORMATION_T_PARAM_81");
		mOneByteTextData[(int)StatusLabel.GK_SAVING] = TextDataManager.Change("MSG_FORMATION_T_PARAM_87");
		mOneByteTextData[(int)StatusLabel.GK_JUMP] = TextDataManager.Change("MSG_FORMATION_T_PARAM_90");
		mOneByteTextData[(int)StatusLabel.GK_POSITIONING] = TextDataManager.Change("MSG_FORMATION_T_PARAM_93");
		mOneByteTextData[(int)StatusLabel.GK_REACTION] = TextDataManager.Change("MSG_FORMATION_T_PARAM_96");
		mOneByteTextData[(int)StatusLabel.GK_COARCHING] = TextDataManager.Change("MSG_FORMATION_T_PARAM_99");
		mOneByteTextData[(int)StatusLabel.SKILL1] = TextDataManager.Change("MSG_FORMATION_T_PARAM_108");
		mOneByteTextData[(int)StatusLabel.SKILL2] = TextDataManager.Change("MSG_FORMATION_T_PARAM_111");
		mOneByteTextData[(int)StatusLabel.SKILL3] = TextDataManager.Change("MSG_FORMATION_T_PARAM_114");
		mOneByteTextData[(int)StatusLabel.SETPLAY_SKILL] = TextDataManager.Change("MSG_FORMATION_T_PARAM_117");
		mOneByteTextData[(int)StatusLabel.PASSIVE_SKILL] = TextDataManager.Change("MSG_FORMATION_T_PARAM_PASSIVE_SKILL");
	}
}
