/*
 * Builds a list of past cup challenge entries, one panel per CupResult passed to Setup, and
 * records which entry the player picks. OnEnable calls generate, so Setup has to run before the
 * object is enabled, or no panels appear. A panel click lands in ClickButton, which stores the
 * index and moves the state to TERM. Callers can then poll IsTerm and read the chosen entry from
 * GetCupResult. Update runs a small state machine that shows the "TouchDisable" blocker in every
 * state except MAIN.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class CupOldRankSelectChallenge : MonoBehaviour
{
	public enum STATE
	{
		IDLE = 0,
		INIT,
		MAIN,
		TERM,
		NUM,
	};

	/// <summary>
	/// PANEL is the resource loaded once per entry; LIST and LAYOUT are child paths under this
	/// object.
	/// </summary>
	private readonly string PANEL	= "Scene/Cup/Prefab/OldRankChallengePanel";
	private readonly string LIST	= "RankSelectChallengeList";
	private readonly string LAYOUT	= "RankSelectChallengeList/RankSelectChallengeLayout";

	// インスペクタからセットする
	public GameObject e_scrollBarObj;

	private STATE m_state = global::CupOldRankSelectChallenge.STATE.IDLE;
	private GameObject[] m_panels;
	private List<CupResult> m_results;
	/// <summary>
	/// The layout's prefab height, used later as the minimum height so the layout never shrinks
	/// below its visible area.
	/// </summary>
	private float m_defaultRectTransY;

	/// <summary>
	/// An index into m_results; -1 means nothing has been chosen.
	/// </summary>
	public int m_SelectIndex = -1;

	/// <summary>
	/// Awake runs before OnEnable, so this reads the height before generate or initScrollPosition
	/// resize the layout.
	/// </summary>
	public void Awake(){
		Transform layout = transform.Find(LAYOUT);
		RectTransform rectLayout = layout.GetComponent<RectTransform>();
		m_defaultRectTransY = rectLayout.sizeDelta.y;
	}

	public void Start()
	{
		m_state = global::CupOldRankSelectChallenge.STATE.INIT;
	}

	public void Update()
	{
		switch (m_state)
		{
			case global::CupOldRankSelectChallenge.STATE.IDLE:
				touchDisable();
				break;
			case global::CupOldRankSelectChallenge.STATE.INIT:
				touchDisable();
				// The menu type is applied once, and input opens on the next frame when MAIN is
				// reached.
				MenuCommon.Instance.ChangeMenuType (MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
				m_state = global::CupOldRankSelectChallenge.STATE.MAIN;
				break;
			case global::CupOldRankSelectChallenge.STATE.MAIN:
				touchEnsable();
				break;
			case global::CupOldRankSelectChallenge.STATE.TERM:
				touchDisable();
				break;
		}
	}
	
	
	//アプリ終了時に呼ばれる
	public void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	/// <summary>
	/// 有効になったら呼ばれる
	/// </summary>
	public void OnEnable()
	{
		// OnEnable runs before Start, and both set INIT, so the menu type is reapplied after every
		// enable.
		init();
		m_state = STATE.INIT;
	}

	/// <summary>
	/// 無効にする時の処理
	/// </summary>
	public void Disable()
	{
		// Unity does not call this on deactivation, since it is not OnDisable; it destroys the
		// panels and resets the state.
		destroy();
		m_state = STATE.INIT;
	}
	
	/// <summary>
	/// Termフラグ
	/// </summary>
	public bool IsTerm()
	{
		return (m_state == STATE.TERM);
	}

	/// <summary>
	/// 状態フラグ
	/// </summary>
	public void SetState(STATE state)
	{
		m_state = state;
	}
	
	/// <summary>
	/// 押されたボタンのIDをセットして、次へ
	/// </summary>
	public void ClickButton(int id = -1)
	{
		// No bounds check happens here; GetCupResult returns null for -1 or out-of-range ids.
		m_SelectIndex = id;
		m_state = STATE.TERM;
		
		Sound.PlayDecideSE();
	}
	
	public void Setup(List<CupResult> result)
	{
		// Only the reference is kept; panels are built on the next OnEnable.
		m_results = result;
	}

	public CupResult GetCupResult()
	{
		// チャレンジランキングが存在しない
		if (m_results == null || m_SelectIndex < 0 || m_SelectIndex >= m_results.Count)
		{
			return null;
		}
		return m_results[m_SelectIndex];
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		generate();
	}


	/// <summary>
	/// 破棄
	/// </summary>
	private void destroy()
	{
		if (m_panels != null)
		{
			for (int i = 0; i < m_panels.Length; ++i)
			{
				if (m_panels[i] != null)
				{
					UnityEngine.Object.Destroy(m_panels[i]);
					m_panels[i] = null;
				}
			}
			m_panels = null;
		}
	}
	
	
	/// <summary>
	/// パネルの生成
	/// </summary>
	private void generate()
	{
		Transform list = transform.Find(LIST);
		Transform layout = transform.Find(LAYOUT);

		if (m_results != null)
		{
			// A panel is instantiated for every result, but it is only set up and placed in the
			// layout when schedule data is found.
			m_panels = new GameObject[m_results.Count];
			
			for (int i = 0; i < m_panels.Length; ++i)
			{
				m_panels[i] = UnityEngine.Object.Instantiate(Resources.Load(PANEL)) as GameObject;

				ChallengeCupScheduleData data = ChallengeCupScheduleDataManager.Get(m_results[i].target_schedule_value.Value);
				if (data != null)
				{
					CupOldRankSelectChallengePanel panel = m_panels[i].transform.GetComponent<CupOldRankSelectChallengePanel>();
					// m_ID equals the list index, so the id sent back by ClickButton indexes
					// m_results directly.
					panel.m_ID = i;
					panel.m_Select = this;
					
					// The start string is parsed, shifted from the schedule's time zone to UTC and
					// then to device local time, and its date and time parts are joined with the
					// localized merge template.
					DateTime dateStart = DateTime.Parse(data.start_at);
					DateTime utcStart = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, dateStart);
					DateTime localStart = LocalTimeZone.ConvertToLocalTime(utcStart);
					string ymd = localStart.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
					string hms = localStart.ToString(GameCommonManager.GetHMS(true));
					string time_merge = string.Format(TextDataManager.Change("MSG_COMMON_TEXTMERGE_SPACE"), ymd, hms);

					panel.Generate(m_results[i].GetRanking(1), data.GetCupName(), time_merge);
					m_panels[i].transform.SetParent(layout, false);
				}
			}

			if (m_panels.Length > 0)
			{
				//内容の生成は出来ているが、サイズなどの情報が更新されていないので、1frame後に見えているように合わせる
				StartCoroutine(initScrollPosition(layout, list));
			}
			else
			{
				// With no results, vertical scrolling is turned off and the scrollbar is hidden
				// and reset to 1.
				ScrollRect scroll = list.GetComponent<ScrollRect>();
				if (scroll != null) {
					scroll.vertical = false;
				}
				if( e_scrollBarObj != null )
				{
					e_scrollBarObj.SetActive(false);
					e_scrollBarObj.GetComponent<Scrollbar>().value = 1f;
				}
			}
		}
	}
	
	[DebuggerHidden]
	private IEnumerator initScrollPosition(Transform layout, Transform list)
	{
		// Waits one frame before reading the layout sizes.
		yield return null;

		GridLayoutGroup grid = layout.GetComponent<GridLayoutGroup>();
		RectTransform trans = layout.GetComponent<RectTransform>();
		// Ceiling division: 5 panels with constraintCount 2 give (5+1)/2 = 3 rows.
		int rowNum = (m_panels.Length + (grid.constraintCount - 1)) / grid.constraintCount;

		// Spacing is counted above, between and below the rows: cell 100, spacing 10 and 3 rows
		// give 300 + 40 = 340.
		float height = grid.cellSize.y * rowNum + grid.spacing.y * (rowNum + 1);
		ScrollRect scroll = list.GetComponent<ScrollRect>();
		// Content shorter than the visible area is clamped to it, with scrolling off; otherwise
		// scrolling is on.
		if (height < m_defaultRectTransY) {
			height = m_defaultRectTransY;
			if (scroll != null) {
				scroll.vertical = false;
			}
			if (e_scrollBarObj != null )
			{
				e_scrollBarObj.SetActive(false);
				e_scrollBarObj.GetComponent<Scrollbar>().value = 1f;
			}
		} else {
			if (scroll != null) {
				scroll.vertical = true;
			}
			if (e_scrollBarObj != null )
			{
				e_scrollBarObj.SetActive(true);
				e_scrollBarObj.GetComponent<Scrollbar>().value = 1f;
			}
		}
		// Only the height changes; the width is kept.
		trans.sizeDelta = new Vector2(trans.sizeDelta.x, height);
	}
	
	
	/// <summary>
	/// 操作封印
	/// </summary>
	private void touchDisable()
	{
		// This looks up a child named "TouchDisable" on every call.
		transform.Find ("TouchDisable").gameObject.SetActive (true);
	}
	
	/// <summary>
	/// 操作有効
	/// </summary>
	private void touchEnsable()
	{
		transform.Find ("TouchDisable").gameObject.SetActive (false);
	}
}
