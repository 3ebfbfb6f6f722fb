/*
 * Shows a paged grid of coaching items where the player picks up to ten units, and keeps the
 * selection, the page and the experience preview in step. SetListData sorts and expands the given
 * item stacks into one panel per unit, 100 panels per page. Clicks from the panels and the page
 * arrows only set flags or edit the selection list. The following Update then recomputes cost and
 * experience through the coaching scene, locks unselected panels when the max-level flag comes
 * back, updates the experience window and enables OK only while something is selected. OnEnable
 * snapshots the selection so CoachRestoreBackupList can bring it back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoachingItemList : MonoBehaviour
{
	/// <summary>
	/// Panels of the current page in creation order, so index i holds the panel whose eListNo is
	/// e_PageNum*100 + i.
	/// </summary>
	List<GameObject> m_objectList = new List<GameObject>();

	public CoachingScene e_CoachingScene;

	public CoachingExpWindow e_ExpWindow;

	public delegate void PressOKButton ();
	/// <summary>
	/// One chosen unit: listno is its global position in the expanded, sorted list, and itemid is
	/// what gets reported to the coaching scene.
	/// </summary>
	public struct SelectItem
	{
		public int listno;
		public int itemid;
	}

	// sort用構造体
	private struct coachSort
	{
		public int itemid;
		public int seq;
	}

	public GameObject eCoachObjectPrefab;

	public GameObject e_PageObj;

	public Text e_PageSlashText;
	public Text e_PageNowText;
	public Text e_PageMaxText;

	public GameObject e_PageLeftObj;
	public GameObject e_PageRightObj;

	public Text e_CoachListTitle;
	public Text e_CoachNumText;

	public GameObject  eScrollView;
	public ScrollRect eScrollRect;
	public GameObject eScrollbar;

	public LockButton e_OKButton;
	public Text e_OKText;

	public int e_CoachSelectNum;

	public int e_PageNum;
	public int e_PageMax;
	private bool m_is_page_left;
	private bool m_is_page_right;

	/// <summary>
	/// Selection in click order; the position in this list gives the number shown on each panel.
	/// </summary>
	private List<SelectItem> m_SelectItemList = new List<SelectItem>();

	public long m_PlayerId;
	private int m_UseCoach_Money;
	private int m_UseCoach_Exp;
	private bool m_max_level_flag;

	private List<ItemStack> m_StackItemList;

	public static int COACHLIST_PAGE_ITEM;
	public static int COACHING_DEBUG_MAX_NUM;

	/// <summary>
	/// Set by the first item click in a frame and cleared in Update, so any further clicks in the
	/// same frame are ignored.
	/// </summary>
	private bool m_toggle_on;
	/// <summary>
	/// Dirty flag that makes the next Update recompute experience and refresh the OK button.
	/// </summary>
	private bool m_is_selected_change;

	/// <summary>
	/// Copy of the selection taken in OnEnable, used by CoachRestoreBackupList.
	/// </summary>
	private List<SelectItem> m_BackupSelectItemList;

	private PressOKButton m_CallOKButton;

	/// <summary>
	/// Fills the static labels from text keys through TextDataManager and starts with an empty
	/// selection on page 0.
	/// </summary>
	private void Awake( ){
		if ( m_SelectItemList == null ) {
			m_SelectItemList = new List<SelectItem>();
		}
		m_SelectItemList.Clear ();
		e_PageNum = 0;
		e_PageMax = 0;
		m_max_level_flag = false;
		string msg = string.Empty;

		if ( e_CoachListTitle != null ) {
			msg = "MSG_COACHING_T_COACH_SELECT_HEADLINE";
			msg = TextDataManager.Change (msg);
			e_CoachListTitle.text = msg;
		}

		if ( e_PageSlashText != null ) {
			msg = "MSG_COMMON_T_PARTITION4FRACTION";
			msg = TextDataManager.Change (msg);
			e_PageSlashText.text = msg;
		}

		if ( e_OKText != null ) {
			msg = "MSG_COMMON_B_OK";
			msg = TextDataManager.Change (msg).Fmt();
			e_OKText.text = msg;
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void OnDestroy( )
	{
		if (m_SelectItemList != null) {
			m_SelectItemList.Clear();
			m_SelectItemList = null;
		}
		if (m_BackupSelectItemList != null) {
			m_BackupSelectItemList.Clear();
			m_BackupSelectItemList = null;
		}
		clearScrollObject();
		m_objectList = null;
	}

	/// <summary>
	/// The scroll view stays hidden until SetListData rebuilds it. Setting the dirty flag makes the
	/// first Update recompute from the kept selection.
	/// </summary>
	public void OnEnable( )
	{
		eScrollView.SetActive (false);
		if ( m_BackupSelectItemList != null )
		{
			m_BackupSelectItemList.Clear();
		}
		m_BackupSelectItemList = new List<SelectItem>(m_SelectItemList);
		m_is_selected_change = true;
		CoachExpSet();
		SetListButtonStatus();
	}

	// Update is called once per frame
	public void Update () {
		// Selection edits only set this flag, so several edits in one frame cost one recalculation
		// against the scene.
		if ( m_is_selected_change == true )
		{
			m_is_selected_change = false;
			CoachCalcExp();
			CoachMaxLevelCheck();
			CoachExpSet();
			SwitchDisableOKButton(m_SelectItemList.Count > 0);
		}
		if ( m_toggle_on == true )
		{
			m_toggle_on = false;
		}
		// Page arrow clicks are applied here, one direction per frame.
		PageController();
	}

	public void ClickPageLeftButton()
	{
		m_is_page_left = true;
		Sound.PlayDecideSE();
	}
	public void ClickPageRightButton()
	{
		m_is_page_right = true;
		Sound.PlayDecideSE();
	}

	public void SwitchDisableOKButton( bool flag )
	{
		if ( e_OKButton != null )
		{
			if ( flag == true ) {
				e_OKButton.mLocked = false;
			} else {
				e_OKButton.mLocked = true;
			}
		}
	}

	public void ClickOKButton()
	{
		Sound.PlayDecideSE ();
		if ( m_CallOKButton != null )
		{
			m_CallOKButton();
		}
	}

	public void SetOKButtonCallback( PressOKButton eventMethod )
	{
		m_CallOKButton = eventMethod;
	}

	/// <summary>
	/// A click toggles the unit. If it is already selected it is removed and its panel is unmarked.
	/// Otherwise it is added only while fewer than 10 units are chosen, and an eleventh click does
	/// nothing.
	/// </summary>
	public void OnClickItemButton(int _listno, int _itemid)
	{
		if ( m_toggle_on != false )
		{
			return;
		}
		m_toggle_on = true;
		bool find_flag = false;
		int find_ref = 0;
		if ( m_SelectItemList.Count > 0 )
		{
			foreach( SelectItem itr in m_SelectItemList )
			{
				if ( itr.listno == _listno )
				{
					find_flag = true;
					break;
				}
				find_ref++;
			}
		}
		if ( find_flag == true )
		{
			m_SelectItemList.RemoveAt( find_ref );
			// Panels start at eListNo e_PageNum*100, so for example listno 137 on page 1 is panel
			// index 37.
			int panel_index = _listno - e_PageNum*100;
			CoachingItemPanelInfo list_data = m_objectList[panel_index].GetComponent<CoachingItemPanelInfo>();
			list_data.SetButtonStatus( false );
			SetListButtonStatus();
			Sound.PlayDecideSE();
		}
		else if ( m_SelectItemList.Count < 10 )
		{
			SelectItem item;
			item.listno = _listno;
			item.itemid = _itemid;
			m_SelectItemList.Add( item );

			SetListButtonStatus();
			Sound.PlayDecideSE();
		}
		else
		{
		}
	}

	/// <summary>
	/// Renumbers the marked panels, reapplies the lock state, shows the count and flags the
	/// selection as changed for Update.
	/// </summary>
	public void SetListButtonStatus()
	{
		SetListButtonDisp();
		CoachMaxLevelCheck();
		if ( e_CoachNumText != null )
		{
			int select_num = m_SelectItemList.Count;
			string msg = "MSG_COACHING_T_COACH_SELECT_NUM";
			msg = TextDataManager.Change (msg);
			msg = msg.Fmt(select_num);
			e_CoachNumText.text = msg;
			e_CoachSelectNum = select_num;
		}

		m_is_selected_change = true;
	}

	/// <summary>
	/// Gives each selected panel on the current page its 1-based order in the selection. Selections
	/// on other pages have no panel and are skipped, but they still take up a number.
	/// </summary>
	public void SetListButtonDisp()
	{
		int count = 0;
		for ( int i=0;i<m_SelectItemList.Count;i++ )
		{
			int listno = m_SelectItemList[i].listno;

			foreach( var obj in m_objectList )
			{
				var child = obj.GetComponent<CoachingItemPanelInfo>();
				if ( child.eListNo == listno )
				{
					child.SetButtonStatus( true, count+1 );
					break;
				}
			}
			count++;
		}
	}

	public void SetDisable()
	{
		clearScrollObject();
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the children are still present until then.
	/// </summary>
	void clearScrollObject()
	{
		if ( m_objectList != null )
		{
			m_objectList.Clear();
		}
		foreach( Transform child in eScrollView.transform )
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Clears the given list and fills it with one item id per selected unit, in click order. The
	/// same id can appear more than once.
	/// </summary>
	public void CoachOffestList2ItemList( List<int> _item_list )
	{
		if ( _item_list != null )
		{
			_item_list.Clear();
			if ( m_SelectItemList.Count > 0 )
			{
				foreach( SelectItem itr in m_SelectItemList )
				{
					_item_list.Add( itr.itemid );
				}
			}
		}
	}

	/// <summary>
	/// Entry point for new data: sort and count, build the current page, update the pager, then
	/// show the view.
	/// </summary>
	public void SetListData( List<ItemStack> _item_list )
	{
		CoachListPageInit( _item_list );
		CoachListPageChage();
		PageChangeDisp();
		eScrollView.SetActive (true);
	}

	/// <summary>
	/// The panels are not refreshed here; only the selection, page index, pager visibility and the
	/// scene's cost values are reset.
	/// </summary>
	public void ResetSelectedList()
	{
		m_SelectItemList.Clear();
		e_PageNum = 0;
		e_PageObj.SetActive (false);
		CoachCalcExp();
	}
		
	public void CoachRestoreBackupList()
	{
		m_SelectItemList.Clear();
		if ( m_BackupSelectItemList != null )
		{
			m_SelectItemList.AddRange( m_BackupSelectItemList );
		}
		CoachCalcExp();
	}

	/// <summary>
	/// Sends the selected ids to the scene and reads back the player id, money and exp values
	/// through ref parameters. The return value becomes the max-level flag used to lock unselected
	/// panels.
	/// </summary>
	void CoachCalcExp()
	{
		List<int> item_list = new List<int>();
		CoachOffestList2ItemList( item_list );
		e_CoachingScene.SetSelectedCoach( item_list );
		m_max_level_flag = e_CoachingScene.GetCoachExpParam( ref m_PlayerId, ref m_UseCoach_Money, ref m_UseCoach_Exp );
	}

	void CoachExpSet()
	{
		e_ExpWindow.CoachExpSet( m_PlayerId,m_UseCoach_Money, m_UseCoach_Exp );
	}

	/// <summary>
	/// Only unselected panels (eSelectedNum 0) are locked, so chosen units can still be deselected
	/// after max level is reached.
	/// </summary>
	void CoachMaxLevelCheck()
	{
		bool lock_flag = m_max_level_flag;
		foreach( var obj in m_objectList )
		{
			CoachingItemPanelInfo child = obj.GetComponent<CoachingItemPanelInfo>();
			if ( child != null && child.eSelectedNum == 0 )
			{
				child.LockButtonStatus( lock_flag );
			}
		}
	}

	/// <summary>
	/// Orders stacks by the seq of their ItemData record and counts units to find the last page
	/// index. Stacks whose id has no record are left out. An empty input list is kept as is.
	/// </summary>
	public void CoachListPageInit( List<ItemStack> _item_list )
	{
		e_PageMax = 0;
		if ( m_StackItemList == null )
		{
			m_StackItemList = new List<ItemStack>();
		}
		m_StackItemList.Clear();

		if ( _item_list == null )
		{
			return;
		}
		// sort
		List<coachSort> sort_list = null;
		if ( _item_list.Count > 0 )
		{
			sort_list = new List<coachSort>();
			for ( int i=0;i<_item_list.Count;i++ )
			{
				ItemData rec = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( _item_list[i].item_id );
				if ( rec != null )
				{
					coachSort data;
					data.itemid = rec.id;
					data.seq = rec.seq;
					sort_list.Add( data );
				}
			}
			sort_list.Sort(
				( a, b ) => { return a.seq - b.seq; }
			);
		}

		// get sort item id
		if ( sort_list != null )
		{
			HashSet<int> added_ids = new HashSet<int>();
			for ( int i=0;i<sort_list.Count;i++ )
			{
				int item_id = sort_list[i].itemid;
				if ( !added_ids.Add( item_id ) )
				{
					continue;
				}
				// Copies every stack that has this id. An id that appears again in sort_list is
				// skipped, so its stacks are added once.
				for ( int j=0;j<_item_list.Count;j++ )
				{
					if ( item_id == _item_list[j].item_id )
					{
						m_StackItemList.Add( _item_list[j] );
					}
				}
			}
		}
		else
		{
			m_StackItemList = _item_list;
		}

		// Pages hold 100 units. For example, a total of 250 gives (249)/100 = 2, so pages 0 to 2;
		// a total of 100 gives a single page, 0.
		int total = 0;
		foreach( ItemStack itr in m_StackItemList )
		{
			int count = itr.cnt;
			total += count;
		}
		if ( total > 0 )
		{
			e_PageMax = (int)((total - 1) / 100);
		}
	}

	/// <summary>
	/// Rebuilds the current page: one panel per unit, starting at unit e_PageNum*100 and stopping
	/// after 100. The content height is then sized from the grid rows.
	/// </summary>
	public void CoachListPageChage()
	{
		float spacing_y_size = 0.0f;
		float list_obj_y_size = 0.0f;
		int max_object_index = 0;

		{
			RectTransform scrollContent = eScrollView.GetComponent<RectTransform>();
			scrollContent.sizeDelta = new Vector2( scrollContent.sizeDelta.x, 0.0f ); 

			GridLayoutGroup layout = eScrollView.GetComponent<GridLayoutGroup>();
			if (layout)
			{
				// Height starts at the top padding and grows by one row (cell plus spacing) at
				// every fifth panel. For example, 12 panels give padding plus 3 rows.
				spacing_y_size = layout.padding.top; 
				list_obj_y_size = layout.cellSize.y + layout.spacing.y; 
			}
		}

		m_objectList.Clear();
		foreach( Transform child in eScrollView.transform )
		{
			GameObject.Destroy(child.gameObject);
		}

		int start = e_PageNum*100;
		int cnt = 0;

		int sort_cnt = 0;
		bool bFlag = false;
		foreach( ItemStack itr in m_StackItemList )
		{
			int item_count = itr.cnt;

			cnt += item_count;

			// Skips whole stacks that end before the page start. For example, on page 1 with
			// stacks of 60 and 50, the first is skipped (sort_cnt 60), then 40 units of the second
			// are skipped and panels 100 to 109 are built.
			if ( cnt < start )
			{
				sort_cnt += item_count;
				continue;
			}

			Texture itemIconTexture = null;
			ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( itr.item_id );
			if ( itemData != null ) {
				itemIconTexture = itemData.LoadIcon ();
			}

			for ( int i=0;i<item_count;i++ )
			{
				if ( sort_cnt < start )
				{
					sort_cnt ++;
					continue;
				}
				GameObject obj = Instantiate(eCoachObjectPrefab);
				obj.transform.SetParent( eScrollView.transform, false );
				obj.SetActive( true );
				m_objectList.Add( obj );

				CoachingItemPanelInfo info = obj.GetComponent<CoachingItemPanelInfo>();
				info.eListNo = sort_cnt;
				info.eItemId = itr.item_id;
				info.SetButtonEvent( OnClickItemButton );
				if ( itemIconTexture != null )
				{
					// Carries the prefab texture's anisoLevel over to the icon that replaces it.
					int aniso_level = 0;
					if ( info.eRawImage.texture != null )
					{
						aniso_level = info.eRawImage.texture.anisoLevel;
					}
					info.eRawImage.texture = itemIconTexture;
					info.eRawImage.texture.anisoLevel = aniso_level;
				}

				if ( max_object_index % 5 == 0)
				{
					spacing_y_size += list_obj_y_size;
				}

				max_object_index ++;
				sort_cnt ++;
				if( max_object_index>=100 )
				{
					bFlag = true;
					break;
				}
			}
			if ( bFlag == true )
			{
				break;
			}
		}

		{
			RectTransform scrollContent = eScrollView.GetComponent<RectTransform>();
			scrollContent.sizeDelta = new Vector2( scrollContent.sizeDelta.x, spacing_y_size );

			Vector2 pos = scrollContent.anchoredPosition;
			pos.y = 0.0f;
			scrollContent.anchoredPosition = pos;

			RectTransform my_pos = eScrollRect.transform.GetComponent<RectTransform>();
			// Scrolling and the scrollbar are turned on only when the content is taller than the
			// viewport. The view is reset to the top.
			bool needScroll = ( spacing_y_size > my_pos.rect.height );
			eScrollRect.enabled = needScroll;
			eScrollbar.SetActive( needScroll );

			if (eScrollRect != null)
			{
				eScrollRect.verticalNormalizedPosition = 1.0f;
			}
		}

		// Reapplies selection numbers and locks to the new panels.
		SetListButtonDisp();
		CoachMaxLevelCheck();
	}


	/// <summary>
	/// Shows 1-based page numbers. The left arrow appears unless on page 0, and the right arrow
	/// appears while pages remain.
	/// </summary>
	public void PageChangeDisp()
	{
		string msg = string.Empty;

		if ( e_PageObj == null )
		{
			return;
		}
		e_PageObj.SetActive (true);

		msg = "MSG_COMMON_T_PAGENUM01";
		msg = TextDataManager.Change (msg);
		msg = msg.Fmt(e_PageNum + 1);
		if ( e_PageNowText != null )
		{
			e_PageNowText.text = msg;
		}

		msg = "MSG_COMMON_T_PAGENUM02";
		msg = TextDataManager.Change (msg);
		msg = msg.Fmt( e_PageMax + 1);
		if ( e_PageMaxText != null )
		{
			e_PageMaxText.text = msg;
		}

		bool left_flag = (e_PageNum != 0 || false);
		bool right_flag = (e_PageNum < e_PageMax || false);
		if ( e_PageLeftObj != null )
		{
			e_PageLeftObj.SetActive (left_flag);
		}

		if ( e_PageRightObj != null )
		{
			e_PageRightObj.SetActive (right_flag);
		}
			
	}


	/// <summary>
	/// If both arrows were clicked in one frame, left is applied now and the still-set right flag
	/// is handled on the next frame.
	/// </summary>
	public void PageController()
	{
		if ( m_is_page_left )
		{
			if ( e_PageNum > 0 )
			{
				e_PageNum --;

				CoachListPageChage();
				PageChangeDisp();
			}
			m_is_page_left = false;
		}
		else if ( m_is_page_right ) 
		{
			if ( e_PageNum < e_PageMax )
			{
				e_PageNum ++;

				CoachListPageChage();
				PageChangeDisp();
			}
			m_is_page_right = false;
		}
	}
}
