/*
 * Keeps a ring image over a target each frame and steps its color through eChangeInfo as the
 * ring's lifetime counts down. StartTargetRing scales the entry timings so that the last entry's
 * eTime matches the given duration, and speeds the animator to match. ColorUpdate triggers each
 * switch when the remaining time crosses a scaled threshold, then tweens toward the next color
 * through ColorHandler. The SetChangeInfo overloads replace timings or entries only when
 * eIsOverrideChangeInfo is set.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TargetRing : MonoBehaviour 
{
	[System.Serializable]
	public class ChangeInfo
	{
		public float    eTime;
		public Color    eColor = default(Color);
	}

	// リングが変化する時間とか色とか
	public ChangeInfo[] eChangeInfo;

	// リングが追従する対象
	private GameObject m_target;
	private Camera m_targetCamera;
	public RectTransform eCanvasRect;
	public Camera eUICamera;

	// リングのイメージ
	private	Image			m_image;
	// リングのアニメーター
	private	Animator		m_animator;
	// 今の色
	private	int				m_currentColor;
	// リングが使用される時間
	private	float			m_time;
	// 前の時間
	private	float			m_pre_time;
	// 使用時間に対する変化時間の割合
	private float			m_rate;
	// リングの最初のアニメ時間
	private float			m_anim_time	= 1.0f;
	// 変更情報を外部から上書きできるかどうか
	public bool				eIsOverrideChangeInfo	= true;

	public float			eLastColorChangeRate	= 1.0f;

	private	RectTransform	m_rect;

	private RectTransform	mRect
	{
		get
		{
			if( m_rect == null )
			{
				m_rect	= this.gameObject.GetComponent<RectTransform>();
			}
			return m_rect;
		}
	}


	/// <summary>
	/// Index of the last entry; 0 when there is no array.
	/// </summary>
	private int m_last_id
	{
		get
		{
			if(eChangeInfo == null) { return 0; }
			return eChangeInfo.Length - 1; 
		}
	}

	void Awake()
	{
		m_animator	= this.gameObject.GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () 
	{
		SetImage();
		m_anim_time	= 1.0f;
	}

	
	// Update is called once per frame
	void Update () 
	{
		update();
	}

	void update()
	{
		LookTo();
		ColorUpdate();
	}

	void LookTo()
	{
		if( m_target != null )
		{
			if( m_targetCamera != null )
			{
				Vector3 view = m_targetCamera.WorldToViewportPoint(m_target.transform.position);
				// Maps viewport 0..1 to canvas units centred on the middle. For example, viewport
				// x 0.75 on an 800-wide canvas gives x 200.
				Vector2 disp = new Vector2(((view.x - 0.5f) * eCanvasRect.sizeDelta.x), ((view.y - 0.5f) * eCanvasRect.sizeDelta.y));
				mRect.anchoredPosition = disp;
			}
			else
			{
				this.gameObject.transform.localPosition = m_target.transform.localPosition;
			}
		}
	}

	void ColorUpdate()
	{
		// Stops once the last color has been reached.
		if( m_currentColor >= m_last_id ) { return; }

		m_time		-= Time.deltaTime;
		var t_timing	= eChangeInfo[m_last_id].eTime;

		// Trace with eTimes [1,3,4] and _time 8 (rate 2): on the first frame the threshold is 8,
		// so color 1 is tweened over 2 s. The next threshold is (4-1)*2=6, reached 2 s in, and
		// color 2 is tweened over 4 s times eLastColorChangeRate.
		var timing		= (t_timing - m_pre_time) * m_rate;
		if( m_time <= timing )
		{
			// 次が最終の時は割合を使用する
			float t = (eChangeInfo[m_currentColor].eTime - m_pre_time) * m_rate;
			if( m_currentColor + 1 == m_last_id )
			{
				t *= eLastColorChangeRate;
			}
			// Subtracts how far this frame overshot the threshold, so tweens stay aligned with the
			// countdown.
			t	+= m_time - timing;
			m_pre_time	= eChangeInfo[m_currentColor].eTime;
			m_currentColor++;

			if( m_image != null )
			{
				// Stops the previous color tween so that two do not write to the image at once.
				iTween.Stop( gameObject );
				iTween.ValueTo( this.gameObject, iTween.Hash(
					"from", m_image.color,
					"to"  , eChangeInfo[m_currentColor].eColor,
					"time", t,
					"onupdate", "ColorHandler"
				));
			}
		}
	}

	void ColorHandler( Color _col )
	{
		if( this.gameObject.activeSelf )
		{
			m_image.color = _col;
		}
	}

	// リングの時間をセットする
	public	void	SetChangeInfo( float[] _timing, int _length )
	{
		if( _timing == null || eChangeInfo == null )	{ return; }
		if( !eIsOverrideChangeInfo )	{ return; }
		
		int	num	= _length;
		int	eInfo_num	= eChangeInfo.Length;
		// Copies only the first min(_length, entry count) timings; the colors are left unchanged.
		if( eInfo_num > num )	eInfo_num	= num;
		for( int i = 0; i < eInfo_num; ++i )
		{
			eChangeInfo[i].eTime	= _timing[i];
		}
	}
	public	void	SetChangeInfo( List<float> _timing )
	{
		if( _timing == null || eChangeInfo == null )	{ return; }
		if( !eIsOverrideChangeInfo )	{ return; }

		int	num	= _timing.Count;
		int	eInfo_num	= eChangeInfo.Length;
		if( eInfo_num > num )	eInfo_num	= num;
		for( int i = 0; i < eInfo_num; ++i )
		{
			eChangeInfo[i].eTime	= _timing[i];
		}
	}
	public	void	SetChangeInfo( List<ChangeInfo> _info )
	{
		if( _info == null )	{ return; }
		if( !eIsOverrideChangeInfo )	{ return; }
		
		// Replaces the whole array, including its colors and length.
		eChangeInfo	= _info.ToArray();
	}

	// リングの始動
	public	void	StartTargetRing( GameObject _target, float _time, Camera _target_camera = null)
	{
		if( _target == null ||
			eChangeInfo		== null )
		{ return; }

		m_target		= _target;
		m_targetCamera	= _target_camera;

		// ここから動きの変化を開始
		m_currentColor	= 0;
		m_time			= _time;
		m_pre_time		= 0;
		var t_timing	= eChangeInfo[ m_last_id ].eTime;
		// Scales eTimes to seconds; for example, a last eTime of 4 and a _time of 8 give 2. A
		// _time of zero or less keeps the raw eTimes.
		m_rate			= _time > 0.0f ? (_time / t_timing) : 1.0f;

		this.gameObject.SetActive(true);
		
		// Stretches the 1-second start animation over the ring's lifetime; 4 s gives a speed of
		// 0.25.
		m_animator.speed	= this.m_time > 0.0f ? this.m_anim_time / this.m_time : 1.0f;
		if(m_image == null)
		{
			SetImage();
		}
		if( m_image != null )
		{
			m_image.color		= eChangeInfo[ m_currentColor ].eColor;
		}

		// Positions and checks the color at once, so the ring is placed correctly before its first
		// Update.
		update();
	}

	// リングの終了
	public	void	EndTargetRing()
	{
		this.gameObject.SetActive(false);
	}

	public void	Reset()
	{
		SetImage();
	}

	// リングのイメージを決める
	void	SetImage()
	{
		if(m_image == null)
		{
			// A child named Circle takes priority over the ring's own Image.
			var uf = this.gameObject.transform.Find("Circle");
			if(uf != null)
			{
				m_image = uf.gameObject.GetComponent<Image>();
			}
			else
			{
				m_image = this.gameObject.GetComponent<Image>();
			}
		}
	}
}
