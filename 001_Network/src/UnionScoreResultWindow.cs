/*
 * Plays a union cup result animation in two stages: score count-ups for the day's points and the
 * week total, then badge animations for a new best weekly score and a weekly total award.
 * InitWindow reads the current and previous results from the data manager singleton, starts both
 * count-ups and moves the state to SCORE_EFFECT_WAIT. Update polls each frame until both count-ups
 * end, then startBadgeEffect decides which badges to show. Callers poll IsAnimEnd for completion.
 * Until InitWindow runs, the state is INVALID and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnionScoreResultWindow : MonoBehaviour
{

	/// <summary>
	/// 演出の進行ステート
	/// </summary>
	private enum State
	{
		INVALID = 0,

		SCORE_EFFECT_WAIT,      // スコア増減演出待機
		BADGE_EFFECT_WAIT,      // バッジ演出待機
		EFFECT_END,             // 全演出終了
	}


	public UnityEngine.UI.Text e_StageTitle;           // 週・日付タイトル

	public ScoreChangeEffect e_ScoreEffect;            // 獲得スコア増加演出
	public ScoreChangeEffect e_TotalScoreEffect;       // 総獲得スコア増加演出

	public AnimationControler e_ScoreBadgeAnim;        // 獲得スコアによるバッジ演出
	public AnimationControler e_TotalScoreBadgeAnim;   // 総獲得スコアによるバッジ獲得演出

	/// <summary>
	/// Moves INVALID to SCORE_EFFECT_WAIT to BADGE_EFFECT_WAIT (skipped when no badge applies) to
	/// EFFECT_END.
	/// </summary>
	private State m_state = State.INVALID;                               // 進行ステート



	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		switch ( m_state ) {
			// スコア増減演出待機
			case State.SCORE_EFFECT_WAIT:
				// 全ての演出が終了したらバッジ演出
				if ( e_ScoreEffect.IsEffectEnd() && e_TotalScoreEffect.IsEffectEnd() ) {
					startBadgeEffect( );
				}
				break;

			// バッジ演出待機
			case State.BADGE_EFFECT_WAIT:
				// バッジ演出アニメーションが終了
				if ( e_ScoreBadgeAnim.m_IsFinish && e_TotalScoreBadgeAnim.m_IsFinish ) {
					// 全て終了
					m_state = State.EFFECT_END;
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// バッジ演出開始
	/// </summary>
	private void startBadgeEffect()
	{
		// バッジ演出必要な演出有無
		bool isBadgeEffect = false;

		UnionCupDataManager _dataMgr = UnionCupDataManager.GetInstance();

		// ベストスコア更新
		// ユニオンカップシーズン間の移行時に対応
		bool isWeekMaxPointGrade = false;

		// The best-score badge needs a current result and then either no previous result, no
		// previous week_max_point, or a higher current value: previous 120 and current 150 shows
		// it, current 120 does not.
		if ( _dataMgr.mMessanger.mCurrentUserGuildCupResult != null )
		{
			if ( _dataMgr.mMessanger.mPrevUserGuildCupResult != null )
			{
				if ( _dataMgr.mMessanger.mPrevUserGuildCupResult.week_max_point != null )
				{
					var currWeekMaxPoint = _dataMgr.mMessanger.mCurrentUserGuildCupResult.week_max_point;
					var prevWeekMaxPoint = _dataMgr.mMessanger.mPrevUserGuildCupResult.week_max_point;

					if ( currWeekMaxPoint != null
						 && prevWeekMaxPoint != null
						 && currWeekMaxPoint > prevWeekMaxPoint )
					{
						isWeekMaxPointGrade = true;
					}
				}
				else
				{
					isWeekMaxPointGrade = true;
				}
			}
			else
			{
				isWeekMaxPointGrade = true;
			}
		}

		if ( isWeekMaxPointGrade )
		{
			isBadgeEffect = true;
			e_ScoreBadgeAnim.gameObject.SetActive( true );
		}
		else
		{
			// Marking an unshown badge finished lets the BADGE_EFFECT_WAIT check in Update pass on
			// the other badge alone.
			e_ScoreBadgeAnim.m_IsFinish = true;
		}

		// トータル記録
		if ( _dataMgr.mMessanger.mWeekTotalPointAwards != null )
		{
			isBadgeEffect = true;
			e_TotalScoreBadgeAnim.gameObject.SetActive( true );
		}
		else
		{
			e_TotalScoreBadgeAnim.m_IsFinish = true;
		}

		// バッジ演出不要なら終了
		if ( isBadgeEffect == false )
		{
			// No badge to show, so the wait state is skipped and IsAnimEnd turns true at once.
			m_state = State.EFFECT_END;
		}
		else
		{
			m_state = State.BADGE_EFFECT_WAIT;
		}
	}


	/// <summary>
	/// アニメーション終了確認.
	/// </summary>
	/// <returns><c>true</c>, if all effects have ended, <c>false</c> otherwise.</returns>
	public bool IsAnimEnd()
	{
		if( m_state != State.EFFECT_END ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 画面初期化
	/// </summary>
	public void InitWindow()
	{
		UnionCup.Messanger _messanger = UnionCupDataManager.GetInstance().mMessanger;

		UserGuildCupResult _currData = _messanger.mCurrentUserGuildCupResult;	// 今回の結果
		UserGuildCupResult _prevData = _messanger.mPrevUserGuildCupResult;		// 前回の結果

		// The stored day number is cast to the schedule's DAY enum to pick that day's points.
		GuildCupSchedulesData.DAY matchday = (GuildCupSchedulesData.DAY)UnionCupDataManager.mGuildCupDay;

		// プレイヤの獲得ポイント
		int prevBasPoint = _messanger.GetPrevGetPoint(matchday);
		int currBasPoint = _messanger.GetCurrentGetPoint(matchday);

		// 総獲得ポイント
		int prevTotalPoint = _prevData == null || _prevData.week_total_point == null ? 0 : (int)_prevData.week_total_point;
		int currTotalPoint = _currData.week_total_point == null ? 0 : (int)_currData.week_total_point;

		int _matchDay      = UnionCupDataManager.mGuildCupDay;
		int _matchCnt      = UnionCupDataManager.mMatchCount;

		string _maxDayGames= GameConstantDataManager.Get( "GUILD_CUP_DAY_MAX_GAME" ).stringValue;

		// 演出実行ステートへ変更
		m_state = State.SCORE_EFFECT_WAIT;

		// バッジ演出一旦無効
		e_ScoreBadgeAnim.gameObject.SetActive( false );
		e_TotalScoreBadgeAnim.gameObject.SetActive( false );

		// 表示
		this.gameObject.SetActive( true );

		// スコア増加演出
		e_ScoreEffect.e_Target.text = prevBasPoint.ToString();
		bool _scoreEffectStart = e_ScoreEffect.EffectStart( currBasPoint, prevBasPoint, 0 );

		// 総獲得スコア増加演出
		e_TotalScoreEffect.e_Target.text = prevTotalPoint.ToString();
		bool _totalScoreEffectStart = e_TotalScoreEffect.EffectStart( currTotalPoint, prevTotalPoint, 0 );

		// 日付テキストを表示
		string message = TextDataManager.Change( "MSG_MATCH_BEFORE_T_MATCHCLASS_04" );
		e_StageTitle.text = message.Fmt( _matchDay, _matchCnt, _maxDayGames );


		// 演出開始しなかったら演出の進行ステートを進める
		if( _scoreEffectStart == false && _totalScoreEffectStart == false ) {
			// If neither count-up started, the badge step runs here instead of waiting for Update.
			startBadgeEffect();
		}
	}
}
