/*
 * Adds a gauge to the formatted point: on each tween update the gauge gets the displayed point
 * divided by eMaxPoint, clamped to 0..1, so 250 of 1000 gives 0.25. Init stores the format and
 * maximum before the base Init shows the point. Achive reports the gauge's AchieveState, or 0
 * without a gauge.
 */
using UnityEngine;

namespace MiniGame
{
	public class ScorePoint : PointWithFormat
	{
		// ゲージ
		public Gauge	eGauge;
		public	int		eMaxPoint	= 1000;

		protected float	m_gaugeVal;

		public int		Achive
		{
			get
			{
				int		result;
				if( eGauge != null )
				{
					result	= eGauge.AchieveState;
				}
				else
				{
					result	= 0;
				}
				return result;
			}
		}

		protected override void start()
		{
			base.start();
			if( eGauge != null )
			{
				eGauge.Reset();
			}
		}

		// 初期化
		public virtual void Init( int _point, string _format = null, int _max_point = 0 )
		{
			// A null _format clears eFormat, so SetText then shows the bare number.
			eFormat	= _format;
			// Zero means "use the inspector maximum"; the result is stored for the gauge.
			if( _max_point == 0 )
			{
				_max_point	= eMaxPoint;
			}
			eMaxPoint	= _max_point;
				
			base.Init( _point );
		}

		// 更新
		protected override void UpdateHandler( float _val ) 
		{
			base.UpdateHandler( _val );

			// The gauge follows the animated value, not the final total, so it fills along with
			// the count-up.
			m_gaugeVal	= Mathf.Clamp( (float)m_showPoint / (float)eMaxPoint, 0.0f, 1.0f );
			if( eGauge != null )
			{
				eGauge.SetVal( m_gaugeVal );
			}
		}

		// リセット
		public override void Reset()
		{
			base.Reset();
			m_gaugeVal	= 0.0f;
			if( eGauge != null )
			{
				eGauge.Reset();
			}
		}
	}
}
