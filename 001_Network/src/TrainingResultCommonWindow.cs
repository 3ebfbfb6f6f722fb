/*
 * Shows a shared result dialog for game-mode training, with up to eight rows plus a title, info
 * text and an OK button. Each row is backed by a plain and an animated TrainingResultCommonPanel,
 * and at most one of the two is visible. SetPanelParam(list) resets every row, fills rows in list
 * order, then starts a coroutine that reveals the OK button after the delay last set. Update runs
 * a small state machine: IN becomes NORMAL on the next frame, NORMAL routes the back button to
 * OnClickOk, and OK moves to OUT, where Finish receives the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームモードのトレーニング結果画面(共通)
/// </summary>
public class TrainingResultCommonWindow : Dialog
{
	/// <summary>結果</summary>
	public enum Result
	{
		OK = 0,

		NUM,
	};

	/// <summary>部品の情報</summary>
	public enum PanelInfoType
	{
		NORMAL,		// 表示通常
		GET_INFO,	// 取得情報用

		NUM,
	};

	/// <summary>部品入力データ</summary>
	public class PanelParam
	{
		public string						m_TitleText = null;
		public string						m_ValueText = null;
		public PanelInfoType				m_InfoType = PanelInfoType.NORMAL;
		public bool							m_IsAnimation = false;

		public PanelParam( string title, string value, PanelInfoType type, bool is_anime )
		{
			m_TitleText		= title;
			m_ValueText		= value;
			m_InfoType		= type;
			m_IsAnimation	= is_anime;
		}
	};
	// 色情報
	private static readonly Color[] PANEL_COLOR_TABLE =
	{
		new Color( 172f / 255, 172f / 255, 172f / 255 ),	// 通常
		new Color(   1f,   1f,	1f ),	// 取得情報用
	};

	enum		Status
	{
		NONE = 0,
		IN,
		NORMAL,
		OUT,
		NUM,
	};

	[SerializeField]
	public Text							e_TextTitle			= null;
	[SerializeField]
	public Text							e_TextInfo			= null;
	[SerializeField]
	public Text							e_TextOkButton		= null;
	[SerializeField]
	public GameObject					e_ObjectOkButton	= null;
	[SerializeField]
	public TrainingResultCommonPanel[]	e_ResultPanelList	= new TrainingResultCommonPanel[8];
	[SerializeField]
	public TrainingResultCommonPanel[]	e_AnimeResultPanelList = new TrainingResultCommonPanel[8];

	private Status						m_state				= Status.NONE;
	private int							m_result			= 0;
	/// <summary>
	/// Starts equal to OK_BUTTON_DELAY_TIME_DEFAULT. SetOkButtonDelayTime must be called before
	/// SetPanelParam(list) for a new delay to take effect.
	/// </summary>
	private float						m_okButtonDelayTime = 0.5f;

	public const float OK_BUTTON_DELAY_TIME_DEFAULT = 0.5f;
	public const int PANEL_NUM = 8;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Start()
	{
		base.Start();
		Vector3 pos = base.transform.localPosition;
		pos.x = 0f;
		pos.y = 0f;
		base.transform.localPosition = pos;

		m_state = Status.IN;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		switch( m_state )
		{
			case Status.NONE:
			{
				break;
			}
			case Status.IN:
			{
				// OnClickOk is ignored in NONE and IN, so a click before the first Update after
				// Start does nothing.
				m_state = Status.NORMAL;
				break;
			}
			case Status.NORMAL:
			{
				BackButtonManager.Instance.BackButtonProc( gameObject, () => OnClickOk() );
				break;
			}
			case Status.OUT:
			{
				// Finish is called on each frame while in OUT. If GetClose returns false, the
				// state goes back to NORMAL so OK can be pressed again.
				Finish( m_result );
				if( GetClose() == false )
				{
					m_state = Status.NORMAL;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 表示設定のリセット
	/// </summary>
	public void Reset()
	{
		// ボタン周り
		if( e_TextOkButton != null )
		{
			e_TextOkButton.text = TextDataManager.Change( "MSG_COMMON_B_OK" );
		}
		this.setVisibleOkButton( false );

		// 部品
		for( int i = 0; i < PANEL_NUM; ++i )
		{
			this.SetPanelVisible( i, false, false );
		}
	}

	/// <summary>
	/// タイトルテキスト設定
	/// </summary>
	public void SetTitle( string text )
	{
		if( e_TextTitle != null && text != null )
		{
			e_TextTitle.text = text;
		}
	}

	/// <summary>
	/// 説明テキスト設定
	/// </summary>
	public void SetInfo( string text )
	{
		if( e_TextInfo != null && text != null )
		{
			e_TextInfo.text = text;
		}
	}

	/// <summary>
	/// OKボタン表示遅延時間設定
	/// </summary>
	public void SetOkButtonDelayTime( float? delay_time )
	{
		// A null argument keeps the current delay rather than restoring the default.
		if( delay_time != null )
		{
			m_okButtonDelayTime = (float)delay_time;
		}
	}

	/// <summary>
	/// 情報部品単独設定
	/// </summary>
	public void SetPanelParam( List<PanelParam> panel_param_list )
	{
		// Reset first hides every row and the OK button, so rows past the list's count stay
		// hidden. Entries past index 7 are dropped by the index check.
		this.Reset();
		if( panel_param_list != null )
		{
			for( int i = 0; i < panel_param_list.Count; ++i )
			{
				this.SetPanelParam( i, panel_param_list[i] );
			}
		}

		// 遅延して表示
		StartCoroutine( delayVisibleOkButton( m_okButtonDelayTime ) );
	}

	/// <summary>
	/// 情報部品単独設定
	/// </summary>
	public void SetPanelParam( int index, PanelParam panel_param )
	{
		if( panel_param != null )
		{
			this.SetPanelText( index, panel_param.m_TitleText, panel_param.m_ValueText );
			this.SetPanelColor( index, panel_param.m_InfoType );
			this.SetPanelVisible( index, true, panel_param.m_IsAnimation );
		}
		else
		{
			this.SetPanelVisible( index, false, false );
		}
	}

	/// <summary>
	/// 指定の部品表示有無
	/// </summary>
	public void SetPanelVisible( int index, bool is_visible, bool is_animation = false )
	{
		if( this.isValidPanelIndex( index ) )
		{
			if( e_ResultPanelList[index] != null )
			{
				// Visible with animation shows only the animated panel, visible without it shows
				// only the plain one, and not visible hides both.
				e_ResultPanelList[index].SetVisible( is_visible && ! is_animation );
			}
			if( e_AnimeResultPanelList[index] != null )
			{
				e_AnimeResultPanelList[index].SetVisible( is_visible && is_animation );
			}
		}
	}

	/// <summary>
	/// 情報部品単独設定(色)
	/// </summary>
	public void SetPanelColor( int index, PanelInfoType panel_info_type )
	{
		if( this.isValidPanelIndex( index ) )
		{
			Color panel_color;
			// The enum value is the table index; for example, GET_INFO is 1 and gets white. NUM or
			// any other out-of-range value falls back to new Color(), which is transparent black.
			if( (int)panel_info_type < PANEL_COLOR_TABLE.Length )
			{
				panel_color = PANEL_COLOR_TABLE[(int)panel_info_type];
			}
			else
			{
				panel_color = new Color();
			}
			if( e_ResultPanelList[index] != null )
			{
				e_ResultPanelList[index].SetPanelColor( panel_color );
			}
			if( e_AnimeResultPanelList[index] != null )
			{
				e_AnimeResultPanelList[index].SetPanelColor( panel_color );
			}
		}
	}

	/// <summary>
	/// 情報部品単独設定(テキスト)
	/// </summary>
	public void SetPanelText( int index, string title, string value )
	{
		if( this.isValidPanelIndex( index ) )
		{
			if( e_ResultPanelList[index] != null )
			{
				e_ResultPanelList[index].SetTitle( title );
				e_ResultPanelList[index].SetValue( value );
				e_ResultPanelList[index].SetTextColor( GameCommonManager.TRAINING_TEXT_COLOR_WHITE );
			}
			if( e_AnimeResultPanelList[index] != null )
			{
				e_AnimeResultPanelList[index].SetTitle( title );
				e_AnimeResultPanelList[index].SetValue( value );
				e_AnimeResultPanelList[index].SetTextColor( GameCommonManager.TRAINING_TEXT_COLOR_YELLOW );
			}
		}
	}

	/// <summary>
	/// OKボタン押下
	/// </summary>
	public void OnClickOk()
	{
		if( m_state != Status.NORMAL )
		{
			return;
		}
		Sound.PlayDecideSE();

		setResult( (int)Result.OK );
	}

	/// <summary>
	/// 結果を設定
	/// </summary>
	private void setResult(  int result  )
	{
		m_result = result;
		m_state = Status.OUT;
	}

	/// <summary>
	/// 部品指定が正しいか
	/// </summary>
	private bool isValidPanelIndex( int index )
	{
		if( index >= 0 && index < PANEL_NUM )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// OKボタンの表示有無
	/// </summary>
	private void setVisibleOkButton( bool is_visible )
	{
		if( e_ObjectOkButton != null )
		{
			e_ObjectOkButton.SetActive( is_visible );
		}
	}

	/// <summary>
	/// OKボタンの遅延表示
	/// </summary>
	private IEnumerator delayVisibleOkButton( float delay_time )
	{
		// WaitForSeconds counts scaled time, so a time scale of zero holds the button back.
		yield return new WaitForSeconds( delay_time );

		this.setVisibleOkButton( true );
	}
}
