/*
 * Counts down from the time given to Init while measuring is on, stopping at zero, and redraws its
 * texts every frame whether measuring or not. The value is shown as whole seconds in eMinuteText
 * and hundredths in eSecondText. All parts turn red below eRedZone. Reset restores the Init time
 * and stops measuring.
 */
using UnityEngine;

using UnityEngine.UI;

namespace MiniGame
{
	public class Timer : MonoBehaviour
	{

		//　秒
		public Text		eMinuteText;
		public Text		eSecondText;
		// コロン(赤くするために追加)
		public Image	eCoron;
		// 赤になる秒
		public float	eRedZone = 10;

		private bool	m_measure;
		private float	m_timer;
		private	float	m_time;

		public void Init( float _time )
		{
			m_timer = _time;
			m_time	= _time;
		}

		// 時間切れどうか
		public bool IsTimeUp()
		{
			return ( m_timer <= 0 ) ? true : false;
		}

		// 更新
		public void Update()
		{
			float delta = Time.deltaTime;
			if( m_measure && m_timer > 0 )
			{
				m_timer	-= delta;
				// マイナスになったら0にして止める
				if( m_timer <= 0 )
				{
					m_timer = 0;
				}
			}

			Color color = Color.white;
			// The red check uses the remaining time, so a stopped timer below eRedZone stays red.
			if( m_timer < eRedZone )
			{
				color = Color.red;
			}

			// Rounds up to hundredths. For example, 12.345 gives 1235, which is shown as 12 and
			// 35.
			int		time	= (int)Mathf.Ceil( m_timer * 100);
			int		min		= time / 100;
			int		sec		= time % 100;
			string	format	= TextDataManager.Change( "MSG_MINIGAME_T_TIMENUM" );
			if( eMinuteText != null )
			{
				eMinuteText.text	= StringUtil.Format( format, min.ToString() );
				eMinuteText.color	= color;
			}
			if( eSecondText != null )
			{
				format	= TextDataManager.Change( "MSG_MINIGAME_T_TIMENUM_SECOND" );
				eSecondText.text	= StringUtil.Format( format, sec );
				eSecondText.color	= color;
			}

			if( eCoron != null )
			{
				eCoron.color	= color;
			}
		}

		// リセット
		public void Reset()
		{
			m_measure	= false;
			m_timer		= m_time;
		}

		// 計測開始
		public void MeasureStart()
		{
			m_measure	= true;
		}

		// 計測終了
		public void MeasureStop()
		{
			m_measure	= false;
		}

	}
}
