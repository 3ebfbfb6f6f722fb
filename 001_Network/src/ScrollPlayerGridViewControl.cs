/*
 * Keeps a pool of at most eLimitCount panels on a GridLayoutGroup content object and reuses them
 * to show a window of a longer Player list as the content scrolls. The content grows or shrinks by
 * one row (ItemScale) as players are added or removed. The layout's top and bottom padding are
 * shifted so the pooled panels sit where the visible window is. Update compares the scroll
 * position with the previous frame and calls UpdateDisplay, which moves whole rows of panels from
 * one end of the pool to the other through ReplaceList and then rebalances padding in AjustOffset.
 * Add and delete calls set m_update, so scroll bar visibility is rechecked on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// スクロールサンプル
// GridLayout
// Gridは(上から|左から)
public class ScrollPlayerGridViewControl : MonoBehaviour {
	public int mContentsNum = 0;        // 評価想定数
	public GameObject eContentPanel;
	public GameObject eContentsPrefab;
	public GameObject eScrollBar;
	/// <summary>
	/// Maximum number of pooled panels, and so the number of players shown at once.
	/// </summary>
	public int eLimitCount;
	public bool eVertical = true;
	/// <summary>
	/// Pooled panels in on-screen order; index i shows player m_currentItemNo + i.
	/// </summary>
	private List<PlayerPanelBase> m_objectList = new List<PlayerPanelBase>();
	/// <summary>
	/// All players, including those without a panel; mLength is its count.
	/// </summary>
	private List<Player> m_playerList = new List<Player>();
	private int m_currentItemNo = 0;           // 現在のアイテムのIndex番号(リストの0番目)
	/// <summary>
	/// Value of m_currentItemNo at the last AjustOffset, used to tell how many items the window has
	/// moved since then.
	/// </summary>
	private int m_preItemNo = 0;
	/// <summary>
	/// -1 means not yet computed; ItemScale fills it from the layout once.
	/// </summary>
	private float m_itemScale = -1;			    // 項目のサイズ(縦or横)
	/// <summary>
	/// Scroll distance already covered by row swaps; UpdateDisplay swaps a row whenever the
	/// position moves more than one ItemScale past it.
	/// </summary>
	protected float m_diffPosition = 0;	        // アイテム追加で位置ズレ差分
	protected float m_diffPreFramePosition = 0;
	private bool m_initialized = false;		    // 起動前フラグ
	public bool mInitialized
	{ get { return m_initialized; } }
	public List<PlayerPanelBase> FullList
	{ get { return m_objectList; } }
	/// <summary>
	/// Original layout paddings, recorded in Awake and used as the minimums whenever padding is
	/// shifted.
	/// </summary>
	private int m_top_offset = 0;				// 表示領域外調整
	private int m_bottom_offset = 0;		    // 表示領域外調整
	/// <summary>
	/// Item count used only to decide when a row is added or removed in the two size methods.
	/// </summary>
	private int m_contentsNum = 0;              // アイテム数 本来の意味とは異なる
	private RectTransform m_rectTransform;	    // 持っているrectトランスフォーム
	protected RectTransform _RectTransform {
		get {
			if( m_rectTransform == null ) { m_rectTransform = eContentPanel.GetComponent<RectTransform> (); }
			return m_rectTransform;
		}
	}
	private GridLayoutGroup m_layout;			// 持っているLayout
	public int mLength
	{
		get {
            if( m_playerList != null ){
                return m_playerList.Count;
            }
            return 0;
		}
	}
	
	private float AnchoredPosition
	{
		get
		{
			// Negated for vertical so that scrolling toward later items gives a negative value in
			// both directions, matching the comparisons in UpdateDisplay.
			float pos = eVertical ? -_RectTransform.anchoredPosition.y : _RectTransform.anchoredPosition.x;
			return pos;
		}
	}
	public float ItemScale
	{
		get{
			if (eContentPanel != null && m_itemScale == -1) {
				// Size of one row along the scroll axis, cell plus spacing; cellSize.y 90 with
				// spacing.y 10 gives 100.
				this.m_itemScale = eVertical ? mLayout.cellSize.y + mLayout.spacing.y: mLayout.cellSize.x + mLayout.spacing.x;
			}		
			return this.m_itemScale;
		}
	}
	
	public GridLayoutGroup mLayout
	{
		get
		{
			if (eContentPanel != null && m_layout == null)
				m_layout = eContentPanel.GetComponent<GridLayoutGroup>();
			return m_layout;
		}
	}
	
	protected virtual void OnDestroy()
	{	
		eContentPanel = null;
		eContentsPrefab = null;
		eScrollBar = null;
		eVertical = true;
		m_objectList = null;
		m_playerList = null;
	}
	
	void Awake () {
		// The starting paddings become the minimums, and the content begins with only that padding
		// as its height.
		this.m_top_offset = mLayout.padding.top;
		this.m_bottom_offset = mLayout.padding.bottom;
		_RectTransform.sizeDelta = new Vector2 (_RectTransform.sizeDelta.x, m_top_offset+ m_bottom_offset);
	}
	
	void Update()
	{	
		// UpdateDisplay runs only on frames where the scroll position changed.
		if (this.AnchoredPosition != this.m_diffPreFramePosition)
		{
			this.m_diffPreFramePosition = this.AnchoredPosition;
			this.UpdateDisplay();
		}
		
		scrollBarCheckUpdate();
	}
	
	// [AnchoredPosition]の変更に対してリストを更新
	public void UpdateDisplay()
	{
		//----- スクロールの現在位置が必要 ----- 
		while (AnchoredPosition - m_diffPosition < -ItemScale)
		{
			// With ItemScale 100, AnchoredPosition -250 and m_diffPosition 0, two swaps bring
			// m_diffPosition to -200, leaving -50, which neither loop acts on; swapping also stops
			// when ReplaceList reports the end of the list.
			if (!ReplaceList(true)) break;
		}
		while (AnchoredPosition - m_diffPosition > 0)
		{
			// Scrolling back above the covered distance pulls rows from the end of the pool to the
			// front until the window reaches the first item.
			if (!ReplaceList(false)) break;
		}
		
		this.AjustOffset();
	}

	// リストの入れ替え
	private bool ReplaceList(bool _top2down)
	{
		// Each swap moves one full row of constraintCount panels.
		int const_num = mLayout.constraintCount;
		bool change = false;

		if( _top2down ){		// リストの最後を最初にする
            int no = m_currentItemNo+eLimitCount;
            // No swap when the window already reaches the last player, so the pool stops at the
            // end of the list.
            if (no >= this.mLength)
				return false;
			
			m_diffPosition -= ItemScale;			
			// 列、横幅分ループ
	        for (int i =0; i < const_num; i++ )
	        {
                // Player index for the slot that becomes the new last one; past the end of the
                // list the panel gets null.
                no = m_currentItemNo + eLimitCount + i;
                // スクロール移動する項目を取得
                PlayerPanelBase panel = m_objectList [0];
				
				// リストの最後を最初に入れ替え
				m_objectList.RemoveAt (0);
				m_objectList.Add (panel);
                // Detaching and reattaching the first child puts it last in the hierarchy, so the
                // grid order follows m_objectList.
                ChangeSibling(false);
                Player newplayer = null;
                if( no < this.mLength ){
                    newplayer = this.m_playerList [no];
                }
                panel.SetPlayer(newplayer, PlayerPanelBase.Category.Invalid, true);
                this.UpdatePlayerPanel(panel);
                change = true;
	        }
            
            if( change ){
		        // The window start advances by a whole row even when some of the new slots got
		        // null.
		        m_currentItemNo += const_num;
                change = false;
            }
		}else{
            // Already at the first item, so there is nothing above to show.
            if ( m_currentItemNo == 0)
				return false;
				
			m_diffPosition += ItemScale;
            
            if(this.mLength < eLimitCount ){
                return false;
            }

			// 列、横幅分ループ
	        for (int i =0; i < const_num; i++ )
	        {
		        //　範囲外を計算
		        int no = m_currentItemNo - i -1;
		        // Stops at the first item, so a row near the start may be only partly refilled.
		        if( no < 0 ){
			        break;     //範囲外
		        }
		        
				// リストの最初を最後に入れ替え
				int oldNo = eLimitCount - 1;
				// The last panel of the pool moves to the front once per column; inserting each at
				// 0 leaves item m_currentItemNo-2 before m_currentItemNo-1 in a two-column row.
				PlayerPanelBase panel = m_objectList [ oldNo ];
				m_objectList.RemoveAt (oldNo);
		        m_objectList.Insert (0, panel);
                
                // Moves the last child to the front of the hierarchy to match and marks the layout
                // for rebuild.
                ChangeSibling(true);

                change = true;

		        //データを変更
                Player newplayer = this.m_playerList [no];
                panel.SetPlayer(newplayer, PlayerPanelBase.Category.Invalid, true);
                this.UpdatePlayerPanel(panel);

	        }
            
            if( change ){
                // 行の最初、進む
		        m_currentItemNo -= const_num;
            }
		}
		
		return true;
	}
	
	private void AjustOffset()
	{
	if( m_currentItemNo != m_preItemNo ){
		int constraintCount = mLayout.constraintCount;
		int diffNo = m_currentItemNo - m_preItemNo;
		// Pixel distance of the window move: ItemScale 100, constraintCount 2 and diffNo 2 give
		// 100, one row.
		int offset = (int)Mathf.Abs( (ItemScale * diffNo) / constraintCount );
        int maxIndex = mLength - eLimitCount;
        if( maxIndex < 0 ){
            maxIndex = 0;
        }
		// Padding needed to place the window at the very end: ItemScale times the rows after the
		// first window, rounded up; mLength 11, eLimitCount 6 and constraintCount 2 give maxIndex
		// 5, 3 rows, 300.
		int height = (int)ItemScale * ((maxIndex / constraintCount) + ((constraintCount-1) + (maxIndex%constraintCount))/constraintCount);   // 最大コンテンツ数で計算
		
		RectOffset rect = mLayout.padding;
		if (diffNo > 0)
		{
            // Moving toward later items shifts padding from bottom to top; if the bottom would
            // fall under its minimum, the window is pinned to the end instead.
            int b = rect.bottom-offset;
            if( b >= m_bottom_offset ) {
				rect.bottom = b;
                rect.top += offset;
            }else{
				rect.bottom = m_bottom_offset;
				rect.top = height + m_top_offset;
            }
		}
		else
		{
            // Moving back shifts padding from top to bottom, pinned to the start when the top
            // would fall under its minimum.
            int t = rect.top-offset;
            if( t >= m_top_offset ) {
				rect.top = t;
                rect.bottom += offset;
            }else{
				rect.top = m_top_offset;
				rect.bottom = height + m_bottom_offset;
            }
		}
		m_preItemNo = m_currentItemNo;
	}
	}
	
    private void UpdatePlayerPanel(PlayerPanelBase _panel)
    {
        // Only PlayerPanel panels get UpdateParam; other PlayerPanelBase types are skipped.
        PlayerPanel panel = _panel as PlayerPanel;
        if( panel != null ){
            panel.UpdateParam();
        }
    }

    // フレームの順番を変更
    private void ChangeSibling(bool _head)
    {
        // Head moves the last child to index 0; otherwise the first child goes to the end by being
        // detached and reattached.
        if (_head)
        {
            int childCount = _RectTransform.childCount;
            Transform tf = _RectTransform.GetChild(childCount - 1);
            
	        tf.SetSiblingIndex (0);
			LayoutRebuilder.MarkLayoutForRebuild (_RectTransform);
        }
        else
        {
	        Transform tf = _RectTransform.GetChild (0);
			tf.SetParent( null );	// 親から一時的に切り離し
            tf.SetParent( _RectTransform );
        }
    }

    // リスト再取得
    public void SetSortList(List<Player> _list)
    {
        // Only a reordering with the same number of players is accepted; a null, empty or
        // different-sized list is ignored.
        if (_list == null || _list.Count == 0) {
            return;
        }

        // リストの個数が違う
        if (m_playerList.Count != _list.Count) {
            return;
        }

        m_playerList.Clear ();
        m_playerList.AddRange(_list);
		
        for (int i = 0; i < this.eLimitCount; ++i ) {
            if (i >= this.m_objectList.Count){
                break;
            }
            PlayerPanelBase panel = this.m_objectList [i];
            if (panel == null) {
                break;
            }
			// Panels are refilled from the current window start, so pool index i gets player
			// m_currentItemNo + i.
			int no = i + m_currentItemNo;
			if( no >= mLength ){
				break;
			}
            panel.SetPlayer(m_playerList [no], PlayerPanelBase.Category.Invalid, true);
        }

        // The scroll position returns to 0; the next Update sees the change, and UpdateDisplay
        // swaps rows back toward the first item.
        ResetPosition();
    }
	
	// スクロールバーを個数により表示非表示の更新
	void scrollBarCheckUpdate()
	{
		// Runs once per change flagged by the add and delete methods, not every frame.
		if (m_update) {
			bool isNeed = IsNeedScrollBar ();
			if (eScrollBar) {
				eScrollBar.SetActive(isNeed);
			}
			m_update = false;
		}
	}

    // プレイヤー情報を取得
    public Player GetPlayer(int no)
    {
        if( no < 0 || no >= this.mLength){
            return null;
        }
        return this.m_playerList [no];
    }

    // プレイヤー情報を取得
    public int GetPlayerIndex(Player player)
    {
        if (player == null) {
            return -1;
        }                
        for (int i = 0; i < this.mLength; i++) {
			// Matching is by m_OwnedFootballerID, not by reference, and the first match wins.
			if (this.m_playerList[i].m_OwnedFootballerID == player.m_OwnedFootballerID)
			{
				return i;
			}
        }
        return -1;
    }

    // プレイヤー情報を変更
    public bool ChangePlayer(int no, Player _player)
    {
        if( no < 0 || no >= this.mLength){
            return false;
        }
        // Only the data is replaced; a panel showing the old player is not refreshed here. A null
        // player is still stored, and the call returns false.
        return (this.m_playerList[no] = _player) != null;
    }

    // プレイヤーパネル情報を取得
    public PlayerPanelBase GetPlayerPanel(int no)
    {
		// Index into the pool in on-screen order, not a player index.
		if (no >= this.m_objectList.Count) {
			return null;
		}
		return this.m_objectList [no];
    }

    // プレイヤー情報追加（データだけ）
    public void AddPlayer(Player _player)
    {
        if (_player == null) {
            return;
        }
        m_playerList.Add (_player);

        // false because this player has no panel, so any new row also goes into bottom padding.
        changeContentsSizeUp (false);
        m_update = true;
    }

    // パネル追加
    public bool IsPanelLimitOver()
    {
        if ( this.m_objectList.Count < this.eLimitCount ) {
            return false;
        }
        return true;
    }
	
    public void AddPanel(PlayerPanelBase _player)
    {
        if (_player == null) {
            return;
        }

        bool addobj = true;
        // The player is recorded even when the pool is full and the panel is destroyed, so the
        // data list can grow past the pool.
        m_playerList.Add (_player.mPlayer);
        if ( this.m_objectList.Count < this.eLimitCount ) {
            // リストの個数が上限よりも少なければパネルを表示
            _player.transform.SetParent (this._RectTransform, false);
            m_objectList.Add(_player);
        } else {
            // それ以外は表示しない
            GameObject.Destroy (_player.gameObject);
            addobj = false;
        }

        changeContentsSizeUp (addobj);
        m_update = true;
    }

    public void DeletePlayer(Player _player)
    {
        if (_player == null) {
            return;
        }

        // パネルの検索
        foreach( PlayerPanelBase panelbase in this.m_objectList )
        {
            // A player shown by a panel is removed through DeletePanel, which may also refill that
            // panel.
            if ((panelbase.mPlayer != null) && (panelbase.mPlayer.m_OwnedFootballerID == _player.m_OwnedFootballerID)) {
                DeletePanel(panelbase);
                return;
            }
        }

        // 個数がスクロール数よりも上ならサイズを減らす
        Player del_player = null;
        foreach (Player player in this.m_playerList )
        {
            if (player.m_OwnedFootballerID == _player.m_OwnedFootballerID){
                del_player = player;
                break;
            }
        }
        // The matched player is removed from m_playerList and the content size shrinks.
        if (del_player != null) {
            this.m_playerList.Remove(del_player);
            this.changeContentsSizeDown();
        }
    }

    // パネル削除
    public void DeletePanel(PlayerPanelBase _player, bool _force_delete=false)
    {
		if (_player == null) {
            return;
        }
        m_objectList.Remove (_player);
        // Both the panel and its player are removed before deciding whether to reuse the panel.
        m_playerList.Remove (_player.mPlayer);
		
        // 個数がスクロール数よりも上なら、削除じゃなくし、最後にもっていく
        if ( !_force_delete && this.mLength >= this.eLimitCount) {
			// With the list still at least a window long, the panel is reused for the last slot:
			// the pool now has eLimitCount-1 panels, so it takes player m_currentItemNo +
			// eLimitCount - 1.
			int lastNo = m_currentItemNo + eLimitCount -1;

            Player newplayer = null;
            if( lastNo < this.mLength ){
                newplayer = this.m_playerList [lastNo];
            }

            _player.SetPlayer(newplayer, PlayerPanelBase.Category.Invalid, true);
            UpdatePlayerPanel( _player );
            m_objectList.Add (_player);

            // 末尾のフレームを、親から一時的に切り離して再度でつなげる（リストを再更新）
            Transform tf = _player.gameObject.transform;
            tf.SetParent(null);
            tf.SetParent(this._RectTransform);
        }

        // A forced deletion, or too few players to fill the pool, destroys the panel instead.
        if (_force_delete || this.mLength < this.eLimitCount) {
            _player.transform.SetParent (null);
            GameObject.Destroy (_player.gameObject);
			
			LayoutRebuilder.MarkLayoutForRebuild (_RectTransform);
        }
		
        this.changeContentsSizeDown ();
        m_update = true;
    }

    // サイズ変更 +
    private void changeContentsSizeUp(bool _addObj)
    {
        float height = this._RectTransform.sizeDelta.y;
        int constraintCount = mLayout.constraintCount;

        m_contentsNum ++;
        // A new row starts when the count is one past a multiple of constraintCount: with 3
        // columns, items 1, 4 and 7 each add ItemScale.
        if ((constraintCount == 1) || ((m_contentsNum % constraintCount) == 1)) {
            height += this.ItemScale;
            // The width comes from this component's own RectTransform, not the content's.
            this._RectTransform.sizeDelta = new Vector2 (this.GetComponent<RectTransform> ().sizeDelta.x, height);
            // 個数がスクロール数よりも上なら下のオフセット調整
            if (!_addObj) {
             mLayout.padding.bottom += (int)this.ItemScale;
            }
        }
    }
    // サイズ変更 -
    private void changeContentsSizeDown()
    {
        float height = this._RectTransform.sizeDelta.y;
        int constraintCount = mLayout.constraintCount;

        m_contentsNum --;
        // A row is removed when the count drops to a multiple of constraintCount: with 3 columns,
        // going from 4 to 3 items.
        if ((constraintCount == 1) || ((m_contentsNum % constraintCount) == 0)) {
			bool reload = false;
			float newbottom = mLayout.padding.bottom-(int)this.ItemScale; 
			// If bottom padding has no row to give up, the row is taken from above instead, but
			// only when top padding has a row over its minimum.
			if( newbottom < m_bottom_offset ){
				newbottom = mLayout.padding.top-(int)this.ItemScale;
				reload = true;
				if( newbottom < m_top_offset ){
					reload = false;
				}
			}else{
				mLayout.padding.bottom = (int)newbottom;
			}
			
            height -= this.ItemScale;
            this._RectTransform.sizeDelta = new Vector2 (this.GetComponent<RectTransform> ().sizeDelta.x, height);

            if (reload) {
                // Pulling a row from the end to the front fills the space above; if that swap
                // happened, bottom padding gives up the row, and AjustOffset shifts padding for
                // the window move.
                if (this.ReplaceList(false)) {
                    mLayout.padding.bottom -= (int)this.ItemScale;
                }
                this.AjustOffset();
            }
        }
    }

	// スクロールバーの要不要判定
	private bool IsNeedScrollBar()
	{
		RectTransform r = this.gameObject.GetComponent<RectTransform>();
		if( mLength > 0 ){
			int pitch = mLayout.constraintCount;
			// Rows are counted rounded down: 5 players in 2 columns count as 2 rows, compared with
			// this object's own height.
			int num = mLength / pitch;
			if (num * ItemScale > r.rect.height) {
				return true;
			}
		}
		return false;
	}

	// 変更のあったコンテンツ
	private bool m_update = false;

	// 消してテーブル再生成
	public void Reset()
	{
        // m_objectList is null after OnDestroy, so Reset then does nothing.
        if (m_objectList != null) {
            m_initialized = false;
            // Panels are deactivated and detached before Destroy, so they leave the layout at
            // once.
            for(int i = m_objectList.Count - 1; i>=0; i--)
            {
                PlayerPanelBase panel = m_objectList [i];
                Transform tf = panel.gameObject.transform;
                panel.gameObject.SetActive (false);
                tf.SetParent (null);
                GameObject.Destroy (panel.gameObject);
            }
            m_objectList.Clear();
            m_playerList.Clear();

            // Restores the state right after Awake: content of padding height only, with the
            // window at the first item.
            _RectTransform.sizeDelta = new Vector2 (this.GetComponent<RectTransform> ().sizeDelta.x, m_top_offset + m_bottom_offset);
            mLayout.padding.top = m_top_offset;
            mLayout.padding.bottom = m_bottom_offset;
            m_contentsNum = 0;
            m_currentItemNo = 0;
            m_preItemNo = 0;
            m_diffPosition = 0;
            m_diffPreFramePosition = 0;
            this.ResetPosition ();
        }
	}

    // スクロールの位置を表の先頭にする
    public void ResetPosition()
    {
        // Only the scroll axis is zeroed; the other axis keeps its value.
        Vector3 vec = _RectTransform.anchoredPosition;
        if (eVertical) {
            vec.y = 0;
        } else {
            vec.x = 0;
        }
		_RectTransform.anchoredPosition = (Vector2)vec;
    }

}
