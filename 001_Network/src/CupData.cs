/*
 * Holds the state of the selected cup: its type and schedule value, the match experience awards,
 * the opponent, and the current and opponent results. Entry records are not stored here; EntryCups
 * reads and writes the list that GameStateManager holds, and next_game_info looks up the entry
 * matching the selected type. The Get methods read the current phase from a stored result and fall
 * back to 0, an empty string or null when no result is stored.
 */
using System.Collections.Generic;

/// <summary>
/// 現在開催中(エントリー中)のカップの情報. GameStateManager.mCurrentCupData に一つだけ持ち、
/// カップ画面が選んだカップを書き、フォーメーション・試合開始・試合(TheGame)が読む.
/// 版によって同じ値を別の名前で読むので、別名はすべて同じフィールドを指す.
/// </summary>
public class CupData
{
	/// <summary>
	/// エントリー中のカップ一覧(GameStateManager の EntryCupData)
	/// </summary>
	public class EntryCups
	{
		/// <summary>
		/// Reads GameStateManager again on every access, so this class keeps no list of its own,
		/// and the value may be null.
		/// </summary>
		public List<CurrentCup> current_cups { get { return GameStateManager.GetEntryCupData(); } }

		// 種類(cup_type)の一致するエントリー中のカップ. 無ければ null
		public CurrentCup GetEntryCup(int cup_type)
		{
			if (current_cups == null)
			{
				return null;
			}
			// Matches on cup_type only and returns the first hit, so when two entries share a type
			// the later one is never returned.
			return current_cups.Find(cup => cup.cup_type == cup_type);
		}

		public void RegistCurrentCups(int cup_type, int schedule_value)
		{
			// When no list exists yet, a new one is stored in GameStateManager before the add, so
			// later reads see the added entry.
			List<CurrentCup> cups = current_cups;
			if (cups == null)
			{
				cups = new List<CurrentCup>();
				GameStateManager.SetEntryCupData(cups);
			}
			CurrentCup cup = new CurrentCup();
			cup.cup_type = cup_type;
			cup.target_schedule_value = schedule_value;
			// There is no duplicate check: registering type 2 with schedule 5 twice leaves two
			// entries, and CancelCurrentCups(2, 5) removes both together.
			cups.Add(cup);
		}

		public void CancelCurrentCups(int cup_type, int? schedule_value)
		{
			if (current_cups != null)
			{
				// Both type and schedule value must match; a null schedule_value matches only
				// entries whose target_schedule_value is also null.
				current_cups.RemoveAll(cup => cup.cup_type == cup_type && cup.target_schedule_value == schedule_value);
			}
		}
	}

	/// <summary>
	/// 参加できるカップ(get_possibility_cup の答え)
	/// </summary>
	public class PossibilityCup
	{
		public Network.MessageGetPossibilityCup mMessage;

		public void Set(Network.MessageGetPossibilityCup msg)
		{
			mMessage = msg;
		}
	}

	public CupType cupType = CupType.NONE;
	public int scheduleValue;
	public int stadiumId;
	public int winFootballerExp;
	public int loseFootballerExp;
	public int drawFootballerExp;
	public bool isAwardNotReceived;
	public string mTransactionKey;
	public List<CupHelper> mHelpers;
	public OpponentData opponentData;
	public NpcClubData mNpcOpponent;
	public CupResult mCurrentCupResult;
	public CupResult mOpponentCupResult;
	public PossibilityCup mPossibilityCup = new PossibilityCup();
	public EntryCups currentCups = new EntryCups();

	#region 別名
	public CupType CupType { get { return cupType; } set { cupType = value; } }
	public CupType cup_type { get { return cupType; } set { cupType = value; } }
	public CupType mTargetEntryCupType { get { return cupType; } set { cupType = value; } }
	public int cup_schedule_value { get { return scheduleValue; } set { scheduleValue = value; } }
	public int periodId { get { return scheduleValue; } set { scheduleValue = value; } }
	public int mStadiumID { get { return stadiumId; } set { stadiumId = value; } }
	public int mAwardWinExp { get { return winFootballerExp; } set { winFootballerExp = value; } }
	public int mAwardLoseExp { get { return loseFootballerExp; } set { loseFootballerExp = value; } }
	public int mAwardDrawExp { get { return drawFootballerExp; } set { drawFootballerExp = value; } }
	// カップを開く前は種類(cup_type)の無い成績: 試合開始(MatchScene.getCupFriend)はヘルパーを飛ばしてキックオフへ
	public CupResult mCupResult { get { return mCurrentCupResult ?? new CupResult { cup_type = null }; } set { mCurrentCupResult = value; } }
	public EntryCups mCupInfoList { get { return currentCups; } }
	public EntryCups CupList { get { return currentCups; } }
	public EntryCups entry_cup { get { return currentCups; } }
	public EntryCups value { get { return currentCups; } }
	#endregion

	/// <summary>
	/// Casts by numeric value, so CUP_CATEGORY must use the same numbers as CupType.
	/// </summary>
	public CUP_CATEGORY mCupCategory { get { return (CUP_CATEGORY)cupType; } }
	public CUP_CATEGORY GetCupCategory() { return mCupCategory; }

	// 選んだカップの今のフェーズの成績(CupResult の GetCurrent～). 成績がまだ無ければ 0
	public int GetMatchPointCost() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentMatchPointCost() : 0; }
	public int GetPoint() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentPoints() : 0; }
	public int GetAdvantagePoint() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentGoalDiff() : 0; }
	public int GetRank() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentRanking() : 0; }
	public int GetWin() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentWin() : 0; }
	public int GetLose() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentLose() : 0; }
	public int GetDraw() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentDraw() : 0; }
	public int GetOpponentPoint() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentPoints() : 0; }
	public int GetOpponentAdvantagePoint() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentGoalDiff() : 0; }
	public int GetOpponentRank() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentRanking() : 0; }
	public int GetOpponentWin() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentWin() : 0; }
	public int GetOpponentLose() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentLose() : 0; }
	public int GetOpponentDraw() { return (mOpponentCupResult != null) ? mOpponentCupResult.GetCurrentDraw() : 0; }
	/// <summary>
	/// target_rank_group is cast straight to CupGrade, and the method gives NONE when no result is
	/// stored.
	/// </summary>
	public CupGrade GetGrade() { return (mCurrentCupResult != null) ? (CupGrade)mCurrentCupResult.target_rank_group : CupGrade.NONE; }
	public string GetCupName() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCupName() : string.Empty; }
	public string GetGroupName() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCupPhaseName() : string.Empty; }
	public string GetEndAt() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentPhaseEndTimeStr() : null; }
	public int GetGMT() { return (mCurrentCupResult != null) ? mCurrentCupResult.GetCurrentTimeZoneType() : 0; }

	// 選んだカップのエントリー(次の試合)
	public CurrentCup next_game_info { get { return currentCups.GetEntryCup((int)cupType); } }

	// 選んだカップのエントリーの状態(CurrentCup.STATUS). エントリーしていなければ 0(INVALID)
	public int GetCupStatus()
	{
		CurrentCup cup = next_game_info;
		return (cup != null) ? cup.status : (int)CurrentCup.STATUS.INVALID;
	}

	// 選んだカップの今の回戦(フェーズ)
	public int GetCurrentRound()
	{
		CurrentCup cup = next_game_info;
		// Returns 0 both when there is no entry and when the entry has no phase yet.
		return (cup != null && cup.target_phase_id != null) ? cup.target_phase_id.Value : 0;
	}
}
