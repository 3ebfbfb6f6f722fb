/*
 * Shows a match result and animates the league point gauge from the current points towards the
 * current plus gained points. Init sets the result sprite, the streak text and point texts, fills
 * the gauge to current/max, and marks a promotion when current plus gained points reach max. For
 * the top class it hides the point widgets and moves the result image lower. Clicks, and the back
 * key routed to OnClickWindow, step m_animState forward, and Update advances it each frame: the
 * gauge fills over m_duration, the final values are snapped, then either finish runs or a
 * promotion message appears and is accepted after m_promotionDelay. finish sets m_IsFinish and
 * calls Finish(0).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	/// <summary>
	/// ポイント変化のダイアログ.
	/// </summary>
	public class ArenaMatchPointDialog : Dialog
	{
		public static float UI_NOT_TOP_CLASS_RESULT_IMAGE_POS_Y;
		public static float UI_TOP_CLASS_RESULT_IMAGE_POS_Y;

		/// <summary>
		/// アニメーションステート.
		/// </summary>
		private enum AnimationState
		{
			NONE,
			ANIMATION_START,
			ANIMATION_RUNNING,
			ANIMATION_END,
			PROMOTION_PREPARE,
			PROMOTION_VIEWED,
			ALL_END
		}

		#region 変数Unity側設定

		private AnimationState m_animState;

		//画面上部のタイトル.
		public Text e_title;
		// 画面中央下部に表示 (現在未使用).
		public Text e_topMsg;

		// リーグポイントゲージ表示ベース.
		public RectTransform e_gaugeBase;
		// リーグポイントゲージベース.
		public GameObject e_league;
		// リーグポイントゲージ描画部
		public Image e_gaugeImg;
		// 連勝回数表示
		public Text e_streakCount;
		// リーグポイント取得変化値
		public Text e_getPointText;
		// 次のレベル(クラス)までの必要リーグポイント表示
		public Text e_nextPointText;

		// OK-ボタン(ロックボタン).
		public LockButton e_lockButton;

		// リザルト画像表示
		public Image e_ResultImage;
		public Sprite e_WinSprite;
		public Sprite e_DrawSprite;
		public Sprite e_LoseSprite;
		#endregion
		#region 変数　内部計算用
		// アニメーション移行までの必要時間
		private float m_duration = 0.5f;
		// プロモーション演出移行までの必要時間
		private float m_promotionDelay = 3.0f;

        // 現在レベルアップに必要なポイント 
		private int m_maxPoint;
        // 獲得ポイント
		private int m_getPoint;
        // 現在のポイント
		private int m_currentPoint;

		/// <summary>
		/// One timer is shared by the gauge animation and the promotion delay; the END state resets
		/// it to 0 between them.
		/// </summary>
		private float m_time;

        //レベル(クラス)アップするかどうか.
		private bool m_isPromotion;
		//ダイアログ終了判定.
		public bool m_IsFinish;
		
        //次のレベルまでの必要ポイント計算フォーマット
        private string m_nextPointFormat;
		//獲得ポイント計算フォーマット
		private string m_getPointFormat;
		#endregion

		public override void Start()
		{
            base.Start();

			// Registered here and removed from the list in OnDestroy.
			BackButtonManager.Instance.AddList(gameObject, false);
			Vector3 pos = transform.localPosition;
			pos.x = 0.0f;
			pos.y = 0.0f;
			transform.localPosition = pos;
		}

		/// <summary>
		/// リーグポイントゲージを更新
		/// </summary>
		/// <param name="maxPoint">レベル(クラス)アップまでの必要なポイント.</param>
		/// <param name="getPoint">獲得ポイント.</param>
		/// <param name="currentPoint">現在のポイント.</param>
		/// <param name="result">試合結果.</param>
		public void Init(int maxPoint, int getPoint, int currentPoint, int streakCount, ArenaMatchResult.ResultType result)
		{
			SetClose(true);
			m_IsFinish = false;

			//リーグアリーナ開催期間ではないと操作できないので初期化では非表示.
            e_league.SetActive(false);
			switch (result)
			{
			case ArenaMatchResult.ResultType.WIN:
				e_ResultImage.sprite = e_WinSprite;
				break;
			case ArenaMatchResult.ResultType.DRAW:
				e_ResultImage.sprite = e_DrawSprite;
				break;
			case ArenaMatchResult.ResultType.LOSE:
				e_ResultImage.sprite = e_LoseSprite;
				break;
			}
			e_ResultImage.SetNativeSize();
            	
			// A streak of 0 or 1 hides the streak text; a streak of 3 shows the formatted count.
			if (streakCount <= 1)
			{
				e_streakCount.gameObject.SetActive(false);
			}
			else
			{
			    e_streakCount.text = TextFormatter.Format( TextDataManager.Change("MSG_ARENA_D_WINNING_STREAK"), streakCount);
			}
			m_nextPointFormat = TextDataManager.Change("MSG_ARENA_D_NEXT_CLASS_LEVEL_POINTS");
			m_getPointFormat = TextDataManager.Change("MSG_ARENA_D_GET_LEAGUE_POINTS");

            //クライアントでの表示値の決定.
			m_maxPoint = maxPoint;
			m_getPoint = getPoint;
			// updateNextPoint(0) then shows the full remaining distance and the full gain before
			// any animation.
			m_currentPoint = currentPoint;

			// 次のレベル(クラス)に必要なリーグポイント設定.
			updateNextPoint(0);
			// ゲージ表示設定
			if (maxPoint != 0)
			{
				// 0除算回避.
				updateImageGauge(currentPoint / (float)maxPoint);
			}
			else
			{
				updateImageGauge(0);
			}

			// レベルアップダイアログするか判定
			m_isPromotion = m_maxPoint <= m_currentPoint + m_getPoint;
			if (ArenaDataManager.IsTopClass())
			{
				e_streakCount.gameObject.SetActive(false);
				e_getPointText.gameObject.SetActive(false);
				e_nextPointText.gameObject.SetActive(false);
				e_gaugeBase.gameObject.SetActive(false);
				// The top class hides the streak, both point texts and the gauge, and lowers the
				// result image to y = -284 instead of -179.
				e_ResultImage.rectTransform.anchoredPosition = new Vector2(e_ResultImage.rectTransform.anchoredPosition.x, -284f);
			}
			else
			{
				e_ResultImage.rectTransform.anchoredPosition = new Vector2(e_ResultImage.rectTransform.anchoredPosition.x, -179f);
			}
			e_league.SetActive(true);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// 画像ゲージを更新.
		/// </summary>
		/// <param name="val">Value.</param>
		private void updateImageGauge(float val)
		{
			e_gaugeImg.fillAmount = val;
		}

		/// <summary>
		/// 次のレベルまであとどのくらいかを計算.
		/// </summary>
		/// <param name="getPoint">現在取得しているポイント.</param>
		private void updateNextPoint(float getPoint)
		{
			// それぞれのポイントから差分を表示
			float calcPoint = getPoint;

			// アニメーション中の場合は獲得ポイントを控除してリアルな値を表示する.
			float tmpCheckValue = m_maxPoint - m_currentPoint - calcPoint;
			// The remaining points are clamped into [0, max], and the gain text shows the part not
			// yet animated. With max 100, current 80, m_getPoint 25 and 10 animated so far, it
			// shows 10 remaining and 15 gain.
			tmpCheckValue = (tmpCheckValue > m_maxPoint) ? m_maxPoint : tmpCheckValue;
			tmpCheckValue = (tmpCheckValue < 0) ? 0 : tmpCheckValue;
			e_nextPointText.text = TextFormatter.Format( m_nextPointFormat, ((int)tmpCheckValue).ToString());
			e_getPointText.text = TextFormatter.Format( m_getPointFormat, ((int)(m_getPoint - calcPoint)).ToString());
		}

		/// <summary>
		/// アニメーション開始.
		/// </summary>
		private void startAnimation()
		{
			m_animState = AnimationState.ANIMATION_START;
		}

		public void OnClickWindow()
		{
			if (m_animState == AnimationState.NONE)
			{
				// Zero gain, or a gauge that is already full, skips the animation and finishes on
				// the first click.
				if (m_getPoint == 0 || m_currentPoint >= m_maxPoint)
				{
					m_animState = AnimationState.PROMOTION_VIEWED;
					Sound.PlayDecideSE();
					finish();
				}
				else
				{
					Sound.PlayDecideSE();
					m_animState = AnimationState.ANIMATION_START;	
				}
			}
			else if (m_animState == AnimationState.ANIMATION_RUNNING)
			{
				// アニメーションを終了させる.
				m_animState = AnimationState.ANIMATION_END;
			}
			else if (m_animState == AnimationState.ANIMATION_END)
			{
				// A click while running sets END so the next Update snaps to the final values; a
				// click in END then moves on through endProc.
				Sound.PlayDecideSE();
				endProc();
			}
			else if (m_animState == AnimationState.PROMOTION_VIEWED)
			{
				Sound.PlayDecideSE();
				finish();
			}
		}

		private void endProc()
		{
			if (m_isPromotion)
			{
				showPromotion();
			}
			else
			{
				finish();
			}
		}

		/// <summary>
		/// 昇格のメッセージを表示する.
		/// </summary>
		private void showPromotion()
		{
			// The secretary dialog gets an empty callback. Progress comes from Update, which moves
			// from PROMOTION_PREPARE to PROMOTION_VIEWED after m_promotionDelay.
			DialogManager.mInstance.CallSecretaryDialog(TextDataManager.Change("MSG_TOP_S_ADVICE"), GameStateManager.GetAssistantMessage("MSG_ARENA_S_ENABEL_PROMOTE"),
				(dialog_, result_) => { }, false, false);
			m_animState = AnimationState.PROMOTION_PREPARE;
		}

		public void OnClickPromotionOkButton()
		{
			// Clicks on the promotion button before the delay has elapsed are ignored.
			if (m_animState != AnimationState.PROMOTION_VIEWED)
			{
				return;
			}

			finish();
		}

		private void finish()
		{
			m_animState = AnimationState.ALL_END;
			m_IsFinish = true;
			Finish(0);
		}

		private void Update()
		{
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClickWindow);

			switch (m_animState)
			{
			case AnimationState.NONE:
				// 処理なし.
				break;

			case AnimationState.ANIMATION_START:
				// アニメーション開始.
				m_animState = AnimationState.ANIMATION_RUNNING;
				// The timer starts from zero one frame after START is set.
				m_time = 0;
				break;

			case AnimationState.ANIMATION_RUNNING:
				// アニメーション実行中.
				m_time += Time.deltaTime;
				if (m_time > m_duration)
				{
					// アニメーション終了.
					m_animState = AnimationState.ANIMATION_END;
					// The timer is clamped, so the last running frame shows exactly the full gain:
					// with 0.5 s duration, 0.52 becomes 0.5 and getPoint equals m_getPoint.
					m_time = m_duration;
				}

				// アニメーション処理更新.
				float getPoint = m_getPoint * (m_time / m_duration);
				// Gauge fraction traced: current 80, 12.5 points animated, max 100 gives 0.925.
				float imgGauge = (m_currentPoint + getPoint) / m_maxPoint;
					
				updateNextPoint(getPoint);
				updateImageGauge(imgGauge);
				break;

			case AnimationState.ANIMATION_END:
				// アニメーション終了.
				float fixGauge = (m_currentPoint + m_getPoint)/(float)m_maxPoint;
				updateNextPoint(m_getPoint);
				updateImageGauge(fixGauge);	
				m_time = 0;

				// With a promotion, endProc runs in the same frame and the state leaves END.
				// Without one, END stays set and re-applies the final values each frame until a
				// click.
				if(m_isPromotion)
				{
					endProc();	
				}
				break;

			case AnimationState.PROMOTION_PREPARE:
				m_time += Time.deltaTime;
				// Because END reset m_time, the 3-second delay counts from when the promotion
				// message was requested.
				if(m_time > m_promotionDelay)
				{
					m_animState = AnimationState.PROMOTION_VIEWED;	
				}
				break;
			case AnimationState.PROMOTION_VIEWED:
				break;
			}
		}

		private void OnDestroy()
		{
			// Removes the registration made in Start.
			BackButtonManager.Instance.DeleteList(gameObject);
		}
	}
}
