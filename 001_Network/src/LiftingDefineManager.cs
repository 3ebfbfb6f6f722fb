/*
 * Holds the data behind a lifting minigame in which the player's animations carry a ball between
 * body marks (feet, knees, shoulders, head). Fixed animation and cross-fade tables are built once
 * by the static constructor, and InitData fills per-instance tuning tables from
 * IndividualTrainingGameDataManager records read with LIFTING_ID and a record number. The static
 * lookups use enum values directly as array positions, so MotionList must follow
 * Lifting.PlayerAnim order and FailedBallList must follow Lifting.BallAnim order from FailedHead
 * on. The instance getters read the loaded tables and fall back to 0, or to level 1, when a table
 * is null or an index is negative. The single instance comes from GetInstance, gives real values
 * only after InitData, and is dropped by Exit so that the next GetInstance starts with empty
 * tables.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static members are shared by every caller and Exit never touches them; instance members live
/// only as long as the current singleton and are cleared when Exit runs.
/// </summary>
public class LiftingDefineManager
{
	/// <summary>
	/// These four public static floats have no initializer and are not assigned in this class, so
	/// they read as 0 until something writes them.
	/// </summary>
	public static float DEFAULT_ANIM_SPEED;

	public static float OFFSET_START_TARGET;

	public static float OFFSET_START_GOOD;

	public static float OFFSET_START_MARVEROUS;

	/// <summary>
	/// Backing field for the singleton: null before the first GetInstance and again after Exit.
	/// </summary>
	private static LiftingDefineManager m_instance;

	/// <summary>
	/// Set by InitData to the largest value in the combo-to-level table, so it stays 0 on an
	/// instance that was never initialized; if the table holds levels 1 to 5, it becomes 5.
	/// </summary>
	public int mMaxLevel
	{
		get;
		set;
	}

	/// <summary>
	/// Four gauge increments filled by InitGuageTable from record 79, with the same slot layout as
	/// m_score (status slot 1 is skipped).
	/// </summary>
	public int[] mGuageAdd
	{
		get;
		set;
	}

	/// <summary>
	/// 245 ints laid out as five planes of 7 by 7; the value for plane j, row i, column c sits at
	/// j*49 + i*7 + c, as lotteryInit writes it.
	/// </summary>
	public int[] mLotteryRoute
	{
		get;
		set;
	}

	/// <summary>
	/// A 6 by 6 row-major table; row l comes from record 73 + l, so the cell for row l and column m
	/// is at l*6 + m.
	/// </summary>
	public int[] mLotteryTrick
	{
		get;
		set;
	}

	/// <summary>
	/// Two weights read from record 1; IsChanceBall sums them cumulatively against a roll from 0 to
	/// 99.
	/// </summary>
	public int[] mLotteryChanceBall
	{
		get;
		set;
	}

	/// <summary>
	/// Two values read from record 2 alongside the chance-ball weights; no method in this class
	/// reads them back.
	/// </summary>
	public int[] mChanceBallRate
	{
		get;
		set;
	}

	/// <summary>
	/// 100 levels indexed by combo count; GetLevel clamps larger combos to the last slot.
	/// </summary>
	private int[] m_levelInComboTable
	{
		get;
		set;
	}

	/// <summary>
	/// Four base scores indexed by the int value of the grade in GetScore; filled by InitScoreTable
	/// from record 3.
	/// </summary>
	private int[] m_score;

	/// <summary>
	/// Trick counterpart of m_score, filled with the same slot layout from record 81.
	/// </summary>
	private int[] m_trickScore;

	/// <summary>
	/// 100 combo scores; combo c sits at index c and comes from record 4 + c/10, status slot c%10.
	/// </summary>
	private int[] m_comboScore;

	/// <summary>
	/// Trick counterpart of m_comboScore, read from records 82 to 91 in the same ten-by-ten layout.
	/// </summary>
	private int[] m_trickComboScore;

	/// <summary>
	/// Position in this array equals the Lifting.PlayerAnim value: GetPlayAnim casts the index it
	/// finds to PlayerAnim, and GetFailedBallType indexes it with the enum value. Inserting or
	/// moving an entry shifts every animation mapping. Each entry gives a clip name, an int, the
	/// mark the ball starts on and the mark it goes to.
	/// </summary>
	public static Lifting.AnimData[] MotionList;

	/// <summary>
	/// Position i stands for BallAnim FailedHead + i in both GetFailedBallType and
	/// GetFailedBallData, so its order must match that enum range.
	/// </summary>
	private static Lifting.AnimData[] FailedBallList;

	/// <summary>
	/// Patterns are stored back to back: pattern p uses entries 3p, 3p+1 and 3p+2. For example,
	/// pattern 2 is entries 6 to 8: TrickAOutSideRight, TrickCRight, TrickAOutSideRight. Only
	/// right-side tricks appear, and TrickAInSideRight never does.
	/// </summary>
	public static Lifting.PlayerAnim[] TrickPatternList;

	// TrickPatternList の3モーション1組のパターン数
	public const int TrickPatternMax = 6;

	/// <summary>
	/// A sparse table of five-number cross-fade entries in which most slots are null, so any read
	/// from it can yield null; no method in this class indexes it.
	/// </summary>
	public static Lifting.CrossFadeInfo[] FadeList;

	/// <summary>
	/// GetFailedBallFadeData reads this as rows that are (BallAnim.Num - FailedHead) cells wide.
	/// With a row width of 15, the first non-null cells at 30, 46 and 62 fall on row 2 column 0,
	/// row 3 column 1 and row 4 column 2.
	/// </summary>
	public static Lifting.CrossFadeInfo[] FadeFailedBallList;

	/// <summary>
	/// 31 slots whose first two are null; the later slots repeat the first two numbers of
	/// FadeFailedBallList entries, with a fixed 0.15 as the third.
	/// </summary>
	public static Lifting.CrossFadeInfo[] FadeFailedPlayerList;

	public static readonly string ASSET_BUNDLE_PATH = "animator_lifting";

	/// <summary>
	/// Defaults to 20 and is replaced by status slot 0 of record 80 in InitGuageTable; it keeps 20
	/// if record 79 or 80 is missing.
	/// </summary>
	public int mGuageMax = 20;

	/// <summary>
	/// First argument of every GetGameSettingData call here, so changing it switches every loaded
	/// table to another record set.
	/// </summary>
	private int LIFTING_ID = 1;

	/// <summary>
	/// Goes through GetInstance, so reading it creates the instance when none exists.
	/// </summary>
	public static LiftingDefineManager mInstance => GetInstance();

	/// <summary>
	/// Runs once before the type is first used and fills the static tables; Exit neither clears nor
	/// rebuilds them.
	/// </summary>
	static LiftingDefineManager()
	{
		// Index ranges: 0 stand, 1 right kick-up, 2 to 8 from right foot, 9 to 12 from head toward
		// right-side marks, 13 to 19 from right shoulder, 20 to 26 from right knee, 27 to 30 right
		// tricks, 31 failed, 32 joy, 33 left kick-up, 34 to 40 from left foot, 41 to 43 from head
		// toward left-side marks, 44 to 50 from left shoulder, 51 to 57 from left knee, 58 to 61
		// left tricks. For example, GetPlayAnim(RightKnee, Head) stops at index 20.
		MotionList = new Lifting.AnimData[]
		{
			new Lifting.AnimData("LiftingStand", -1, Lifting.Mark.Invalid, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingKickUpRight", 33, Lifting.Mark.Invalid, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingRightFoot-Head", 34, Lifting.Mark.RightFoot, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingRightFoot-RightShoulder", 35, Lifting.Mark.RightFoot, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingRightFoot-LeftShoulder", 36, Lifting.Mark.RightFoot, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingRightFoot-RightKnee", 37, Lifting.Mark.RightFoot, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingRightFoot-LeftKnee", 38, Lifting.Mark.RightFoot, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingRightFoot-RightFoot", 39, Lifting.Mark.RightFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingRightFoot-LeftFoot", 40, Lifting.Mark.RightFoot, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingHead-Head", -1, Lifting.Mark.Head, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingHead-RightShoulder", 41, Lifting.Mark.Head, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingHead-RightKnee", 42, Lifting.Mark.Head, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingHead-RightFoot", 43, Lifting.Mark.Head, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingRightShoulder-Head", 44, Lifting.Mark.RightShoulder, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingRightShoulder-RightShoulder", 45, Lifting.Mark.RightShoulder, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingRightShoulder-LeftShoulder", 46, Lifting.Mark.RightShoulder, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingRightShoulder-RightKnee", 47, Lifting.Mark.RightShoulder, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingRightShoulder-LeftKnee", 48, Lifting.Mark.RightShoulder, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingRightShoulder-RightFoot", 49, Lifting.Mark.RightShoulder, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingRightShoulder-LeftFoot", 50, Lifting.Mark.RightShoulder, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingRightKnee-Head", 51, Lifting.Mark.RightKnee, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingRightKnee-RightShoulder", 52, Lifting.Mark.RightKnee, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingRightKnee-LeftShoulder", 53, Lifting.Mark.RightKnee, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingRightKnee-RightKnee", 54, Lifting.Mark.RightKnee, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingRightKnee-LeftKnee", 55, Lifting.Mark.RightKnee, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingRightKnee-RightFoot", 56, Lifting.Mark.RightKnee, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingRightKnee-LeftFoot", 57, Lifting.Mark.RightKnee, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingTrickAOutSideRight", 58, Lifting.Mark.RightFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingTrickAInSideRight", 59, Lifting.Mark.RightFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingTrickBRight", 60, Lifting.Mark.RightFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingTrickCRight", 61, Lifting.Mark.RightFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingFailed", -1, Lifting.Mark.Invalid, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingJoy", -1, Lifting.Mark.Invalid, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingKickUpLeft", 1, Lifting.Mark.Invalid, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingLeftFoot-Head", 2, Lifting.Mark.LeftFoot, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingLeftFoot-LeftShoulder", 3, Lifting.Mark.LeftFoot, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingLeftFoot-RightShoulder", 4, Lifting.Mark.LeftFoot, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingLeftFoot-LeftKnee", 5, Lifting.Mark.LeftFoot, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingLeftFoot-RightKnee", 6, Lifting.Mark.LeftFoot, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingLeftFoot-LeftFoot", 7, Lifting.Mark.LeftFoot, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingLeftFoot-RightFoot", 8, Lifting.Mark.LeftFoot, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingHead-LeftShoulder", 10, Lifting.Mark.Head, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingHead-LeftKnee", 11, Lifting.Mark.Head, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingHead-LeftFoot", 12, Lifting.Mark.Head, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingLeftShoulder-Head", 13, Lifting.Mark.LeftShoulder, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingLeftShoulder-LeftShoulder", 14, Lifting.Mark.LeftShoulder, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingLeftShoulder-RightShoulder", 15, Lifting.Mark.LeftShoulder, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingLeftShoulder-LeftKnee", 16, Lifting.Mark.LeftShoulder, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingLeftShoulder-RightKnee", 17, Lifting.Mark.LeftShoulder, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingLeftShoulder-LeftFoot", 18, Lifting.Mark.LeftShoulder, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingLeftShoulder-RightFoot", 19, Lifting.Mark.LeftShoulder, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingLeftKnee-Head", 20, Lifting.Mark.LeftKnee, Lifting.Mark.Head),
			new Lifting.AnimData("LiftingLeftKnee-LeftShoulder", 21, Lifting.Mark.LeftKnee, Lifting.Mark.LeftShoulder),
			new Lifting.AnimData("LiftingLeftKnee-RightShoulder", 22, Lifting.Mark.LeftKnee, Lifting.Mark.RightShoulder),
			new Lifting.AnimData("LiftingLeftKnee-LeftKnee", 23, Lifting.Mark.LeftKnee, Lifting.Mark.LeftKnee),
			new Lifting.AnimData("LiftingLeftKnee-RightKnee", 24, Lifting.Mark.LeftKnee, Lifting.Mark.RightKnee),
			new Lifting.AnimData("LiftingLeftKnee-LeftFoot", 25, Lifting.Mark.LeftKnee, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingLeftKnee-RightFoot", 26, Lifting.Mark.LeftKnee, Lifting.Mark.RightFoot),
			new Lifting.AnimData("LiftingTrickAOutSideLeft", 27, Lifting.Mark.LeftFoot, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingTrickAInSideLeft", 28, Lifting.Mark.LeftFoot, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingTrickBLeft", 29, Lifting.Mark.LeftFoot, Lifting.Mark.LeftFoot),
			new Lifting.AnimData("LiftingTrickCLeft", 30, Lifting.Mark.LeftFoot, Lifting.Mark.LeftFoot)
		};
		// Every entry has an Invalid next mark. The first seven hold one entry per body mark; the
		// last eight are trick failures alternating right and left, so a plain mark search reaches
		// the first seven before any trick entry.
		FailedBallList = new Lifting.AnimData[]
		{
			new Lifting.AnimData("LiftingFailedHead", -1, Lifting.Mark.Head, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedRightShoulder", 64, Lifting.Mark.RightShoulder, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedLeftShoulder", 63, Lifting.Mark.LeftShoulder, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedRightKnee", 66, Lifting.Mark.RightKnee, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedLeftKnee", 65, Lifting.Mark.LeftKnee, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedRightFoot", 68, Lifting.Mark.RightFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedLeftFoot", 67, Lifting.Mark.LeftFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickAOutSideRight", 70, Lifting.Mark.RightFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickAOutSideLeft", 69, Lifting.Mark.LeftFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickAInSideRight", 72, Lifting.Mark.RightFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickAInSideLeft", 71, Lifting.Mark.LeftFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickBRight", 74, Lifting.Mark.RightFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickBLeft", 73, Lifting.Mark.LeftFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickCRight", 76, Lifting.Mark.RightFoot, Lifting.Mark.Invalid),
			new Lifting.AnimData("LiftingFailedTrickCLeft", 75, Lifting.Mark.LeftFoot, Lifting.Mark.Invalid)
		};
		// The explicit length of 18 is TrickPatternMax times three motions, and the compiler
		// rejects an initializer whose count differs from 18.
		TrickPatternList = new Lifting.PlayerAnim[18]
		{
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickBRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickBRight,
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickBRight,
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickBRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickAOutSideRight,
			Lifting.PlayerAnim.TrickBRight,
			Lifting.PlayerAnim.TrickCRight,
			Lifting.PlayerAnim.TrickBRight
		};
		// Each non-null entry is built from five doubles; runs of null separate the groups of
		// entries.
		FadeList = new Lifting.CrossFadeInfo[]
		{
			null,
			new Lifting.CrossFadeInfo(2.0, 0.05, 0.1, 0.0, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.667, 0.85, 0.46, 0.3, -1.0),
			new Lifting.CrossFadeInfo(1.667, 0.9, 0.1, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.667, 0.95, 0.05, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.667, 0.95, 0.06, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.667, 0.95, 0.05, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.667, 1.0, 0.0, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.667, 1.0, 0.0, 0.0, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.82, 0.35, 0.22, 0.87),
			new Lifting.CrossFadeInfo(1.583, 0.82, 0.36, 0.22, 0.87),
			new Lifting.CrossFadeInfo(1.583, 0.82, 0.24, 0.15, 0.87),
			new Lifting.CrossFadeInfo(1.583, 0.82, 0.23, 0.14, 0.87),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.41, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.583, 0.28, 0.55, 0.49, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.5, 0.54, 0.42, 0.38, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.33, 0.22, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.39, 0.31, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.32, 0.24, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.33, 0.26, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.33, 0.26, 0.57),
			new Lifting.CrossFadeInfo(1.5, 0.52, 0.32, 0.25, 0.57),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.5, 0.57, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.5, 0.1, 0.64, 0.54, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.47, 0.36, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.35, 0.23, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.38, 0.29, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.31, 0.24, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.34, 0.26, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.32, 0.24, 0.6),
			new Lifting.CrossFadeInfo(1.583, 0.55, 0.32, 0.25, 0.6),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.583, 0.6, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.583, 0.1, 0.63, 0.54, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.25, 0.52, 0.47, 0.4, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.52, 0.41, 0.34, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.52, 0.41, 0.35, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.52, 0.57, 0.47, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.52, 0.42, 0.35, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.51, 0.42, 0.35, 0.56),
			new Lifting.CrossFadeInfo(1.25, 0.51, 0.42, 0.35, 0.56),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.25, 0.56, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.25, 0.1, 0.69, 0.57, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.49, 0.38, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.43, 0.34, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.44, 0.35, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.57, 0.45, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.43, 0.34, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.45, 0.36, 0.55),
			new Lifting.CrossFadeInfo(1.583, 0.5, 0.44, 0.35, 0.55),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.57, 0.27, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.583, 0.1, 0.72, 0.57, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(0.667, 0.6, 0.39, 0.27, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.08, 0.0, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.08, 0.0, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.08, 0.0, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.06, 0.0, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.14, 0.0, 0.8),
			new Lifting.CrossFadeInfo(0.667, 0.78, 0.14, 0.0, 0.8),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(0.667, 0.95, 0.02, 0.0, 0.92),
			new Lifting.CrossFadeInfo(0.667, 0.9, 0.05, 0.0, 0.92),
			new Lifting.CrossFadeInfo(0.667, 0.9, 0.02, 0.0, 0.9),
			new Lifting.CrossFadeInfo(0.667, 0.9, 0.02, 0.0, 0.9),
			new Lifting.CrossFadeInfo(0.667, 0.8, 0.35, 0.0, -1.0),
			new Lifting.CrossFadeInfo(0.667, 0.1, 0.64, 0.57, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(0.75, 0.6, 0.4, 0.27, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.09, 0.0, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.07, 0.0, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.09, 0.0, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.07, 0.0, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.17, 0.0, 0.88),
			new Lifting.CrossFadeInfo(0.75, 0.78, 0.15, 0.0, 0.88),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(0.75, 0.95, 0.02, 0.0, 0.92),
			new Lifting.CrossFadeInfo(0.75, 0.9, 0.05, 0.0, 0.92),
			new Lifting.CrossFadeInfo(0.75, 0.95, 0.01, 0.0, 0.86),
			new Lifting.CrossFadeInfo(0.75, 0.95, 0.01, 0.0, 0.86),
			new Lifting.CrossFadeInfo(0.75, 0.88, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(0.75, 0.1, 0.64, 0.57, -1.0),
			null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.15, 0.65, 0.3, 0.15, 0.8),
			new Lifting.CrossFadeInfo(1.15, 0.5, 0.15, 0.0, 0.8),
			new Lifting.CrossFadeInfo(1.15, 0.5, 0.1, 0.0, 0.8),
			new Lifting.CrossFadeInfo(1.15, 0.5, 0.1, 0.0, 0.8),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.15, 0.87, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.15, 0.33, 0.78, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.46, 0.38, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.33, 0.24, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.37, 0.3, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.31, 0.25, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.34, 0.28, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.32, 0.26, 0.76),
			new Lifting.CrossFadeInfo(1.167, 0.71, 0.31, 0.26, 0.76),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.167, 0.76, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.167, 0.34, 0.8, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.48, 0.37, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.43, 0.34, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.44, 0.34, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.58, 0.44, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.43, 0.33, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.43, 0.33, 0.63),
			new Lifting.CrossFadeInfo(1.75, 0.58, 0.44, 0.34, 0.63),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.63, 0.36, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.37, 0.79, 0.7, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.75, 0.54, 0.46, 0.28, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.16, 0.0, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.16, 0.0, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.15, 0.0, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.12, 0.0, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.24, 0.0, 0.61),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.24, 0.0, 0.61),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.15, 0.0, 0.64),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.15, 0.0, 0.64),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.15, 0.0, 0.64),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.15, 0.0, 0.64),
			new Lifting.CrossFadeInfo(1.75, 0.61, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.34, 0.8, 0.71, -1.0),
			null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.65, 0.3, 0.05, 0.84),
			new Lifting.CrossFadeInfo(1.417, 0.58, 0.12, 0.0, 0.77),
			new Lifting.CrossFadeInfo(1.417, 0.58, 0.11, 0.0, 0.77),
			new Lifting.CrossFadeInfo(1.417, 0.58, 0.11, 0.0, 0.77),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.87, 0.37, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.417, 0.16, 0.74, 0.63, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.44, 0.35, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.28, 0.18, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.36, 0.28, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.3, 0.24, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.32, 0.26, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.32, 0.26, 0.76),
			new Lifting.CrossFadeInfo(1.317, 0.71, 0.31, 0.25, 0.76),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.317, 0.76, 0.34, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.317, 0.3, 0.74, 0.65, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.47, 0.35, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.34, 0.2, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.38, 0.28, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.32, 0.24, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.35, 0.26, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.35, 0.26, 0.85),
			new Lifting.CrossFadeInfo(1.75, 0.8, 0.32, 0.24, 0.85),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.75, 0.85, 0.34, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.1, 0.82, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.48, 0.35, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.44, 0.33, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.44, 0.33, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.55, 0.4, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.41, 0.29, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.41, 0.3, 0.68),
			new Lifting.CrossFadeInfo(2.083, 0.63, 0.43, 0.32, 0.68),
			null, null, null, null,
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(2.083, 0.15, 0.84, 0.73, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.45, 0.34, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.42, 0.31, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.41, 0.3, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.55, 0.4, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.41, 0.3, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.41, 0.29, 0.62),
			new Lifting.CrossFadeInfo(1.967, 0.57, 0.41, 0.3, 0.62),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.967, 0.62, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.967, 0.15, 0.84, 0.73, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.967, 0.58, 0.39, 0.25, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.09, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.09, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.11, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.09, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.21, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.19, 0.0, 0.68),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.15, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.15, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.15, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.15, 0.0, 0.68),
			new Lifting.CrossFadeInfo(1.967, 0.68, 0.35, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.967, 0.15, 0.83, 0.73, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(2.083, 0.6, 0.4, 0.27, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.1, 0.0, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.1, 0.0, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.12, 0.0, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.1, 0.0, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.23, 0.0, 0.67),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.21, 0.0, 0.67),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.11, 0.0, 0.72),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.11, 0.0, 0.72),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.07, 0.0, 0.72),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.05, 0.0, 0.72),
			new Lifting.CrossFadeInfo(2.083, 0.67, 0.36, 0.0, -1.0),
			new Lifting.CrossFadeInfo(2.083, 0.15, 0.81, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.85, 0.5, 0.3, 0.85),
			new Lifting.CrossFadeInfo(1.583, 0.65, 0.16, 0.0, 0.8),
			new Lifting.CrossFadeInfo(1.583, 0.65, 0.1, 0.0, 0.8),
			new Lifting.CrossFadeInfo(1.583, 0.65, 0.1, 0.0, 0.8),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.41, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.583, 0.15, 0.78, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.47, 0.35, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.33, 0.2, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.37, 0.28, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.32, 0.23, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.34, 0.25, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.34, 0.25, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.31, 0.22, 0.82),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.75, 0.82, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.15, 0.79, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.37, 0.34, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.33, 0.19, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.38, 0.29, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.3, 0.21, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.33, 0.24, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.33, 0.24, 0.82),
			new Lifting.CrossFadeInfo(1.75, 0.77, 0.32, 0.24, 0.82),
			null, null, null, null, null, null, null, null, null, null,
			null,
			new Lifting.CrossFadeInfo(1.75, 0.83, 0.38, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.15, 0.79, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.45, 0.37, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.41, 0.34, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.41, 0.33, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.55, 0.45, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.41, 0.34, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.41, 0.34, 0.5),
			new Lifting.CrossFadeInfo(1.317, 0.45, 0.41, 0.34, 0.5),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.317, 0.5, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.317, 0.15, 0.77, 0.7, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.47, 0.36, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.42, 0.32, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.42, 0.32, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.55, 0.43, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.42, 0.33, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.42, 0.33, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.57, 0.42, 0.33, 0.62),
			null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.36, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.15, 0.79, 0.7, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.75, 0.52, 0.52, 0.25, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.18, 0.03, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.18, 0.03, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.18, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.14, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.34, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.3, 0.0, 0.65),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.66),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.66),
			new Lifting.CrossFadeInfo(1.75, 0.65, 0.32, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.15, 0.79, 0.7, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.75, 0.52, 0.52, 0.25, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.15, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.14, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.18, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.14, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.34, 0.0, 0.65),
			new Lifting.CrossFadeInfo(1.75, 0.6, 0.3, 0.0, 0.65),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.15, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.09, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.06, 0.0, 0.62),
			new Lifting.CrossFadeInfo(1.75, 0.65, 0.3, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.75, 0.15, 0.79, 0.7, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.5, 0.4, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.12, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.23, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.21, 0.0, 0.92),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.06, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.04, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.33, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.54, 0.5, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.5, 0.4, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.12, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.23, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.21, 0.0, 0.92),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.1, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.06, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.04, 0.0, 0.92),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.33, 0.0, -1.0),
			new Lifting.CrossFadeInfo(1.417, 0.9, 0.54, 0.5, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.44, 0.32, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.08, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.08, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.11, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.11, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.2, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.2, 0.0, 0.96),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.1, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.94, 0.1, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.93, 0.08, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.93, 0.05, 0.0, 0.96),
			new Lifting.CrossFadeInfo(2.333, 0.96, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(2.333, 0.9, 0.5, 0.44, -1.0),
			null, null,
			new Lifting.CrossFadeInfo(3.333, 0.94, 0.44, 0.32, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.12, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.11, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.14, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.11, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.27, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.24, 0.0, 0.97),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.11, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.11, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.08, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.95, 0.06, 0.0, 0.97),
			new Lifting.CrossFadeInfo(3.333, 0.97, 0.4, 0.0, -1.0),
			new Lifting.CrossFadeInfo(3.333, 0.85, 0.53, 0.37, -1.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null
		};
		// Almost every slot is null; each non-null cell is one failed-ball fade placed at row
		// times width plus column, as GetFailedBallFadeData computes.
		FadeFailedBallList = new Lifting.CrossFadeInfo[]
		{
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.13, 0.12, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.5, 0.57, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.6, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.25, 0.56, 0.3, 0.27, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.57, 0.3, 0.28, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(0.667, 0.8, 0.24, 0.21, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(0.75, 0.88, 0.25, 0.24, 0.0),
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.15, 0.87, 0.17, 0.16, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.167, 0.76, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.63, 0.3, 0.27, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.61, 0.25, 0.23, 0.0),
			null, null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.87, 0.17, 0.16, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.317, 0.76, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.85, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.3, 0.27, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.967, 0.62, 0.3, 0.28, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.967, 0.66, 0.3, 0.26, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.083, 0.69, 0.25, 0.24, 0.0),
			null, null, null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.17, 0.16, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.82, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.83, 0.16, 0.15, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.317, 0.5, 0.3, 0.27, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.3, 0.28, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.64, 0.3, 0.28, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.75, 0.63, 0.3, 0.27, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.42, 0.41, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.42, 0.41, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(2.333, 0.96, 0.56, 0.55, 0.0),
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			new Lifting.CrossFadeInfo(3.333, 0.97, 0.64, 0.63, 0.0),
			null
		};
		// Built from five doubles per entry like the other fade tables, with the last two always
		// 0.0.
		FadeFailedPlayerList = new Lifting.CrossFadeInfo[]
		{
			null,
			null,
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.5, 0.57, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.583, 0.6, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.25, 0.56, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.583, 0.57, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(0.667, 0.8, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(0.75, 0.88, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.15, 0.87, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.167, 0.76, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.63, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.61, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.417, 0.87, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.317, 0.76, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.85, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(2.083, 0.68, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.967, 0.62, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.967, 0.68, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(2.083, 0.67, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.583, 0.87, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.82, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.83, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.317, 0.5, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.62, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.65, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.75, 0.65, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(1.417, 0.92, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(2.333, 0.96, 0.15, 0.0, 0.0),
			new Lifting.CrossFadeInfo(3.333, 0.97, 0.15, 0.0, 0.0)
		};
	}

	/// <summary>
	/// Creates the instance lazily. The constructor loads nothing, so the getters return their
	/// fallbacks until InitData succeeds on this instance.
	/// </summary>
	public static LiftingDefineManager GetInstance()
	{
		if (m_instance == null)
		{
			m_instance = new LiftingDefineManager();
		}
		return m_instance;
	}

	/// <summary>
	/// Calling this when no instance exists does nothing. Static tables survive, and only the
	/// per-instance tuning tables are released.
	/// </summary>
	public static void Exit()
	{
		if (m_instance != null)
		{
			// Runs through the current reference, so it has to come before the reference is
			// cleared.
			m_instance.exit();
			// The next GetInstance builds a fresh, uninitialized instance, which needs InitData
			// again.
			m_instance = null;
		}
	}

	/// <summary>
	/// Looks up a fixed score for a grade, from the trick table when _is_trick is set. A grade with
	/// int value 2 reads slot 2, which InitScoreTable copied from status slot 3.
	/// </summary>
	public int GetScore(TrainingCommon.TrainingDefine.Grade _grade, bool _is_trick)
	{
		// Stays 0 when the table is null (before InitData or after Exit) or the grade falls
		// outside the four slots.
		int result = 0;
		int gradeIndex = (int)_grade;
		if (!_is_trick)
		{
			if (m_score != null && gradeIndex >= 0 && gradeIndex < m_score.Length)
			{
				result = m_score[gradeIndex];
			}
		}
		else if (m_trickScore != null && gradeIndex >= 0 && gradeIndex < m_trickScore.Length)
		{
			result = m_trickScore[gradeIndex];
		}
		return result;
	}

	/// <summary>
	/// Looks up the bonus for a combo count, clamping large counts to the last slot and returning 0
	/// for negative counts or a missing table.
	/// </summary>
	public int GetComboScore(int _combo, bool _is_trick)
	{
		int result = 0;
		int comboIndex = _combo;
		if (!_is_trick)
		{
			if (m_comboScore != null && 0 <= comboIndex)
			{
				int tableLength = m_comboScore.Length;
				// Clamp: with the 100-slot table, combo 250 reads index 99, so every combo from 99
				// up earns the same bonus.
				if (comboIndex >= tableLength)
				{
					comboIndex = tableLength - 1;
				}
				result = m_comboScore[comboIndex];
			}
		}
		else if (m_trickComboScore != null && 0 <= comboIndex)
		{
			int tableLength = m_trickComboScore.Length;
			if (comboIndex >= tableLength)
			{
				comboIndex = tableLength - 1;
			}
			result = m_trickComboScore[comboIndex];
		}
		return result;
	}

	/// <summary>
	/// A straight line with no table and no clamp: level 1 gives 0.8, level 3 gives 1.0, level 5
	/// gives 1.2, and level 0 gives 0.7.
	/// </summary>
	public float GetSpeed(int _level)
	{
		return 0.8f + 0.1f * (float)(_level - 1);
	}

	/// <summary>
	/// Maps a combo count to a level. A null table or a negative combo gives level 1, and counts
	/// past the table end use the last slot.
	/// </summary>
	public int GetLevel(int _combo)
	{
		int comboIndex = _combo;
		if (m_levelInComboTable == null || comboIndex < 0)
		{
			return 1;
		}
		// With 100 slots, combo 120 reads index 99.
		if (comboIndex >= m_levelInComboTable.Length)
		{
			comboIndex = m_levelInComboTable.Length - 1;
		}
		// A slot whose record was missing at load time still holds 0, so 0 can come back here.
		return m_levelInComboTable[comboIndex];
	}

	/// <summary>
	/// Loads every instance table in a fixed order and stops at the first step that reports false,
	/// so later tables stay null on a new instance. Only InitScoreTable and InitGuageTable can
	/// report false; the other three steps always return true.
	/// </summary>
	public bool InitData()
	{
		bool flag = levelInComboInit();
		if (!flag)
		{
			return flag;
		}
		// Has to follow levelInComboInit, because Max needs the filled table. It takes the largest
		// of all 100 slots, including zeros left by missing records.
		mMaxLevel = m_levelInComboTable.Max();
		flag = InitScoreTable();
		if (!flag)
		{
			return flag;
		}
		flag = InitGuageTable();
		if (!flag)
		{
			return flag;
		}
		flag = InitComboScore();
		if (!flag)
		{
			return flag;
		}
		flag = lotteryInit();
		if (!flag)
		{
			return flag;
		}
		return true;
	}

	/// <summary>
	/// Fills four base and four trick scores. Slot i reads status slot i for i = 0 and i + 1 after
	/// that, so status slots 0, 2, 3 and 4 are used and slot 1 is skipped.
	/// </summary>
	private bool InitScoreTable()
	{
		int gradeCount = 4;
		m_score = new int[gradeCount];
		m_trickScore = new int[gradeCount];
		// Record 3 holds base scores and record 81 holds trick scores.
		IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 3);
		IndividualTrainingGameData gameSettingData2 = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 81);
		// Both arrays are already allocated and zero-filled here, so after a false return GetScore
		// gives 0 rather than falling back on null.
		if (gameSettingData == null)
		{
			return false;
		}
		for (int i = 0; i < gradeCount; i++)
		{
			// Example: i = 2 moves to status slot 3.
			int statusSlot = i;
			if (i >= 1)
			{
				statusSlot++;
			}
			m_score[i] = gameSettingData.status[statusSlot];
			m_trickScore[i] = gameSettingData2.status[statusSlot];
		}
		return true;
	}

	/// <summary>
	/// Fills the four gauge increments from record 79 with the same skip of status slot 1, then
	/// reads the gauge maximum from record 80.
	/// </summary>
	private bool InitGuageTable()
	{
		// Allocated before the null check, so a failure leaves four zeros instead of null.
		mGuageAdd = new int[4];
		IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 79);
		if (gameSettingData == null)
		{
			return false;
		}
		for (int i = 0; i < mGuageAdd.Length; i++)
		{
			int statusSlot = i;
			if (i >= 1)
			{
				statusSlot++;
			}
			mGuageAdd[i] = gameSettingData.status[statusSlot];
		}
		// Read only after record 79 succeeded, so a missing record 79 leaves mGuageMax unchanged
		// as well.
		gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 80);
		if (gameSettingData == null)
		{
			return false;
		}
		mGuageMax = gameSettingData.status[0];
		return true;
	}

	/// <summary>
	/// Builds both 100-slot combo tables from ten records of ten values each. Combo 37 comes from
	/// record 4 + 3 = 7, status slot 7, and its trick value comes from record 85, status slot 7.
	/// </summary>
	private bool InitComboScore()
	{
		int num = 100;
		m_comboScore = new int[num];
		m_trickComboScore = new int[num];
		// Row i fills combos i*10 to i*10 + 9 in both tables during the same pass.
		for (int i = 0; i < 10; i++)
		{
			IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 4 + i);
			for (int j = 0; j < 10; j++)
			{
				m_comboScore[i * 10 + j] = gameSettingData.status[j];
			}
			gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 82 + i);
			for (int k = 0; k < 10; k++)
			{
				m_trickComboScore[i * 10 + k] = gameSettingData.status[k];
			}
		}
		return true;
	}

	/// <summary>
	/// Builds the 100-slot combo-to-level table from records 14 to 23, ten values each; combo 57
	/// reads record 19, status slot 7.
	/// </summary>
	private bool levelInComboInit()
	{
		int num = 100;
		m_levelInComboTable = new int[num];
		for (int i = 0; i < 10; i++)
		{
			IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 14 + i);
			// A missing record is skipped, so its ten combos keep level 0 while the method still
			// returns true.
			if (gameSettingData != null)
			{
				for (int j = 0; j < 10; j++)
				{
					m_levelInComboTable[i * 10 + j] = gameSettingData.status[j];
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Fills the route, trick and chance-ball lottery tables; it always returns true.
	/// </summary>
	private bool lotteryInit()
	{
		int num = 7;
		// 49 is the size of one 7 by 7 plane, the distance between planes in mLotteryRoute.
		int num2 = num * num;
		mLotteryRoute = new int[num * num * 5];
		for (int i = 0; i < num; i++)
		{
			for (int n2 = 0; n2 < num; n2++)
			{
				// Records 24 to 72, one per row and column pair: row 2, column 3 reads record 24 +
				// 14 + 3 = 41.
				IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 24 + i * num + n2);
				for (int j = 0; j < 5; j++)
				{
					// Status slot j selects the plane. For row 2, column 3 and j = 4, the target
					// is 4*49 + 2*7 + 3 = 213.
					int num3 = j * num2 + i * num;
					mLotteryRoute[num3 + n2] = gameSettingData.status[j];
				}
			}
		}
		num = 6;
		// 36 cells, six records of six values.
		mLotteryTrick = new int[36];
		for (int l = 0; l < num; l++)
		{
			IndividualTrainingGameData gameSettingData = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 73 + l);
			for (int m = 0; m < num; m++)
			{
				mLotteryTrick[l * num + m] = gameSettingData.status[m];
			}
		}
		// Record 1 gives the two chance-ball weights and record 2 gives the two values stored in
		// mChanceBallRate.
		IndividualTrainingGameData gameSettingData2 = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 1);
		IndividualTrainingGameData gameSettingData3 = IndividualTrainingGameDataManager.GetGameSettingData(LIFTING_ID, 2);
		mLotteryChanceBall = new int[2];
		mChanceBallRate = new int[2];
		for (int n = 0; n < 2; n++)
		{
			mLotteryChanceBall[n] = gameSettingData2.status[n];
			mChanceBallRate[n] = gameSettingData3.status[n];
		}
		return true;
	}

	/// <summary>
	/// Makes a weighted draw between two outcomes and reports true only for the second. With
	/// weights {70, 30}, rolls 0 to 69 give false and rolls 70 to 99 give true.
	/// </summary>
	public bool IsChanceBall()
	{
		if (mLotteryChanceBall == null)
		{
			return false;
		}
		// The int overload of Random.Range excludes its upper bound, so the roll is 0 to 99.
		int roll = UnityEngine.Random.Range(0, 100);
		float weightSum = 0f;
		for (int i = 0; i < mLotteryChanceBall.Length; i++)
		{
			weightSum += (float)mLotteryChanceBall[i];
			// The running sum forms cumulative buckets; the first bucket whose sum exceeds the
			// roll decides the result.
			if (!((float)roll < weightSum))
			{
				continue;
			}
			// Only the second bucket counts as a hit. A roll in the first bucket breaks out to
			// false, and when the weights add up to less than 100, rolls above the total also fall
			// through to false.
			if (i == 1)
			{
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Releases the tables but leaves mMaxLevel and mGuageMax as they were; the getters then return
	/// their null fallbacks.
	/// </summary>
	private void exit()
	{
		mGuageAdd = null;
		mLotteryRoute = null;
		mLotteryTrick = null;
		mLotteryChanceBall = null;
		mChanceBallRate = null;
		m_levelInComboTable = null;
		m_score = null;
		m_trickScore = null;
		m_comboScore = null;
		m_trickComboScore = null;
		mLotteryRoute = null;
	}

	/// <summary>
	/// Picks the ball animation for a failed player motion, or BallAnim.Num when none applies.
	/// Tricks are mapped explicitly because a mark search would match them to a plain entry:
	/// TrickAOutSideRight ends on RightFoot, and the search would stop at FailedRightFoot (position
	/// 5) before reaching the trick failure.
	/// </summary>
	public static Lifting.BallAnim GetFailedBallType(Lifting.PlayerAnim _anim)
	{
		switch (_anim)
		{
		case Lifting.PlayerAnim.TrickAOutSideRight:
			return Lifting.BallAnim.FailedTrickAOutSideRight;
		case Lifting.PlayerAnim.TrickAInSideRight:
			return Lifting.BallAnim.FailedTrickAInSideRight;
		case Lifting.PlayerAnim.TrickBRight:
			return Lifting.BallAnim.FailedTrickBRight;
		case Lifting.PlayerAnim.TrickCRight:
			return Lifting.BallAnim.FailedTrickCRight;
		case Lifting.PlayerAnim.TrickAOutSideLeft:
			return Lifting.BallAnim.FailedTrickAOutSideLeft;
		case Lifting.PlayerAnim.TrickAInSideLeft:
			return Lifting.BallAnim.FailedTrickAInSideLeft;
		case Lifting.PlayerAnim.TrickBLeft:
			return Lifting.BallAnim.FailedTrickBLeft;
		case Lifting.PlayerAnim.TrickCLeft:
			return Lifting.BallAnim.FailedTrickCLeft;
		default:
		{
			// The enum value indexes MotionList directly, so a value outside its 62 entries
			// throws.
			Lifting.AnimData animData = MotionList[(int)_anim];
			for (int i = 0; i < FailedBallList.Length; i++)
			{
				Lifting.AnimData animData2 = FailedBallList[i];
				// The first entry whose start mark equals the motion's next mark wins.
				// RightFoot-Head ends on Head and gives FailedHead + 0, while RightKnee-LeftFoot
				// ends on LeftFoot and gives FailedHead + 6.
				if (animData.mNextMark == animData2.mMark)
				{
					// Turns the list position back into a BallAnim value, which relies on the enum
					// keeping FailedHead and its followers in list order.
					int firstFailedBall = (int)Lifting.BallAnim.FailedHead;
					int ballAnim = i + firstFailedBall;
					return (Lifting.BallAnim)ballAnim;
				}
			}
			break;
		}
		}
		// Reached for stand, failed and joy, whose next mark is Invalid, because no FailedBallList
		// entry starts on Invalid.
		return Lifting.BallAnim.Num;
	}

	/// <summary>
	/// Returns the FailedBallList entry for a failed motion by undoing the FailedHead offset from
	/// GetFailedBallType, or null when that gives Num.
	/// </summary>
	public static Lifting.AnimData GetFailedBallData(Lifting.PlayerAnim _anim)
	{
		Lifting.BallAnim failedBallType = GetFailedBallType(_anim);
		if (failedBallType != Lifting.BallAnim.Num)
		{
			int firstFailedBall = (int)Lifting.BallAnim.FailedHead;
			int listIndex = (int)failedBallType - firstFailedBall;
			return FailedBallList[listIndex];
		}
		return null;
	}

	/// <summary>
	/// Finds a failed-ball fade cell: _index picks the row, and the ball animation, or its reverse,
	/// picks the column. There is no bounds check, and the cell may be null.
	/// </summary>
	public static Lifting.CrossFadeInfo GetFailedBallFadeData(int _index, Lifting.BallAnim _ball_anim, bool _reverse)
	{
		int firstFailedBall = (int)Lifting.BallAnim.FailedHead;
		// Row width is the count of BallAnim values from FailedHead up to Num.
		int rowStride = (int)Lifting.BallAnim.Num - firstFailedBall;
		int column = (int)_ball_anim - firstFailedBall;
		if (_reverse)
		{
			// When _reverse is set and the entry has a reverse, the column comes from mReverseID
			// instead.
			Lifting.AnimData animData = FailedBallList[column];
			if (animData.HasReverse())
			{
				column = animData.mReverseID - firstFailedBall;
			}
		}
		// Example with a row width of 15: _index 2 and column 0 give 0 + 2*15 = 30, the first
		// non-null cell.
		int fadeIndex = column + _index * rowStride;
		Lifting.CrossFadeInfo crossFadeInfo = FadeFailedBallList[fadeIndex];
		return crossFadeInfo;
	}

	/// <summary>
	/// Searches MotionList for the first motion from mark pre to mark next and returns its position
	/// as a PlayerAnim. Duplicates resolve to the earliest entry: RightFoot to RightFoot returns
	/// index 7, never a trick at 27 to 30, and Invalid to Invalid returns stand (0), not failed or
	/// joy.
	/// </summary>
	public static Lifting.PlayerAnim GetPlayAnim(Lifting.Mark pre, Lifting.Mark next)
	{
		Lifting.AnimData animData = null;
		for (int i = 0; i < MotionList.Length; i++)
		{
			animData = MotionList[i];
			if (pre == animData.mMark && next == animData.mNextMark)
			{
				return (Lifting.PlayerAnim)i;
			}
		}
		// No motion links the two marks, for example Head to Head on the left side, because only
		// one Head-Head entry exists and it sits at index 9.
		return Lifting.PlayerAnim.Invalid;
	}
}
