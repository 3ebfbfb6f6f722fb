/*
 * Builds the scrolling player picker for training. It sorts owned players with the saved sort
 * setting, drops players that cannot be chosen, lays the rest out in two columns, and creates at
 * most 16 panel objects that are reused as the list scrolls. DispInit loads the setting and builds
 * the list. Each frame, Update maps the scroll position to the top visible row and refills panels
 * whose slot changed. A panel click reaches the select callback once, and the sort button opens a
 * sort screen whose result is saved and used to rebuild the list.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using PlayerSort;

/// <summary>
/// チーム選択：Player選択
/// </summary>
public class TrainingPlayerPanelList : MonoBehaviour
{
    public int eOwnedPlayerNo = -1;

    public GameObject ePlayerObjectPrefab;

    List<UnityEngine.GameObject> m_objectList = new List<UnityEngine.GameObject>();
    
    public GameObject eScrollView;

	public Text e_PlayerListTitle = null;

	private Player m_PlayerData = null;
	public bool eDeckFlag = false;
	
	/// <summary>
	/// Top row seen in the previous frame. Panels are refilled only when this changes.
	/// </summary>
	private int m_scroll_top_old = 0;

	/// <summary>
	/// Cached slot for one filtered player: its index in m_SortPlayerList and the panel's local
	/// position.
	/// </summary>
	public struct PanelData
	{
		public int listno;
		public float xpos;
		public float ypos;
	}
	/// <summary>
	/// Number of filtered players, and the upper bound for the indices refilled while scrolling.
	/// </summary>
	private int m_page_listnum = 0;
	/// <summary>
	/// Change in vertical normalized scroll position per row, set in SetListData.
	/// </summary>
	private float m_page_per_val = 0;
	public UnityEngine.UI.ScrollRect eScrollRect = null;
	public float eScrollVpos = 0.0F;
	public int eScrollTop = 0;
	public GameObject eScrollbar = null;
    private List<PanelData> m_paneldata_list = new List<PanelData>();
    private List<Player> m_SortPlayerList = new List<Player>();
	/// <summary>
	/// Set once a selection reaches the callback. Later clicks are ignored until DispInit clears
	/// it.
	/// </summary>
	private bool m_select_player = false;
	
	static private int PANEL_LINE_NUM;                  //パネル列数
	static private int PANEL_NUMS;     //表示個数
	
	public TextObject e_TextSearchNotFind = null;
	public GameObject e_SortFilteringObj = null;

    // ソート機能
    private PlayerSort.SettingData m_sortSetting;
    
	//Deck画面用にチーム所属を表示するかどうか設定
	public void SetDeckCheckFlag(bool flag)
	{
		eDeckFlag = flag;
	}
	
	public void Awake()
	{
		string s = "MSG_COMMON_T_PLAYERSELECTION";
		if( e_PlayerListTitle!=null ){
			s = TextDataManager.Change( s );
			e_PlayerListTitle.text = s;
		}
		// Unlike the title, e_TextSearchNotFind is used without a null check.
		e_TextSearchNotFind.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02");
		e_TextSearchNotFind.e_Object.SetActive(false);
	}

	// Use this for initialization
	public void Start ()
	{
	}

	public void SetDisable()
	{
		// Only destroys the panels. The cached panel data and sorted players remain, so DispInit
		// is needed to rebuild the list.
		m_objectList.Clear();
		foreach (Transform child in eScrollView.transform)
		{
		    Destroy(child.gameObject);
		}
	}
	
	//Table情報初期化
	public void DispInit()
	{
        // ソート保存しているか？
        SaveDataManager.Data.m_PlayerSortSettingPlayerList.Copy(out m_sortSetting);
		// GetInitList sorts with m_sortSetting, so the setting has to be copied from save data
		// first.
		GetInitList();
		e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());

        m_select_player = false;
	}
	
	//自動スクロール
	public void Update ()
	{
		ScrollDisp();
	}
	
	public int CheckPlayerList()
	{
		// ソート保存しているか？
		SaveDataManager.Data.m_PlayerSortSettingPlayerList.Copy(out m_sortSetting);
		// Applies the same filters as SetListData except the null and helper checks, so helpers
		// are counted here but get no panel.
		List<Player> list = GetInitSortList();
		
		int count = 0;
		foreach(Player player in list)
		{
			if( eDeckFlag==true ){
				List<int> deckno = TeamManager.CheckStartingMemberPlayer( player );
				if( deckno!=null )continue;
			}
			if (TeamManager.IsTrading(player, true) == true)
			{
				continue;
			}
			if (TeamManager.IsStudyingAbroad(player) == true)
			{
				continue;
			}
			if( player.mCurrentLevel >= player.mMaxLevel ){
				continue;
			}
			count++;
		}
		return count;
	}

	public Player GetCoachingPlayer4Tutorial()
	{
		List<Player> list = GetInitSortList();
		
		foreach(Player player in list)
		{
			if( eDeckFlag==true ){
				List<int> deckno = TeamManager.CheckStartingMemberPlayer( player );
				if( deckno!=null )continue;
			}
			if (TeamManager.IsTrading(player, true) == true)
			{
				continue;
			}
			if (TeamManager.IsStudyingAbroad(player) == true)
			{
				continue;
			}
			// Returns the first eligible player with allocatable points. If there is none, it
			// returns the first sorted player even if that player was filtered out, or null for an
			// empty list.
			if( player.mAllocatablePt > 0 ){
				return player;
			}
		}
		if( list!=null && list.Count > 0 ){
			return list[0];
		}
		return null;
	}

	// Playerパネルの作成
	private void SetListData(List<Player> _player_list)
	{
		float offset_Top = 0;//Top座標
		
		float list_cellsize_w = 0;//Cell長さ
		float list_cellsize_h = 0;//Cell幅
		float list_posx_left = 0;//左座標
		float list_posx_right = 0;//右座標
		float list_posy_top = 0;//上座標
		float list_posy_spacing = 0;//空き
				
		int list_calc_num = 0;//Cell計算
		int list_calc_line = 0;//行計算
		
		RectTransform content_rect = eScrollView.GetComponent<RectTransform>();
		// The content height is zeroed here and regrown to offset_Top once the panels are placed.
		content_rect.sizeDelta = new Vector2(content_rect.sizeDelta.x,0);//Update用 0クリア

		//Unityの座標系で配置位置を決める。
		GridLayoutGroup layout = eScrollView.GetComponent<GridLayoutGroup>();
		RectTransform rt = eScrollView.GetComponent<RectTransform>();
		// Without the grid layout and the RectTransform, every layout value stays 0 and every
		// panel is placed at the origin.
		if(layout && rt)//Inspectorから値を取り出してくる
		{
			list_cellsize_w = layout.cellSize.x;//セルサイズ横
			list_cellsize_h = layout.cellSize.y;//セルサイズ縦
			offset_Top = layout.padding.top;//ヘッダー
			// The left column starts at the content's left edge plus padding. The right column is
			// one cell width and one spacing further right.
			list_posx_left = -(rt.sizeDelta.x/2) + layout.padding.left;//左
			list_posx_right = list_posx_left + list_cellsize_w + layout.spacing.x;//左右ピッタシ
			// The centre of the first row lies the top padding plus half a cell below the top.
			// Each later row is one cell height plus the spacing lower.
			list_posy_top = -(layout.padding.top) - list_cellsize_h/2;
			list_posy_spacing = (list_cellsize_h+layout.spacing.y);
		}
		
		//リスト初期化
		m_SortPlayerList.Clear();
		m_paneldata_list.Clear();
		m_objectList.Clear();
		foreach(Transform child in eScrollView.transform)
		{
		    Destroy(child.gameObject);
		}
		
		if (_player_list == null)
		{
			return;
		}

		foreach (Player bldata_player in _player_list)
		{
			if (bldata_player == null)
			{
				continue;
			}
			if( eDeckFlag==true ){
				List<int> deckno = TeamManager.CheckStartingMemberPlayer( bldata_player );
				if( deckno!=null )continue;
			}
			if (TeamManager.IsTrading(bldata_player, true) == true)
			{
				continue;
			}
			if (TeamManager.IsStudyingAbroad(bldata_player) == true)
			{
				continue;
			}
			if( bldata_player.mCurrentLevel >= bldata_player.mMaxLevel ){
				continue;
			}
			if( bldata_player.IsHelper )
			{
			    continue;
			}
			
			m_SortPlayerList.Add(bldata_player);
			
			//Cell計算
			float posx_calc = list_posy_top - list_posy_spacing*list_calc_line;
			float posy_calc = 0;
			// Even counts go to the left column and add one row height to the content height; odd
			// counts go right. With 5 players the rows are 0, 0, 1, 1, 2, and the height is the
			// padding plus three row heights.
			if( (list_calc_num&1) == 0 )
			{
				posy_calc = list_posx_left + list_cellsize_w/2;
				offset_Top+=list_posy_spacing;
			}
			else
			{
				posy_calc = list_posx_right + list_cellsize_w/2;
			}

			//リストへの問い合わせに対する応答部分にキャッシュを挟む
			PanelData pdata;
			pdata.listno = list_calc_num;
			pdata.xpos =  posy_calc;
			pdata.ypos =  posx_calc;
			m_paneldata_list.Add(pdata);
			list_calc_num++;
			
			if( list_calc_num % 2 == 0)
			{
				list_calc_line++;
			}
		}
		
		// At most 16 panel objects are created. With more players, ScrollDisp reuses them.
		int list_max = 16;//表示ボタン数
		if( list_calc_num < 16 ){
			list_max = list_calc_num;
		}
		for( int i=0; i<list_max; i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate(ePlayerObjectPrefab) as GameObject;
			obj.transform.SetParent(eScrollView.transform, false);
			m_objectList.Add(obj);
			obj.SetActive(true);
			TrainingPlayerPanelInfo info = obj.GetComponent<TrainingPlayerPanelInfo>();
			PanelDataSet(info, i);
		}
		content_rect.sizeDelta = new Vector2( content_rect.sizeDelta.x ,offset_Top);
		//スクロールバーが必要かどうか
		bool min_flag = false;
		RectTransform rtlist = ((RectTransform)eScrollRect.transform).GetComponent<RectTransform>();
		// Scrolling and the scrollbar are enabled only when the content is taller than the scroll
		// view.
		min_flag = (offset_Top > rtlist.rect.height);
		eScrollRect.enabled = min_flag;
		eScrollbar.SetActive(min_flag);

		if( eScrollRect!=null ){
			eScrollRect.verticalNormalizedPosition = 1.0F;
			m_page_per_val = 1.0F;
			if( list_calc_line > 4 ){
				// The first four rows are treated as the visible page, so the rest share the
				// normalized range. For example, 10 rows give 1/6 per row, and with 4 rows or
				// fewer the value stays 1.
				m_page_per_val = 1.0F / (list_calc_line-4);
			}
			m_page_listnum = list_calc_num;
			eScrollTop = 0;
			m_scroll_top_old = 0;
		}
	}
	
	//選手データ挿入
	private void PanelDataSet(TrainingPlayerPanelInfo info, int _num)
	{
		if (_num >= m_paneldata_list.Count)
		{
			return;
		}
		int listno = m_paneldata_list[_num].listno;
		float xpos = m_paneldata_list[_num].xpos;
		float ypos = m_paneldata_list[_num].ypos;

		info.eListNo = listno;
		
		info.SetButtonEvent(OnClickPlayerButton);

		info.SetPos(xpos, ypos);
		info.SetPlayerParams(m_SortPlayerList[listno]);
	}
	
	//select位置情報 panel値代入処理
	void ScrollDisp()
	{
		if( eScrollRect==null )return;
		eScrollVpos = eScrollRect.verticalNormalizedPosition;
		float list_calc_line = 0;
		if( m_page_per_val > 0.0f ){
			// Position 1 is the top, so one minus the position, divided by the per-row value,
			// gives the top row. For example, 0.5 with 1/6 per row gives row 3.
			list_calc_line = (1.0f-eScrollVpos) / m_page_per_val;
		}
		eScrollTop = (int)list_calc_line;
		if(m_scroll_top_old != eScrollTop )
		{
			int list_max = m_objectList.Count;
			int dispcalc = 0;
			if( eScrollTop <  2 ){
				dispcalc = 0;
			}else{
				// Filling starts one row above the top visible row, with two panels per row; the
				// first two rows start at 0. For example, top row 3 starts at player index 4.
				dispcalc = (eScrollTop-1)*2;
			}
			for( int i=0; i<list_max; i++ )
			{
				int num = (dispcalc + i);
				if( num < 0 || num >= m_page_listnum )continue;
				// Each player index maps to a fixed panel object, its index modulo the panel
				// count, so the panels cycle as rows scroll. With 16 panels, player 17 uses panel
				// 1.
				int obj_num = num % list_max;
				TrainingPlayerPanelInfo info = m_objectList[obj_num].GetComponent<TrainingPlayerPanelInfo>();
				// A panel already showing this index is skipped, so it is not refilled and its
				// click guard is not reset.
				if( info.eListNo == num )continue;
				PanelDataSet( info, num );
			}
		}
		m_scroll_top_old = eScrollTop;
	}
	
	private void SetSortList( List<GameObject> _list )
	{
		List<Player> list = new List<Player>();
		foreach( GameObject obj in _list )
		{
			Player player = obj.GetComponent<Player>();
			if(player)list.Add(player);
		}
		SetListData( list );
	}
	
	private void GetInitList()
	{
        List<Player> playerList = GetInitSortList();
        SetListData( playerList );
	}
	
	private List<Player> GetInitSortList()
	{
		List<GameObject> list = GetSortList();
		List<Player> playerList = new List<Player>();
		foreach( GameObject obj in list )
		{
			Player player = obj.GetComponent<Player>();
			if(player!=null){
				playerList.Add(player);
			}
		}
		return playerList;
	}

	private List<GameObject> GetSortList()
	{
		// The not-found text is shown when the sort result is empty.
		List<GameObject> list = TeamManager.mInstance.Sort(m_sortSetting, false);
		e_TextSearchNotFind.e_Object.SetActive(list.Count == 0);
		return list;
	}
	
	bool m_is_sorting = false;
	public void OnClickSortBtn()
	{
		// Blocks a second sort screen while one is open. The flag is cleared in the sort callback.
		if (m_is_sorting)
		{
			return;
		}
		
		m_is_sorting = true;
		StartCoroutine(ClickSortBtn());

	}

    public IEnumerator ClickSortBtn()
    {
        GameStateManager.GetInstance().SetLoadingCircle(true, true);
        // Yields one frame so the loading indicator can be drawn before the sort screen is
        // created.
        yield return null;

        // サイズ＆並び順＆アクロ順＆フィルター＆表示順を指定してソートページへ
        PlayerSort.SortManager sortManager = PlayerSort.SortManager.InstantiateSort();
        sortManager.Init(m_sortSetting, (PlayerSort.SettingData sortData) =>
        {
            // A null result leaves the setting unchanged. In either case the sort screen is
            // destroyed and the guard is cleared.
            if (sortData != null)
            {
                m_sortSetting.CopyFrom(sortData);

                // データ保存
                SaveDataManager.Data.m_PlayerSortSettingPlayerList.CopyFrom(m_sortSetting);
                SaveDataManager.Save();

                // 同じ列数のため、スクロール位置はずれていない
                SetSortList(GetSortList());

                e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());
            }
            Destroy(sortManager.gameObject);

            m_is_sorting = false;
        });
        yield return null;
    }

	// End - ソート機能
	

    public delegate void SelectedPlayer(Player _player);
    public void OnClickPlayerButton(Player _player)
    {
        // Only the first selection is passed on until DispInit. When no callback is set, the
        // player is still stored and clicks stay accepted.
        if(m_select_player){ return; }
        m_PlayerData = _player;
        if (m_CallSelectPlayer != null)
        {
            m_CallSelectPlayer(m_PlayerData);
            m_select_player = true;
        }
    }
    
	public Player GetPlayerData()
	{
		return m_PlayerData;
	}
	
	SelectedPlayer m_CallSelectPlayer = null;
    public void SetSelectPlayerCallback(SelectedPlayer eventMethod)
    {
        m_CallSelectPlayer = eventMethod;
    }

	[System.Serializable]
	public class TextObject
	{
		public GameObject e_Object = null;
		public Text e_Text = null;
	}
}
