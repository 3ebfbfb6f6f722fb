/*
 * Pages a player list for a StockyardPanelManager. Pages are numbered from 0 but shown from 1, and
 * the page count comes from the total and the page size set in Init. The prev and next buttons
 * change CurrentPage and start the RequestCallback coroutine with the new index. SetPageData
 * clears the panels and fills them with a page's players. CheckBtn runs after each page change to
 * show only the buttons that can move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PageManager : MonoBehaviour {

	// 現在のページ表示部
	public Text eCurrentPage;
	// 最大ページ表示部
	public Text eMaxPage;
	// 前ページボタン
	public Button ePrevPage;
	// 次ページボタン
	public Button eNextPage;

	// パネルマネージャ
	public StockyardPanelManager ePanelManager;
	// ソートフィルタリング状況アイコン
	public GameObject e_SortFilteringObj;

	/// <summary>
	/// Zero-based index of the page now shown, kept in step with eCurrentPage by the CurrentPage
	/// setter.
	/// </summary>
	private int m_currentPage;
	private int m_maxPage;
	/// <summary>
	/// Players per page; stays 0 until Init runs, and ChangeTotal checks for that.
	/// </summary>
	private int m_displayNum;

	// 毎ページの取得関数のデリゲート型
	public delegate IEnumerator RequestCallback(int _index);
	// ページロード終了の時に結果を置いておくDL
	private RequestCallback m_callback;
	
	// 現在のページ(最初は0)
	public int CurrentPage{
		get { return m_currentPage; }
		set {
			m_currentPage = value;
			eCurrentPage.text = (m_currentPage + 1).ToString();
		}
	}

	// 最大ページ
	public int MaxPage{
		get { return m_maxPage; }
		set {
			m_maxPage = value;
			eMaxPage.text = (m_maxPage + 1).ToString();
		}
	}

	// Destroyの時にコールされる
	void OnDestroy () {
		eCurrentPage = null;
		eMaxPage = null;
		ePrevPage = null;
		eNextPage = null;
		ePanelManager = null;
		m_callback = null;
	}

	/// 最大の人数をもとにページ数を作る
	/// <param name="_total">Total.</param>
	public void Init(bool _sell_mode, int _total, RequestCallback _cb, int _display_num = 100){
		m_callback = _cb;
		m_displayNum = _display_num;
		// For 250 players at 100 per page, 249/100 gives 2, so pages are 0 to 2 and "3" is shown.
		// A total of 0 gives -1/100, which truncates to 0, so one page remains. A _display_num of
		// 0 would divide by zero.
		int maxPage = ((_total - 1) / m_displayNum);
		MaxPage = maxPage < 0 ? 0 : maxPage;
		CurrentPage = 0;
		CheckBtn();
		ePanelManager.mIsModeSell = _sell_mode;
	}

	public void ChangeTotal(int _total)
	{
		// Returns before Init has set a page size, which avoids a division by zero.
		if (m_displayNum == 0) return;
		int maxPage = ((_total - 1) / m_displayNum);
		MaxPage = maxPage < 0 ? 0 : maxPage;
		// If the total shrinks past the current page, the view moves to the new last page.
		if(CurrentPage > MaxPage) CurrentPage = MaxPage;
		CheckBtn();
	}

	// ページコルーチン
	public IEnumerator SetPageData(int _index, List<Player> _list){
		// An index outside 0 to m_maxPage or a null list does nothing. Otherwise the coroutine
		// waits until the panel manager has filled in the list.
		if(_index >= 0 && _index <= m_maxPage && _list != null) {
			CurrentPage = _index;
			ePanelManager.ResetList();
			CheckBtn();
			yield return ePanelManager.SetListData(_list);
		}
	}

	/// <summary>
	/// Moves to a page and clears its panels without loading players; players are then added one at
	/// a time through AddPlayer.
	/// </summary>
	public void SetPageData(int _index){
		if(_index >= 0 && _index <= m_maxPage) {
			CurrentPage = _index;
			ePanelManager.ResetList();
			CheckBtn();
		}
	}

	public void AddPlayer(Player player){
		ePanelManager.SetPlayer(player);
	}
		
	// ページ送りボタンチェック
	void CheckBtn(){
		// With a single page both buttons are hidden; otherwise a button is hidden only at its own
		// end of the range.
		if(m_maxPage == 0){
			ePrevPage.gameObject.SetActive(false);
			eNextPage.gameObject.SetActive(false);
			return;
		}

		if(CurrentPage == 0){
			ePrevPage.gameObject.SetActive(false);
			eNextPage.gameObject.SetActive(true);
		}else if(CurrentPage == m_maxPage){
			ePrevPage.gameObject.SetActive(true);
			eNextPage.gameObject.SetActive(false);
		}else {
			ePrevPage.gameObject.SetActive(true);
			eNextPage.gameObject.SetActive(true);
		}
	}

	// リセット
	public void Reset(){
		CurrentPage = 0;
		MaxPage = 0;
		ePanelManager.ResetList();
		CheckBtn();
	}

	// 前ページを押したとき
	public void OnClickPrevPage(){
		if(CurrentPage > 0) {
			// The page is changed before the callback starts, so the coroutine receives the index
			// of the page to load.
			CurrentPage--;
			if(m_callback != null) {
				StartCoroutine(m_callback(CurrentPage));
			}
			CheckBtn();
		}
	}

	// 次ページを押したとき
	public void OnClickNextPage(){
		if(CurrentPage < m_maxPage) {
			CurrentPage++;
			if(m_callback != null) {
				StartCoroutine(m_callback(CurrentPage));
			}
			CheckBtn();
		}
	}
	
	public void ReseScrollPosition()
	{
		ePanelManager.ResetScrollPosition();
	}

	/// <summary>
	/// ソートフィルタリング実行時アイコン表示の更新
	/// </summary>
	/// <param name="is_filtering">If set to <c>true</c> is filtering.</param>
	public void UpdateSortFiltering (bool is_filtering)
	{
		e_SortFilteringObj.SetActive (is_filtering);
	}
}
