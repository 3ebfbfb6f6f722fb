/*
 * Runs a Unity screen where the player searches for teacher candidates. Confirming a search dialog
 * sends a network request, and the results are shown as InvitePanel instances in a scroll list.
 * The search dialog offers a nationality list, a region→area→hometown tree, a club-name field, and
 * friend and union choices. While the restriction time in InviteManager.Instance.mReStudiedTime
 * has not passed, searching is blocked and Update refreshes a countdown text once per second.
 * m_objectList and the scroll content height are kept in step by AddObject, DeleteObject and
 * Reset. Start sets m_isInit before running Init.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class TeacherSearch : MonoBehaviour
{
	public InviteScene e_InviteScene = null;
	public CampaignTelopScroll e_CampaignTelopScroll = null;
	public Text e_TitleText = null;
	public Text e_PlayerSearchText = null;
	public Text e_SearchText = null;
	public Text e_SearchNum = null;
	public Text e_NonListText = null;
	
	public ScrollRect e_ScrollRect = null;
	public RectTransform e_ScrollRectTransform = null;
	public RectTransform e_ContentRectTransform = null;
	public string e_PanelPrefab = null;
	public GameObject e_ScrollBar = null;
	public GridLayoutGroup e_Layout = null;
	
	// イベントで使用
	public static readonly string[] mCampaignTypeTbl =
	{
		"CAMPAIGN_TYPE_DISCIPLE_AWARD_UP",
		"CAMPAIGN_TYPE_DISCIPLE_TELOP",
	};
	
	/// <summary>
	/// Set to true only in Start and read through IsInit, so it reports whether Start has run, not
	/// whether Init has.
	/// </summary>
	private bool m_isInit = false;
	/// <summary>
	/// Panels instantiated into the scroll content. Each entry accounts for one cell height plus
	/// one spacing in e_ContentRectTransform's height, so entries must be added and removed only
	/// through AddObject and DeleteObject.
	/// </summary>
	private List<GameObject> m_objectList = new List<GameObject>();
	/// <summary>
	/// Hit count shown in e_SearchNum. It is written only through setPlayerSearchResult.
	/// </summary>
	private int m_searchNum = 0;
	/// <summary>
	/// Stays -1 until a search dialog is confirmed. It is then compared against the
	/// TEACHER_SEARCH_TYPE_* constants from GameConstantDataManager.
	/// </summary>
	private int m_searchType = -1;
	/// <summary>
	/// Holds the club-name text, or a nationality or hometown id formatted as a decimal string.
	/// setParam parses the id back with int.Parse for those two types.
	/// </summary>
	private string m_playerSearch = string.Empty;
	
	/// <summary>
	/// True while the restriction time is still in the future. While set, the search button opens a
	/// refusal dialog instead of the search dialog.
	/// </summary>
	private bool m_isLimitTime = false;
	/// <summary>
	/// Seconds left before updateLimitTimeText next recomputes the countdown.
	/// </summary>
	private float m_waitTime = 0f;
	
	/// <summary>
	/// Null until the first result arrives. A blank club-name search sets it to an empty list
	/// without contacting the server.
	/// </summary>
	private List<TeacherCandidates> m_TeacherCandidates = null;
	/// <summary>
	/// Countdown refresh interval in unscaled seconds, so pausing time scale does not stop the
	/// timer.
	/// </summary>
	private readonly float WAIT_TIME = 1f;
	
	private void Awake()
	{
	}
	
	// イベント情報設定
	private void campaignInit()
	{
		e_CampaignTelopScroll.AllClear();
		e_CampaignTelopScroll.AddType(mCampaignTypeTbl);
		e_CampaignTelopScroll.AddString(TextDataManager.Change("MSG_FOLLOWSEARCH_T_INFORMATION"));
		e_CampaignTelopScroll.startTelop(0);
	}
	
	private void Start()
	{
		// シーン開始
		m_isInit = true;
		// Init is public, so it can run again later and reset the search log, timer state and
		// list.
		Init();
	}
	
	private void Update() 
	{
		// 非表示の時は、更新しない
		if(gameObject.activeInHierarchy == false)
		{
			return;
		}
		
		// 別ウィンドウに変更
		if(InviteManager.Instance.m_IsChange && !ClubInformation.IsInstance)
		{
			InviteManager.Instance.m_IsChange = false;
			ChangeWindow();
		}
		
		// 制限時間更新
		updateLimitTimeText();
	}

	/// <summary>
	/// シーン開始しているかどうか
	/// </summary>
	public bool IsInit()
	{
		return m_isInit;
	}
	
	/// <summary>
	/// シーン初期化
	/// </summary>
	public void Init()
	{
		// ＢＧＭ再生
		Sound.Play(Sound.BGM.ID_001, true);
		
		// ログ
		m_playerSearch = string.Empty;
		// The search text and count start empty on each Init. setPlayerSearchResult below then
		// shows that empty state.
		m_searchNum = 0;
		
		// 制限時間情報
		m_isLimitTime = false;
		
		// タイトル設定
		if(e_TitleText != null)
		{
			e_TitleText.text = TextDataManager.Change("MSG_FOLLOWERLIST_T_SEARCH_TITLE");	// 教師(生徒募集)ではなくランキング(ﾌｫﾛｱｰ募集)に合わせる
		}
		
		// 検索ボタン
		if(e_SearchText != null)
		{
			e_SearchText.text = TextDataManager.Change("MSG_FOLLOWSEARCH_HIT");
		}
		
		// 何も検索情報がない
		if(e_NonListText != null)
		{
			e_NonListText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_INFO");
		}

		// ログ
		setPlayerSearchResult(m_playerSearch, m_searchNum);
		
		// イベント情報設定
		campaignInit();
		
		m_isLimitTime = false;
		
		// 時間制限
		if(InviteManager.Instance.mReStudiedTime != null)
		{
			// parseTime receives the remaining time from IsWithinTheTime. recoveryTime is filled
			// by TryParse but not read afterwards.
			TimeSpan parseTime = new TimeSpan(0);
			DateTime recoveryTime = new DateTime();
			// それっぽい文字列なら制限時間として採用する
			if(DateTime.TryParse(InviteManager.Instance.mReStudiedTime, out recoveryTime))
			{
				// TryParse only checks that the string looks like a date. IsWithinTheTime gets the
				// raw string and decides whether the restriction is still running.
				if(GameStateManager.IsWithinTheTime(0, null, InviteManager.Instance.mReStudiedTime, out parseTime))
				{
					m_isLimitTime = true;
				}
			}
		}
		
		// Without a restriction, the search dialog opens as soon as the screen starts. With one,
		// the list is emptied and the countdown is shown instead.
		if(!m_isLimitTime)
		{
			procSearchDialog();
		}
		else
		{
			// Zeroing the wait makes the next updateLimitTimeText call pass its throttle, so the
			// countdown appears now instead of one second later.
			m_waitTime = 0f;
			updateLimitTimeText();
			Reset();
		}
		
		// 何も検索情報がない
		if(e_NonListText != null)
		{
			// The empty-list label is shown in both branches, because the search dialog answers
			// asynchronously and no panels exist yet.
			e_NonListText.gameObject.SetActive(true);
		}
		
		// スクロールバー非表示
		if(e_ScrollBar != null)
		{
			e_ScrollBar.SetActive(false);
		}
	}

	/// <summary>
	/// 表示している時間の更新
	/// </summary>
	private void updateLimitTimeText()
	{
		// 制限時間
		if(!m_isLimitTime)
		{
			return;
		}
		
		// 時間で更新
		m_waitTime -= Time.unscaledDeltaTime;
		// The throttle works like this. At 60 frames per second, m_waitTime drops from 1 to 0 or
		// below in about 60 frames, so the date check and text rebuild run about once a second.
		if(m_waitTime > 0f)
		{
			return;
		}
		
		m_waitTime = WAIT_TIME;
		
		// 時間チェック
		TimeSpan parseTime = new TimeSpan(0);
		if(InviteManager.Instance.mReStudiedTime != null)
		{
			DateTime recoveryTime = new DateTime();
			// それっぽい文字列なら制限時間として採用する
			if(DateTime.TryParse(InviteManager.Instance.mReStudiedTime, out recoveryTime))
			{
				if(GameStateManager.IsWithinTheTime(0, null, InviteManager.Instance.mReStudiedTime, out parseTime))
				{
					m_isLimitTime = true;
				}
				else
				{
					// Once the time has passed, the flag clears. Later calls return early, the
					// label reverts to the info text, and the search button opens the search
					// dialog again.
					m_isLimitTime = false;
				}
			}
			else
			{
				// An unparsable time string also ends the restriction.
				m_isLimitTime = false;
			}
		}
		
		// 制限時間テキスト更新
		if(e_NonListText != null)
		{
			if(m_isLimitTime == true)
			{
				// Hours come from TotalHours, so durations of a day or more are not wrapped. For
				// example, 26h 5m 9s remaining gives the parameters 26, 5 and 9. The inner time
				// string is then inserted into the outer message.
				e_NonListText.text = StringUtil.SetParam(TextDataManager.Change("MSG_FOLLOWSEARCH_T_TME"), new object[] { StringUtil.SetParam(TextDataManager.Change("MSG_COMMON_TIMEDISPLAY"), new object[] { (int)parseTime.TotalHours, parseTime.Minutes, parseTime.Seconds }) });
			}
			else
			{
				e_NonListText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_INFO");
			}
		}
	}
	
	/// <summary>
	/// プレイヤー検索情報を表示
	/// </summary>
	private void setPlayerSearchResult(string player_search, int cnt)
	{
		// setParam calls this with the display title, so m_playerSearch is overwritten by that
		// title. The club-name field of the next search dialog is therefore pre-filled with the
		// title text, not the raw query.
		m_playerSearch = player_search;
		m_searchNum = cnt;
		
		// 検索条件
		if(e_PlayerSearchText != null)
		{
			// The condition line is the label text, then the partition text, then the search
			// string inserted into the friendship search format.
			e_PlayerSearchText.text = TextDataManager.Change("MSG_FOLLOWSEARCH_T_TEXT1") + TextDataManager.Change("MSG_COMMON_T_PARTITION4INDEX") + StringUtil.SetParam(TextDataManager.Change("MSG_FRIENDSHIP_T_SEARCH"), new object[] { m_playerSearch });
		}
		
		// 検索結果表示
		if(e_SearchNum != null)
		{
			e_SearchNum.text = StringUtil.SetParam(TextDataManager.Change("MSG_FOLLOWSEARCH_HIT2"), new object[] { m_searchNum });
		}
	}
	
	// ボタン押下
	public void OnButtonClickHelp()
	{
		HelpDefine.HelpID helpID = HelpDefine.HelpID.help_121;
		StartCoroutine(HelpWindowManager.mInstance.Open(helpID));
	}
	
	// 検索ボタン押下
	public void OnButtonClickSearch()
	{
		// The decide sound plays even when the search is blocked.
		Sound.PlayDecideSE();
		
		// 検索ダイアログ
		if(!m_isLimitTime)
		{
			procSearchDialog();
		}
		else
		{
			procLimitDialog();
		}
	}
	
	/// <summary>
	/// 検索ダイアログ
	/// </summary>
	private void procSearchDialog()
	{
		// getSearchData rebuilds the whole choice tree each time the dialog opens, so it reflects
		// the current master data and m_playerSearch.
		DialogManager.mInstance.CallSearchDialog(TextDataManager.Change("MSG_TEACHERSEARCH_T_SEARCHTITLE"), TextDataManager.Change("MSG_TEACHERSEARCH_T_SEARCHTEXT1"),
			TextDataManager.Change("MSG_COMMON_B_OK"), getSearchData(), (Dialog dialog, int result ) => {
				// Only result 0 starts a search. Any other result leaves the state unchanged.
				if(result == 0) {
					// ダイアログ情報取得
					SearchDialog search_dialog = (SearchDialog)dialog;
					// The category chosen in the dialog's first parameter selects the search type.
					// The dependent parameter is read only for club name, nationality and
					// hometown.
					int search_type = search_dialog.GetParamIdResult((int)SearchDialog.SearchType.PARAM1_CATEGORY);
					
					// 検索情報を設定
					m_searchType = search_type;
					m_playerSearch = string.Empty;
					// For friend and union searches, m_playerSearch stays empty, and the request
					// is sent with an empty query string.
					if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_CLUB_NAME").intValue)
					{
						// クラブ名で検索
						m_playerSearch = search_dialog.GetParamTextResult();
					}
					else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_NATIONAL").intValue)
					{
						// 国籍で検索
						m_playerSearch = search_dialog.GetParamIdResult((int)SearchDialog.SearchType.PARAM2_NATIONAL).ToString();
					}
					else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_HOMETOWN").intValue)
					{
						// 出身地で検索
						m_playerSearch = search_dialog.GetParamIdResult((int)SearchDialog.SearchType.PARAM4_HOMETOWN).ToString();
					}
					
					// A blank club name sends no request. setParam with an empty list clears the
					// panels and shows the no-result text.
					if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_CLUB_NAME").intValue && m_playerSearch.Length <= 0)
					{
						m_TeacherCandidates = new List<TeacherCandidates>();
						setParam();
						return;
					}
					
					// メッセージリクエスト
					new Network.MessageGetTeacherCandidates(callbackMessage, GameConstantDataManager.Get("SEARCH_TEACHER_LIST_NUMBER").intValue, m_searchType, m_playerSearch, 0).Request();
				}
			}, true, true);
	}
	
	/// <summary>
	/// 制限ダイアログ
	/// </summary>
	private void procLimitDialog()
	{
		// 制限時間中なので、検索は押せないよ！
		string str = StringUtil.SetParam(TextDataManager.Change("MSG_FOLLOWSEARCH_D_CANNOT"), new object[0]);
		DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => {
		}, true, null, false, TextAnchor.UpperCenter);
	}
	
	/// <summary>
	/// 各インスタンス化
	/// </summary>
	private void setParam()
	{
		// Reset runs first, so panels from the previous search are destroyed and the content
		// height is back at padding before new panels are added.
		Reset();
		
		// 教え子
		string title = string.Empty;
		if(m_TeacherCandidates != null)
		{
			for(int i = 0; i < m_TeacherCandidates.Count; i++)
			{
				GameObject obj = null;
				// One panel per candidate. AddObjectPrefab also grows the content height by one
				// cell and spacing.
				obj = AddObjectPrefab(e_PanelPrefab);
				if(obj != null)
				{
					InvitePanel panel = obj.GetComponent<InvitePanel>();
					if(panel != null)
					{
						// Each panel receives this screen as its owner and the current shared
						// restriction time.
						panel.SetParam(
							m_TeacherCandidates[i].other_user,
							m_TeacherCandidates[i].student_count,
							InviteManager.Instance.mReStudiedTime,
							InvitePanel.PanelType.TEACHER,
							this,
							null
							);
					}
				}
			}
			
			// 検索情報
			if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_CLUB_NAME").intValue)
			{
				// The title depends on the search type. Nationality and hometown turn the stored
				// id back into a master-data name. If the id is not found, the title stays empty.
				title = StringUtil.SetParam(TextDataManager.Change("MSG_FRIENDSHIP_T_SEARCH"), new object[] { m_playerSearch });
			}
			else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_FRIEND").intValue)
			{
				title = TextDataManager.Change("MSG_TEACHERSEARCH_B_SEARCHTYPE3");
			}
			else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_UNION").intValue)
			{
				title = TextDataManager.Change("MSG_FOLLOWSEARCH_B_SEARCHTYPE4");
			}
			else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_NATIONAL").intValue)
			{
				// マスタＩＤを取得して、表示する
				NationalityData nationality_data = NationalityDataManager.Get(int.Parse(m_playerSearch));
				if(nationality_data != null)
				{
					title = StringUtil.SetParam(TextDataManager.Change("MSG_COMMON_B_SEARCHCOUNTRY"), new object[] { nationality_data.name });
				}
			}
			else if(m_searchType == GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_HOMETOWN").intValue)
			{
				// マスタＩＤを取得して、表示する
				HometownData hometown_data = HometownDataManager.Get(int.Parse(m_playerSearch));
				if(hometown_data != null)
				{
					title = StringUtil.SetParam(TextDataManager.Change("MSG_COMMON_B_SEARCHCOUNTRY"), new object[] { hometown_data.name });
				}
			}
		}
		
		// スクロールバー表示
		if(e_ScrollBar != null)
		{
			// The scroll bar is shown only when the content's sizeDelta height, built up by
			// AddObject, exceeds the viewport's sizeDelta height.
			RectTransform parent_sizeDelta = e_ScrollRectTransform;
			RectTransform content_sizeDelta = e_ContentRectTransform;
			if(parent_sizeDelta != null && content_sizeDelta != null)
			{
				if(parent_sizeDelta.sizeDelta.y < content_sizeDelta.sizeDelta.y)
				{
					e_ScrollBar.SetActive(true);
				}
				else
				{
					e_ScrollBar.SetActive(false);
				}
			}
		}
		
		// 何も検索情報がない
		if(e_NonListText != null && m_TeacherCandidates != null)
		{
			// At this point m_searchNum still holds the previous count, because
			// setPlayerSearchResult below is what updates it.
			if(m_TeacherCandidates.Count <= 0)
			{
				e_NonListText.gameObject.SetActive(true);
				e_NonListText.text = StringUtil.SetParam(TextDataManager.Change("MSG_FRIENDSHIP_T_NOSEARCH02"), new object[] { m_searchNum });
			}
			else
			{
				e_NonListText.gameObject.SetActive(false);
			}
		}
		
		// ログ
		if(m_TeacherCandidates != null)
		{
			// The title and the number of candidates become the new search log. This also
			// overwrites m_playerSearch, as noted in setPlayerSearchResult.
			setPlayerSearchResult(title, m_TeacherCandidates.Count);
		}
	}
	
	/// <summary>
	/// プレハブ生成
	/// </summary>
	public GameObject AddObjectPrefab(string prefab_name)
	{
		// The prefab is loaded from Resources by path on every call, once per panel.
		UnityEngine.Object obj = Resources.Load(prefab_name);
		GameObject res_object = Instantiate(obj) as GameObject;
		AddObject(res_object);
		return res_object;
	}
	
	/// <summary>
	/// プレハブをリストに追加して、RectTransformを計算
	/// </summary>
	public void AddObject(GameObject obj)
	{
		// The height is grown by one cell and one spacing per panel. For example, with padding 20,
		// cell 120 and spacing 10, the height goes 20, then 150, then 280.
		RectTransform rect_transform = e_ContentRectTransform;
		float height = rect_transform.sizeDelta.y;
		// worldPositionStays is false, so the panel keeps its local layout values and the
		// GridLayoutGroup places it.
		obj.transform.SetParent(e_ScrollRect.content.transform, false);
		m_objectList.Add(obj);
		height += e_Layout.cellSize.y;
		height += e_Layout.spacing.y;
		rect_transform.sizeDelta = new Vector2(rect_transform.sizeDelta.x, height);
	}
	
	/// <summary>
	/// プレハブをリストから削除して、RectTransformを計算
	/// </summary>
	public void DeleteObject(GameObject obj)
	{
		// This subtracts exactly what AddObject added, so the content height stays in step with
		// m_objectList.Count.
		RectTransform rect_transform = e_ContentRectTransform;
		float height = rect_transform.sizeDelta.y;
		m_objectList.Remove(obj);
		height -= e_Layout.cellSize.y;
		height -= e_Layout.spacing.y;
		rect_transform.sizeDelta = new Vector2(rect_transform.sizeDelta.x, height);
		// Detaching first removes the panel from the layout at once, because Destroy only takes
		// effect at the end of the frame.
		obj.transform.SetParent(null);
		Destroy(obj);
	}
	
	/// <summary>
	/// プレハブをリストから削除して、RectTransformを初期化
	/// </summary>
	public void Reset()
	{
		if(m_objectList != null)
		{
			// プレハブを削除
			for(int i = m_objectList.Count - 1; i >= 0; i--)
			{
				// DeleteObject removes the entry from the list, so taking index 0 while the loop
				// counts down deletes every panel exactly once.
				DeleteObject(m_objectList[0]);
			}
			
			m_objectList.Clear();
			
			// RectTransformを初期化
			if(e_ScrollRect.content)
			{
				RectTransform rect_transform = e_ContentRectTransform;
				// The base height is the top padding plus the bottom padding, which AddObject then
				// builds on. For example, 10 + 10 gives 20.
				int height = e_Layout.padding.top + e_Layout.padding.bottom;
				rect_transform.sizeDelta = new Vector2(rect_transform.sizeDelta.x, height);
			}
		}
	}
	
	/// <summary>
	/// 検索データ
	/// </summary>
	private SearchDialog.SearchTopClass getSearchData()
	{
		// Choices are added in this order: nationality, hometown, club name, friend, union.
		List<SearchDialog.SearchClass> children = new List<SearchDialog.SearchClass>();
		children.Add(getSearchPlayArea());
		children.Add(getSearchHome());
		children.Add(getSearchClubName());
		children.Add(getSearchFriend());
		children.Add(getSearchUnion());
		
		SearchDialog.SearchTopClass data = new SearchDialog.SearchTopClass(
			TextDataManager.ChangeLanguage("MSG_FOLLOWSEARCH_T_SEARCHTITLE"),
			TextDataManager.ChangeLanguage("MSG_FOLLOWSEARCH_T_SEARCHSUBTITLE"),
			TextDataManager.ChangeLanguage("MSG_FOLLOWSEARCH_T_SEARCHTEXT1"),
			children
		);
		
		return data;
	}
	
	/// <summary>
	/// プレイヤー検索名称(クラブ名)
	/// </summary>
	private SearchDialog.SearchClass getSearchClubName()
	{
		// The club-name entry is free input, pre-filled with m_playerSearch and limited to
		// LENGTH_CLUB_NAME characters.
		SearchDialog.SearchClass search_info = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_CLUB_NAME").intValue,
			TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE09"),
			m_playerSearch,
			TextDataManager.Change("MSG_COMMON_T_FREEWORDUSERNAME"),
			SearchDialog.SearchClass.InputMode.FREE,
			GameConstantDataManager.Get("LENGTH_CLUB_NAME").intValue
		);
		return search_info;
	}
	
	/// <summary>
	/// 国籍地域
	/// </summary>
	private SearchDialog.SearchClass getSearchPlayArea()
	{
		List<SearchDialog.SearchClass> children = new List<SearchDialog.SearchClass>();
		
		// Each nationality becomes a DATA_NONE child with no further children, identified by its
		// master id.
		NationalityData[] Data = NationalityDataManager.MakeChoiceList();
		for(int i = 0; i < Data.Length; i++)
		{
			SearchDialog.SearchClass child = new SearchDialog.SearchClass(
				Data[i].id,
				Data[i].name,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
				TextDataManager.Change("MSG_REGIONSELECT_T_002")
			);
			children.Add(child);
		}
		
		SearchDialog.SearchClass parent = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_NATIONAL").intValue,
			TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE01"),
			children,
			-1,
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
			TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE")
		);
		return parent;
	}
	
	/// <summary>
	/// 同盟
	/// </summary>
	private SearchDialog.SearchClass getSearchUnion()
	{
		// The union choice has no child data and no guide or list texts, only its type id and
		// label.
		SearchDialog.SearchClass search_info = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_UNION").intValue,
			TextDataManager.Change("MSG_FOLLOWSEARCH_B_SEARCHTYPE4"),
			SearchDialog.DataMode.DATA_NONE,
			null,
			-1,
			null,
			null,
			SearchDialog.SearchClass.InputMode.FREE,
			null,
			null
		);
		return search_info;
	}
	
	/// <summary>
	/// 友達
	/// </summary>
	private SearchDialog.SearchClass getSearchFriend()
	{
		// The friend choice is built the same way as union, with its own type id and label.
		SearchDialog.SearchClass search_info = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_FRIEND").intValue,
			TextDataManager.Change("MSG_TEACHERSEARCH_B_SEARCHTYPE3"),
			SearchDialog.DataMode.DATA_NONE,
			null,
			-1,
			null,
			null,
			SearchDialog.SearchClass.InputMode.FREE,
			null,
			null
		);
		return search_info;
	}
	
	/// <summary>
	/// 出身地
	/// </summary>
	private SearchDialog.SearchClass getSearchHome()
	{
		// The hometown choice is a three-level tree: region, then area, then hometown.
		SearchDialog.SearchClass parent = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("TEACHER_SEARCH_TYPE_HOMETOWN").intValue,
			TextDataManager.Change("MSG_COMMON_T_HOMETOWN"),
			getSearchNationality(),
			-1,
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
			TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE")
		);
		return parent;
	}
	private List<SearchDialog.SearchClass> getSearchNationality()
	{
		List<SearchDialog.SearchClass> children = new List<SearchDialog.SearchClass>();
		
		// One child per region. Its children are the areas of every nationality belonging to that
		// region.
		RegionData[] Data = RegionDataManager.MakeList();
		for(int i = 0; i < Data.Length; i++)
		{
			// 国籍取得
			NationalityData[] nationality_data_list = NationalityDataManager.GetArrayFromRegionId(Data[i].id);
			
			SearchDialog.SearchClass child = new SearchDialog.SearchClass(
				Data[i].id,
				Data[i].name,
				SearchDialog.DataMode.DATA_LIST,
				getSearchArea(nationality_data_list),
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE2"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_COUNTRY"),
				TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST")
			);
			children.Add(child);
		}
		return children;
	}
	private List<SearchDialog.SearchClass> getSearchArea(NationalityData[] nationality_data_list)
	{
		List<SearchDialog.SearchClass> children = new List<SearchDialog.SearchClass>();
		
		// 都道府県取得
		List<AreaData> area_data_list = new List<AreaData>();
		// Areas from all nationalities of the region are flattened into one list, in nationality
		// order.
		for(int i = 0; i < nationality_data_list.Length; i++)
		{
			AreaData[] Data = AreaDataManager.MakeList(nationality_data_list[i].id);
			for(int j = 0; j < Data.Length; j++)
			{
				area_data_list.Add(Data[j]);
			}
		}
		
		for(int i = 0; i < area_data_list.Count; i++)
		{
			SearchDialog.SearchClass child = new SearchDialog.SearchClass(
				area_data_list[i].id,
				area_data_list[i].name,
				SearchDialog.DataMode.DATA_LIST,
				getSearchHometown(area_data_list[i].id),
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_CITYGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_CITY"),
				TextDataManager.Change("MSG_COMMON_T_CITYLIST")
			);
			children.Add(child);
		}
		
		return children;
	}
	private List<SearchDialog.SearchClass> getSearchHometown(int area)
	{
		List<SearchDialog.SearchClass> children = new List<SearchDialog.SearchClass>();
		
		// 市町村取得
		HometownData[] Data = HometownDataManager.MakeList(area);
		// Each hometown in the area is a DATA_NONE leaf, so its id is what the dialog can return
		// for a hometown search.
		for(int i = 0; i < Data.Length; i++)
		{
			SearchDialog.SearchClass child = new SearchDialog.SearchClass(
				Data[i].id,
				Data[i].name,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_HOMETOWNGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_HOMETOWN"),
				TextDataManager.Change("MSG_COMMON_T_HOMETOWNLIST")
			);
			children.Add(child);
		}
		return children;
	}
	
	/// <summary>
	/// 画面切り替え
	/// </summary>
	public void ChangeWindow()
	{
		// The switch is skipped when no InviteScene is assigned.
		if(e_InviteScene != null)
		{
			e_InviteScene.ChangeWindowStart();
		}
	}
	
	/// <summary>
	/// Messageのコールバック
	/// </summary>
	private bool callbackMessage(Network.MessageBase message)
	{
		// Returns true when the message was handled: either results were shown or the
		// restriction-time error dialog was opened. Otherwise it returns false.
		bool is_return = false;
		
		switch(message.mMessageType)
		{
		case Network.MessageType.MESSAGE_GET_TEACHER_CANDIDATES:
			Network.MessageGetTeacherCandidates teacher_candidates = (Network.MessageGetTeacherCandidates)message;
			if(teacher_candidates.mIsSucceed)
			{
				// The server's restriction time is stored in the shared InviteManager, where Init
				// and the countdown read it.
				m_TeacherCandidates = teacher_candidates.mTeacherCandidates;
				InviteManager.Instance.mReStudiedTime = teacher_candidates.mReStudiedTime;	

				setParam();
				is_return = true;
			}
			else
			{
				// A restriction-time error is reported only when a stored restriction time exists.
				// The dialog shows that time converted to local date and time.
				if(teacher_candidates.mStatusCode == Network.StatusCode.EXCOMMUNICATION_TIME && InviteManager.Instance.mReStudiedTime != null)
				{
					DateTime localTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(InviteManager.Instance.mReStudiedTime));
					
					// The date and time formats come from GameCommonManager, so the message
					// follows its configured formats.
					string dateStr = localTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
					string timeStr = localTime.ToString(GameCommonManager.GetHMS(false));
					string str = StringUtil.SetParam(TextDataManager.Change("MSG_FOLLOWSEARCH_T_TME"), new object[] { dateStr, timeStr });

					// The error dialog carries the status code, and its callback does nothing.
					DialogManager.mInstance.CallAppliDialogError(str, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => {
					}, teacher_candidates.mStatusCode, true, null);
					is_return = true;
				}
			}
			break;
		}
		
		return is_return;
	}
}
