/*
 * A single-choice list window. Entries are cloned from e_ObjChoicePanel into the scroll area, and
 * picking one calls Select, which in this class stores the index and closes at once. Closing by
 * pick, close button, back button or Close unregisters from BackButtonManager, destroys the cloned
 * entries, resets the area and deactivates the object. IsEnd and IsCancel then tell the caller the
 * outcome. Subclasses add entries of their own type and reuse updateScrollArea.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChoiceWindow : MonoBehaviour
{
	public enum TitleType
	{
		CLUB_NICKNAME,
		CLUB_PHRASE,
		ZENDESK_MENU,
		NUM
	};

	//============================================================================
	// 変数(Inspector用).
	//============================================================================
	public GameObject    e_ObjChoicePanel;
	public GameObject    e_ObjScrollArea;
	public GridLayoutGroup e_LayoutScrollArea;
	public RectTransform e_RectTransScrollArea;
	public RectTransform e_RectTransScrollMask;
	public ScrollRect    e_ScrollRect;
	public GameObject    e_ObjScrollBar;
	public Text          e_TextTitle;
	public Text          e_TextSubTitle;

	//============================================================================
	// 変数.
	//============================================================================
	protected int m_selectedIndex;
	/// <summary>
	/// Shared with subclasses. Each panel's position in this list is the index it reports.
	/// </summary>
	protected List<ChoicePanel> m_choicePanelList = new List<ChoicePanel>();
	/// <summary>
	/// Set only by the close button or the back button. Select and Close do not set it.
	/// </summary>
	bool m_isCancel;

	//============================================================================
	// Mono.
	//============================================================================
	void Start ()
	{
		e_ObjChoicePanel.SetActive(false);
	}


	void Update()
	{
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
	/// Virtual, so a subclass can replace what a pick does. The base version closes immediately.
	/// </summary>
	public virtual void Select( int index )
	{
		m_selectedIndex = index;
		closeWindow();
	}

	public void OnClickCloseBtn()
	{
        Sound.PlayCancelSE();
		m_isCancel = true;
		closeWindow();
	}

	// ウィンドウを閉じる.
	public void Close()
	{
		closeWindow();
	}

	/// <summary>
	/// The selection resets to 0, so a window closed by Close without a pick reports index 0.
	/// </summary>
	public void OpenWindow()
	{
		m_isCancel = false;
		m_selectedIndex = 0;
		this.gameObject.SetActive( true );
		BackButtonManager.Instance.AddList( this.gameObject );
	}

	public void SetTitle( TitleType type )
	{
		// Unlisted types leave the title empty.
		string label = string.Empty;
		switch( type )
		{
		case TitleType.CLUB_NICKNAME:	label = TextDataManager.Change("MSG_TITLESELECT_T_TITLE" );		break;
		case TitleType.CLUB_PHRASE:		label = TextDataManager.Change("MSG_SALUTATIONSELECT_T_TITLE" );break;
		case TitleType.ZENDESK_MENU:	label = TextDataManager.Change("MSG_ZENDESK_01" );break;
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

	//--------------------------登録.
	public void Add( string text )
	{
		if( text != null )
		{
			GameObject panel_obj = GameObject.Instantiate( e_ObjChoicePanel );
			panel_obj.transform.SetParent( e_ObjScrollArea.transform, false );
			panel_obj.SetActive( true );
			ChoicePanel panel = panel_obj.GetComponent<ChoicePanel>();
			panel.SetWindow( this, m_choicePanelList.Count );
			panel.SetName( text );
			m_choicePanelList.Add( panel );
			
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


	protected void updateScrollArea()
	{
		//スクロールの必要性を調べる.
		bool  is_scroll   = true;
		// No trailing spacing is subtracted here. With cell 100, spacing 10 and 3 entries the
		// height is 330.
		float area_height = (e_LayoutScrollArea.cellSize.y + e_LayoutScrollArea.spacing.y) * m_choicePanelList.Count;
		// Content shorter than the mask keeps the mask height and hides the scrollbar.
		if( area_height <= e_RectTransScrollMask.sizeDelta.y )
		{
			area_height = e_RectTransScrollMask.sizeDelta.y;
			is_scroll = false;
		}
	
		e_RectTransScrollArea.sizeDelta = new Vector2( e_RectTransScrollArea.sizeDelta.x, area_height );
		setEnableScroll( is_scroll );
		e_ScrollRect.verticalNormalizedPosition = 1.0f;
	}

	private void setEnableScroll( bool enable )
	{
		e_ObjScrollBar.SetActive( enable );
	}

	protected void closeWindow()
	{
		//--------戻るボタンの制御解除.
		BackButtonManager.Instance.DeleteList( this.gameObject );
		
		//--------表示Objの削除.
		foreach( Transform obj in e_ObjScrollArea.transform )
		{
			// Only clones of the InfoPanel template are removed; other children of the scroll area
			// stay.
			if( obj.name == "InfoPanel(Clone)" )
			{
				GameObject.Destroy( obj.gameObject );
			}
		}
		// The list is emptied before deactivation, so the next open starts with no entries.
		m_choicePanelList.Clear();
		updateScrollArea();
		
		this.gameObject.SetActive( false );
	}
}
