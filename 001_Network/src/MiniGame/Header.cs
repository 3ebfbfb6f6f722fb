/*
 * Groups a minigame's on-screen widgets (score, total, grade point, life, timer and item remaining
 * time) and passes calls on to each widget that is assigned. Init must run first: it stores
 * whether lives are used and picks which widgets are shown. AddScorePoint updates only the score
 * and total widgets that are active. IsGameOver asks Life when lives are used and Timer otherwise.
 * Reset clears the per-round widgets, and clears the total only on a day change.
 */
using UnityEngine;

namespace MiniGame
{
	public class Header : MonoBehaviour {
		public ScorePoint eTotal;
		public ScorePoint eScore;
		public GradePoint ePoint;
		public Life eLife;
		public Timer eTimer;
		public ItemRemainingTime e_ItemRemainingTime;

		private bool m_useLife;

		public int Score { get{ if(eScore != null) return eScore.mPoint; return 0; } }
		public int Total { get{ if(eTotal != null) return eTotal.mPoint; return 0; } }

		/// <summary>
		/// Clamps the score widget's Achive value into 0..2 before casting it to Award, so 5
		/// becomes 2 and -1 becomes 0.
		/// </summary>
		public AwardCalculator.Award Achive { get { 
				int achive = eScore.Achive;
				if(achive < 0) achive = 0;
				else if(achive > 2) achive = 2;
				return (AwardCalculator.Award)achive;
			} }

		#region Init
		//! 初期化
		public void Init(int _init_total, bool _timerRole, float _time, bool _useTotal, bool _useLife=true){
			m_useLife = _useLife;
			if(eScore != null){
				PointWithFormat format = eScore;
				if(format != null)
					format.InitFormat(TextDataManager.Change("MSG_MINIGAME_T_SCORENUM"));
				eScore.Init(0, null, 0);
			}
			// トータルスコア.
			if(eTotal != null){
				// With the total in use, the item remaining-time widget is hidden. Otherwise the
				// total is hidden and the remaining-time widget can take its place.
				if(_useTotal){
					PointWithFormat format = eTotal;
					if(format != null)
						format.InitFormat(TextDataManager.Change("MSG_MINIGAME_T_TOTALSCORENUM"));
					eTotal.gameObject.SetActive(true);
					eTotal.Init(_init_total, null, 0);
					if(e_ItemRemainingTime != null)
						e_ItemRemainingTime.gameObject.SetActive(false);
				}
				else{
					eTotal.gameObject.SetActive(false);

					// 経験値アイテムか持っている場合、残りの有効期限を表示
					bool expUp = false;
					string timeString = string.Empty;
					// The club experience item is checked first, and the guild point item only
					// when that fails, so at most one expiry time is shown.
					if (GameStateManager.mUserData.mValue.club_exp_item_id > 0 && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.club_exp_up_time))
					{
						// 有効期間内
						expUp = true;
						timeString = GameStateManager.mUserData.mValue.club_exp_up_time;
					}
					else if (GameStateManager.mUserData.mValue.guild_point_item_id > 0 && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.guild_point_up_time))
					{
						// 有効期間内
						expUp = true;
						timeString = GameStateManager.mUserData.mValue.guild_point_up_time;
					}

					if (e_ItemRemainingTime != null && expUp)
					{
						e_ItemRemainingTime.gameObject.SetActive(true);
						e_ItemRemainingTime.SetRemainingTime(0, timeString);
					}
					else if (e_ItemRemainingTime != null)
					{
						e_ItemRemainingTime.gameObject.SetActive(false);
					}
				}
			}
			// ライフ.
			if(eLife != null){
				// Life also gets the timer role, so in timer mode it ends the game by time rather
				// than by count.
				eLife.gameObject.SetActive(m_useLife);
				if(m_useLife){
					eLife.Init(_timerRole, _time);
				}
			}
			// タイマー.
			if(eTimer != null){
				if(_timerRole){
					eTimer.gameObject.SetActive(true);
					eTimer.Init(_time);
				}
				else{
					eTimer.gameObject.SetActive(false);
				}
			}
			if(ePoint != null){
				ePoint.Init();
				// The grade point stays hidden until StartGradePoint shows it.
				ePoint.gameObject.SetActive(false);
			}
		}
		#endregion
		
		#region AddPoint
		private int m_score;
		//! スコアを加点
		public void AddScorePoint(int _point, float _multi){
			// m_score adds the raw point without the multiplier, while the widgets get the product
			// truncated to int, e.g. 15 * 1.5 = 22.5 gives 22.
			m_score += _point;
			int pt = (int)(_point * _multi);
			// Hidden widgets are skipped, so the total does not grow when Init turned it off.
			if(eScore != null && eScore.gameObject.activeSelf)
				eScore.AddPoint(pt);
			if(eTotal != null && eTotal.gameObject.activeSelf)
				eTotal.AddPoint(pt);
		}
		#endregion
		
		#region GradePoint
		//! グレードポイント
		public void StartGradePoint(int _point, float _multi){
			// ポイント加算
			int pt = (int)(_point * _multi);
			if(ePoint != null){
				ePoint.SetPoint(pt);
				ePoint.gameObject.SetActive(true);
			}
		}
		//! グレードポイントリセット
		public void ResetGradePoint(){
			if(ePoint != null)
				ePoint.gameObject.SetActive(false);
		}
		#endregion
		
		#region Life
		//! GameOver条件
		public bool IsGameOver(){
			if(m_useLife){
				return eLife.IsGameOver();
			}
			else{
				return eTimer.IsTimeUp();	
			}
		}
		//! ライフ追加
		public void AddLife(int _add){
			if(eLife != null)
				eLife.AddLife(_add);
		}
		//! Life初期設定
		public void SetLife(int _num){
			if(eLife != null)
				eLife.SetLife(_num);
		}
		#endregion
		#region Timer
		//! タイムアップ条件
		public bool IsTimeUp(){
			if(eTimer != null){
				return eTimer.IsTimeUp();
			}
			// With no timer assigned, time counts as already up.
			return true;
		}
		public void TimerStart(){
			if(eTimer != null){
				eTimer.MeasureStart();
			}
		}
		public void TimerStop(){
			if(eTimer != null){
				eTimer.MeasureStop();
			}
		}
		#endregion
		
		#region Reset
		//! リセット
		public void Reset(bool _day_change){
			m_score = 0;
			if(ePoint != null)
				ePoint.Reset();
			if(eTimer != null)
				eTimer.Reset();
			if(eLife != null)
				eLife.Reset();
			if(eScore != null)
				eScore.Reset();
			// The total carries over between rounds unless the day has changed.
			if(eTotal != null && _day_change)
				eTotal.Reset();
		}
		#endregion
	}
}
