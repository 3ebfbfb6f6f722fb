/*
 * A modal list of toggle rows with OK and close buttons. Rows are cloned from e_ObjChoiceOkPanel
 * into the scroll area, and turning one on makes Select switch every other row off. OpenWindow
 * resets the cancel flag and selection to 0, stores the callback and registers with
 * BackButtonManager. Closing destroys the cloned rows, calls the callback with the button and
 * selected index, and deactivates the object, after which IsEnd reports true. The SNS methods fill
 * the list with padding-aware sizing and reset the scroll a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


/// <summary>
/// 要望、バグで追加されたToggleボタンプレハブを扱うクラス
/// </summary>
public class ChoiceOkWindow : MonoBehaviour
{
	/// <summary>
	/// Passed to the close callback to tell which button closed the window.
	/// </summary>
	public enum ButtonType
	{
		OK,
		CLOSE,
		NUM
	}

	/// <summary>
	/// Selects which localized title SetTitle shows.
	/// </summary>
	public enum TitleType
	{
		NATIONALITY,
		SEARCH_CATEGORY,
		COUTRY,
		CITY,
		HOMETOWN,
		SORT_CATEGORY,
		LAST_PLAY_TIME,
		CLUB_LEVEL,
		LANGUAGE,
		STANCE,
		SNS_DISPLAY,
		REFINE,
		NUM
	};

	//============================================================================
	// 変数(Inspector用).
	//============================================================================
	public GameObject    e_ObjChoiceOkPanel;
	public GameObject    e_ObjScrollArea;
	public GridLayoutGroup e_LayoutScrollArea;
	public RectTransform e_RectTransScrollArea;
	public RectTransform e_RectTransScrollMask;
	public ScrollRect    e_ScrollRect;
	public GameObject    e_ObjScrollBar;
	public Text          e_TextTitle;
	public Text          e_TextSubTitle;
	public Text          e_TextInfo;

	//============================================================================
	// 変数.
	//============================================================================
	int m_selectedIndex;
	/// <summary>
	/// Rows in creation order. A row's position here is the index it reports.
	/// </summary>
	List<ChoiceOkPanel> m_panelList = new List<ChoiceOkPanel>();
	/// <summary>
	/// Set only by the close button, including the back button, and cleared by OpenWindow.
	/// </summary>
	bool m_isCancel;

	//--------データ通知用.
	Action<ButtonType,int> m_closeCallback;

	//============================================================================
	// Mono.
	//============================================================================
	void Start ()
	{
		// The template row is hidden, so only its clones are shown.
		e_ObjChoiceOkPanel.SetActive(false);
	}

	void Update()
	{
		// Hands the close handler to BackButtonManager every frame for back-button handling.
		BackButtonManager.Instance.BackButtonProc( this.gameObject, OnClickCloseBtn );
	}

	//============================================================================
	// メソッド.
	//============================================================================
	public bool IsEnd()
	{
		return !this.gameObject.activeSelf;
	}

	public bool IsCancel()
	{
		return m_isCancel;
	}

	public int GetSelectedIndex()
	{
		return m_selectedIndex;
	}

	/// <summary>
	/// The sound plays only when the selection changes, so tapping the selected row again is
	/// silent. Every row's toggle is set: for example, index 2 of 4 rows leaves rows 0, 1 and 3
	/// off. An index outside 0..Count-1 turns all rows off but is still stored.
	/// </summary>
	public void Select( int index, bool is_play_se = false )
	{
		if( m_selectedIndex != index )
		{
			if( is_play_se ){ Sound.PlayDecideSE();	}
		}
		
		m_selectedIndex = index;
		for( int i = 0; i < m_panelList.Count; i++ )
		{
			m_panelList[i].e_Toggle.isOn = ( index == i );
		}
	}

	public void OnClickOkBtn()
	{
		Sound.PlayDecideSE();
		closeWindow( ButtonType.OK );
	}

	public void OnClickCloseBtn()
	{
		Sound.PlayCancelSE();
		m_isCancel = true;
		closeWindow( ButtonType.CLOSE );
	}

	/// <summary>
	/// The selection starts at 0 even before any row is added. A null callback is allowed.
	/// </summary>
	public void OpenWindow( Action<ButtonType,int> btn_callback = null )
	{
		m_isCancel = false;
		m_selectedIndex = 0;

		m_closeCallback = btn_callback;
		this.gameObject.SetActive( true );
		BackButtonManager.Instance.AddList( this.gameObject );
	}

	public void SetTitle( TitleType type )
	{
		// An unlisted type, such as NUM, leaves the title empty.
		string label = string.Empty;
		switch( type )
		{
		case TitleType.NATIONALITY:		label = TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY" );	break;
		case TitleType.SEARCH_CATEGORY:	label = TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_CATEGORY" );	break;
		case TitleType.COUTRY:			label = TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_COUNTRY" );	break;
		case TitleType.CITY:			label = TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_CITY" );	break;
		case TitleType.HOMETOWN:		label = TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_HOMETOWN" );	break;
		case TitleType.SORT_CATEGORY:	label = TextDataManager.Change("MSG_COMMON_T_SORT_TITLE_CATEGORY" );	break;
		case TitleType.LAST_PLAY_TIME:	label = TextDataManager.Change("MSG_COMMON_T_SORT_TITLE_LASTDATE" );	break;
		case TitleType.CLUB_LEVEL:		label = TextDataManager.Change("MSG_COMMON_T_SORT_TITLE_CLUBLV" );	break;
		case TitleType.LANGUAGE:		label = TextDataManager.Change("MSG_COMMON_T_TITLE_LANGUAGE" );	break;
		case TitleType.STANCE:			label = TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE" );	break;
		case TitleType.REFINE:			label = TextDataManager.Change("MSG_TICKET_D_REFINE_TITLE" );	break;
		case TitleType.SNS_DISPLAY:		label = TextDataManager.Change("MSG_COMMON_T_SORT_TITLE_CATEGORY");  break;
		}
		
		if (e_TextTitle != null)
		{
			e_TextTitle.text = label;
		}
	}

	public void SetSubTitle( string sub_title )
	{
		e_TextSubTitle.text = sub_title;
	}

	public void SetInfoText( string info )
	{
		e_TextInfo.text = info;
	}

	//--------------------------登録.
	public void Add( string text )
	{
		// Null text adds nothing. The layout is recomputed after each row, so Add(list) recomputes
		// it once per entry.
		if( text != null )
		{
			GameObject panel_obj = GameObject.Instantiate( e_ObjChoiceOkPanel );
			panel_obj.transform.SetParent( e_ObjScrollArea.transform, false );
			panel_obj.SetActive( true );
			ChoiceOkPanel panel = panel_obj.GetComponent<ChoiceOkPanel>();
			panel.SetWindow( this, m_panelList.Count );
			panel.SetName( text );
			m_panelList.Add( panel );
			
			updateScrollArea();
		}
	}

	public void Add( List<string> text_list )
	{
		if( text_list != null )
		{
			for( int i = 0; i < text_list.Count; i++ )
			{
				Add( text_list[i] );
			}
		}
	}


	private void updateScrollArea()
	{
		//スクロールの必要性を調べる.
		bool  is_scroll   = true;
		// This is the height of the rows plus the gaps between them. With cellSize.y 100,
		// spacing.y 10 and 3 rows: (100+10)*3-10 = 320.
		float area_height = (e_LayoutScrollArea.cellSize.y + e_LayoutScrollArea.spacing.y) * m_panelList.Count - e_LayoutScrollArea.spacing.y;
		// If the rows fit inside the mask, the area keeps the mask's height and the scrollbar is
		// hidden.
		if( area_height <= e_RectTransScrollMask.sizeDelta.y )
		{
			area_height = e_RectTransScrollMask.sizeDelta.y;
			is_scroll = false;
		}
	
		e_RectTransScrollArea.sizeDelta = new Vector2( e_RectTransScrollArea.sizeDelta.x, area_height );
		setEnableScroll( is_scroll );
		// A value of 1 is the top, so every change jumps back to the first row.
		e_ScrollRect.verticalNormalizedPosition = 1.0f;

	}

	private void setEnableScroll( bool enable )
	{
		e_ObjScrollBar.SetActive( enable );
	}

	// ウィンドウを閉じる.
	private void closeWindow( ButtonType btn_type )
	{
		//--------戻るボタン制御解除.
		BackButtonManager.Instance.DeleteList( this.gameObject );
		
		//--------表示Objの削除.
		foreach( Transform obj in e_ObjScrollArea.transform )
		{
			// Only objects carrying the clone name of the TogglePanel template are destroyed.
			// Other children of the scroll area stay.
			if( obj.name == "TogglePanel(Clone)" )
			{
				GameObject.Destroy( obj.gameObject );
			}
		}
		// The list is emptied and the area shrunk before the callback runs. m_selectedIndex is
		// kept so the callback can still read it.
		m_panelList.Clear();
		updateScrollArea();
		
		//--------コールバック.
		if( m_closeCallback != null )
		{
			m_closeCallback( btn_type, m_selectedIndex );
		}
		
		// Deactivation comes last, and only here does IsEnd turn true.
		this.gameObject.SetActive( false );
	}

	public void SetScrollPosition()
	{
		// This is the selected row's offset minus one spacing. With cell 100, spacing 10 and index
		// 3: 110*3-10 = 320; index 0 gives -10. The value is capped at area height minus mask
		// height, the furthest the content can move.
		float position = ( e_LayoutScrollArea.cellSize.y + e_LayoutScrollArea.spacing.y ) * m_selectedIndex - e_LayoutScrollArea.spacing.y;

		if (position > e_RectTransScrollArea.sizeDelta.y - e_RectTransScrollMask.sizeDelta.y)
		{
			position = e_RectTransScrollArea.sizeDelta.y - e_RectTransScrollMask.sizeDelta.y;
		}
		
		e_RectTransScrollArea.anchoredPosition = new Vector2(0.0f, position);
	}

#region SNS
	/// <summary>
	/// 文字列を登録
	/// </summary>
	/// <returns>true,登録成功 false,登録失敗</returns>
	/// <param name="text">テキスト</param>
	public bool SnsAddString( string text )
	{
		if( text != null )
		{
			GameObject panel_obj = GameObject.Instantiate( e_ObjChoiceOkPanel );
			panel_obj.transform.SetParent( e_ObjScrollArea.transform, false );
			panel_obj.SetActive( true );
			ChoiceOkPanel panel = panel_obj.GetComponent<ChoiceOkPanel>();
			panel.SetWindow( this, m_panelList.Count );
			panel.SetName( text );
			m_panelList.Add( panel );
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// 文字列リストを登録
	/// </summary>
	/// <param name="text_list">Text_list.</param>
	public void SnsAdd( List<string> text_list )
	{
		if( text_list != null )
		{
			// Starts as the full count so the area is sized before any row is created.
			int max_height_count = text_list.Count;
			int add_count = 0;

			// Only the list is cleared here; row objects that already exist are not destroyed.
			m_panelList.Clear();					//一旦全削除
			updateSnsScrollArea( max_height_count );
			for( int i = 0; i < text_list.Count; i++ )
			{
				if( SnsAddString( text_list[i] ) )
				{
					add_count++;
				}
			}
			// SnsAddString skips null entries, so the area is resized to the rows actually added.
			// For example, 5 strings with 1 null give 4.
			if( max_height_count != add_count )
			{//改めて登録数でエリアを更新しておく
				updateSnsScrollArea( add_count );
			}
			StartCoroutine( SNSUpdateHeightReset() );
		}
	}


	private void updateSnsScrollArea( int count )
	{
		//スクロールの必要性を調べる.
		bool  is_scroll   = true;
		// Same as updateScrollArea plus top and bottom padding. With cell 100, spacing 10, padding
		// 20+20 and 4 rows: 110*4-10+40 = 470.
		float area_height = (e_LayoutScrollArea.cellSize.y + e_LayoutScrollArea.spacing.y) * count - e_LayoutScrollArea.spacing.y;
		area_height += e_LayoutScrollArea.padding.top + e_LayoutScrollArea.padding.bottom;
		if( area_height <= e_RectTransScrollMask.sizeDelta.y )
		{
			area_height = e_RectTransScrollMask.sizeDelta.y;
			is_scroll = false;
		}
		
		e_RectTransScrollArea.sizeDelta = new Vector2( e_RectTransScrollArea.sizeDelta.x, area_height );
		setEnableScroll( is_scroll );
	}

	//DestoryするとsizeDelta修正が1Frame遅れるのでその対処
	private IEnumerator SNSUpdateHeightReset()
	{
		yield return new WaitForEndOfFrame();
		// Once the frame has ended, the scroll is put back at the top. If no ScrollRect is
		// assigned, this step is skipped.
		if( e_ScrollRect != null )
		{
			e_ScrollRect.verticalNormalizedPosition = 1.0f;
			yield return new WaitForEndOfFrame();
		}
	}
#endregion
}
