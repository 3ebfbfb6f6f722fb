/*
 * Drives a full-screen fade by setting the alpha of a black colour on e_Image each frame.
 * FadeStart records the type, the duration and a start time in real time, which ignores
 * Time.timeScale, and then activates e_FaderObject. Update turns elapsed time over duration into
 * alpha and changes state once that ratio reaches 1. A fade-out then stays in FADE_OUT_END at full
 * alpha until another call, while a fade-in ends in FADE_NONE, which deactivates the object.
 * FadeChange sets the state directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フェードベース
/// </summary>
public class FaderBase : MonoBehaviour
{
	/// @brief フェードの状態
	public enum State
	{
		FADE_NONE,					//!< 非フェード中
		FADE_IN,					//!< フェードイン中
		FADE_OUT,					//!< フェードアウト中
		FADE_OUT_END,				//!< フェードアウト終了とホールド中
		FADE_HOLD,					//!< フェード即描画ホールド
		FADE_IN_ALPHA_MAX			//!< デカイ前提の
	}

	private static readonly float m_alphaMin = 0.0f;						//!< フェード時のアルファ最小値
	private static readonly float m_alphaMax = 1.0f;						//!< フェード時のアルファ最大値

	public GameObject e_FaderObject = null;								//!< エディタ用　中身のチェックをする際に使用

	public Image e_Image = null;										//!< エディタ用　中身のチェックをする際に使用

	public Camera e_Camera = null;										//!< エディタ用　中身のチェックをする際に使用

	protected float m_alpha = m_alphaMax;								//!< フェードの現在のアルファ値
	protected Color m_color = new Color( 0.0f, 0.0f, 0.0f, m_alphaMax );	//!< フェードの現在の色

	protected State m_state = State.FADE_NONE;							//!< フェードの内部的なステート

	protected float m_fadeSec = 0.0f;									//!< 実際にフェードにかかる時間（秒）

	protected float m_startTime = 0.0f;									//!< 実際にフェードが始まった時間（秒）

	void Awake()
	{
		// The image, camera and fader object must all be assigned in the prefab; otherwise this
		// component removes itself.
		if ( e_Image == null || e_Camera == null || e_FaderObject == null )
		{
			Destroy( this );
			return;
		}

		m_alpha = m_alphaMax;
		m_state = State.FADE_NONE;
		m_fadeSec = 0.0f;
		m_startTime = 0.0f;

		e_FaderObject.SetActive( false );
	}

	void Update()
	{
		// The fraction of the fade that is done: 0.125 s into a 0.25 s fade gives 0.5.
		float diffTime = ( Time.realtimeSinceStartup - m_startTime ) / m_fadeSec;

		switch ( m_state )
		{
		case State.FADE_NONE:
			//GameObjectを丸ごと非アクティブにして負担を減らす
			e_FaderObject.SetActive( false );
			break;

		case State.FADE_IN:

			 // Alpha falls as 1 minus the fraction, so 0.5 gives 0.5. Once the fraction reaches 1,
			 // alpha is clamped to 0 and the state returns to FADE_NONE.
			 m_alpha = m_alphaMax - diffTime;

			if( m_alphaMax <= diffTime )
			{
				m_alpha = m_alphaMin;
				m_state = State.FADE_NONE;
			}

			m_color.a = m_alpha;
			e_Image.color = m_color;
			break;

		case State.FADE_OUT:

			// Alpha equals the fraction. At 1 it is clamped to full and held in FADE_OUT_END.
			m_alpha = diffTime;

			if( m_alphaMax <= diffTime )
			{
				m_alpha = m_alphaMax;
				m_state = State.FADE_OUT_END;
			}

			m_color.a = m_alpha;
			e_Image.color = m_color;
			break;

		case State.FADE_OUT_END:
			//マックスのままにして後は勝手に終わるのを待つ
			break;
		case State.FADE_HOLD:
			// Shows full black at once, then settles into FADE_OUT_END.
			e_FaderObject.SetActive( true );
			m_state = State.FADE_OUT_END;
			m_alpha = m_alphaMax;
			m_color.a = m_alpha;
			e_Image.color = m_color;
			break;
		case State.FADE_IN_ALPHA_MAX:

			// Alpha falls as in FADE_IN, but at the end alpha is set to full before the state
			// returns to FADE_NONE.
			m_alpha = m_alphaMax - diffTime;

			if( m_alphaMax <= diffTime )
			{
				m_alpha = m_alphaMax;
				m_state = State.FADE_NONE;
			}

			m_color.a = m_alpha;
			e_Image.color = m_color;
			break;
		}
	}

	//! @brief フェード開始
	/// @param fade_type		フェードタイプ
	/// @param sec				フェード時間（秒）
	/// @param flg				false の場合はフェード中に呼ばれても実行しない。
	public void FadeStart( Fader.Type fade_type, float sec = 0.25f, bool flg = false )
	{
		// With flg false, a call made while IsFade is true is ignored; with flg true, the fade
		// restarts from the new type.
		if ( flg == false && IsFade() )
		{ return; }

		switch ( fade_type )
		{
		case Fader.Type.FADE_IN:
			m_state = State.FADE_IN;
			m_alpha = m_alphaMax;
			break;
		case Fader.Type.FADE_OUT:
			m_state = State.FADE_OUT;
			m_alpha = m_alphaMin;
			break;
		case Fader.Type.FADE_IN_ALPHA_MAX:
			m_state = State.FADE_IN_ALPHA_MAX;
			m_alpha = m_alphaMax;
			break;
		}

		m_fadeSec = sec;
		m_startTime = Time.realtimeSinceStartup;

		//アクティブにしてから、Updateが呼ばれる
		e_FaderObject.SetActive( true );
	}

	//! @brief フェード中かどうか
    //! @return true: フェード中     false: 非フェード中
	public bool IsFade()
	{
		// FADE_OUT_END and FADE_HOLD count as not fading, so a new fade can start from them even
		// with flg false.
		switch ( m_state )
		{
		case State.FADE_IN:
		case State.FADE_OUT:
		case State.FADE_IN_ALPHA_MAX:
			return true;
		default:
			break;
		}
		return false;
	}

	//! カメラのDepthを設定する
	/// camera_depth カメラの深度
	public void SetCameraDepth( float camera_depth )
	{
		e_Camera.depth = camera_depth;
	}

	//! フェードの状態を直接変更する
	public void FadeChange( State state )
	{
		m_state = state;

		// Activating here lets the next Update apply full alpha for FADE_HOLD.
		if( m_state == State.FADE_HOLD )
		{
			e_FaderObject.SetActive( true );
		}
	}

	/// フェードの現在の内部的なステート取得のGetメソッド
	public State GetState()
	{
		return m_state;
	}

}
