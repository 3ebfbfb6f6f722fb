/*
 * Fills a player's allocation header with level, total strength, mental and captaincy values and
 * the number of points left to allocate. SetPlayerParams runs the base header setup and then each
 * helper, and every helper reads m_player after that base call. SetTotalPoint and
 * SetAllocatePtText are public, so the total and the remaining points can be refreshed later
 * without rebuilding the whole header.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllocateHeader : ProfileHeader
{
	public Text eLvText;
	public Text eTotalText;
	public Text eAllocateLabelText;
	public Text eAllocatePtText;
	public Text eMentalText;
	public Text eMentalLabelText;
	public Text eCaptaincyText;
	public Text eCaptaincyLabelText;
	public LockRawImage eAllocateBase;

	/// <summary>
	/// Gray used for the allocation label and point count when no points remain; eAllocateBase gets
	/// its own darker locked gray in Awake.
	/// </summary>
	private static readonly Color mLockGrayColor = new Color( 125f / 255f, 125f / 255f, 125f / 255f, 255f);

	private void Awake()
	{
		if( this.eAllocateBase != null)
		{
			this.eAllocateBase.eLockedColor = new Color( 110f / 255f, 110f / 255f, 110f / 255f, 255f);
		}
	}

	public override void SetPlayerParams( Player _player)
	{
		// The helpers below read this.m_player after this base call.
		base.SetPlayerParams( _player);
		this.SetLvText();
		this.SetUniqueParam();
		this.SetTotalText();
		this.SetAllocatePtText( this.m_player.mAllocatablePt);
	}

	private void SetLvText()
	{
		if( this.eLvText != null)
		{
			// The level template is applied to each number on its own, and the two results are
			// then placed into the status template. For example, current level 12 and max 40 each
			// become a formatted level string before being joined.
			string text  = TextDataManager.Change( "MSG_PLAYERLIST_T_LEVEL_NUM");
			string currentLevelText = string.Format( text, this.m_player.mCurrentLevel);
			string maxLevelText = string.Format( text, this.m_player.mMaxLevel);
			text         = TextDataManager.Change( "MSG_PLAYERSTATUS_T_LEVEL_NUM");
			this.eLvText.text = string.Format( text, currentLevelText, maxLevelText);
		}
	}

	private void SetTotalText()
	{
		string text = string.Empty;
		if( this.eTotalText != null)
		{
			// A FieldPlayer is checked first and a GoalKeeper only when it is missing. With
			// neither, text stays empty and the length check below leaves the previous label
			// untouched.
			FieldPlayer fieldPlayer = this.m_player.GetComponent<FieldPlayer>();
			if (fieldPlayer != null)
			{
				text = fieldPlayer.OrgPlayerPower.ToString();
			}
			else
			{
				GoalKeeper goalKeeper = this.m_player.GetComponent<GoalKeeper>();
				if (goalKeeper)
				{
					text = goalKeeper.OrgTotal.ToString();
				}
			}
			if (text.Length != 0)
			{
				this.eTotalText.text = string.Format( TextDataManager.Change("MSG_PLAYERLIST_T_PARAM_NUM"), text);
			}
		}
	}

	/// <summary>
	/// Overwrites the total with a value supplied by the caller instead of reading it from the
	/// player's components.
	/// </summary>
	public void SetTotalPoint( int point)
	{
		this.eTotalText.text = string.Format( TextDataManager.Change("MSG_PLAYERLIST_T_PARAM_NUM"), point);
	}

	public void SetAllocatePtText( int _pt)
	{
		// Only a positive count counts as available. A value of 0 or below locks eAllocateBase and
		// leaves both texts gray after the branch below, while e.g. 3 unlocks it and leaves both
		// texts white.
		bool hasPoint = 0 < _pt && true;
		if( this.eAllocatePtText != null)
		{
			this.eAllocatePtText.text  = string.Format( TextDataManager.Change("MSG_PLAYERLIST_T_POINT_NUM"), _pt);
			this.eAllocatePtText.color = ( !hasPoint) ? Color.white : A.PointColors.ALLOCATABLE_POINT_COLOR;
		}
		if( this.eAllocateBase != null)
		{
			this.eAllocateBase.mLocked = !hasPoint;
		}
		if( !hasPoint)
		{
			if( this.eAllocateLabelText != null)
			{
				this.eAllocateLabelText.color = AllocateHeader.mLockGrayColor;
			}
			if( this.eAllocatePtText != null)
			{
				this.eAllocatePtText.color = AllocateHeader.mLockGrayColor;
			}
		}
		else
		{
			if( this.eAllocateLabelText != null)
			{
				this.eAllocateLabelText.color = Color.white;
			}
			if( this.eAllocatePtText != null)
			{
				this.eAllocatePtText.color = Color.white;
			}
		}
	}

	private void SetUniqueParam()
	{
		// Both stay 0 when the player has neither a FieldPlayer nor a GoalKeeper, so the labels
		// then show 0.
		int mMental     = 0;
		int mCaptaincy  = 0;

		FieldPlayer fieldPlayer = this.m_player.GetComponent<FieldPlayer>();
		if( fieldPlayer != null)
		{
			mMental         = fieldPlayer.mMental;
			mCaptaincy      = fieldPlayer.mCaptaincy;
		}
		else
		{
			GoalKeeper goalKeeper = this.m_player.GetComponent<GoalKeeper>();
			if (goalKeeper)
			{
				mMental         = goalKeeper.mMental;
				mCaptaincy      = goalKeeper.mCaptaincy;
			}
		}

		if( this.eMentalText != null)
		{
			this.eMentalText.text = string.Format( TextDataManager.Change("MSG_PLAYERLIST_T_STUTAS_13"), mMental);
		}
		if( this.eCaptaincyText != null)
		{
			this.eCaptaincyText.text = string.Format( TextDataManager.Change("MSG_PLAYERLIST_T_STUTAS_21"), mCaptaincy);
		}
	}
}
