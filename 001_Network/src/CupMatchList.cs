/*
 * Shows a scrolling list of the user's cup matches, with one prefab panel per CupStats, and
 * records which match the user picked. Setup stores the stats and OnEnable rebuilds the panels
 * from them, so Setup has to come before the object is enabled for the list to appear. Update runs
 * a small state machine that keeps the TouchDisable overlay on in every state except MAIN. A valid
 * click in a panel moves the state to NEXT_MATCH_STATS, which IsNextMatchStats and GetSelectStats
 * expose.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CupMatchList : MonoBehaviour {
	public GameObject e_scrollBarObj;
	private enum STATE {
		IDLE,
		INIT,
		MAIN,
		NEXT_MATCH_STATS,
		NUM,
	};
	private STATE m_state;

	private readonly string PANEL = "Scene/Cup/Prefab/MatchListPanel";
	private readonly string LIST = "MatchList";
	private readonly string LAYOUT = "MatchList/MatchListLayout";
	private GameObject[] m_panels;
	private List<CupStats> m_stats;
	private CupStats m_selectStats;

	/// <summary>
	/// Layout height recorded in Awake before any panel is added; initScrollPosition never sizes
	/// the layout below it.
	/// </summary>
	private float m_defaultRectTransY;

	public void Awake()
	{
		Transform layout = transform.Find(LAYOUT);
		RectTransform rct = layout.GetComponent<RectTransform>();
		m_defaultRectTransY = rct.sizeDelta.y;
	}

	public void Start()
	{
		m_state = STATE.INIT;
	}

	public void Update()
	{
		switch (m_state)
		{
		case STATE.IDLE:
			touchDisable();
			break;
		case STATE.INIT:
			touchDisable();
			// INIT lasts one frame: it switches the menu type and moves to MAIN, which lifts the
			// touch blocker.
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			m_state = STATE.MAIN;
			break;
		case STATE.MAIN:
			touchEnsable();
			break;
		case STATE.NEXT_MATCH_STATS:
			touchDisable();
			break;
		}
	}

	public void OnApplicationQuit() {
		Destroy (this);
	}

	/// <summary>
	/// Each enable discards the old panels, rebuilds them from m_stats and returns to INIT so that
	/// the menu type is set again.
	/// </summary>
	public void OnEnable()
	{
		// MEMO ゲームをforegroundに持ってきた際にも呼ばれる（UpdateCore内でdisable→enableされている）
		init();
		m_state = STATE.INIT;
	}

	/// <summary>
	/// A plain public method, not the Unity OnDisable message; it removes the panels and resets the
	/// state but leaves the object active.
	/// </summary>
	public void Disable()
	{
		destroy();
		m_state = STATE.INIT;
	}

	/// <summary>
	/// Only stores the list; panels are built on the next OnEnable.
	/// </summary>
	public void Setup(List<CupStats> _stats)
	{
		m_stats = _stats;
	}

	public bool IsNextMatchStats()
	{
		return m_state == STATE.NEXT_MATCH_STATS;
	}

	public void ClickStatsButton(CupStats _stats)
	{
		Sound.PlayDecideSE();

		// Both rating lists must be non-empty to move on; otherwise a message dialog is shown and
		// the state stays unchanged.
		if (_stats != null && _stats.user_rating_footballers != null && _stats.user_rating_footballers.Count > 0
		    && _stats.opponent_rating_footballers != null && _stats.opponent_rating_footballers.Count > 0)
		{
			m_selectStats = _stats;
			m_state = STATE.NEXT_MATCH_STATS;
		}
		else
		{
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_CUPSTATS_T_09"),
			                                            BaseDialog.ButtonType.Ok, null);
		}
	}

	public CupStats GetSelectStats()
	{
		return m_selectStats;
	}

	private void init()
	{
		destroy();
		generate();
	}

	private void destroy()
	{
		if (m_panels != null) {
			for (int i=0; i<m_panels.Length; ++i) {
				if(m_panels[i] != null) {
					Destroy(m_panels[i]);
					m_panels[i] = null;
				}
			}
			m_panels = null;
		}
	}

	private void generate()
	{
		if (m_stats == null) {
			return;
		}
		Transform list = transform.Find(LIST);
		Transform layout = transform.Find(LAYOUT);

		// The heading comes from the first entry, and for cup_type other than 3 the phase name is
		// added through MSG_COMMON_T_PAGES.
		if (m_stats.Count > 0) {
			string str = m_stats[0].GetCupName();
			if (m_stats[0].cup_type != 3) {
				str = StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_PAGES"), new object[]{str,  m_stats[0].GetCupPhaseName()});
				
			}
			transform.Find("SafeArea/SituationText").GetComponent<Text>().text = str;
		}
		
		int len = m_stats.Count;
		m_panels = new GameObject[len];
		for (int i=0; i<len; ++i) 
		{
			// Panels are numbered from 1. Each one gets a back reference to this list for clicks
			// and is parented with worldPositionStays false, so it takes the layout's local
			// placement.
			int matchNo = i + 1;
			m_panels[i] = Instantiate(Resources.Load(PANEL)) as GameObject;
			CupMatchListPanel hr = m_panels[i].transform.GetComponent<CupMatchListPanel>();
			hr.m_MatchList = this;
			hr.Generate(matchNo, m_stats[i]);
			
			m_panels[i].transform.SetParent(layout,false);
		}

		if (m_panels.Length > 0)
		{
			// With no stats the array is empty and scrolling is switched off at once; otherwise
			// sizing waits for the coroutine.
			StartCoroutine (initScrollPosition (layout, list));
		}
		else
		{
			ScrollRect s = list.GetComponent<ScrollRect>();
			if (s != null)
			{
				s.vertical = false;
			}
			if (e_scrollBarObj != null)
			{
				e_scrollBarObj.SetActive(false);
				e_scrollBarObj.GetComponent<Scrollbar> ().value = 1f;
			}
		}
	}

	private IEnumerator initScrollPosition(Transform layout, Transform list)
	{
		yield return null;

		GridLayoutGroup glg = layout.GetComponent <GridLayoutGroup> ();
		int dataNum = m_panels.Length;
		RectTransform rct = layout.GetComponent<RectTransform> ();

		// Ceiling division: 5 panels with constraintCount 2 give (5 + 1) / 2 = 3 rows. With a cell
		// height of 100 and spacing of 10, the height is 300 + 40 = 340.
		int rowNum = (dataNum + (glg.constraintCount - 1)) / glg.constraintCount; //列数算出
		//現在のアイテム数から、高さを算出
		float changedHeight = glg.cellSize.y * rowNum + glg.spacing.y * (rowNum + 1);

		ScrollRect scrollRect = list.GetComponent<ScrollRect>();

		// MARGINなし デフォルトのスクロール領域の高さ＜列との高さ、より大きい時
		if (changedHeight < m_defaultRectTransY) {
			changedHeight = m_defaultRectTransY;
			if (scrollRect != null) {
				scrollRect.vertical = false;
			}
			if (e_scrollBarObj != null) {
				e_scrollBarObj.SetActive (false);
				e_scrollBarObj.GetComponent<Scrollbar> ().value = 1f;
			}
		}
		else {
			if (scrollRect != null) {
				scrollRect.vertical = true;
			}
			if (e_scrollBarObj != null) {
				e_scrollBarObj.SetActive (true);
				e_scrollBarObj.GetComponent<Scrollbar> ().value = 1f;
			}
		}

		rct.sizeDelta = new Vector2 (rct.sizeDelta.x, changedHeight);
		Vector3 rctPos = rct.anchoredPosition;
		rctPos.y = 0;
		rct.anchoredPosition = rctPos;
	}

	private void touchDisable() {
		transform.Find ("TouchDisable").gameObject.SetActive (true);
	}
	
	private void touchEnsable() {
		transform.Find ("TouchDisable").gameObject.SetActive (false);
	}
}
