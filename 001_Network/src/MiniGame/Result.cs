/*
 * Runs a mini-game result screen as a per-frame state machine. Init starts the score and total
 * tweens and works out the grade and which award rows were already or newly cleared. Update waits
 * for both tweens, shows the grade effect for eGradeShowTime, and then a coroutine scrolls to and
 * animates each new clear before the OK button appears. OnClickOk leads to an award dialog when
 * there are winnings, then to a continue dialog. Each dialog callback first checks whether the
 * daily schedule has changed, and if it has, a notice dialog ends the screen. Callers poll IsEnd
 * and IsContinue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace MiniGame
{
	public class Result : MonoBehaviour
	{
		// ポイント
		public Point		eTotal;
		public Point		eScore;

		// グレードエフェクト
		public GradeEffectManage eEffect;

		public Button eOkButton;

		/// <summary>
		/// Both flags stay false until the END state is reached.
		/// </summary>
		private bool m_end;
		/// <summary>
		/// ルーレットにもどるかどうか.
		/// </summary>
		private	bool m_continue;
		/// <summary>
		/// 0時またいでいるかどうか.
		/// </summary>
		private	bool m_dayChange;
		public bool IsEnd()
		{
			return m_end;
		}
		public bool IsContinue()
		{
			return m_continue;
		}

		private enum State
		{
			SCORE,
			GRADE,
			CLEARLIST,
			WAIT,
			AWARD,
			CONTINUE,
			END,
			ALL
		};

		private State			m_state;
		private AwardCalculator.Award	m_grade;

		private float			m_time;
		[Range(0.5f, 10)]
		public float			eGradeShowTime;

		private List<int>		m_newClearId	= new List<int>();
		public float			eScrollMoveTime	= 0.1f;
		public float			eClearIconShowTime = 0.5f;


		public DailyAwardList		eAwardList;

		private	ScrollRect			m_scrollRect;
		private	GameObject			m_scrollContent;

		private	bool				m_showClearEnd;
		private List<ResultBonus>	m_resultBonus;
		private List<GetItem>		m_getItem;
		private	DailyTrainingScheduleData	m_trainingData;

		// リザルト初期化
		public void Init( int _score, int _max_score, int _total, bool _dayChange, List<ResultBonus> _bonus, List<GetItem> _item)
		{
			eTotal.gameObject.SetActive(true);
			eScore.gameObject.SetActive(true);
			eEffect.gameObject.SetActive(true);
			eOkButton.gameObject.SetActive(false);
			// AddPoint adds to whatever the points already hold, so the values start from zero
			// only if Reset ran first.
			eTotal.AddPoint( _total );
			eScore.AddPoint( _score );
			m_end = false;
			m_continue = false;
			m_dayChange	= _dayChange;
			m_showClearEnd = false;
			m_state = State.SCORE;

			// デイリーチャレンジデータ読み込んでいなかったらここで読む。
			if (DataBase.ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.Count == 0)
			{
				DataBase.ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.Instance.Load( -1 );
			}

			// m_trainingData is set only here; without eAwardList it stays null, so checkGrade
			// leaves m_grade as it was and IsChangedSchedule treats the schedule as changed.
			if(eAwardList != null) {
				eAwardList.e_NowScore = _max_score;
				eAwardList.e_TotalScore = _total;
				m_scrollRect = eAwardList.e_ScrollRect;
				m_scrollContent = eAwardList.e_ViewObject;
				eAwardList.BuidPrizeList();
				m_trainingData = eAwardList.TrainingData;
			}

			// 獲得物
			if( _bonus != null ) { m_resultBonus = new List<ResultBonus>(_bonus); }
			if( _item != null ) { m_getItem = new List<GetItem>(_item); }

			// checkGrade reads eScore.mPoint, which AddPoint has already set to the final score,
			// so the grade is known before the animation ends.
			checkGrade();
			checkClear();
			checkNewClear();

		}

		private	void Exit()
		{
			if( DataBase.ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.IsExistInstance )
			{
				DataBase.ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>.Instance.Reset();
			}
		}

		// Update is called once per frame
		void Update()
		{
			switch( m_state )
			{
				// スコア更新中
				case State.SCORE:
					// m_grade is cast straight to the effect's grade enum.
					if( eTotal.AnimEnd && eScore.AnimEnd )
					{
						eEffect.StartEffect( (TrainingCommon.TrainingDefine.Grade)m_grade );
						m_state = State.GRADE;
						m_time = eGradeShowTime;
					}
					break;
				// グレード表示中
				case State.GRADE:
					ProcGrade();
					break;
				// クリアアニメ中
				case State.CLEARLIST:
					ProcClear();
					break;
				// 終了待機中
				case State.WAIT:
					break;
				// 景品処理中
				case State.AWARD:
					ProcAward();
					break;
				// 続けるか確認中
				case State.CONTINUE:
					ProcContinue();
					break;
				// 終了
				case State.END:
				default:
					break;
			}
		}

		// グレード表示中処理
		private void	ProcGrade()
		{
			// Counts down eGradeShowTime in real frame time, then starts the clear animations.
			m_time	-= Time.deltaTime;
			if( m_time < 0 )
			{
				StartCoroutine(showDailyClearFlag());
				m_state = State.CLEARLIST;
			}
		}

		// クリアアニメ中処理
		private void	ProcClear()
		{
			// m_showClearEnd is set by the showDailyClearFlag coroutine; the OK button stays
			// hidden until then.
			if( m_showClearEnd )
			{
				m_state = State.WAIT;
				eOkButton.gameObject.SetActive( true);
			}
		}

		// 景品処理中処理
		private void	ProcAward()
		{
			// Runs every frame while the state is AWARD, so the dialog opens only when none is
			// showing; the state changes only in the callback.
			if( !DialogManager.mInstance.IsExistDialogAll )
			{
				string msg = "MSG_DAILY_D_AWARD";
				List<AwardPanel.ITEM_PARAM> items = new List<AwardPanel.ITEM_PARAM>();

				// リストにセットする
				if( this.m_resultBonus != null )
				{
					// Bonus items come first, followed by the obtained items, all flattened into
					// one array for the dialog.
					foreach ( var result in this.m_resultBonus )
					{
						foreach ( var item in result.result_bonus_items )
						{
							var itemParam = new AwardPanel.ITEM_PARAM ();
							itemParam.target_type = item.target_type;
							itemParam.target_value = item.target_value;
							itemParam.cnt = item.cnt;
							items.Add ( itemParam );
						}
					}
				}

				if( this.m_getItem != null )
				{
					foreach ( var getItem in this.m_getItem )
					{
						var itemParam = new AwardPanel.ITEM_PARAM ();
						itemParam.target_type = getItem.target_type;
						itemParam.target_value = getItem.target_value;
						itemParam.cnt = getItem.cnt;
						items.Add ( itemParam );
					}
				}

				DialogManager.mInstance.CallAwardDialog (
					TextDataManager.Change("MSG_AWARD_T_TITLE"),
					TextDataManager.Change(msg),
					items.ToArray (),
					delegate(Dialog dialog, int result)
					{
						// When the schedule has changed, the notice dialog opened by
						// IsChangedSchedule ends the screen through its own callback.
						if( !IsChangedSchedule() )
						{
							m_state = State.CONTINUE;
						}
					}
				);
			}
		}

		void ProcContinue()
		{
			if( !DialogManager.mInstance.IsExistDialogAll )
			{
				string msg = "MSG_DAILY_D_CONTINUE";
				DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change(msg),//"続けて遊びますか？"
					BaseDialog.ButtonType.YesNoClose,
					delegate( Dialog dialog, int result )
					{
						// A result of 1 is Yes; any other result ends the screen. On Yes with a
						// changed schedule, m_continue stays false and the notice callback sets
						// m_end.
						if( result == 1 )
						{
							if( !IsChangedSchedule() )
							{
								m_continue = true;
							}
						}
						else
						{
							// 終了するので片付け
							Exit();
							m_end = true;
						}
						m_state = State.END;
					} );
			}
		}

		private void	ChangedScheduleDialog()
		{
			string msg = "MSG_DAILY_D_SCHEDULEUPDATE";
			DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change(msg),
				BaseDialog.ButtonType.Ok,
				delegate( Dialog dialog, int result )
				{
					m_end = true;
					m_state = State.END;
				} );
		}

		/// <summary>
		/// Treats the schedule as changed when midnight was crossed, when the current time is
		/// outside the training data's window, or when there is no training data; in each case it
		/// also opens the notice dialog.
		/// </summary>
		private bool IsChangedSchedule()
		{
			bool	is_changed = false;
			// 0時またいだ
			if( m_dayChange )
			{
				is_changed = true;
			}
			else if( m_trainingData != null )
			{
				// 現在のフラグが今使ってるフラグと違う→時間またがってる
				if( !GameStateManager.IsWithinTheTime( m_trainingData.time_zone_type, m_trainingData.start_at, m_trainingData.end_at ) )
				{
					is_changed = true;
				}
			}
			else
			{
				// トレーニングデータがない
				is_changed = true;
			}

			if( is_changed )
			{
				ChangedScheduleDialog();
			}
			return	is_changed;
		}

		/// <summary>
		/// グレードチェック
		/// </summary>
		private	void	checkGrade()
		{
			// Silver beats bronze whatever the list order. For example, with bronze at 100, silver
			// at 300 and a score of 250, the grade is BRONZE. With no training data, m_grade is
			// not touched.
			if( m_trainingData != null )
			{
				bool	is_arive_silver = false;
				bool	is_arive_bronze = false;
				for( int i = 0; i < m_trainingData.m_AwardDataList.Count; ++i )
				{
					DailyTrainingAward.AwardType	award_type	= (DailyTrainingAward.AwardType)m_trainingData.m_AwardDataList[i].daily_training_award_type;
					int	point	= m_trainingData.m_AwardDataList[i].point_cnt;
					if( award_type == DailyTrainingAward.AwardType.SILVER )
					{
						if( eScore.mPoint >= point )
						{
							is_arive_silver = true;
						}
					}
					if( award_type == DailyTrainingAward.AwardType.BRONZE )
					{
						if( eScore.mPoint >= point )
						{
							is_arive_bronze = true;
						}
					}
				}

				m_grade	= AwardCalculator.Award.NONE;
				if( is_arive_silver )
				{
					m_grade	= AwardCalculator.Award.SILVER;
				}
				else if( is_arive_bronze )
				{
					m_grade	= AwardCalculator.Award.BRONZE;
				}
			}
		}

		/// <summary>
		/// クリアチェック
		/// </summary>
		private void	checkClear()
		{
			if( m_trainingData != null )
			{
				for( int i = 0; i < m_trainingData.m_AwardDataList.Count; ++i )
				{
					var	award_type	= m_trainingData.m_AwardDataList[i].daily_training_award_type;
					// Award types 1 to 7 map to clear flags 0 to 6; already-cleared rows are shown
					// as cleared without animation.
					if (award_type > 0 && award_type <= 7) 
					{
						if (GameStateManager.mDailyTrainingClearFlag [award_type - 1] == true) 
						{
							if(eAwardList)
							{
								eAwardList.ClearDisp(i, true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 今クリアーしたものチェック
		/// </summary>
		private	bool	checkNewClear()
		{
			bool result = false;
			if( m_resultBonus != null && m_trainingData != null )
			{
				// For each bonus, only the first row with a matching award type is recorded, in
				// bonus order. Two bonuses of the same type record the same row twice.
				foreach( var res in m_resultBonus )
				{
					int		award_type	= res.daily_training_award_type;
					for( int i = 0; i < m_trainingData.m_AwardDataList.Count; ++i )
					{
						var	id	= m_trainingData.m_AwardDataList[i].daily_training_award_type;
						if( award_type == id )
						{
							m_newClearId.Add(i);
							if(eAwardList)
							{
								eAwardList.ClearDisp(i, false);
							}
							result = true;
							break;
						}

					}
				}
			}
			return result;
		}

		/// <summary>
		/// Plays each new clear one after another; with an empty list the flag is set at once.
		/// </summary>
		IEnumerator showDailyClearFlag()
		{
			foreach (var id in m_newClearId)
			{
				yield return StartCoroutine(showDailyClearFlag(id));
			}
			m_showClearEnd = true;
		}

		IEnumerator showDailyClearFlag(int _id)
		{
			yield return StartCoroutine(applyScroll(_id));

			if(eAwardList)
			{
				eAwardList.StartClearAnim (_id);
			}
			yield return new WaitForSeconds(eClearIconShowTime);
		}

		/// <summary>
		/// 該当の受賞リストを表示最大限までスクロールさせるように制御.
		/// </summary>
		/// <returns>The scroll.</returns>
		/// <param name="_id">Award index.</param>
		IEnumerator applyScroll(int _id) 
		{
			if (m_scrollRect != null && m_scrollContent != null)
			{
				var		award_list_num	= eAwardList.PrizeNum;
				// With three rows or fewer no scrolling is done.
				if( award_list_num > 3 )
				{
					// スクロールウィンドウと
					var	scrol_window	= m_scrollRect.transform.gameObject.GetComponent<RectTransform>();
					var fWindowSize		= scrol_window.sizeDelta.y;

					// リスト全部
					var	vContent		= m_scrollContent.gameObject.GetComponent<RectTransform>();
					var fContentPos		= vContent.localPosition.y;
					var fContentSize	= vContent.sizeDelta.y;

					// 対象は何分にあるか
					var fNowDischarge	= _id / (float)award_list_num;
					var fNextDischarge	= (_id + 1) / (float)award_list_num;

					var fNowBase		= fContentSize * fNowDischarge;
					var fNextBase		= fContentSize * fNextDischarge;

					if( fContentPos < fNowBase && fContentPos + fWindowSize > fNextBase )
					{
						// 見えてるならスルー
					}
					else
					{
						yield return StartCoroutine(setScrollPoint(fNextBase - fWindowSize));
					}
				}
			}
		}
		/// <summary>
		/// スクロールを引数の値まで動かす.
		/// </summary>
		/// <returns>The scroll point.</returns>
		/// <param name="_next">値、上が0で下に行くほどfContentSize.</param>
		IEnumerator setScrollPoint(float _next)
		{
			// Interpolates linearly from the current y to _next over eScrollMoveTime, yielding
			// once per frame. The rate is clamped to 1, so the last step lands exactly on _next.
			var fTimer = Time.timeSinceLevelLoad;
			float fDiffTime = 0;
			float fRate = fDiffTime / eScrollMoveTime;

			RectTransform vContent = m_scrollContent.gameObject.GetComponent<RectTransform>();
			float fBase = vContent.localPosition.y;
			float fCalc = _next - fBase;
			while(fRate < 1f)
			{
				fDiffTime		= Time.timeSinceLevelLoad - fTimer;
				fRate = (fDiffTime / eScrollMoveTime);
				if(fRate > 1f) fRate = 1f;
				// 補間
				var f = fBase + fCalc * fRate;
				var pos = (Vector2)vContent.localPosition;
				pos.y = f;
				vContent.localPosition = pos;
				yield return false;
			}
			yield return true;
		}

		public void	Reset()
		{
			eScore.Reset();
			eTotal.Reset();
			eEffect.ResetEffect( (TrainingCommon.TrainingDefine.Grade)AwardCalculator.Award.MAX );
			if( m_resultBonus != null )
			{
				m_resultBonus.Clear();
				m_resultBonus	= null;
			}
			if( m_getItem != null )
			{
				m_getItem.Clear();
				m_getItem		= null;
			}
			m_trainingData	= null;
			m_newClearId.Clear();

			if(eAwardList!=null){
				eAwardList.DeletePrizeList();
			}

		}

		public void OnClickOk()
		{
			Sound.PlayDecideSE();
			// Any bonus or obtained item routes through the award dialog before the continue
			// question.
			if( ( m_resultBonus != null && m_resultBonus.Count > 0 ) ||
				( m_getItem != null && m_getItem.Count > 0 )
				)
			{
				m_state = State.AWARD;
			}
			else
			{
				m_state = State.CONTINUE;
			}
		}
	}
}
