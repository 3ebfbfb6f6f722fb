public class PlayerParameter
{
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
	/// Shared output buffer of display strings indexed by StatusParameter values; each call
	/// overwrites the slots for the player's kind, so callers must read it before the next call.
	/// </summary>
	public static string[] textData = new string[40];

	public PlayerParameter()
	{
	}

	/// <summary>
	/// Fills textData for a goalkeeper or field player, chosen by the GameObject tag; a player with
	/// neither tag leaves the buffer unchanged, keeping the previous player's text.
	/// </summary>
	public static void GetPlayerParameters(Player _player, bool _isOpponent)
	{
		string text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_02");
		// The tag decides the cast, so a GoalKeeper object must carry this tag or the cast below
		// throws.
		if (_player.gameObject.tag == "Goal Keeper")
		{
			GoalKeeper goalKeeper = (GoalKeeper)_player;
			// Opponent values are masked only when DRAW_OPPPSING_STATUS is 0; any other value
			// shows them like the player's own.
			if (_isOpponent && GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0)
			{
				// Masked goalkeeper slots are set in value/bonus pairs: values get the question
				// text, bonuses are emptied. Level gets the question text, and field-only slots get
				// the no-value text with their bonuses emptied.
				string text5 = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
				PlayerParameter.textData[0x25] = text;
				PlayerParameter.textData[13] = text5;
				PlayerParameter.textData[14] = string.Empty;
				PlayerParameter.textData[5] = text5;
				PlayerParameter.textData[6] = string.Empty;
				PlayerParameter.textData[0x11] = text5;
				PlayerParameter.textData[0x12] = string.Empty;
				PlayerParameter.textData[15] = text5;
				PlayerParameter.textData[0x10] = string.Empty;
				PlayerParameter.textData[0x13] = text5;
				PlayerParameter.textData[0x14] = string.Empty;
				PlayerParameter.textData[0x17] = text5;
				PlayerParameter.textData[0x18] = string.Empty;
				PlayerParameter.textData[0x15] = text5;
				PlayerParameter.textData[0x16] = string.Empty;
				PlayerParameter.textData[1] = text5;
				PlayerParameter.textData[2] = string.Empty;
				PlayerParameter.textData[3] = text5;
				PlayerParameter.textData[4] = string.Empty;
				PlayerParameter.textData[7] = text5;
				PlayerParameter.textData[8] = string.Empty;
				PlayerParameter.textData[11] = text5;
				PlayerParameter.textData[12] = string.Empty;
				PlayerParameter.textData[0x19] = text;
				PlayerParameter.textData[9] = text;
				PlayerParameter.textData[0x1b] = text;
				PlayerParameter.textData[0x1d] = text;
				PlayerParameter.textData[0x1f] = text;
				PlayerParameter.textData[0x21] = text;
				PlayerParameter.textData[0x23] = text;
				PlayerParameter.textData[0x24] = text;
				PlayerParameter.textData[10] = string.Empty;
				PlayerParameter.textData[0x1a] = string.Empty;
				PlayerParameter.textData[0x1c] = string.Empty;
				PlayerParameter.textData[30] = string.Empty;
				PlayerParameter.textData[0x20] = string.Empty;
				PlayerParameter.textData[0x22] = string.Empty;
			}
			else
			{
				string text2 = goalKeeper.mCurrentLevel.ToString();
				// A max level of 0 or less shows the current level alone; otherwise the level
				// format gets current and max, in that order.
				if (goalKeeper.mMaxLevel > 0)
				{
					string format = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL_NUM");
					text2 = TextFormatter.Format(format, new object[]
					{
						text2,
						goalKeeper.mMaxLevel.ToString()
					});
				}
				string text3 = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
				PlayerParameter.textData[0x25] = text2;
				PlayerParameter.textData[0x19] = goalKeeper.Jump.ToString();
				PlayerParameter.textData[9] = goalKeeper.Toughness.ToString();
				PlayerParameter.textData[0x1b] = goalKeeper.Saving.ToString();
				PlayerParameter.textData[0x1d] = goalKeeper.Positioning.ToString();
				PlayerParameter.textData[0x1f] = goalKeeper.Reaction.ToString();
				PlayerParameter.textData[0x21] = goalKeeper.Coarching.ToString();
				PlayerParameter.textData[0x23] = goalKeeper.mMental.ToString();
				PlayerParameter.textData[0x24] = goalKeeper.mCaptaincy.ToString();
				// A bonus of zero or less is shown as empty text, never as "0" or a negative
				// number.
				if (goalKeeper.mToughnessBonus > 0)
				{
					PlayerParameter.textData[10] = goalKeeper.mToughnessBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[10] = string.Empty;
				}
				if (goalKeeper.mJumpBonus > 0)
				{
					PlayerParameter.textData[0x1a] = goalKeeper.mJumpBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x1a] = string.Empty;
				}
				if (goalKeeper.mSavingBonus > 0)
				{
					PlayerParameter.textData[0x1c] = goalKeeper.mSavingBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x1c] = string.Empty;
				}
				if (goalKeeper.mPositioningBonus > 0)
				{
					PlayerParameter.textData[30] = goalKeeper.mPositioningBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[30] = string.Empty;
				}
				if (goalKeeper.mReactionBonus > 0)
				{
					PlayerParameter.textData[0x20] = goalKeeper.mReactionBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x20] = string.Empty;
				}
				if (goalKeeper.mCoarchingBonus > 0)
				{
					PlayerParameter.textData[0x22] = goalKeeper.mCoarchingBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x22] = string.Empty;
				}
				// Field-only stats have no value for a goalkeeper, so each value slot shows the
				// no-value text and its bonus slot is cleared, leaving nothing stale from a field
				// player.
				PlayerParameter.textData[13] = text3;
				PlayerParameter.textData[14] = string.Empty;
				PlayerParameter.textData[5] = text3;
				PlayerParameter.textData[6] = string.Empty;
				PlayerParameter.textData[0x11] = text3;
				PlayerParameter.textData[0x12] = string.Empty;
				PlayerParameter.textData[15] = text3;
				PlayerParameter.textData[0x10] = string.Empty;
				PlayerParameter.textData[0x13] = text3;
				PlayerParameter.textData[0x14] = string.Empty;
				PlayerParameter.textData[0x17] = text3;
				PlayerParameter.textData[0x18] = string.Empty;
				PlayerParameter.textData[0x15] = text3;
				PlayerParameter.textData[0x16] = string.Empty;
				PlayerParameter.textData[1] = text3;
				PlayerParameter.textData[2] = string.Empty;
				PlayerParameter.textData[3] = text3;
				PlayerParameter.textData[4] = string.Empty;
				PlayerParameter.textData[7] = text3;
				PlayerParameter.textData[8] = string.Empty;
				PlayerParameter.textData[11] = text3;
				PlayerParameter.textData[12] = string.Empty;
			}
			// Cleared first so the growth text stays empty for opponents and for players at or
			// above max level.
			PlayerParameter.textData[0x26] = string.Empty;
			if (!_isOpponent)
			{
				// With a max level of 0, any current level counts as maxed, so no growth text is
				// shown.
				bool flag = goalKeeper.mCurrentLevel >= goalKeeper.mMaxLevel;
				if (!flag)
				{
					string text4 = goalKeeper.mCurrentEXP.ToString();
					string format2 = TextDataManager.Change("MSG_PLAYERSTATUS_T_GROWTH");
					text4 = TextFormatter.Format(format2, new object[]
					{
						text4,
						goalKeeper.mNeededEXP.ToString()
					});
					PlayerParameter.textData[0x26] = text4;
				}
				// Allocatable points are shown only for the player's own side; opponents get empty
				// text even when their stats are visible.
				PlayerParameter.textData[0x27] = goalKeeper.mAllocatablePt.ToString();
			}
			else
			{
				PlayerParameter.textData[0x27] = string.Empty;
			}
		}
		else if (_player.gameObject.tag == "Field Player")
		{
			FieldPlayer fieldPlayer = (FieldPlayer)_player;
			// Same masking rule as the goalkeeper branch, over the field-player value/bonus pairs
			// plus Mental and Captaincy.
			if (_isOpponent && GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0)
			{
				PlayerParameter.textData[1] = text;
				PlayerParameter.textData[3] = text;
				PlayerParameter.textData[5] = text;
				PlayerParameter.textData[7] = text;
				PlayerParameter.textData[9] = text;
				PlayerParameter.textData[0xb] = text;
				PlayerParameter.textData[0xd] = text;
				PlayerParameter.textData[0xf] = text;
				PlayerParameter.textData[0x11] = text;
				PlayerParameter.textData[0x13] = text;
				PlayerParameter.textData[0x15] = text;
				PlayerParameter.textData[0x17] = text;
				PlayerParameter.textData[0x23] = text;
				PlayerParameter.textData[0x24] = text;
				PlayerParameter.textData[0x25] = text;
				clearGoalkeeperSlots();
				PlayerParameter.textData[2] = string.Empty;
				PlayerParameter.textData[4] = string.Empty;
				PlayerParameter.textData[6] = string.Empty;
				PlayerParameter.textData[8] = string.Empty;
				PlayerParameter.textData[10] = string.Empty;
				PlayerParameter.textData[0xc] = string.Empty;
				PlayerParameter.textData[0xe] = string.Empty;
				PlayerParameter.textData[0x10] = string.Empty;
				PlayerParameter.textData[0x12] = string.Empty;
				PlayerParameter.textData[0x14] = string.Empty;
				PlayerParameter.textData[0x16] = string.Empty;
				PlayerParameter.textData[0x18] = string.Empty;
			}
			else
			{
				string text6 = fieldPlayer.mCurrentLevel.ToString();
				if (fieldPlayer.mMaxLevel > 0)
				{
					string format3 = TextDataManager.Change("MSG_PLAYERSTATUS_T_LEVEL_NUM");
					text6 = TextFormatter.Format(format3, new object[]
					{
						text6,
						fieldPlayer.mMaxLevel.ToString()
					});
				}
				PlayerParameter.textData[0x25] = text6;
				// Each stat is written at its value index from StatusParameter, with the bonus in
				// the next slot up.
				PlayerParameter.textData[1] = fieldPlayer.ShotPower.ToString();
				if (fieldPlayer.mShotBonus > 0)
				{
					PlayerParameter.textData[2] = fieldPlayer.mShotBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[2] = string.Empty;
				}
				PlayerParameter.textData[3] = fieldPlayer.ShotAccuracy.ToString();
				if (fieldPlayer.mShotAccuracyBonus > 0)
				{
					PlayerParameter.textData[4] = fieldPlayer.mShotAccuracyBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[4] = string.Empty;
				}
				PlayerParameter.textData[5] = fieldPlayer.Header.ToString();
				if (fieldPlayer.mHeaderBonus > 0)
				{
					PlayerParameter.textData[6] = fieldPlayer.mHeaderBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[6] = string.Empty;
				}
				PlayerParameter.textData[7] = fieldPlayer.Speed.ToString();
				if (fieldPlayer.mSpeedBonus > 0)
				{
					PlayerParameter.textData[8] = fieldPlayer.mSpeedBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[8] = string.Empty;
				}
				PlayerParameter.textData[9] = fieldPlayer.Toughness.ToString();
				if (fieldPlayer.mToughnessBonus > 0)
				{
					PlayerParameter.textData[10] = fieldPlayer.mToughnessBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[10] = string.Empty;
				}
				PlayerParameter.textData[0xb] = fieldPlayer.Stamina.ToString();
				if (fieldPlayer.mStaminaBonus > 0)
				{
					PlayerParameter.textData[0xc] = fieldPlayer.mStaminaBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0xc] = string.Empty;
				}
				PlayerParameter.textData[0xd] = fieldPlayer.Agility.ToString();
				if (fieldPlayer.mAgilityBonus > 0)
				{
					PlayerParameter.textData[0xe] = fieldPlayer.mAgilityBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0xe] = string.Empty;
				}
				PlayerParameter.textData[0xf] = fieldPlayer.Assist.ToString();
				if (fieldPlayer.mAssistBonus > 0)
				{
					PlayerParameter.textData[0x10] = fieldPlayer.mAssistBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x10] = string.Empty;
				}
				PlayerParameter.textData[0x11] = fieldPlayer.Control.ToString();
				if (fieldPlayer.mControlBonus > 0)
				{
					PlayerParameter.textData[0x12] = fieldPlayer.mControlBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x12] = string.Empty;
				}
				PlayerParameter.textData[0x13] = fieldPlayer.Vision.ToString();
				if (fieldPlayer.mVisionBonus > 0)
				{
					PlayerParameter.textData[0x14] = fieldPlayer.mVisionBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x14] = string.Empty;
				}
				PlayerParameter.textData[0x15] = fieldPlayer.Tackle.ToString();
				if (fieldPlayer.mTackleBonus > 0)
				{
					PlayerParameter.textData[0x16] = fieldPlayer.mTackleBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x16] = string.Empty;
				}
				PlayerParameter.textData[0x17] = fieldPlayer.Defense.ToString();
				if (fieldPlayer.mDefenseBonus > 0)
				{
					PlayerParameter.textData[0x18] = fieldPlayer.mDefenseBonus.ToString();
				}
				else
				{
					PlayerParameter.textData[0x18] = string.Empty;
				}
				PlayerParameter.textData[0x23] = fieldPlayer.mMental.ToString();
				PlayerParameter.textData[0x24] = fieldPlayer.mCaptaincy.ToString();
				clearGoalkeeperSlots();
			}
			PlayerParameter.textData[0x26] = string.Empty;
			if (!_isOpponent)
			{
				bool flag2 = fieldPlayer.mCurrentLevel >= fieldPlayer.mMaxLevel;
				if (!flag2)
				{
					string text8 = fieldPlayer.mCurrentEXP.ToString();
					string format4 = TextDataManager.Change("MSG_PLAYERSTATUS_T_GROWTH");
					text8 = TextFormatter.Format(format4, new object[]
					{
						text8,
						fieldPlayer.mNeededEXP.ToString()
					});
					PlayerParameter.textData[0x26] = text8;
				}
				PlayerParameter.textData[0x27] = fieldPlayer.mAllocatablePt.ToString();
			}
			else
			{
				PlayerParameter.textData[0x27] = string.Empty;
			}
		}
	}

	/// <summary>
	/// Goalkeeper-only slots get the no-value text so a previous goalkeeper's numbers
	/// don't remain.
	/// </summary>
	private static void clearGoalkeeperSlots()
	{
		string text = TextDataManager.Change("MSG_PLAYERSTATUS_NO_VALUE");
		PlayerParameter.textData[0x1b] = text;
		PlayerParameter.textData[0x19] = text;
		PlayerParameter.textData[0x1d] = text;
		PlayerParameter.textData[0x1f] = text;
		PlayerParameter.textData[0x21] = text;
		PlayerParameter.textData[0x1a] = string.Empty;
		PlayerParameter.textData[0x1c] = string.Empty;
		PlayerParameter.textData[30] = string.Empty;
		PlayerParameter.textData[0x20] = string.Empty;
		PlayerParameter.textData[0x22] = string.Empty;
	}
}
