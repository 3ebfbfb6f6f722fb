namespace Lifting
{
	using UnityEngine;
	
	/// <summary>
	/// Values from Reverse_Start (33) upward are reverse motions looked up in MotionList and folded
	/// back through mReverseID.
	/// </summary>
	public enum PlayerAnim
	{
		Matsuki_Left = 0,
		Matsuki_Right,
		Matsuki_LeftToRight,
		Matsuki_RightToLeft,
		Matsuki_RightCover,
		Matsuki_RightCover_Rev,
		Matsuki_LeftCover,
		Matsuki_LeftCover_Rev,

		Hermit_Left,
		Hermit_Right,
		Hermit_LeftToRight,
		Hermit_RightToLeft,
		Hermit_RightCover,
		Hermit_RightCover_Rev,
		Hermit_LeftCover,
		Hermit_LeftCover_Rev,
		
		Danna_Left,
		Danna_Right,
		Danna_LeftToRight,
		Danna_RightToLeft,
		Danna_RightHit,
		Danna_RightHit_Rev,
		Danna_LeftHit,
		Danna_LeftHit_Rev,

		Weak,
		Normal,
		Strong,

		Invalid,
		/// <summary>
		/// Gap after Invalid (27) keeps the reverse range apart from the forward motions and sets
		/// the FadeList row width.
		/// </summary>
		Reverse_Start = 33,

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

	public enum Mark
	{
		Invalid,
		Left,
		Right,
		Lth_Weak_Start,
		Rth_Weak_Start,
		Lth_Normal_Start,
		Rth_Normal_Start,
		Lth_Smash_Start,
		Rth_Smash_Start,
		Lth_X_Weak_T,
		Rth_X_Weak_T,
		Lth_X_Normal_T,
		Rth_X_Normal_T,
		Lth_X_Smash_T,
		Rth_X_Smash_T,
		Lth_Weak,
		Rth_Weak,
		Lth_Normal,
		Rth_Normal,
		Lth_Smash,
		Rth_Smash,
		Lth_Weak_Finish,
		Rth_Weak_Finish,
		Lth_Normal_Finish,
		Rth_Normal_Finish,
		Lth_Smash_Finish,
		Rth_Smash_Finish,
		Lth_X_Weak,
		Rth_X_Weak,
		Lth_X_Normal,
		Rth_X_Normal,
		Lth_X_Smash,
		Rth_X_Smash,
		Max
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
		public string mStateName;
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
			// Negative mReverseID means the motion has no reverse counterpart.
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
		/// Integer form takes time in frames at 60 per second and the other values as percentages;
		/// for example time 30 becomes 0.5 seconds and fade 25 becomes 0.25.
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
		/// Null input leaves every field at zero instead of throwing.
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
