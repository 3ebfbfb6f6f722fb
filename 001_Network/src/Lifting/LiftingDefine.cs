/*
 * Shared definitions for a juggling minigame: enums that index animation motions, the body parts
 * the ball moves between, power and hit grades and gauge phases, plus two data holders. AnimData
 * describes one motion: its animator state name, the index of its mirrored motion and the marks it
 * starts from and passes to. CrossFadeInfo holds the timing of one transition between motions, in
 * seconds and fractions.
 */
namespace Lifting
{
	using UnityEngine;
	
	/// <summary>
	/// Position in LiftingDefineManager.MotionList. Values from Reverse_Start (33) upward are the
	/// left-side mirrors of the motions below it, folded back through mReverseID.
	/// </summary>
	public enum PlayerAnim
	{
		Invalid = -1,
		Stand = 0,
		KickUpRight,

		TrickAOutSideRight = 27,
		TrickAInSideRight,
		TrickBRight,
		TrickCRight,
		Failed,
		Joy,

		Reverse_Start = 33,
		/// <summary>
		/// KickUpLeft, RightMax and Reverse_Start all share the value 33.
		/// </summary>
		KickUpLeft = Reverse_Start,
		RightMax = Reverse_Start,
		/// <summary>
		/// FailedFoot is an alias with Failed's value, 31.
		/// </summary>
		FailedFoot = Failed,

		TrickAOutSideLeft = 58,
		TrickAInSideLeft,
		TrickBLeft,
		TrickCLeft,

		/// <summary>
		/// Max follows TrickCLeft, so it is 62.
		/// </summary>
		Max
	}

	public enum MarkState
	{
		Invalid,
		Wait,
		Slide,//speed
		Fly,//distance
		HitWait,
		Finish,
		Count
	}

	/// <summary>
	/// Body parts the ball goes between, in the order of LiftingDefineManager.FailedBallList; the
	/// trick marks are the feet the tricks start from.
	/// </summary>
	public enum Mark
	{
		Invalid = -1,
		Head,
		RightShoulder,
		LeftShoulder,
		RightKnee,
		LeftKnee,
		RightFoot,
		LeftFoot,
		Max,
		RightTrick = RightFoot,
		LeftTrick = LeftFoot,
	}

	public enum MarkPower
	{
		Weak,
		Normal,
		Strong,
		Max
	}

	public enum MarkArea
	{
		Left,
		Right,
		Max
	}

	public enum HitPoint
	{
		Missed,
		Weak,
		Good,
		Great,
		Perfect
	}

	public enum PowerGaugeState
	{
		Grow,
		Fill,
		Burst,
		Max,
	}

	public class AnimData
	{
		// モーション表の左右の折り返し（ミラーはこれ以上）
		public const int IndexMax = (int)PlayerAnim.Reverse_Start;

		public string mStateName;
		/// <summary>
		/// Index of the mirrored motion; a negative value means the motion has no mirror.
		/// </summary>
		public int mReverseID;
		public Mark mMark;
		public Mark mNextMark;

		public AnimData(string _name, int _reverse, Mark _mark = Mark.Invalid, Mark _next = Mark.Invalid)
		{
			mStateName = _name;
			mReverseID = _reverse;
			mMark = _mark;
			mNextMark = _next;
		}

		public bool HasReverse()
		{
			return mReverseID >= 0;
		}
	}

	[System.Serializable]
	public class CrossFadeInfo
	{
		public float mTime;
		public float mStart;
		public float mFadeTime;
		public float mOffset;
		public float mHit;

		/// <summary>
		/// The int form takes time in frames at 60 per second and the other values in hundredths,
		/// so time 30 becomes 0.5 and fade 25 becomes 0.25.
		/// </summary>
		public CrossFadeInfo(int time, int start, int fade, int offset, int hit)
		{
			mTime = time / 60f;
			mFadeTime = fade / 100f;
			mOffset = offset / 100f;
			mStart = start / 100f;
			mHit = hit / 100f;
		}

		public CrossFadeInfo(float time, float start, float fade, float offset, float hit)
		{
			mTime = time;
			mFadeTime = fade;
			mOffset = offset;
			mStart = start;
			mHit = hit;
		}

		public CrossFadeInfo(double time, double start, double fade, double offset, double hit)
		{
			mTime = (float)time;
			mFadeTime = (float)fade;
			mOffset = (float)offset;
			mStart = (float)start;
			mHit = (float)hit;
		}

		/// <summary>
		/// Copy constructor; a null source leaves every field at zero.
		/// </summary>
		public CrossFadeInfo(CrossFadeInfo _info)
		{
			if(_info != null)
			{
				mTime = _info.mTime;
				mFadeTime = _info.mFadeTime;
				mOffset = _info.mOffset;
				mStart = _info.mStart;
				mHit = _info.mHit;
			}
		}
	}
}
