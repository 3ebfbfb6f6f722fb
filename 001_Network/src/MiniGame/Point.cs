/*
 * Keeps a true point total alongside a displayed value and animates the display toward the total.
 * AddPoint updates the true total at once and starts an iTween value tween, whose per-frame
 * callback rewrites the text until it reaches that total and sets AnimEnd. Subclasses override
 * SetText, SetPoint, start and UpdateHandler to change formatting or add a gauge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
	public class Point : MonoBehaviour
	{
		// 見た目のポイント
		public Text ePointText;

		// PointUpアニメ終了フラグ
		private bool m_animEnd;
		public bool AnimEnd{ get {return m_animEnd; } }
		// 本来のポイント
		protected int m_point;
		// 表示用ポイント
		protected int m_showPoint;
		public int mPoint{ get { return m_point; } }

		// ポイントが実際に加算されるまでの時間(小さすぎると一瞬で終わる)
		public float eTime = 0.5f;

		// 表示更新
		protected virtual void SetText( string _text )
		{
			if( ePointText != null )
			{
				ePointText.text = _text;
			}
		}

		// 表示更新
		protected virtual void SetPoint( int _point )
		{
			SetText( _point.ToString() );
		}

		// Use this for initialization
		void Start()
		{
			start();
		}

		protected virtual void start()
		{
			SetPoint( m_point );
		}

		// 初期化
		public void Init( int _point, string _non_point = null )
		{
			// A non-null _non_point replaces the text only; m_point and m_showPoint keep their old
			// values.
			if( _non_point == null )
			{
				m_point = _point;
				m_showPoint = _point;
				SetPoint( m_point );
			}
			else
			{
				SetText( _non_point );
			}
		}

		// ポイント追加
		public	void AddPoint( int _add )
		{
			int	v	= m_point + _add;
			// iTween calls UpdateHandler by name each frame with the eased value, so a subclass
			// override of that method receives it; eTime is the tween length in seconds.
			iTween.ValueTo( gameObject, iTween.Hash( "from", m_point, "to", v,"time", eTime, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateHandler" ) );
			// m_point holds the final total before the animation starts, so mPoint reads the final
			// score straight away.
			m_point = v;
			m_animEnd = false;
		}

		// 更新
		protected virtual void UpdateHandler( float _val ) 
		{
			m_showPoint = (int)_val;
			SetPoint( m_showPoint );
			// AnimEnd turns true only when the truncated tween value equals the new total.
			if( m_showPoint == m_point )
			{
				m_animEnd = true;
			}
		}

		// リセット
		public virtual void Reset()
		{
			m_point = 0;
			m_showPoint = 0;
			SetPoint( m_point );
		}
	}
}
