/// <summary>
/// Fills the shared static textData array with display strings for one player's status screen, one
/// slot per StatusParameter value. GetPlayerParameters picks a goalkeeper or field-player path from
/// the player's tag. Within each path it either masks every stat (an opponent while the
/// DRAW_OPPPSING_STATUS constant is 0) or writes real values plus any positive bonuses. Slots that
/// do not apply to the player's role get the no-value text and empty bonuses; clearGoalkeeperSlots
/// does this for the goalkeeper-only slots on the field-player path. Because textData is static and
/// reused, each call overwrites the slots it touches, and readers see the last player passed in.
/// </summary>
public class PlayerParameter
{
	/// <summary>
	/// Each member's integer value is the index of its slot in textData. A value stat is followed
	/// by its bonus slot, while Mental, Captaincy, Level, Exp and AllocatablePt have no bonus.
	/// Invalid (0) is never written, and All (40) is the slot count, not a slot.
	/// </summary>
	public enum StatusParameter
	{
		Invalid,
		Kick,
		KickBonus,
		KickAccuracy,
		KickAccuracyBonus,
		Header,
		HeaderBonus,
		Speed,
		SpeedBonus,
		Toughness,
		ToughnessBonus,
		Stamina,
		StaminaBonus,
		Agilty,
		AgilityBonus,
		Assist,
		AssistBonus,
		Control,
		ControlBonus,
		Vision,
		VisionBonus,
		Tackle,
		TackleBonus,
		Defense,
		DefenseBonus,
		Jump,
		JumpBonus,
		Saving,
		SavingBonus,
		Positioning,
		PositioningBonus,
		Reaction,
		ReactionBonus,
		Coarching,
		CoarchingBonus,
		Mental,
		Captaincy,
		Level,
		Exp,
		AllocatablePt,
		All
	}

	/// <summary>
	/// Sized 40 so that indexes 0 to 39 cover every member before All. Elements stay null until
	/// GetPlayerParameters first writes them.
	/// </summary>
	public static string[] textData = new string[40];

	/// <summary>
	/// Instances hold no state; all data and logic are static.
	/// </summary>
	public PlayerParameter()
	{
	}

	/// <summary>
	/// Writes display strings for _player into textData. _isOpponent hides experience and
	/// allocatable points, and when the DRAW_OPPPSING_STATUS constant is 0 it also replaces every
	/// stat with the question text. A player whose tag is neither "Goal Keeper" nor "Field Player"
	/// leaves textData exactly as the previous call wrote it.
	/// </summary>
	public static void GetPlayerParameters(Player _player, bool _isOpponent)
	{
		// The question text for masked values is fetched once and used by both role branches.
		string text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_02");
		// The tag, not the runtime type, selects the branch. The hard cast that follows throws
		// InvalidCastException if a player with this tag is not a GoalKeeper.
		if (_player.gameObject.tag == "Goal Keeper")
		{
			GoalKeeper goalKeeper = (GoalKeeper)_player;
			// Masking needs both conditions: own players are never masked, and opponents are shown
			// in full whenever the constant is non-zero.
			if (_isOpponent && GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0)
			{
				// Masked goalkeeper slots are set in value/bonus pairs: values get the question
				// text, bonuses are emptied. Level gets the question text, and field-only slots get
				// the no-value text with their bonuses emptied.
				string noValueText = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
				PlayerParameter.textData[(int)StatusParameter.Level] = text;
				PlayerParameter.textData[(int)StatusParameter.Agilty] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.AgilityBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Header] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.HeaderBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Control] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.ControlBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Assist] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.AssistBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Vision] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.VisionBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Defense] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.DefenseBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Tackle] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.TackleBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Kick] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.KickBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracy] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracyBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Speed] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.SpeedBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Stamina] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.StaminaBonus] = string.Empty;
				// Toughness is masked here along with the goalkeeper stats, because both roles use
				// it.
				PlayerParameter.textData[(int)StatusParameter.Jump] = text;
				PlayerParameter.textData[(int)StatusParameter.Toughness] = text;
				PlayerParameter.textData[(int)StatusParameter.Saving] = text;
				PlayerParameter.textData[(int)StatusParameter.Positioning] = text;
				PlayerParameter.textData[(int)StatusParameter.Reaction] = text;
				PlayerParameter.textData[(int)StatusParameter.Coarching] = text;
				PlayerParameter.textData[(int)StatusParameter.Mental] = text;
				PlayerParameter.textData[(int)StatusParameter.Captaincy] = text;
				PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.JumpBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.SavingBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.PositioningBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.ReactionBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.CoarchingBonus] = string.Empty;
			}
			else
			{
				// Without a positive max level, Level shows the bare current level. For example,
				// level 12 with max 50 passes "12" and "50" to the MSG_PLAYERSTATUS_T_LEVEL_NUM
				// format, while max 0 leaves the text as "12".
				string levelText = goalKeeper.mCurrentLevel.ToString();
				if (goalKeeper.mMaxLevel > 0)
				{
					string levelFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL_NUM");
					levelText = TextFormatter.Format(levelFormat, new object[]
					{
						levelText,
						goalKeeper.mMaxLevel.ToString()
					});
				}
				// The no-value text marks the field-player stats that goalkeepers do not have.
				string noValueText = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
				PlayerParameter.textData[(int)StatusParameter.Level] = levelText;
				PlayerParameter.textData[(int)StatusParameter.Jump] = goalKeeper.Jump.ToString();
				PlayerParameter.textData[(int)StatusParameter.Toughness] = goalKeeper.Toughness.ToString();
				PlayerParameter.textData[(int)StatusParameter.Saving] = goalKeeper.Saving.ToString();
				PlayerParameter.textData[(int)StatusParameter.Positioning] = goalKeeper.Positioning.ToString();
				PlayerParameter.textData[(int)StatusParameter.Reaction] = goalKeeper.Reaction.ToString();
				PlayerParameter.textData[(int)StatusParameter.Coarching] = goalKeeper.Coarching.ToString();
				// Mental and Captaincy are read straight from fields and have no bonus slot.
				PlayerParameter.textData[(int)StatusParameter.Mental] = goalKeeper.mMental.ToString();
				PlayerParameter.textData[(int)StatusParameter.Captaincy] = goalKeeper.mCaptaincy.ToString();
				// A bonus is written only when positive: mToughnessBonus 4 gives "4", while 0 or a
				// negative value leaves the slot empty. The same rule holds for every bonus below.
				if (goalKeeper.mToughnessBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = goalKeeper.mToughnessBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = string.Empty;
				}
				if (goalKeeper.mJumpBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.JumpBonus] = goalKeeper.mJumpBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.JumpBonus] = string.Empty;
				}
				if (goalKeeper.mSavingBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.SavingBonus] = goalKeeper.mSavingBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.SavingBonus] = string.Empty;
				}
				if (goalKeeper.mPositioningBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.PositioningBonus] = goalKeeper.mPositioningBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.PositioningBonus] = string.Empty;
				}
				if (goalKeeper.mReactionBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.ReactionBonus] = goalKeeper.mReactionBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.ReactionBonus] = string.Empty;
				}
				if (goalKeeper.mCoarchingBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.CoarchingBonus] = goalKeeper.mCoarchingBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.CoarchingBonus] = string.Empty;
				}
				// Field-player slots are reset here as well, so values left by an earlier
				// field-player call do not remain in the shared array.
				PlayerParameter.textData[(int)StatusParameter.Agilty] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.AgilityBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Header] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.HeaderBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Control] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.ControlBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Assist] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.AssistBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Vision] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.VisionBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Defense] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.DefenseBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Tackle] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.TackleBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Kick] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.KickBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracy] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracyBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Speed] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.SpeedBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.Stamina] = noValueText;
				PlayerParameter.textData[(int)StatusParameter.StaminaBonus] = string.Empty;
			}
			// Exp is cleared first, so it ends up empty for opponents and for players at max level
			// rather than keeping text from a previous call.
			PlayerParameter.textData[(int)StatusParameter.Exp] = string.Empty;
			if (!_isOpponent)
			{
				// With mMaxLevel 0, any level of 0 or more counts as maxed and no growth text is
				// shown. For example, level 12 of 50 with mCurrentEXP 340 and mNeededEXP 500
				// passes "340" and "500" to the MSG_PLAYERSTATUS_T_GROWTH format.
				bool isMaxLevel = goalKeeper.mCurrentLevel >= goalKeeper.mMaxLevel;
				if (!isMaxLevel)
				{
					string expText = goalKeeper.mCurrentEXP.ToString();
					string growthFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_GROWTH");
					expText = TextFormatter.Format(growthFormat, new object[]
					{
						expText,
						goalKeeper.mNeededEXP.ToString()
					});
					PlayerParameter.textData[(int)StatusParameter.Exp] = expText;
				}
				// Allocatable points are written for own players even at max level, when Exp stays
				// empty.
				PlayerParameter.textData[(int)StatusParameter.AllocatablePt] = goalKeeper.mAllocatablePt.ToString();
			}
			else
			{
				// Opponents never show allocatable points, even when their stats are visible.
				PlayerParameter.textData[(int)StatusParameter.AllocatablePt] = string.Empty;
			}
		}
		else if (_player.gameObject.tag == "Field Player")
		{
			// This is the same tag-selected hard cast as the goalkeeper branch: a field-player tag
			// on an object that is not a FieldPlayer throws.
			FieldPlayer fieldPlayer = (FieldPlayer)_player;
			// The masking condition is identical to the goalkeeper branch's.
			if (_isOpponent && GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0)
			{
				// Unlike the masked goalkeeper path, every field-player stat here gets the
				// question text, including Level, Mental and Captaincy.
				PlayerParameter.textData[(int)StatusParameter.Kick] = text;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracy] = text;
				PlayerParameter.textData[(int)StatusParameter.Header] = text;
				PlayerParameter.textData[(int)StatusParameter.Speed] = text;
				PlayerParameter.textData[(int)StatusParameter.Toughness] = text;
				PlayerParameter.textData[(int)StatusParameter.Stamina] = text;
				PlayerParameter.textData[(int)StatusParameter.Agilty] = text;
				PlayerParameter.textData[(int)StatusParameter.Assist] = text;
				PlayerParameter.textData[(int)StatusParameter.Control] = text;
				PlayerParameter.textData[(int)StatusParameter.Vision] = text;
				PlayerParameter.textData[(int)StatusParameter.Tackle] = text;
				PlayerParameter.textData[(int)StatusParameter.Defense] = text;
				PlayerParameter.textData[(int)StatusParameter.Mental] = text;
				PlayerParameter.textData[(int)StatusParameter.Captaincy] = text;
				PlayerParameter.textData[(int)StatusParameter.Level] = text;
				// Goalkeeper-only slots get the no-value text. Toughness keeps the question text
				// written above, because clearGoalkeeperSlots leaves it untouched.
				clearGoalkeeperSlots();
				// Bonuses are emptied so that an opponent's real bonus values from an earlier call
				// cannot show through the mask.
				PlayerParameter.textData[(int)StatusParameter.KickBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.KickAccuracyBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.HeaderBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.SpeedBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.StaminaBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.AgilityBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.AssistBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.ControlBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.VisionBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.TackleBonus] = string.Empty;
				PlayerParameter.textData[(int)StatusParameter.DefenseBonus] = string.Empty;
			}
			else
			{
				// The level text is built by the same rule as the goalkeeper branch: current level
				// alone, or current and max through the level format when mMaxLevel is positive.
				string levelText = fieldPlayer.mCurrentLevel.ToString();
				if (fieldPlayer.mMaxLevel > 0)
				{
					string levelFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL_NUM");
					levelText = TextFormatter.Format(levelFormat, new object[]
					{
						levelText,
						fieldPlayer.mMaxLevel.ToString()
					});
				}
				PlayerParameter.textData[(int)StatusParameter.Level] = levelText;
				// The Kick slot holds ShotPower with mShotBonus as its bonus. KickAccuracy
				// likewise uses ShotAccuracy and mShotAccuracyBonus.
				PlayerParameter.textData[(int)StatusParameter.Kick] = fieldPlayer.ShotPower.ToString();
				if (fieldPlayer.mShotBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.KickBonus] = fieldPlayer.mShotBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.KickBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.KickAccuracy] = fieldPlayer.ShotAccuracy.ToString();
				if (fieldPlayer.mShotAccuracyBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.KickAccuracyBonus] = fieldPlayer.mShotAccuracyBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.KickAccuracyBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Header] = fieldPlayer.Header.ToString();
				if (fieldPlayer.mHeaderBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.HeaderBonus] = fieldPlayer.mHeaderBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.HeaderBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Speed] = fieldPlayer.Speed.ToString();
				if (fieldPlayer.mSpeedBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.SpeedBonus] = fieldPlayer.mSpeedBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.SpeedBonus] = string.Empty;
				}
				// Toughness is filled here from the field player, and clearGoalkeeperSlots below
				// leaves it in place.
				PlayerParameter.textData[(int)StatusParameter.Toughness] = fieldPlayer.Toughness.ToString();
				if (fieldPlayer.mToughnessBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = fieldPlayer.mToughnessBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.ToughnessBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Stamina] = fieldPlayer.Stamina.ToString();
				if (fieldPlayer.mStaminaBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.StaminaBonus] = fieldPlayer.mStaminaBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.StaminaBonus] = string.Empty;
				}
				// Agility is written to the Agilty slot, and its bonus to AgilityBonus.
				PlayerParameter.textData[(int)StatusParameter.Agilty] = fieldPlayer.Agility.ToString();
				if (fieldPlayer.mAgilityBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.AgilityBonus] = fieldPlayer.mAgilityBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.AgilityBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Assist] = fieldPlayer.Assist.ToString();
				if (fieldPlayer.mAssistBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.AssistBonus] = fieldPlayer.mAssistBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.AssistBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Control] = fieldPlayer.Control.ToString();
				if (fieldPlayer.mControlBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.ControlBonus] = fieldPlayer.mControlBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.ControlBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Vision] = fieldPlayer.Vision.ToString();
				if (fieldPlayer.mVisionBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.VisionBonus] = fieldPlayer.mVisionBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.VisionBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Tackle] = fieldPlayer.Tackle.ToString();
				if (fieldPlayer.mTackleBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.TackleBonus] = fieldPlayer.mTackleBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.TackleBonus] = string.Empty;
				}
				PlayerParameter.textData[(int)StatusParameter.Defense] = fieldPlayer.Defense.ToString();
				if (fieldPlayer.mDefenseBonus > 0)
				{
					PlayerParameter.textData[(int)StatusParameter.DefenseBonus] = fieldPlayer.mDefenseBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[(int)StatusParameter.DefenseBonus] = string.Empty;
				}
				// As on the goalkeeper path, Mental and Captaincy are plain values with no bonus.
				PlayerParameter.textData[(int)StatusParameter.Mental] = fieldPlayer.mMental.ToString();
				PlayerParameter.textData[(int)StatusParameter.Captaincy] = fieldPlayer.mCaptaincy.ToString();
				// Goalkeeper-only slots are cleared last, so values left by an earlier goalkeeper
				// call are replaced.
				clearGoalkeeperSlots();
			}
			// Exp and AllocatablePt follow the same rules as the goalkeeper branch: empty for
			// opponents, growth text only below max level.
			PlayerParameter.textData[(int)StatusParameter.Exp] = string.Empty;
			if (!_isOpponent)
			{
				bool isMaxLevel = fieldPlayer.mCurrentLevel >= fieldPlayer.mMaxLevel;
				if (!isMaxLevel)
				{
					string expText = fieldPlayer.mCurrentEXP.ToString();
					string growthFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_GROWTH");
					expText = TextFormatter.Format(growthFormat, new object[]
					{
						expText,
						fieldPlayer.mNeededEXP.ToString()
					});
					PlayerParameter.textData[(int)StatusParameter.Exp] = expText;
				}
				PlayerParameter.textData[(int)StatusParameter.AllocatablePt] = fieldPlayer.mAllocatablePt.ToString();
			}
			else
			{
				PlayerParameter.textData[(int)StatusParameter.AllocatablePt] = string.Empty;
			}
		}
	}

	/// <summary>
	/// Sets the five goalkeeper-only value slots (Saving, Jump, Positioning, Reaction, Coarching)
	/// to the no-value text and empties their bonus slots. Toughness, Mental and Captaincy are left
	/// alone because field players use them too. The no-value text is fetched anew on each call.
	/// </summary>
	private static void clearGoalkeeperSlots()
	{
		string text = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
		PlayerParameter.textData[(int)StatusParameter.Saving] = text;
		PlayerParameter.textData[(int)StatusParameter.Jump] = text;
		PlayerParameter.textData[(int)StatusParameter.Positioning] = text;
		PlayerParameter.textData[(int)StatusParameter.Reaction] = text;
		PlayerParameter.textData[(int)StatusParameter.Coarching] = text;
		PlayerParameter.textData[(int)StatusParameter.JumpBonus] = string.Empty;
		PlayerParameter.textData[(int)StatusParameter.SavingBonus] = string.Empty;
		PlayerParameter.textData[(int)StatusParameter.PositioningBonus] = string.Empty;
		PlayerParameter.textData[(int)StatusParameter.ReactionBonus] = string.Empty;
		PlayerParameter.textData[(int)StatusParameter.CoarchingBonus] = string.Empty;
	}
}
