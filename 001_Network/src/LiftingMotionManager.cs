/*
 * Runs a juggling sequence by keeping a player Animator and a ball Animator in step and timing the
 * input windows for each touch. A chain of previous, current and next PlayerAnim values moves
 * forward on each request, and the next move is drawn from weighted tables or fixed trick
 * patterns. Each change crossfades both Animators using pair-indexed fade data from
 * LiftingDefineManager. Update advances timers that feed edge-triggered good, marvelous and end
 * windows. Init (which runs StartSetting) comes first, then StartMotion; then
 * RequestNextMotion/SetNextMotion and PlayMotion alternate, and PlayFailedMotion switches Update
 * over to delayed failure crossfades.
 */
using UnityEngine;
using Lifting;

public class LiftingMotionManager {

	private static float CROSSFADE_LIMIT_UNDER;

	/// <summary>
	/// Holds a normalized crossfade duration and a destination time offset. SetCrossFadeInfo fills
	/// m_nextFadeSetting for the coming transition and rolls it into m_fadeSetting, which
	/// PlayMotion uses.
	/// </summary>
	private class FadeSetting {
		public float offset = 0.0f;
		public float fadetime = 0.0f;
	};

	/// <summary>
	/// While true, Update measures the hit windows; PlayFailedMotion clears it so Update schedules
	/// the failure crossfades instead.
	/// </summary>
	public bool mCheckNext = false;
	/// <summary>
	/// Set by SetNextHitInfo only when the fade entry has a hit time of zero or more; it gates the
	/// window flags and the double-request guard.
	/// </summary>
	private bool m_checkHit = false;

	/// <summary>
	/// The three-step chain that SetNextMotion shifts: previous ← current ← next.
	/// </summary>
	private Lifting.PlayerAnim m_preAnim = Lifting.PlayerAnim.Invalid;

	private Lifting.PlayerAnim m_anim = Lifting.PlayerAnim.Invalid;

	private Lifting.PlayerAnim m_nextAnim = Lifting.PlayerAnim.Invalid;


	private Animator m_playerAnimator;
	private Animator m_ballAnimator;

	/// <summary>
	/// Compared with FreeKick.Kicker.PreferredFoot.Right to mirror moves; SetNextMotion treats 0 as
	/// the left-trick side.
	/// </summary>
	private int m_preferred_foot = 0;

	/// <summary>
	/// -1 means no trick pattern has been drawn yet; the phase picks one of three entries per
	/// pattern row in TrickPatternList.
	/// </summary>
	private int m_trickPattern = -1;
	private int m_trickPhase = 0;

	private bool m_start = false;
	private bool m_end = false;
	/// <summary>
	/// Copies of the flags from the previous Update, so the Is*Trigger methods report only the
	/// frame on which a flag turns true.
	/// </summary>
	private bool m_preStart = false;
	private bool m_preEnd = false;

	private bool m_crossfade = false;
	private bool m_preCrossfade = false;

	/// <summary>
	/// Seconds measured against m_timer, with the time scale already applied.
	/// </summary>
	private float m_endTime = 0.0f;
	private float m_marverousTime = 0.0f;
	private float m_goodTime = 0.0f;

	private float m_crossfadeTime = 0.0f;

	private float m_targetNormalizeTime = 0.0f;

	private float m_timer = 0.0f;
	private float m_fadetimer = 0.0f;

	public int mCurrentLevel = 0;

	private LiftingMotionManager.FadeSetting m_nextFadeSetting = new LiftingMotionManager.FadeSetting();
	private LiftingMotionManager.FadeSetting m_fadeSetting = new LiftingMotionManager.FadeSetting();

	/// <summary>
	/// Holds the reciprocal of the animator speed (see ConvertScale), so clip-relative times
	/// stretch as playback slows.
	/// </summary>
	private float m_timeScale = 1.0f;

	/// <summary>
	/// Counts requests made while a hit check is active; RequestNextMotion refuses the second one.
	/// </summary>
	private int m_requestCount = 0;

	/// <summary>
	/// The failure timer runs only after PlayFailedMotion; the two fade times are the delays before
	/// each delayed failure crossfade starts.
	/// </summary>
	private float m_failed_fadetimer = 0.0f;
	private float m_ball_failed_fadeTime = 0.0f;
	private float m_player_failed_fadeTime = 0.0f;

	private AnimData m_failed_ball_anim = null;

	private CrossFadeInfo m_ball_failed_info = null;
	private CrossFadeInfo m_player_failed_info = null;

	public LiftingMotionManager() {
	}

	public Lifting.PlayerAnim CurrentAnim {
		get {
			return m_anim;
		}
	}

	public Lifting.PlayerAnim NextAnim {
		get {
			return m_nextAnim;
		}
	}


	public float mEndTime {
		get {
			return m_endTime;
		}
	}
	public float mMarverousTime {
		get {
			return m_marverousTime;
		}
	}
	public float mGoodTime {
		get {
			return m_goodTime;
		}
	}

	public float mCrossFadeTime {
		get {
			return m_crossfadeTime;
		}
	}

	/// <summary>
	/// The hit position (normalized) of the current→next transition, set by SetNextHitInfo; 1 when
	/// no fade entry exists.
	/// </summary>
	public float mTargetNormalizeTime{
		get {
			return m_targetNormalizeTime;
		}
	}


	public float Timer {
		get {
			return m_timer;
		}
	}


	public void Update() {
		if (mCheckNext) {
			m_timer += Time.deltaTime;
			m_fadetimer += Time.deltaTime;
			// Saving the old flags before they are recomputed is what lets the triggers fire for
			// exactly one frame.
			m_preStart = m_start;
			m_preEnd = m_end;
			m_preCrossfade = m_crossfade;

			// A negative crossfade time marks a missing fade entry and keeps the trigger off.
			if (m_crossfadeTime >= 0.0f && m_fadetimer > m_crossfadeTime) {
				m_crossfade = true;
			} else {
				m_crossfade = false;
			}

			if (m_checkHit) {
				// End is tested first, so once the timer passes end time m_start keeps its last
				// value while m_end turns true.
				if (m_timer > m_endTime) {
					m_end = true;
				} else if (m_timer > m_goodTime) {
					m_start = true;
				} else {
					m_start = false;
					m_end = false;
				}
			}
		} else {
			// Failure branch: each pending crossfade fires once its delay has passed, and nulling
			// its info stops it from repeating.
			m_failed_fadetimer += Time.deltaTime;

			if (m_ball_failed_info != null) {
				if (m_failed_fadetimer >= m_ball_failed_fadeTime) {
					float _offset = m_ball_failed_info.mOffset;
					// Animator.CrossFade takes a normalized duration and a normalized destination
					// offset, so the fade length here excludes the offset part.
					float _fadetime = m_ball_failed_info.mFadeTime - _offset;
					m_ballAnimator.CrossFade(m_failed_ball_anim.mStateName, _fadetime, 0, _offset);
					m_ball_failed_info = null;
				}
			}
			if (m_player_failed_info != null) {
				if (m_failed_fadetimer >= m_player_failed_fadeTime) {
					AnimData data = LiftingDefineManager.MotionList[(int)PlayerAnim.FailedFoot];
					float _offset = m_player_failed_info.mOffset;
					float _fadetime = m_player_failed_info.mFadeTime - _offset;
					m_playerAnimator.CrossFade(data.mStateName, _fadetime, 0, _offset);
					m_player_failed_info = null;
				}
			}
		}
	}

	public bool IsMoverousTiming() {
		return m_marverousTime < m_timer;
	}
	public bool IsGoodTiming() {
		return m_goodTime < m_timer;
	}
	public bool IsCursolStartTrigger() {
		return ((false == m_preStart) && (m_start == true) && (mCheckNext) );
	}
	public bool IsCursolEndTrigger() {
		return ((false == m_preEnd) && (m_end == true) && (mCheckNext) );
	}
	/// <summary>
	/// Works out to 0.40 times the time scale, because the offset cancels; for example a scale of
	/// 1.25 gives 0.5 s. If good time was clamped to zero, the result is the whole end time
	/// instead.
	/// </summary>
	public float GetCursolShowTime() {
		return (mEndTime - mGoodTime);
	}

	public bool IsCrossFadeTrigger() {
		return ((false == m_preCrossfade) && (m_crossfade == true));
	}


	/// <summary>
	/// Both Animators must be set before StartSetting, which plays Stand on them straight away.
	/// </summary>
	public void Init( int preferred_foot, Animator _player, Animator _ball ) {
		mCurrentLevel = 0;
		m_preferred_foot = preferred_foot;
		m_playerAnimator = _player;
		m_ballAnimator = _ball;
		StartSetting();
	}
	/// <summary>
	/// Turns animator speed into a duration factor: 0.8 becomes 1.25, because a slower clip takes
	/// longer. A speed of zero maps to 0 instead of dividing by zero.
	/// </summary>
	private float ConvertScale( float _timeScale ){
		if( _timeScale == 0.0f ){
			return 0.0f;
		}
		return 1.0f / _timeScale;
	}

	/// <summary>
	/// Resets the chain to Stand with a first move that depends on the preferred foot. It also
	/// clears every timer, flag and pending failure fade, then restarts Stand on both Animators at
	/// time 0.
	/// </summary>
	public void StartSetting(){
		m_anim = PlayerAnim.Stand;
		if (m_preferred_foot == (int)FreeKick.Kicker.PreferredFoot.Right) {
			m_nextAnim = PlayerAnim.RightMax;
		} else {
			m_nextAnim = PlayerAnim.KickUpRight;
		}
		m_preAnim = PlayerAnim.Invalid;
		m_nextFadeSetting.offset = 0.0f;
		m_nextFadeSetting.fadetime = 0.0f;
		m_fadeSetting.offset = 0.0f;
		m_fadeSetting.fadetime = 0.0f;

		m_endTime = 0.0f;
		m_marverousTime = 0.0f;
		m_goodTime = 0.0f;
		m_crossfadeTime = 0.0f;

		m_timer = 0.0f;
		m_fadetimer = 0.0f;
		m_requestCount = 0;

		m_start = false;
		m_end = false;
		m_preStart = false;
		m_preEnd = false;

		m_crossfade = false;
		m_preCrossfade = false;

		m_failed_fadetimer = 0.0f;
		m_ball_failed_fadeTime = 0.0f;
		m_player_failed_fadeTime = 0.0f;

		m_failed_ball_anim = null;

		m_ball_failed_info = null;
		m_player_failed_info = null;

		m_checkHit = false;

		AnimData anim = LiftingDefineManager.MotionList[(int)m_anim];
		m_playerAnimator.Play( anim.mStateName, 0, 0.0f );
		m_ballAnimator.Play( anim.mStateName, 0, 0.0f );

	}

	/// <summary>
	/// Begins timing with the default speed of 0.8. SetCrossFadeInfo prepares the Stand→next
	/// crossfade time before both clips restart at that speed.
	/// </summary>
	public void StartMotion( float _timeScale = 0.8f ){
		AnimData anim = LiftingDefineManager.MotionList[(int)m_anim];

		mCheckNext = true;
		m_timeScale = ConvertScale( _timeScale );
		SetCrossFadeInfo(m_timeScale);
		m_requestCount = 0;
		m_playerAnimator.Play( anim.mStateName, 0, 0.0f );
		m_ballAnimator.Play( anim.mStateName, 0, 0.0f );
		m_playerAnimator.speed = _timeScale;
		m_ballAnimator.speed = _timeScale;
	}

	/// <summary>
	/// Scores how much hit time a candidate leaves. FadeList is indexed as target + source ×
	/// IndexMax, so the first lookup is pre→current and the second is current→next. A missing first
	/// entry gives 0, and a negative hit gives 0.4, which passes the threshold. Example: start 0.2,
	/// hit 0.6, time 1.0 gives fade 0.4; with next time 2.0 that becomes a gap of 0.2. With next
	/// hit 0.5 and offset 0.1, next hit becomes 0.2 and the span is 0.4.
	/// </summary>
	private float checkSpan( PlayerAnim _pre, PlayerAnim _current, PlayerAnim _next ) {
		int index_pre = GetAnimIndex( _pre );
		int index_aim = GetAnimIndex( _current );
		int index_next = GetAnimIndex( _next );

		float span = 0.0f;
		int index = index_aim + (index_pre *AnimData.IndexMax);
		CrossFadeInfo target = LiftingDefineManager.FadeList [index];
		if (target == null) {
			return span;
		}
		if (target.mHit < 0.0f) {
			return 0.4f;
		}

		index = index_next + (index_aim * AnimData.IndexMax);
		if (index < LiftingDefineManager.FadeList.Length) {
			CrossFadeInfo next = LiftingDefineManager.FadeList [index];
			if (next != null) {
				float _allTime = (target.mHit - target.mStart);
				float _fadeTime = _allTime * target.mTime;

				float _next_gapTime = _fadeTime / next.mTime;

				float _nextHit = next.mHit - ( target.mOffset + _next_gapTime );

				span = next.mTime * _nextHit;
			}
		}

		return span;
	}
	/// <summary>
	/// True when no follow-up mark from _mark reaches a span of 0.4 after current→next, so choosing
	/// next would leave only short windows.
	/// </summary>
	private bool IsDeadEnd( Mark _mark, PlayerAnim _current, PlayerAnim _next ) {
		for( int i= 0; i < (int)Mark.Max; i++ ){
			PlayerAnim _anim = LiftingDefineManager.GetPlayAnim( _mark, (Mark)i );
			float span = checkSpan( _current, _next, _anim );
			if( span >= 0.4f ){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Retries random marks other than _id until one reaches a span of 0.4 without being a dead
	/// end. If none does, it returns the mark with the longest span under 0.4 seen so far, starting
	/// from _base. Dead-end marks are marked visited but are never chosen as best.
	/// </summary>
	private PlayerAnim RetryLotteryNextAnim (Mark _mark, int _id, float _base) {
		int max = (int)Mark.Max;
		bool[] _list = new bool[max];
		float[] _spanList = new float[max];
		for (int i = 0; i < max; i++) {
			_list [i] = false;
			_spanList [i] = 0.0f;
		}
		_list [_id] = true;
		_spanList [_id] = _base;
		PlayerAnim _next = PlayerAnim.Invalid;

		int count = 1;
		int _best = _id;
		float maxSpan = _base;
		while (count < max) {
			// Random.Range with int bounds excludes the maximum, so every mark index can come up;
			// visited ones are skipped.
			int index = UnityEngine.Random.Range (0, max);
			if (!_list [index]) {
				_next = LiftingDefineManager.GetPlayAnim( _mark, (Mark)index );
				AnimData _nextData = LiftingDefineManager.MotionList [(int)_next];
				float _span = checkSpan( m_preAnim, m_anim, _next );
				if( _span < 0.4f ){
					count++;
					_list [index] = true;
					_spanList [index] = _span;
					if (_span > maxSpan) {
						_best = index;
						maxSpan = _span;
					}
				} else if (IsDeadEnd (_nextData.mNextMark, m_anim, _next)) {
					count++;
					_list [index] = true;
				} else {
					return _next;
				}
			}
		}
		_next = LiftingDefineManager.GetPlayAnim( _mark, (Mark)_best );
		return _next;
	}

	/// <summary>
	/// mLotteryRoute is laid out as level × max² + nextMark × max + i, one weight row per level and
	/// mark. A roll from 0 to 99 is checked against running sums: with weights 50, 30, 20 and a
	/// roll of 65, the sums are 50 and then 80, so i = 1 is chosen.
	/// </summary>
	private PlayerAnim LotteryNextAnim() {
		int max = (int)Mark.Max;

		int index = mCurrentLevel * (max * max);
		AnimData data = LiftingDefineManager.MotionList [(int)m_anim];
		LiftingDefineManager instance = LiftingDefineManager.mInstance;
		index += (int)data.mNextMark * max;

		int _current = UnityEngine.Random.Range (0, 100);
		float maxRatio = 0.0f;

		PlayerAnim next = PlayerAnim.Invalid;
		for (int i = 0; i < max; i++) {
			maxRatio += instance.mLotteryRoute [index + i];
			if (_current < maxRatio) {
				next = LiftingDefineManager.GetPlayAnim (data.mNextMark, (Lifting.Mark)i);
				AnimData _nextData = LiftingDefineManager.MotionList [(int)next];
				float span = checkSpan (m_preAnim, m_anim, next);
				// A short span or a dead end sends the choice to RetryLotteryNextAnim, with this
				// pick marked as already tried.
				if (span < 0.4f) {
					return RetryLotteryNextAnim( data.mNextMark, i, span);
				}
				if (IsDeadEnd (_nextData.mNextMark, m_anim, next)) {
					return RetryLotteryNextAnim( data.mNextMark, i, span);
				}
				return next;
			}
		}
		// Reached only when the running sum never goes past the roll, for example when a row adds
		// up to no more than the roll.
		next = LiftingDefineManager.GetPlayAnim (data.mNextMark, Lifting.Mark.RightFoot );

		return next;	// error
	}

	private PlayerAnim LotteryNextTrickAnim() {
		int trickLotteryMax = LiftingDefineManager.TrickPatternMax;
		PlayerAnim anim = PlayerAnim.Invalid;

		// The first call picks a starting pattern at random. Later calls step through its three
		// phases, and after the third phase a new pattern is drawn from the mLotteryTrick row of
		// the current pattern.
		if (m_trickPattern == -1) {
			int index = UnityEngine.Random.Range (0, trickLotteryMax - 1);
			m_trickPattern = index;
			m_trickPhase = 0;
			anim = LiftingDefineManager.TrickPatternList [index * 3];
		} else {
			m_trickPhase++;
			if (m_trickPhase < 3) {
				int animIndex = (m_trickPattern * 3) + m_trickPhase;
				anim = LiftingDefineManager.TrickPatternList [animIndex];
			} else {
				// change phase
				m_trickPhase = 0;
				LiftingDefineManager instance = LiftingDefineManager.mInstance;
				int trickLotteryBase = (int)(m_trickPattern * LiftingDefineManager.TrickPatternMax);
				int _current = UnityEngine.Random.Range(0, 100);
				float maxRatio = 0.0f;

				for (int i = 0; i < trickLotteryMax; i++) {
					maxRatio += instance.mLotteryTrick [trickLotteryBase + i];
					if (_current < maxRatio) {
						m_trickPattern = i;
						anim = LiftingDefineManager.TrickPatternList [(i * 3)];
						break;
					}
				}
			}
		}

		// If the weighted draw matched no pattern, Invalid is returned and the pattern stays the
		// same with its phase reset.
		if (anim == PlayerAnim.Invalid) {
			return PlayerAnim.Invalid;
		}


		// Right-footed players get the mirrored move through mReverseID.
		if (m_preferred_foot == (int)FreeKick.Kicker.PreferredFoot.Right) {
			AnimData data = LiftingDefineManager.MotionList [(int)anim];
			anim = (PlayerAnim)data.mReverseID;
		}
		return anim;
	}


	/// <summary>
	/// Allows one request per active hit check. With a count of 0 the first request goes through,
	/// and the second pushes it to 2, resets it and returns false. Without a hit check the count is
	/// cleared every time.
	/// </summary>
	public bool RequestNextMotion( bool _trickMode, PlayerAnim _anim = PlayerAnim.Invalid ){
		if (m_checkHit) {
			m_requestCount++;
			if (m_requestCount > 1) {
				m_requestCount = 0;
				return false;
			}
		} else {
			m_requestCount = 0;
		}

		SetNextMotion( _trickMode, _anim );
		return true;
	}

	/// <summary>
	/// An explicit _anim overrides any draw. In trick mode, a trick pattern is drawn only when the
	/// current move has a mark and leads into the trick mark for this foot; otherwise the move for
	/// that trick mark is used directly.
	/// </summary>
	public void SetNextMotion( bool _trickMode, PlayerAnim _anim = PlayerAnim.Invalid ){
		m_preAnim = m_anim;
		m_anim = m_nextAnim;
		if (_anim == PlayerAnim.Invalid) {
			if (_trickMode) { 
				AnimData anim = LiftingDefineManager.MotionList [(int)m_anim];
				Mark next = Mark.RightTrick;
				if (m_preferred_foot == 0) {
					next = Mark.LeftTrick;
				}
				if (anim.mMark != Mark.Invalid && anim.mNextMark == next) {
					m_nextAnim = LotteryNextTrickAnim ();
				} else {
					m_nextAnim = LiftingDefineManager.GetPlayAnim (anim.mNextMark, next);
				}
			} else {
				m_nextAnim = LotteryNextAnim ();
			}
		} else {
			m_nextAnim = _anim;
		}
	}

	/// <summary>
	/// Changes only the Animator speeds; m_timeScale and the timing windows already computed stay
	/// unchanged.
	/// </summary>
	public void SetSpeed( float _timeScale = 1.0f ){
		m_playerAnimator.speed = _timeScale;
		m_ballAnimator.speed = _timeScale;
	}

	/// <summary>
	/// SetCrossFadeInfo must run before the crossfades, because it rolls into m_fadeSetting the
	/// settings worked out when this move was still the next one. Returns true only when no hit
	/// check was active; in that case the timer restarts and the windows are recomputed.
	/// </summary>
	public bool PlayMotion( float _timeScale = 1.0f ){
		AnimData anim = LiftingDefineManager.MotionList [(int)m_anim];
		m_timeScale = ConvertScale( _timeScale );

		if( m_preAnim != PlayerAnim.Invalid ){
			AnimationLog();
		}

		SetCrossFadeInfo(m_timeScale);
		FadeSetting setting = m_fadeSetting;
		m_playerAnimator.CrossFade( anim.mStateName, setting.fadetime, 0, setting.offset);
		m_ballAnimator.CrossFade( anim.mStateName, setting.fadetime, 0, setting.offset);
		m_playerAnimator.speed = _timeScale;
		m_ballAnimator.speed = _timeScale;

		if (!m_checkHit) {
			m_timer = 0.0f;
			SetNextHitInfo( _timeScale, false );
			return true;
		}

		return false;
	}

	public void AnimationLog() {
	}

	/// <summary>
	/// With _lotteryFirst the current move chooses the failure data; otherwise the previous one
	/// does. Both hit-related flags are cleared, so Update runs only the failure branch.
	/// </summary>
	public void PlayFailedMotion( bool _lotteryFirst ){
		setFailedPlayer( _lotteryFirst );
		setFailedBall( _lotteryFirst );
		m_failed_fadetimer = 0.0f;
		mCheckNext = false;
		m_checkHit = false;
	}

	/// <summary>
	/// If the failure fade's start point is still ahead in the clip, the crossfade is delayed by
	/// clip length × gap. For example, start 0.7, current 0.5 and a 2 s clip give 0.4 s. Otherwise
	/// it crossfades to FailedFoot at once.
	/// </summary>
	private void setFailedPlayer(bool _lotteryFirst){
		PlayerAnim _anim;
		if (!_lotteryFirst) {
			_anim = m_preAnim;
		} else {
			_anim = m_anim;
		}

		int _index = GetAnimIndex( _anim );

		m_player_failed_info = LiftingDefineManager.FadeFailedPlayerList[_index];

		if (m_player_failed_info != null) {
			float _currentTime = getCurrentNormalizedTime (m_playerAnimator);
			float gapTime = m_player_failed_info.mStart - _currentTime;
			if ((_lotteryFirst) && (gapTime > 0)) {
				float _totalTime = getTotalTime (m_playerAnimator);
				m_player_failed_fadeTime = _totalTime * gapTime;
			} else {
				AnimData data = LiftingDefineManager.MotionList[(int)PlayerAnim.FailedFoot];
				float _offset = m_player_failed_info.mOffset;
				float _fadetime = m_player_failed_info.mFadeTime - _offset;
				m_playerAnimator.CrossFade(data.mStateName, _fadetime, 0, _offset);
				m_player_failed_info = null;
			}
		}
	}

	private void setFailedBall(bool _lotteryFirst){
		PlayerAnim _anim;
		if (!_lotteryFirst) {
			_anim = m_preAnim;
		} else {
			_anim = m_anim;
		}
		int index = GetAnimIndex( _anim );

		BallAnim ballType = LiftingDefineManager.GetFailedBallType( _anim );

		// The last argument is true when _anim is a mirrored move whose index was remapped by
		// GetAnimIndex.
		m_ball_failed_info = LiftingDefineManager.GetFailedBallFadeData( index, ballType, (int)_anim != index );
		if (m_ball_failed_info != null) {
			m_failed_ball_anim = LiftingDefineManager.GetFailedBallData( _anim );

			float _currentTime = getCurrentNormalizedTime( m_ballAnimator );
			float gapTime = m_ball_failed_info.mStart - _currentTime;

			if ((_lotteryFirst) && (gapTime > 0)) {
				float _totalTime = getTotalTime(m_ballAnimator);
				m_ball_failed_fadeTime = _totalTime * gapTime;
			} else {
				float _offset = m_ball_failed_info.mOffset;
				float _fadetime = m_ball_failed_info.mFadeTime - _offset;
				m_ballAnimator.CrossFade( m_failed_ball_anim.mStateName, _fadetime, 0, _offset ); 
				m_ball_failed_info = null;
			}
		}
	}

	/// <summary>
	/// Both helpers read layer 0 and return 0 when no Animator is given; length is in seconds.
	/// </summary>
	private float getCurrentNormalizedTime (Animator _animator){
		if (_animator == null) {
			return 0.0f;
		}

		AnimatorStateInfo animInfo = _animator.GetCurrentAnimatorStateInfo (0);
		return animInfo.normalizedTime;
	}

	private float getTotalTime (Animator _animator){
		if (_animator == null) {
			return 0.0f;
		}

		AnimatorStateInfo animInfo = _animator.GetCurrentAnimatorStateInfo (0);
		return animInfo.length;
	}


	/// <summary>
	/// Sets how long until the crossfade trigger fires, as mTime × (mStart − pending offset) ×
	/// scale. For example, 1.5 × (0.6 − 0.2) × 1.25 = 0.75 s. A missing entry sets -1 to disable
	/// the trigger.
	/// </summary>
	private void SetCrossFadeInfo( float _timeScale ){
		int anim = GetAnimIndex( m_anim );
		int next = GetAnimIndex( m_nextAnim );

		float offset = 0.0f;
		float fadetime = 0.0f;

		FadeSetting setting = m_nextFadeSetting;

		int index = next + (anim * AnimData.IndexMax);
		if (index < LiftingDefineManager.FadeList.Length) {
			CrossFadeInfo info = LiftingDefineManager.FadeList [index];
			if (info != null) {
				float hitAdjust = info.mStart - setting.offset;
				m_crossfadeTime = info.mTime * hitAdjust * _timeScale;

				// adjust

				float nextfadetime = setting.fadetime;
				// Shortens the pending fade so it ends no later than the crossfade start point,
				// before it is rolled into m_fadeSetting below.
				if (hitAdjust < nextfadetime) {
					setting.fadetime = hitAdjust;
				}

				fadetime = info.mFadeTime - info.mOffset;
				offset = info.mOffset;
			} else {
				m_crossfadeTime = -1.0f;
			}

		} else {
			m_crossfadeTime = -1.0f;
		}
		m_fadetimer = 0.0f;
		m_crossfade = false;
		m_preCrossfade = false;

		m_fadeSetting.offset = m_nextFadeSetting.offset;
		m_fadeSetting.fadetime = m_nextFadeSetting.fadetime;

		m_nextFadeSetting.offset = offset;
		m_nextFadeSetting.fadetime = fadetime;

		AnimData playerAnim;
		AnimData nextAnim;

		playerAnim = LiftingDefineManager.MotionList [anim];
		nextAnim = LiftingDefineManager.MotionList[next];
	}

	/// <summary>
	/// Indexes at or above IndexMax are mirrored moves and map to their counterpart through
	/// mReverseID, so the fade tables need only IndexMax × IndexMax entries.
	/// </summary>
	private int GetAnimIndex( PlayerAnim _anim ){
		int index = (int)_anim;
		if (index >= AnimData.IndexMax) {
			AnimData data = LiftingDefineManager.MotionList [index];
			index = data.mReverseID;
		}
		return index;
	}

	/// <summary>
	/// Builds the windows from AdjustHit = mTime × (mHit − offset). For example, 1.2 × (0.75 −
	/// 0.25) = 0.6; at scale 1.25 that gives good 0.25 s, marvelous 0.5 s and end 0.75 s. A
	/// negative hit turns the check off and returns before the flags are reset.
	/// </summary>
	public void SetNextHitInfo( float _timeScale, bool _first ){
		m_timeScale = ConvertScale ( _timeScale );

		CrossFadeInfo _info = GetFadeInfo (m_anim, m_nextAnim);

		if (_info != null) {
			if (_info.mHit < 0) {
				m_checkHit = false;
				return;
			}
			m_checkHit = true;
			float offset = 0.0f;
			// On the first call, the time left before the crossfade is added to every window, and
			// the hit offset comes from the pending fade setting instead of the current one.
			if (_first) {
				offset = (m_crossfadeTime - m_fadetimer);
			} 
			FadeSetting nextInfo, playerInfo;
			playerInfo = m_fadeSetting;
			nextInfo = m_nextFadeSetting;

			float hitOffset;
			if (_first) {
				hitOffset = nextInfo.offset;
			} else {
				hitOffset = playerInfo.offset;
			}

			float AdjustHit = _info.mTime * (_info.mHit - hitOffset);

			m_goodTime = (AdjustHit - 0.40f)* m_timeScale;
			m_goodTime += offset;

			if (m_goodTime<0.0f) {
				m_goodTime=0.0f;
			}

			m_marverousTime = (AdjustHit - 0.20f)* m_timeScale;
			m_marverousTime += offset;
			
			if (m_marverousTime<0.0f) {
				m_marverousTime=0.0f;
			}
			
			
			m_endTime = (AdjustHit) * m_timeScale;
			m_endTime += offset;

			m_targetNormalizeTime = _info.mHit;

			int index = GetAnimIndex(m_anim);
			int nextIndex = GetAnimIndex(m_nextAnim);
			
			AnimData data = LiftingDefineManager.MotionList [index];
			AnimData data2 = LiftingDefineManager.MotionList [nextIndex];
		} else {
			// Fallback when no fade entry exists: good time and m_checkHit keep their earlier
			// values.
			m_marverousTime = 0.5f;
			m_endTime = 1.0f;
			m_targetNormalizeTime = 1.0f;
		}

		m_start = false;
		m_preStart = false;
		m_end = false;
		m_preEnd = false;
		// A later call keeps the time already spent in the fade, so the windows stay in line with
		// the clip.
		if( !_first ){
			m_timer = m_fadetimer;
		} else {
			m_timer = 0.0f;
		}

	}

	/// <summary>
	/// Returns null when the pair is outside the table or has no entry; callers treat that as "no
	/// timing data".
	/// </summary>
	public CrossFadeInfo GetFadeInfo( PlayerAnim _current, PlayerAnim _next ){
		int anim = GetAnimIndex( _current );
		int next = GetAnimIndex( _next );

		int index = next + (anim * AnimData.IndexMax);
		if (index < LiftingDefineManager.FadeList.Length) {
			CrossFadeInfo info = LiftingDefineManager.FadeList [index];
			if (info != null) {
				return info;
			}
		}

		return null;
	}


}
