/*
 * Shows one page of a cup ranking as a scrolling list of instantiated row prefabs, with
 * border-line rows, pager arrows, a view toggle and a fixed panel for the local user. Setup stores
 * the server result and decides which controls may appear. generate, run from OnEnable or after a
 * ranking response, builds the rows, and destroy tears them down. The button handlers send network
 * requests and enter CONNECT; their callbacks either rebuild the page through Setup, destroy and
 * generate, or store cup stats for a next-match-list screen. Update turns the state into a
 * touch-blocking overlay that is lifted only in MAIN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CupRankingBase : MonoBehaviour
{
	public GameObject e_scrollBarObj;

	public Text eTitleText;
	public Text ePageText01;
	public GameObject ePageArrowL;
	public GameObject ePageArrowR;

	private static readonly string USER_PANEL = "Scene/Cup/Prefab/NowRankingUserPanel";
	private static readonly string OTHER_PANEL = "Scene/Cup/Prefab/NowRankingPanel";
	private static readonly string BORDERLINE = "Scene/Cup/Prefab/RankingBorderLine";

	private static readonly string LIST = "SafeAreaHeight/FrameWindow/Aspect/RankingList";
	private static readonly string LAYOUT = "SafeAreaHeight/FrameWindow/Aspect/RankingList/RankingLayout";

	/// <summary>
	/// Panel ids below this value show the stats button for schedule and regulation cups; with 2,
	/// ids 0 and 1 show it.
	/// </summary>
	private static readonly int NEAR_CUP_MATCH_LIST = 2;			// とりあえず3試合目まで
	/// <summary>
	/// Challenge cups use this wider limit, so ids 0 through 6 show the stats button.
	/// </summary>
	private static readonly int NEAR_CHALLENGE_MATCH_LIST = 7;

	/// <summary>
	/// Screen states read by Update each frame; CONNECT covers the wait for a network reply and
	/// NEXT_MATCH_LIST holds once cup stats have arrived.
	/// </summary>
	private enum STATE
	{
		IDLE,
		INIT,
		MAIN,
		CONNECT,
		NEXT_MATCH_LIST,
		NUM
	};

	private STATE m_state;
	private string m_cupName = string.Empty;
	private bool m_isViewPager = true;
	private bool m_isViewChangeButton = true;

	/// <summary>
	/// Row and border-line objects created by generate in display order; slots reserved for borders
	/// that are never placed stay null, and destroy skips them.
	/// </summary>
	private GameObject[] m_panels = null;
	private CupResult m_result = null;
	private List<CupRanking> m_ranking = null;
	private int m_rankingTotalPage = 0;
	private int m_page = 1;
	private int m_cupPanelId;
	private List<CupStats> m_cupStats = null;
	/// <summary>
	/// Initial layout height from the prefab, used by initScrollPosition as the minimum height
	/// below which scrolling is turned off.
	/// </summary>
	private float m_defaultRectTransY;
	private bool m_isOwnRank = false;

	/// <summary>
	/// One-based position of the local user's row among all created panels, border lines included,
	/// used to scroll that row into view.
	/// </summary>
	private int m_scrollIndex;

	public void Awake()
	{
		// Captures the layout height before any rows resize it; Awake runs before OnEnable, so
		// this is set before the first initScrollPosition.
		Transform layout = transform.Find(LAYOUT);
		RectTransform layout_rect = layout.GetComponent<RectTransform>();
		m_defaultRectTransY = layout_rect.sizeDelta.y;
	}

	public void Start()
	{
		m_state = STATE.INIT;
	}

	public void Update()
	{
		// Shows the TouchDisable overlay in every state but MAIN; INIT switches the menu type once
		// and moves straight to MAIN on the same frame.
		switch (m_state) {
		case STATE.IDLE:
			touchDisable ();
			break;
		case STATE.INIT:
			touchDisable ();
			MenuCommon.Instance.ChangeMenuType (MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			m_state = STATE.MAIN;
			break;
		case STATE.MAIN:
			touchEnsable ();
			break;
		case STATE.NEXT_MATCH_LIST:
			touchDisable ();
			break;
		case STATE.CONNECT:
			touchDisable ();
			break;
		}
	}

	public void OnApplicationQuit()
	{
		Destroy (this);
	}

	public void OnEnable()
	{
		// Rebuilds the list each time the object is enabled; without a prior Setup, generate
		// returns at once because m_result is null.
		init ();
		m_state = STATE.INIT;
	}

	public void Disable()
	{
		// Removes the rows and returns to INIT without rebuilding; a later OnEnable rebuilds from
		// the stored data.
		destroy ();
		m_state = STATE.INIT;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Setup(
		CupResult result
		, List<CupRanking> ranking
		, int ranking_total_page
		, int page
		, int is_own_rank
		, int panel_id = 0)
	{
		// Only stores data and decides control visibility; the list is redrawn by a later generate
		// call.
		m_result = result;
		m_ranking = ranking;
		m_rankingTotalPage = ranking_total_page;
		m_page = page;
		// Any value other than 1 counts as the top-ranking view.
		m_isOwnRank = (is_own_rank == 1) ? true : false;
		m_cupPanelId = panel_id;

		// Both controls default to visible and are only turned off below; if a schedule or phase
		// lookup returns null the pager stays visible.
		m_isViewPager = true;
		m_isViewChangeButton = true;

		switch ((CupType)m_result.cup_type) {
		case CupType.SCHEDULE:		// ライトカップ
			// A missing id is looked up as -1, as in generate.
			CupScheduleData cup_schedule_data = CupScheduleDataManager.Get( (m_result.target_schedule_value.HasValue) ? m_result.target_schedule_value.Value : -1 );
			CupPhaseData cup_phase_data = CupPhaseDataManager.Get( (m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1 );
			if( cup_schedule_data != null &&
				cup_phase_data != null )
			{
				// The pager only appears in the final phase: any phase number below the final one
				// for the cup's region hides it.
				if( cup_schedule_data.world_cup_type == (int)WorldCupType.IN_COUNTRY ) {
					if( cup_phase_data.phase_number < CupScene.FINAL_PHASE_IN_COUNTRY ) {
						m_isViewPager = false;
					}
				} else {
					if( cup_phase_data.phase_number < CupScene.FINAL_PHASE_CONTINENT ) {
						m_isViewPager = false;
					}
				}
			}
			break;

		case CupType.REGULATION:		// クエスト
			RegulationCupScheduleData regulation_data = RegulationCupScheduleDataManager.Get( (m_result.target_schedule_value.HasValue) ? m_result.target_schedule_value.Value : -1 );
			RegulationCupPhaseData regulation_phase_data = RegulationCupPhaseDataManager.Get( (m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1 );
			if( regulation_data != null &&
				regulation_phase_data != null ) {
				// For regulation cups the final phase is GetPhaseMax; earlier phases hide the
				// pager.
				if( regulation_phase_data.phase_number < regulation_data.GetPhaseMax() ) {
					m_isViewPager = false;
				}
			}
			break;

		// Any other type, such as CHALLENGE, shows neither pager nor view toggle.
		default:
			m_isViewPager = false;
			m_isViewChangeButton = false;
			break;
		}
	}

	/// <summary>
	/// ネクストマッチリスト画面に移行出来るのかどうか
	/// </summary>
	/// <returns><c>true</c>見られる<c>false</c>見られない.</returns>
	public bool IsNextMatchList()
	{
		// True only after callbackGetUserCupStats has succeeded; the state then stays
		// NEXT_MATCH_LIST until something else resets it.
		return (m_state == STATE.NEXT_MATCH_LIST);
	}


	/// <summary>
	/// マッチリストボタン
	/// </summary>
	public void ClickMatchListButton()
	{
		// Requests the user's stats for the current cup and phase; the callback stores them and
		// switches to NEXT_MATCH_LIST, or back to MAIN on failure.
		Network.MessageGetUserCupStats message_stats = new Network.MessageGetUserCupStats (callbackGetUserCupStats
			, m_result.cup_type.Value
			, m_result.target_schedule_value
			, m_result.target_phase_id);
		message_stats.Send ();
		m_state = STATE.CONNECT;

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// 切り替えボタン
	/// </summary>
	public void ClickViewChangeButton()
	{
		// Re-requests the same page with the own-rank flag flipped, switching between the top
		// ranking and the page around the user.
		Network.MessageGetCupRankUsers message = new Network.MessageGetCupRankUsers (callbackGetCupRankUsers, m_result.cup_type.Value, m_result.target_schedule_value, m_result.target_phase_id, m_page, !m_isOwnRank);
		message.Send ();
		m_state = STATE.CONNECT;

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// ページ左矢印ボタン
	/// </summary>
	public void ClickArrowLeftButton()
	{
		// Asks for the previous page with the own-rank flag off; the arrow is only shown when
		// m_page is above 1, so requests stay at page 1 or later.
		Network.MessageGetCupRankUsers message = new Network.MessageGetCupRankUsers (callbackGetCupRankUsers, m_result.cup_type.Value, m_result.target_schedule_value, m_result.target_phase_id, m_page - 1, false);
		message.Send ();
		m_state = STATE.CONNECT;

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// ページ右矢印ボタン
	/// </summary>
	public void ClickArrowRightButton()
	{
		// Asks for the next page; generate hides this arrow once m_page reaches
		// m_rankingTotalPage.
		Network.MessageGetCupRankUsers message = new Network.MessageGetCupRankUsers (callbackGetCupRankUsers, m_result.cup_type.Value, m_result.target_schedule_value, m_result.target_phase_id, m_page + 1, false);
		message.Send ();
		m_state = STATE.CONNECT;

		Sound.PlayDecideSE();
	}

	private void init()
	{
		generate ();
	}
	private void destroy()
	{
		// Unloads each row's RawImage textures before destroying the row, then clears the array so
		// a new generate starts from nothing.
		if ((m_panels != null)) 
		{
			for (int i = 0; i < m_panels.Length; i++) 
			{
				if (m_panels [i] != null) 
				{
					RawImage[] raw_image_list = m_panels [i].GetComponentsInChildren<RawImage> ();
					if ((raw_image_list != null)) 
					{
						for (int j = 0; j < raw_image_list.Length; j++) 
						{
							Resources.UnloadAsset (raw_image_list [j].texture);
						}
					}
					Destroy( m_panels[i] );
					m_panels [i] = null;
				}
			}
			m_panels = null;
		}
	}

	private void generate()
	{
		// Nothing is drawn until Setup has supplied a result.
		if( m_result == null )
		{
			return;
		}
		
		Transform Obj_RankingList = transform.Find(LIST);
		Transform Obj_RankingLayout = transform.Find(LAYOUT);

		string str_versus_text = string.Empty;
		// Rank thresholds for the three border lines, where -1 means the line is not used; each
		// holds a user count plus one, the first rank past the cut.
		int under_border_ranking = -1;
		int up_border_ranking = -1;
		int lower_border_ranking = -1;
		bool is_final_match = false;

		GameObject stats_button = transform.Find( "SafeAreaHeight/FrameWindow/Aspect/StatsButton" ).gameObject;

		// 対戦相手表示
		switch( (CupType)m_result.cup_type )
		{
		// CUP
		case CupType.SCHEDULE:
		{
			CupScheduleData cup_schedule_data = CupScheduleDataManager.Get( (m_result.target_schedule_value.HasValue) ? m_result.target_schedule_value.Value : -1 );
			CupPhaseData cup_phase_data = CupPhaseDataManager.Get( (m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1 );

			if( cup_schedule_data != null &&
				cup_phase_data != null )
			{
				m_cupName = cup_schedule_data.name + " " + cup_phase_data.name;
				str_versus_text = TextFormatter.Format(TextDataManager.Change("MSG_CUPRANKING_D_01_NOGRADE")
					, cup_schedule_data.name
					, cup_phase_data.GetPhaseName()
					, m_result.GetDispGameCount(cup_phase_data.phase_number, cup_phase_data.max_games)
					, cup_phase_data.max_games);

				// ボーダー関連
				if( cup_schedule_data.world_cup_type == (int)WorldCupType.IN_COUNTRY )
				{
					// In-country cups draw a single red cutoff before the final phase; with
					// upper_user_count 10 the line goes above the first row ranked 11 or lower.
					if( cup_phase_data.upper_user_count != 0 && 
						cup_phase_data.phase_number < CupScene.FINAL_PHASE_IN_COUNTRY )
					{
						under_border_ranking = (cup_phase_data.upper_user_count + 1);
					}
					else if( cup_phase_data.upper_user_count != 0 &&
							 cup_phase_data.lower_user_count != 0 &&
						     cup_phase_data.phase_number == CupScene.FINAL_PHASE_IN_COUNTRY )
					{
						// In the in-country final both the up and down lines appear, but only when
						// a following cup exists.
						CupScheduleData next_cup_schedule_data = CupScheduleDataManager.GetNextCup ( cup_schedule_data );
						if (next_cup_schedule_data != null)
						{
							up_border_ranking = (cup_phase_data.upper_user_count + 1);
							lower_border_ranking = (cup_phase_data.lower_user_count + 1);
							is_final_match = true;
						}
					}
				}
				else
				{
					// Continent cups get up and down lines in phases before their final; the final
					// phase gets no border.
					if( cup_phase_data.upper_user_count != 0 &&
						cup_phase_data.phase_number < CupScene.FINAL_PHASE_CONTINENT )
					{
						//大陸CPにはボーダー線表示は無し
						//大陸CPでもここからの表示になるようにする為（大陸CUPでもGRADEUP,GRADEDOWNが出るようにI2t）

						if( cup_phase_data.upper_user_count != 0 )
						{
							up_border_ranking = (cup_phase_data.upper_user_count + 1);
						}
						
						if( cup_phase_data.lower_user_count != 0 )
						{
							lower_border_ranking = (cup_phase_data.lower_user_count + 1);
						}
					}
				}
			}

			// m_cupPanelId decides whether the stats button shows; see NEAR_CUP_MATCH_LIST.
			if (m_cupPanelId < NEAR_CUP_MATCH_LIST)
			{
				stats_button.SetActive (true);
			}
			else
			{
				stats_button.SetActive (false);
			}
			break;
		}

		// クエスト
		case CupType.REGULATION:
		{
			RegulationCupScheduleData regulation_data = RegulationCupScheduleDataManager.Get( (m_result.target_schedule_value.HasValue) ? m_result.target_schedule_value.Value : -1 );
			RegulationCupPhaseData regulation_phase_data = RegulationCupPhaseDataManager.Get( (m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1 );

			if( regulation_data != null &&	
				regulation_phase_data != null )
			{
				m_cupName = regulation_data.name + " " + regulation_phase_data.name;
				str_versus_text = TextFormatter.Format(TextDataManager.Change("MSG_CUPRANKING_D_01_NOGRADE")
					, regulation_data.name
					, regulation_phase_data.GetPhaseName()
					, m_result.GetDispGameCount(regulation_phase_data.phase_number, regulation_phase_data.max_games)
					, regulation_phase_data.max_games);

				// ボーダー関連
				if( regulation_phase_data.upper_user_count != 0 && 
					regulation_phase_data.phase_number < regulation_data.GetPhaseMax() )
				{
					// Regulation cups use only the red cutoff, and only before their last phase.
					under_border_ranking = (regulation_phase_data.upper_user_count + 1);
				}
			}

			if (m_cupPanelId < NEAR_CUP_MATCH_LIST)
			{
				stats_button.SetActive (true);
			}
			else
			{
				stats_button.SetActive (false);
			}
			break;
		}
	
		// 挑戦状
		case CupType.CHALLENGE:
		{
			// Challenge cups have no borders; the game count is read as phase 1.
			ChallengeCupScheduleData challenge_data = ChallengeCupScheduleDataManager.Get( (m_result.target_schedule_value.HasValue) ? m_result.target_schedule_value.Value : -1 );

			if( challenge_data != null )
			{
				str_versus_text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01_CHALLENGECUP")
					, challenge_data.name
					, m_result.GetDispGameCount(1, challenge_data.max_games)
					, challenge_data.max_games);
				m_cupName = challenge_data.name;
			}
			
			if (m_cupPanelId < NEAR_CHALLENGE_MATCH_LIST)
			{
				stats_button.SetActive (true);
			}
			else
			{
				stats_button.SetActive (false);
			}
			break;
		}
		}

		if (m_isOwnRank)
		{
			eTitleText.text = TextDataManager.Change ("MSG_CUPTOP_D_OWN_RANKING");
		}
		else
		{
			eTitleText.text = TextDataManager.Change ("MSG_CUPRANKING_D_02");
		}

		transform.Find( "SafeAreaWidth/SituationText" ).GetComponent<Text>().text = str_versus_text;

		bool is_own_view = false;
		int panel_index = 0;
		bool is_upper_view = true;

		// Rank group 1 suppresses the grade-up line.
		if( m_result.target_rank_group == 1 )
		{
			//下位CPなのでUPはなし
			is_upper_view = false;
		}

		// The grade-down line is hidden for group 7 in IN_CONTINENT cups and group 8 in
		// CONTINENT_TO_WORLD cups; other groups and cup types keep it.
		bool is_own_grade_down = true;
		if( m_result.target_schedule_value.HasValue )
		{
			CupScheduleData cup_schedule_data = CupScheduleDataManager.Get( m_result.target_schedule_value.Value );
			if( cup_schedule_data != null )
			{
				if( cup_schedule_data.world_cup_type == (int) WorldCupType.IN_CONTINENT )
				{
					if( m_result.target_rank_group == 7 )
					{
						is_own_grade_down = false;
					}
				}
				else if( cup_schedule_data.world_cup_type == (int) WorldCupType.CONTINENT_TO_WORLD )
				{
					//黒字消す
					if( m_result.target_rank_group == 8 )
					is_own_grade_down = false;
				}
			}
		}

		GameObject view_change_button = transform.Find("SafeAreaHeight/FrameWindow/Aspect/ViewChangeButton").gameObject;
		
		// ランキング（リスト）の生成
		if( m_ranking != null )
		{
			// One slot per row plus one per active border line. Example: 20 rows with the up and
			// down borders active give 22 slots; a border that is never placed leaves its slot
			// null at the end.
			int size = (m_ranking.Count) + ((under_border_ranking != -1)?1:0);

			if( up_border_ranking != -1 )
				size++;
			
			if( lower_border_ranking != -1 )
				size++;
			
			m_panels = new GameObject[size];
			
			bool is_set_border = false;
			bool is_upper_border = false;
			bool is_lower_border = false;

			for( int i = 0; i < m_ranking.Count; i++ )
			{
				// The red cutoff goes in front of the first row at or past the threshold, at most
				// once, and only if the page starts above the threshold; a page that begins beyond
				// the cut shows no line.
				if( under_border_ranking != -1 &&
					m_ranking[i].ranking >= under_border_ranking &&  !is_set_border &&
					m_ranking[0].ranking < under_border_ranking )
				{
					is_set_border = true;
					m_panels[panel_index] = Instantiate( Resources.Load( BORDERLINE ) ) as GameObject;
					m_panels[panel_index].transform.SetParent( Obj_RankingLayout, false );
					m_panels[panel_index].transform.Find("Text_Boderline").gameObject.GetComponent<Text>().text = TextDataManager.Change("MSG_CUPRANKING_T_STAGE_CUTOFF");
					//枠線カット設定
					m_panels[panel_index].transform.Find ("BoderlineRed").gameObject.SetActive (true);
					m_panels[panel_index].transform.Find("BoderlineBlue").gameObject.SetActive( false );
					panel_index++;
				}

				// The grade-up line follows the same rule as the cutoff and is also skipped when
				// is_upper_view is false.
				if( up_border_ranking != -1 &&
					m_ranking[i].ranking >= up_border_ranking &&  !is_upper_border &&
					is_upper_view &&
					m_ranking[0].ranking < up_border_ranking )
				{
					is_upper_border = true;
					m_panels[panel_index] = Instantiate( Resources.Load( BORDERLINE ) ) as GameObject;
					m_panels[panel_index].transform.SetParent( Obj_RankingLayout, false );

					string str_up_badge = string.Empty;
					if (is_final_match)
					{
						str_up_badge = TextFormatter.Format(TextDataManager.Change ("MSG_CUPRANKING_T_GRADE_PASSAGE_LINE")
							, "S");
					}
					else
					{
						str_up_badge = TextDataManager.Change ("MSG_CUPRANKING_T_GRADEUP");
					}
					m_panels[panel_index].transform.Find("Text_Boderline").gameObject.GetComponent<Text>().text = str_up_badge;
					//枠線カット設定
					m_panels[panel_index].transform.Find ("BoderlineRed").gameObject.SetActive (false);
					m_panels[panel_index].transform.Find("BoderlineBlue").gameObject.SetActive( true );
					panel_index++;
				}

				// The grade-down line is placed one rank earlier: with lower_user_count 30 the
				// threshold is 30, so it sits above the row ranked 30. In the final it needs the
				// page to start above that rank; otherwise it needs the page's last row to reach
				// it.
				if( lower_border_ranking != -1 &&
					m_ranking[i].ranking >= lower_border_ranking - 1 && !is_lower_border &&
					is_own_grade_down ) //大陸CP降格色枠線は出さない
				{
					if ((is_final_match && m_ranking[0].ranking < (lower_border_ranking - 1)) ||
					   (is_final_match == false && m_ranking[m_ranking.Count - 1].ranking >= (lower_border_ranking - 1)))
					{
						is_lower_border = true;
						m_panels[panel_index] = Instantiate( Resources.Load( BORDERLINE ) ) as GameObject;
						m_panels[panel_index].transform.SetParent( Obj_RankingLayout, false );

						string str_down_badge = string.Empty;
						if (is_final_match)
						{
							str_down_badge = TextFormatter.Format(TextDataManager.Change ("MSG_CUPRANKING_T_GRADE_PASSAGE_LINE")
								, "A");
						}
						else
						{
							str_down_badge = TextDataManager.Change ("MSG_CUPRANKING_T_GRADEDOWN");
						}
						m_panels[panel_index].transform.Find("Text_Boderline").gameObject.GetComponent<Text>().text = str_down_badge;
						//枠線カット設定
						m_panels[panel_index].transform.Find ("BoderlineRed").gameObject.SetActive (true);
						m_panels[panel_index].transform.Find("BoderlineBlue").gameObject.SetActive( false );
						panel_index++;
					}
				}

				// 自分
				if( m_ranking[i].other_user.user_id == GameStateManager.mUserData.mValue.user_id &&
					m_ranking[i].other_user.club_name == GameStateManager.mUserData.mValue.club_name )
				{
					GameObject user_panel_win = transform.Find("PlayerScorePanel/NowRankingUserPanel").gameObject;
					CupRankingPanel user_win_game_panel = user_panel_win.transform.GetComponent<CupRankingPanel>();
					user_win_game_panel.Generate( m_ranking[i] );
					is_own_view = true;

					m_panels[panel_index] = Instantiate( Resources.Load( USER_PANEL ) ) as GameObject;
					// Taken after panel_index so it is one-based: the row in slot 4 gives
					// m_scrollIndex 5.
					m_scrollIndex = panel_index + 1;
				}
				// 他人
				else
				{
					m_panels[panel_index] = Instantiate( Resources.Load( OTHER_PANEL ) ) as GameObject;
				}
		
				CupRankingPanel ranking_panel = m_panels[panel_index].transform.GetComponent<CupRankingPanel>();
				ranking_panel.Generate( m_ranking[i] );
				m_panels[panel_index].transform.SetParent( Obj_RankingLayout, false );
				panel_index++;
			}

			//---[ページ送り]------------------
			if( m_ranking.Count > 0 ) 
			{
				// Shows the rank span from the page's first to last row; an empty page keeps the
				// previous text.
				ePageText01.text = TextDataManager.getRankText( m_ranking[0].ranking, m_ranking[m_ranking.Count - 1].ranking );
			}

			// With the pager allowed, page 1 of 3 hides the left arrow and shows the right; page 1
			// of 1 hides both.
			if( m_isViewPager )
			{
				if( m_page > 1 )
				{
					ePageArrowL.gameObject.SetActive(true);
				}
				else
				{
					ePageArrowL.gameObject.SetActive(false);
				}

				if( m_page < m_rankingTotalPage )
				{
					ePageArrowR.gameObject.SetActive(true);
				}
				else
				{
					ePageArrowR.gameObject.SetActive(false);
				}
			}
			else
			{
				ePageArrowL.gameObject.SetActive(false);
				ePageArrowR.gameObject.SetActive(false);
			}
			//---------------------------

			view_change_button.SetActive( m_isViewChangeButton );
			if( m_isViewChangeButton )
			{
				// The own-rank view always hides both arrows, and the toggle's label names the
				// view it switches to.
				if( m_isOwnRank )
				{
					ePageArrowL.gameObject.SetActive(false);
					ePageArrowR.gameObject.SetActive(false);
					view_change_button.GetComponentInChildren<Text>().text = TextDataManager.Change("MSG_CUPTOP_B_TOP_RANKING");
				}
				else
				{
					view_change_button.GetComponentInChildren<Text>().text = TextDataManager.Change("MSG_CUPTOP_B_OWN_RANKING");
				}
			}
		}
		// ランキングなしの場合
		else
		{
			ePageText01.text = string.Empty;
			ePageArrowL.gameObject.SetActive(false);
			ePageArrowR.gameObject.SetActive(false);

			view_change_button.SetActive( false );
		}

		// 自分が上位ランキングの中にいない場合、無理やり作る
		if( !is_own_view )
		{
			GameObject user_panel_win = transform.Find("PlayerScorePanel/NowRankingUserPanel").gameObject;
			CupRankingPanel user_win_game_panel = user_panel_win.transform.GetComponent<CupRankingPanel>();

			int phase_number = -1;
			// The same cup_type number is read as a PhaseType to choose which table gives the
			// phase number; challenge cups always use phase 1.
			switch( (PhaseDataManager.PhaseType)m_result.cup_type )
			{
			case PhaseDataManager.PhaseType.CUP_PHASE:
				phase_number = CupPhaseDataManager.GetPhaseNumber(
					(m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1
				);
				break;
			case PhaseDataManager.PhaseType.REGULATION:
				phase_number = RegulationCupPhaseDataManager.GetPhaseNumber(
					(m_result.target_phase_id.HasValue) ? m_result.target_phase_id.Value : -1
				);
				break;
			case PhaseDataManager.PhaseType.CHALLENGE:
				phase_number = 1;
				break;
			}

			int ranking;
			int win;
			int draw;
			int lose;
			int diff;
			int point;

			// The phase number picks one of the four phase_N field groups; any other number,
			// including -1, fills every value with -1.
			switch( (PhaseDataManager.PhaseNumber)phase_number )
			{
			case PhaseDataManager.PhaseNumber.FIRST:
				ranking	= m_result.phase_1_ranking.Value;
				win		= m_result.phase_1_win.Value;
				draw	= m_result.phase_1_draw.Value;
				lose	= m_result.phase_1_lose.Value;
				diff	= m_result.phase_1_goal_diff.Value;
				point	= m_result.phase_1_point.Value;
				break;
			case PhaseDataManager.PhaseNumber.SECOND:
				ranking	= m_result.phase_2_ranking.Value;
				win		= m_result.phase_2_win.Value;
				draw	= m_result.phase_2_draw.Value;
				lose	= m_result.phase_2_lose.Value;
				diff	= m_result.phase_2_goal_diff.Value;
				point	= m_result.phase_2_point.Value;
				break;
			case PhaseDataManager.PhaseNumber.THIRD:
				ranking	= m_result.phase_3_ranking.Value;
				win		= m_result.phase_3_win.Value;
				draw	= m_result.phase_3_draw.Value;
				lose	= m_result.phase_3_lose.Value;
				diff	= m_result.phase_3_goal_diff.Value;
				point	= m_result.phase_3_point.Value;
				break;
			case PhaseDataManager.PhaseNumber.FOURTH:
				ranking	= m_result.phase_4_ranking.Value;
				win		= m_result.phase_4_win.Value;
				draw	= m_result.phase_4_draw.Value;
				lose	= m_result.phase_4_lose.Value;
				diff	= m_result.phase_4_goal_diff.Value;
				point	= m_result.phase_4_point.Value;
				break;
			default:
				ranking	= -1;
				point	= -1;
				diff	= -1;
				lose	= -1;
				draw	= -1;
				win		= -1;
				break;
			}

			user_win_game_panel.Generate( GameStateManager.mUserData.mValue, ranking, win, draw, lose, diff, point );

			// A ranking of 0 hides the view toggle even when the list above showed it.
			if( ranking == 0 )
			{
				view_change_button.SetActive( false );
			}
		}

		// With no panels created, the coroutine is skipped, scrolling is disabled and the bar is
		// set to 1, the top.
		if( panel_index > 0 )
		{
			StartCoroutine( initScrollPosition(Obj_RankingLayout, Obj_RankingList) );
		}else{
			ScrollRect rank_list_scroll_rect = Obj_RankingList.GetComponent<ScrollRect>();
			if( rank_list_scroll_rect != null ){
				rank_list_scroll_rect.vertical = false;
			}

			if( e_scrollBarObj != null ){
				e_scrollBarObj.SetActive( false );
				e_scrollBarObj.GetComponent<Scrollbar>().value = 1f;
			}
		}

		// 使わないのでメモリ軽減する
		m_cupStats = null;
	}

	IEnumerator	initScrollPosition( Transform layout, Transform list )
	{
		// Waits one frame so rows removed by Destroy in destroy, which Unity only carries out at
		// frame end, are no longer counted among the layout's children.
		yield return null;

		GridLayoutGroup layout_group = layout.GetComponent< GridLayoutGroup >();
		RectTransform layout_rect = layout.GetComponent< RectTransform >();
		int child_count = layout.transform.childCount;
		// Height of n rows with spacing above, between and below: 5 rows of 100 with spacing 10
		// give 500 + 60 = 560.
		float layout_height = layout_group.cellSize.y * child_count + layout_group.spacing.y * (child_count + 1);
		ScrollRect list_scroll_rect = list.GetComponent< ScrollRect >();
		layout_rect.sizeDelta = new Vector2( layout_rect.sizeDelta.x, layout_height );

		// Lists shorter than the prefab's height do not scroll and stay at the top.
		if( layout_height < m_defaultRectTransY ){
			layout_height = m_defaultRectTransY;

			if( list_scroll_rect != null ){
				list_scroll_rect.vertical = false;
			}
			
			if( e_scrollBarObj != null ){
				e_scrollBarObj.SetActive( false );
				list_scroll_rect.verticalNormalizedPosition = 1f;
			}
		}else{
			//クライアントセッティングの関係上、初期はfalseで立ち上げているので、接続中でランキングがある場合はtrueに戻す
			if( list_scroll_rect != null ){
				list_scroll_rect.vertical = true;
			}

			// In the normalized scroll position 1 is the top and 0 the bottom; the top-ranking
			// view always starts at the top.
			float scroll_pos = 1f;
			//自分が見える位置にスクロールする
			if( m_isOwnRank ){
				RectTransform list_rect = list.GetComponent<RectTransform>();
				// Distance from the list top to the bottom of the user's row; panel_half_top then
				// moves up by half a row plus one spacing to near its middle.
				float panel_height = layout_group.cellSize.y * m_scrollIndex + layout_group.spacing.y * ( m_scrollIndex + 1);
				float panel_half = ( layout_group.cellSize.y + layout_group.spacing.y * 2) / 2;
				Vector2 list_size = new Vector2( list_rect.rect.width, list_rect.rect.height );

				// Worked example: cell 100, spacing 10 and m_scrollIndex 10 give 1110 - 60 = 1050;
				// with layout 2000 and viewport 600 neither edge case applies, so the position is
				// 1 - (1050 - 300) / 1400, about 0.46, centring the row.
				var panel_half_top = panel_height - panel_half;
				// Rows within half a viewport of either end cannot be centred, so those cases pin
				// to the top or the bottom.
				if( panel_half_top < list_size.y / 2f){
					scroll_pos = 1f;
				}else if ((layout_height - list_size.y / 2f) < panel_half_top ){
					scroll_pos = 0f;
				}else{
					scroll_pos = Mathf.Clamp( 1f - (panel_half_top - list_size.y / 2f) / (layout_height - list_size.y), 0f, 1f );
				}
			}

			if( e_scrollBarObj != null ){
				e_scrollBarObj.SetActive( true );
				list_scroll_rect.verticalNormalizedPosition = scroll_pos;
			}
		}
	}

	/// <summary>
	/// メッセージ通信（カップスタッツ取得）
	/// </summary>
	/// <param name="message">Message.</param>
	private bool callbackGetUserCupStats(Network.Message message)
	{
		// Only responses for this API are handled; success stores the stats, moves to
		// NEXT_MATCH_LIST and returns true.
		if( message.api == Network.Api.aJSON_GSU )
		{
			if (message.IsSuccessful)
			{
				Network.MessageGetUserCupStats msg = message as Network.MessageGetUserCupStats;
				m_cupStats = msg.mCupStats;
				m_state = STATE.NEXT_MATCH_LIST;
				return true;
			}
			else
			{
				m_state = STATE.MAIN;
				// A CUP_NOT_STATS failure shows a dialog and returns true; other failures return
				// false after unlocking input.
				if( message.statusCode == Network.StatusCode.CUP_NOT_STATS )
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_CUPSTATS_T_09"), BaseDialog.ButtonType.Ok, (_dialog, _result) => {
					});
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// メッセージ通信（カップランキング取得）
	/// </summary>
	/// <param name="message">Message.</param>
	private bool callbackGetCupRankUsers( Network.Message message )
	{
		// The return value follows the network result, except that a RANKING_AGGREGATING failure
		// returns true after showing its dialog.
		bool is_message_occured = message.IsSuccessful;

		if( message.api == Network.Api.aJSON_GCR )
		{
			if( is_message_occured )
			{
				Network.MessageGetCupRankUsers msg = message as Network.MessageGetCupRankUsers;
				m_isOwnRank		= ( msg.mIsOwnRank == 1 ) ? true : false;
				m_page			= msg.mPage;

				// トップに導くようにする
				msg.mCupResult.target_phase_id = m_result.target_phase_id;

				// Setup must run before destroy and generate so the rebuild uses the new rankings,
				// page and own-rank flag; the panel id is kept.
				Setup( msg.mCupResult, msg.mCupRankings, msg.mRankingTotalPage, msg.mPage, msg.mIsOwnRank, m_cupPanelId );
				destroy();
				generate();
			}
			else
			{
				// While rankings are being tallied, a dialog naming the cup is shown and OK
				// returns to the cup scene; the state stays CONNECT, so input remains blocked
				// until then.
				if( message.statusCode == Network.StatusCode.RANKING_AGGREGATING )
				{
					DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format(TextDataManager.Change("MSG_CUPMENU_D_21"), m_cupName), BaseDialog.ButtonType.Ok,
						(_dialog, _result) => {
							SceneChanger.Instance.SceneChange( SceneChanger.SceneName.CUP, true );
					});
					return true;
				}
			}

			// Any other outcome for this API, success or failure, unlocks input.
			m_state = STATE.MAIN;
		}

		return is_message_occured;
	}

	/// <summary>
	/// タッチ（入力）無効化
	/// </summary>
	private void touchDisable()
	{
		// Input is blocked by activating the TouchDisable child; Update calls this every frame
		// outside MAIN.
		transform.Find( "TouchDisable" ).gameObject.SetActive( true );
	}

	/// <summary>
	/// タッチ（入力）有効化
	/// </summary>
	private void touchEnsable()
	{
		transform.Find( "TouchDisable" ).gameObject.SetActive( false );
	}

	/// <summary>
	/// Returns the stats from the last successful stats request; generate clears them, so they are
	/// only available until the list is next rebuilt.
	/// </summary>
	public List<CupStats> GetCupStats()
	{
		return m_cupStats;
	}
}
