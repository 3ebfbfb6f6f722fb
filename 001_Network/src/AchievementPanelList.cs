/*
 * Builds and scrolls a list of achievement panels. Callers pass ids to GetIdList2SetList, or call
 * GetAllList2SetList to use every definition. When a page label is wired, the ids are cut into
 * pages of PAGE_PANEL_NUM and SetListPageData shows one page; otherwise SetListData gets the whole
 * list. SetListData clears the content and places a top panel plus a headline bar for NOINPUT
 * achievements. It records a PanelData entry for every other achievement and creates at most eight
 * reusable panels. Each frame Update calls ScrollDisp, which turns the scroll position into a top
 * row and rebinds the reusable panels to the rows around it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using A;
using DataBase;
using Galvitia;


public class AchievementPanelList : MonoBehaviour {

    public delegate void SelectedAchievement(int _id);
    /// <summary>
    /// Receives the achievement id forwarded from a panel's button through CallbackOnClickButton.
    /// </summary>
    private SelectedAchievement m_CallSelectAchievement = null;

    /// <summary>
    /// Number of ids per page in paged mode.
    /// </summary>
    static private int PAGE_PANEL_NUM = 30;

    public AchievementDialog eAchievementScene;
    public GameObject ePanelObjectPrefab;
    public GameObject e_PanelTopObjectPrefab;
    public GameObject e_PanelBarObjectPrefab;
    /// <summary>
    /// Reusable row panels, rebound by ScrollDisp. The second list holds the top panel and bar
    /// objects, which are never rebound.
    /// </summary>
    private List<GameObject> m_objectList = new List<GameObject>();
    private List<GameObject> m_TopObjectList = new List<GameObject>();
    public GameObject eScrollView;
    public ScrollRect eScrollRect;

    public GameObject ePageLeft;
    public GameObject ePageRight;
    public Text ePageNumber00;

    public GameObject  eScrollbar;
    public float eScrollVpos = 0f;
    /// <summary>
    /// First visible row index, derived from the scroll position in ScrollDisp.
    /// </summary>
    public int eScrollTop = 0;

    [SerializeField]
    private AchievementDialog.ListType e_ListType = AchievementDialog.ListType.DAILY;

    private int m_pagetop = 0;
    private int m_pagenow = 0;
    private int m_pagemax = 0;
    private int m_page_listnum = 0;
    /// <summary>
    /// Normalized scroll distance per row, equal to 1 divided by the row count.
    /// </summary>
    private float m_page_per_val = 0f;
    /// <summary>
    /// Last top row the panels were bound for. A value of -1 forces the next ScrollDisp to rebind.
    /// </summary>
    private int m_scroll_top_old = 0;

    /// <summary>
    /// Set by the page buttons and consumed on the next Update.
    /// </summary>
    private bool m_is_left  = false;
    private bool m_is_right = false;
    private List<int> m_AchievementIdList = new List<int>();

    public AchievementPanelInfo eAchievementAll;

    private List<PanelData> m_paneldata_list = new List<PanelData>();

    public Text eAllReceiveButtonText;

	public Label	e_AchievementNotFound;


    public enum PanelType {
        Top = 0,
        Bar,
        Normal,
    }

    /// <summary>
    /// One entry per row. The y position is a negative offset from the content's top.
    /// </summary>
    public struct PanelData {
        public PanelType panelType;
        public int achievementid;
        public float ypos;
    }

    public void SetSelectAchievementCallback(SelectedAchievement eventMethod) {
        m_CallSelectAchievement = eventMethod;
    }

    public void Awake() {
		string str = string.Empty;
		// The "get all" label is set only for lists other than ALREADY.
		if (e_ListType != AchievementDialog.ListType.ALREADY) {
			if (this != null && eAllReceiveButtonText != null) {
				str = "MSG_ACHIEVEMENT_B_GET";	
				str = TextDataManager.Change( str );
				eAllReceiveButtonText.text = str;
			}
		}
    }

    public void OnEnable() {
        if (m_paneldata_list != null && m_paneldata_list.Count > 0) {
            eScrollTop = 0;
            // A top of 0 against an old value of -1 makes ScrollDisp rebind every panel when the
            // list is shown again.
            m_scroll_top_old = - 1;
            eScrollRect.verticalNormalizedPosition = 1f;
            ScrollDisp();
        }
    }

    public void OnDestroy() {
        ResetList();
    }

    public void ClickLeftButton() {
        m_is_left = true;
        // Only raises a flag. The page actually changes in Update.
        Sound.PlayCancelSE();
    }

    public void ClickRightButton() {
        m_is_right = true;
        Sound.PlayCancelSE();
    }

    void Update() {
        ScrollDisp();

        if(m_is_left) {
            m_pagenow--;
            // The page is clamped to the range 0 to m_pagemax - 1, so repeated presses at either
            // end redraw the same page.
            if(m_pagenow < 0) {
                m_pagenow = 0;
            }
            SetListPageData();
            SetPageNumber();
            m_is_left = false;
        } else if(m_is_right) {
            m_pagenow++;
            if(m_pagenow >= m_pagemax) {
                m_pagenow = (m_pagemax - 1);
            }
            SetListPageData();
            SetPageNumber();
            m_is_right = false;
        }
    }

    public void ResetList() {

        // Clears the bookkeeping and destroys every child of the content. Destroy is deferred, so
        // the children stay until the end of the frame.
        m_objectList.Clear();
        m_TopObjectList.Clear();
        m_paneldata_list.Clear();
        foreach (Transform item in eScrollView.transform) {
            Destroy(item.gameObject);
        }
    }

    public void GetAllList2SetList() {

        m_AchievementIdList.Clear();

        List<int> allAchievementIdList = new List<int>();
        // Null entries in AllData are skipped.
        foreach (AchievementsData achievement in AchievementsDataManager.AllData ) {
            if (achievement != null) {
                allAchievementIdList.Add(achievement.id);
            }
        }
        GetIdList2SetList(allAchievementIdList);
    }

    public void GetIdList2SetList(List<int> _idlist, bool isFixScrollPosition = false) {

        // The caller's list is kept by reference and read again on every page change.
        m_AchievementIdList = _idlist;

        RectTransform rect = eScrollView.GetComponent<RectTransform>();

        // The content position is saved because SetListData resets it to 0. It is restored only
        // when isFixScrollPosition is true.
        Vector2 backup = rect.anchoredPosition;

        m_pagenow = 0;
        m_pagetop = 0;   

        if (ePageNumber00 != null) {
            // The page count is the id count divided by PAGE_PANEL_NUM, plus 1. For example, 0 ids
            // give 1 page and 45 ids give 2.
            m_pagemax = m_AchievementIdList.Count / PAGE_PANEL_NUM;
            m_pagemax++;
            SetListPageData();
            SetPageNumber();
        } else {
            // A page count of 0 marks unpaged mode, and SetListData reads it to decide whether to
            // stop at a page's worth of rows.
            m_pagemax = 0;
            SetListData(m_AchievementIdList);
        }

        if (isFixScrollPosition) {
            rect.anchoredPosition = backup;
            eScrollRect.verticalNormalizedPosition = Mathf.Clamp01(eScrollRect.verticalNormalizedPosition);
        }
    }


    public void SetListPageData() {
        int i;
        // Example: page 1 takes ids 30 through 59, stopping early at the end of the list.
        m_pagetop = (m_pagenow * PAGE_PANEL_NUM);
        List<int> idlist = new List<int>();
        for (i = 0; i < PAGE_PANEL_NUM; i++) {
            int no = (m_pagetop + i);

            if( no >= m_AchievementIdList.Count)
                break;

            idlist.Add(m_AchievementIdList[no]);
        }
        SetListData(idlist);
    }

    public void SetPageNumber() {

        if (ePageNumber00 != null) {
            string txt = "MSG_ACHIEVEMENT_T_PAGES";
            txt = TextDataManager.Change(txt);
            txt = string.Format(txt, (m_pagenow + 1), m_pagemax);

            ePageNumber00.text = txt;

        }


        // The left button is hidden on the first page and the right button on the last.
        bool pleft = true;
        if (m_pagenow == 0) pleft = false;
        bool pright = true;

        if (m_pagenow >= (m_pagemax - 1)) pright = false;
        if (ePageLeft != null) {
            ePageLeft.SetActive(pleft);
        }
        if (ePageRight != null) {
            ePageRight.SetActive(pright);
        }
    }

	public void SetListData(List<int> _data_list) {

        float ystart = 0;
        float ypos = 0;
        float ydispsiz = 0;
        int paneltotalcount = 0;
		float barsize = 0.0f;

        ResetList();

		// A null list shows the "not found" label over the now-empty content. An empty list shows
		// it too, further down.
		if (_data_list == null) {
			this.e_AchievementNotFound.gameObject.SetActive (true);
			return;
		}

		this.e_AchievementNotFound.gameObject.SetActive (_data_list.Count <= 0);

        RectTransform rectt = eScrollView.GetComponent<RectTransform>();
        // The height is zeroed here and set to the final running offset at the end.
        rectt.sizeDelta = new Vector2(rectt.sizeDelta.x, 0f);

        GridLayoutGroup glg = eScrollView.GetComponent<GridLayoutGroup>();
        if (glg) {
            // ystart is the running offset from the top. ydispsiz is the row pitch, cell height
            // plus spacing. ypos keeps padding.top and is reused as the gap after the bar.
            ystart = glg.padding.top;
            ypos = glg.padding.top;
            ydispsiz = glg.cellSize.y + glg.spacing.y;
        }
		if (this.e_PanelBarObjectPrefab != null) {
			RectTransform rs = this.e_PanelBarObjectPrefab.GetComponent<RectTransform> ();
			barsize = (rs != null) ? rs.sizeDelta.y : 0.0f;
		}

        List<AchievementsData> normalData = new List<AchievementsData>();
		int normal_y_pos = 0;
        foreach(int _id in _data_list) {
            AchievementsData td = AchievementsDataManager.Get(_id);

            if (td == null) {
                continue;
            }

            // In lists other than ALREADY, a NOINPUT achievement gets a top panel and a headline
            // bar instead of a normal row. The grid layout is turned off so these hand-set
            // positions are kept.
            if(td != null && td.category == (int)Achievements.Category.NOINPUT && e_ListType != AchievementDialog.ListType.ALREADY) {

                glg.enabled = false;
                for(int i = 0; i < 2; ++i) {

                    //推奨コントール
                    float wkypos = 0;
                    if(i == 0) {
                        wkypos = -ystart;

                        ystart += ydispsiz;

                        GameObject obj = GameObject.Instantiate(e_PanelTopObjectPrefab);
                        
                        obj.transform.SetParent(eScrollView.transform, false);
                        m_TopObjectList.Add(obj);
                        obj.SetActive(true);

                        AchievementPanelInfo achPanel = obj.GetComponent<AchievementPanelInfo>();

                        // -2 marks the top panel as outside the recycled rows.
                        PanelDataSet(achPanel, -2, td.id, wkypos);
                    } else {
                        wkypos = -ystart;
						// The bar advances the offset by its prefab height plus padding.top.
						ystart += barsize + ypos;

                        GameObject barObject = GameObject.Instantiate(e_PanelBarObjectPrefab);
                        barObject.transform.SetParent(eScrollView.transform, false);
                        m_TopObjectList.Add(barObject);
                        // テキスト
                        GameObject barTextObject = barObject.transform.Find("ImageBar/Text").gameObject;
                        if (barTextObject != null) {
                            string header = "MSG_ACHIEVEMENT_T_HEADLINE";
                            header = TextDataManager.Change(header);
                            Text txt = barTextObject.GetComponent<Text>();
                            txt.text = header;
                        }
                        barObject.SetActive(true);

                        RectTransform rect = barObject.GetComponent<RectTransform>();
                        rect.localPosition = new Vector2(0f, wkypos);
                    }
                }
                // 推奨コントロールEnd

            } else {
                normalData.Add(td);
            }
        }

        // お知らせが無いヤツ

        foreach(AchievementsData td in normalData) {
            // Example with padding 10, pitch 110 and no top panel: rows sit at -10, -120 and -230.
            float wkypos = -ystart;
            ystart += ydispsiz;

            PanelData pd;
            pd.panelType = PanelType.Normal;
            pd.achievementid = td.id;
            pd.ypos = wkypos;
            m_paneldata_list.Add(pd);

            paneltotalcount++;
			normal_y_pos++;

            // In paged mode the loop stops once the row count passes PAGE_PANEL_NUM.
            if (m_pagemax > 0) {
                if (paneltotalcount > PAGE_PANEL_NUM) {
                    break;
                }
            }
        }

        // データが８未満の場合もオブジェクトを生成する
        int roopCnt = 8;
        if(paneltotalcount < 8) {
            roopCnt = paneltotalcount;
        }

        for (int i = 0; i < roopCnt; ++i) {
            GameObject obj = GameObject.Instantiate(ePanelObjectPrefab);

            obj.transform.SetParent(eScrollView.transform, false);
            m_objectList.Add(obj);

            obj.SetActive(true);

            AchievementPanelInfo achPanel = obj.GetComponent<AchievementPanelInfo>();
            
            PanelDataSet(achPanel, i);

		}

		rectt.sizeDelta = new Vector2(rectt.sizeDelta.x, ystart);

        Vector2 _anchorPos = rectt.anchoredPosition;
        _anchorPos.y = 0f;
        rectt.anchoredPosition = _anchorPos;

		RectTransform rect2 = eScrollRect.transform.GetComponent<RectTransform>();
		// Scrolling and the scrollbar are enabled only when the content is taller than the
		// viewport.
		bool scrollEnable = ystart > rect2.rect.height;
		eScrollRect.enabled = scrollEnable;
		eScrollbar.SetActive(scrollEnable);

		// スクロール範囲値計算スタート
		if( eScrollRect != null) {
			
			eScrollRect.verticalNormalizedPosition = 1f;
			m_page_per_val = 1f;

			// スクロールの最大値：１．０でスクロールする　ページ数を求める
			if(normal_y_pos > 0) {
                // Example: 20 rows give 0.05 per row.
                m_page_per_val = 1f / (float)normal_y_pos;
            }

			m_page_listnum = normal_y_pos;
			
			eScrollTop = 0;
			// Old and new tops are both 0, so ScrollDisp leaves the freshly bound panels alone
			// until the top row changes.
			m_scroll_top_old = 0;
		}
        normalData.Clear();
        normalData = null;
	}

    private void PanelDataSet(AchievementPanelInfo info, int _num) {

        // Out-of-range rows are skipped without binding.
        if (_num >= m_paneldata_list.Count) {
            return;
        }
        int ach_id = m_paneldata_list[_num].achievementid;
        float ypos = m_paneldata_list[_num].ypos;

        PanelDataSet(info, _num, ach_id, ypos);
    }

    private void PanelDataSet(AchievementPanelInfo info, int _num, int _id, float _ypos) {

        GetAchievement gda = null;
        AchievementStatus sda = null;
        if (eAchievementScene != null) {
            // Without a dialog reference both records stay null, and the panel then shows the
            // default ARRIVAL state.
            gda = eAchievementScene.GetDataGetAchievement(_id);
            sda = eAchievementScene.GetDataAchievementStatus(_id);
        }

        info.e_ListNo = _num;
        info.SetPos(0, _ypos);
        info.SetButtonEvent(CallbackOnClickButton);
        info.SetParams(_id, gda, sda, 
                        e_ListType);
    }

    private void ScrollDisp() {

        if (eScrollRect == null) {
            return;
        }

        eScrollVpos = eScrollRect.verticalNormalizedPosition;
        if (eScrollVpos >= 0f && eScrollVpos <= 1f) {
            float _calctop = 0;
            if ( m_page_per_val > 0f) {
                // Example: with 20 rows, a scroll position of 0.5 gives a top row of (1 - 0.5) /
                // 0.05 = 10.
                _calctop = (1f - eScrollVpos) / m_page_per_val;
            }
            eScrollTop = (int)_calctop;
        }

        int _objcnt = m_objectList.Count;
        if (m_scroll_top_old != eScrollTop) {
            for (int cnt = 0; cnt < _objcnt; ++cnt) {

                // Rows are bound from two above the top row. Lists other than ALREADY start one
                // row higher to allow for the top panel. Rows outside 0 to m_page_listnum - 1 are
                // skipped.
                int listNo = eScrollTop - 2 + cnt;
                // 推奨分の考慮
                if (e_ListType != AchievementDialog.ListType.ALREADY) {
                    listNo--;
                }
                if (listNo < 0 || m_page_listnum <= listNo) {
                    continue;
                }
                // Each row maps to panel slot row % panel count. For example, row 9 with 8 panels
                // uses slot 1, so a panel showing its row already is left as it is.
                int oref = listNo % _objcnt;

                AchievementPanelInfo achPanel = m_objectList[oref].GetComponent<AchievementPanelInfo>();

      
                if (achPanel.e_ListNo == listNo) {
                    continue;
                }

                PanelDataSet(achPanel, listNo);
            }
        }
        m_scroll_top_old = eScrollTop;
    }

    // AchievementPanelInfoのコールバック
    public void CallbackOnClickButton(int _id) {
        if (m_CallSelectAchievement != null) {
            m_CallSelectAchievement(_id);
        }
    }

    public GameObject GetPanelObject(int ofs) {
        // Returns the reusable panel at that offset, or null when the offset is past the end of
        // the list.
        if (m_objectList != null && m_objectList.Count > ofs) {
            return m_objectList[ofs];
        }
        return null;
    }
}
