/*
 * Shows where the player stands in the current career league: progress, rank, win/draw/loss
 * record, goal difference and points, win streak, three star missions, the next opponent with
 * emblem, drop prizes and an optional event time limit. init calls statusInit, which first
 * rebuilds the shared award data held in CareerDataManager (statusDataLoad, then statusDataInit,
 * then setAwardData) and then fills the UI from that data. The retire and match buttons send
 * network messages, and the replies come back through callbackMessage, which changes scene when a
 * reply succeeds. When the league has a time limit, the buttons check the remaining time first and
 * show an end-of-event dialog once it has run out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using MiniJSON;
using Network;

public class LeagueSituationScene : SceneBaseInMenuCommon
{
	public UnityEngine.UI.Text eLeagueStep;
	public UnityEngine.UI.RawImage eRankingIcon;
	public UnityEngine.UI.Text eRanking;
	public UnityEngine.UI.Text eSubTitleText;
	public GameObject eStreakBase;
	public UnityEngine.UI.Text eInfoButtonText;
	public UnityEngine.UI.Text eScoreText;
	public UnityEngine.UI.Text eGdText;
	public UnityEngine.UI.Text eWinningText;
	public MissionPanel eMissionPanel;
	public UnityEngine.UI.Text eLeagueNext;
	public UnityEngine.UI.Text eLeagueMatch;
	public UnityEngine.UI.Text eTeamName;
	public UnityEngine.UI.RawImage eIconImage;
	public UnityEngine.UI.Text ePrizeText;
	/// <summary>
	/// Sets the size of ePrizeIcon, so at most this many drop prizes get a slot in statusInit.
	/// </summary>
	private static int DISP_PRIZE_ICON_NUM = 5;
	public UnityEngine.UI.Text eButtonTextGiveUp;
	public UnityEngine.UI.Text eButtonTextStarters;
	public UnityEngine.UI.Text eButtonTextNext;
	public UnityEngine.GameObject eTimePanel;
	public RemainingTime e_RemainTime;
	public UnityEngine.UI.Button eLegendInfoButton;
	public RaidBattleLogWindow eRaidBattleLogWindow;

	/// <summary>
	/// Index 0 is the fallback texture for rank 0 or for ranks past the end of the array, and index
	/// r is the icon for rank r. With four textures, ranks 1 to 3 get their own icon.
	/// </summary>
	public Texture[] eRankingTexture = new Texture[RANKING_TEX_NUM];
	public AwardIcon[] ePrizeIcon = new AwardIcon[DISP_PRIZE_ICON_NUM];

	private static readonly int RANKING_TEX_NUM = 4;

	/// <summary>
	/// Number of star missions. statusInit reads mLeagueAwardList entries 0 to 2, and
	/// OnButtonClickMissionInfo reads the first three mission parameters, so both need at least
	/// this many entries.
	/// </summary>
	static readonly int STAR_NUM = 3;

	/// <summary>
	/// Seconds between refreshes of the remaining-time display in updateTime.
	/// </summary>
	private readonly float UPDATE_TIME = 1.0f;

	private float m_updateTime;
	/// <summary>
	/// m_isTime is set to true only when CareerDataManager reports a league time limit. m_endTime
	/// is then the current game time plus that limit.
	/// </summary>
	private bool m_isTime = false;
	private DateTime m_endTime = new DateTime();
	/// <summary>
	/// Indexed by an award's condition_type, so condition_type must be 0 to 6 or the lookup throws.
	/// Only entry 1 gets a rank suffix added to its value.
	/// </summary>
	static readonly string[] m_conditionTextArray = {
		string.Empty,
		"MSG_LEAGUE_T_AWARDCONDITIONS1",
		"MSG_LEAGUE_T_AWARDCONDITIONS2",
		"MSG_LEAGUE_T_AWARDCONDITIONS3",
		"MSG_LEAGUE_T_AWARDCONDITIONS4",
		"MSG_LEAGUE_T_AWARDCONDITIONS5",
		"MSG_LEAGUE_T_AWARDCONDITIONS6"
	};

	/// <summary>
	/// Indexed by a rank value, which is clamped to the last entry. Index 0 is empty, so a value of
	/// 0 adds no suffix.
	/// </summary>
	static readonly string[] m_rankTextArray = {
		string.Empty,
		"MSG_COMMON_T_RANK01_UNIT",
		"MSG_COMMON_T_RANK02_UNIT",
		"MSG_COMMON_T_RANK03_UNIT",
		"MSG_COMMON_T_RANK04_UNIT"
	};
	/// <summary>
	/// Emblem used when CareerDataManager holds no emblem number greater than zero.
	/// </summary>
	private static readonly int DEFAULT_EMBLEM_NO = 1;
	private float m_waitTime;
	//------------------------------------------------------------------------
	// MonoBehaviour member methods.
	//------------------------------------------------------------------------
	void Awake()
	{
		// The instance registers with SceneChanger under LEAGUE_SITUATION from Awake, before any
		// init or exit call, and then calls ActivateScene with both flags false.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LEAGUE_SITUATION, this);
		this.ActivateScene(false, false);
	}

	// Use this for initialization
	protected override void init()
	{
		base.init();
		Sound.Play(Sound.BGM.ID_005, true);

		//各画面変更時のステータス作成
		statusInit();

		// The MenuCommon check comes after statusInit, so the screen is filled even when there is
		// no menu. Only the menu type, the back callback and the WebView data load are skipped.
		MenuCommon _MenuCommon = MenuCommon.Instance;

		if(_MenuCommon == null) { return; }
		_MenuCommon.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		_MenuCommon.SetOnButtonClickReturnCallback(OnButtonClickBack);

		// WebView URL data is loaded only when empty. exit resets it, so each visit loads it
		// again.
		if(DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Count == 0)
		{
			DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Instance.Load();
		}
	}

	protected override void exit()
	{
		base.exit();

		if(DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.IsExistInstance)
		{
			DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Instance.Reset();
		}
	}

	//------------------------------------------------------------------------
	// User defined method.
	//------------------------------------------------------------------------
	void Update()
	{
		// Back-key handling runs only while this scene's object is active in the hierarchy.
		if(gameObject.activeInHierarchy)
		{
            BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	/// <summary>
	/// Does nothing without a time limit. It counts down using unscaled time, so timeScale does not
	/// slow it. Because m_updateTime starts at 0, the first call (from statusInit) drops to about
	/// -0.016 with a 16 ms frame, which resets it to 1.0 and pushes the remaining span to
	/// e_RemainTime straight away.
	/// </summary>
	void updateTime()
	{
		if (!m_isTime)
		{
			return;
		}
		m_updateTime -= Time.unscaledDeltaTime;
		if (m_updateTime > 0)
		{
			return;
		}
		m_updateTime = UPDATE_TIME;
		TimeSpan timeSpan = getRemainingTime();
		e_RemainTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.HOUR_1);
		e_RemainTime.SetTimer(timeSpan, true);
	}

	/// <summary>
	/// Copies the league progress, rank, points, goal difference and win/loss/draw counts into
	/// CareerDataManager's cached fields. If statusDataLoad left the award list empty, it adds
	/// three placeholder awards. It reads and writes only shared manager state, which is why it can
	/// be static.
	/// </summary>
	public static void statusDataInit()
	{
		CareerDataManager.Instance.mLeagueStepNum = CareerDataManager.Instance.GetCareerLeagueOfficalGameNum();
		CareerDataManager.Instance.mLeagueStepMax = CareerDataManager.Instance.GetCareerLeagueOfficalGameNumMax();
		CareerDataManager.Instance.mRank = CareerDataManager.Instance.GetMyRanking();
		CareerDataManager.Instance.mPoint = CareerDataManager.Instance.GetMyPoint();
		CareerDataManager.Instance.mGoalDiff = CareerDataManager.Instance.GetMyGoalDiff();
		CareerDataManager.Instance.mWin = CareerDataManager.Instance.GetMyWin();
		CareerDataManager.Instance.mLose = CareerDataManager.Instance.GetMyLose();
		CareerDataManager.Instance.mDraw = CareerDataManager.Instance.GetMyDraw();

		if (CareerDataManager.Instance.mLeagueAwardList.Count <= 0)
		{
			for (int index = 0; index < STAR_NUM; index++)
			{
				CareerDataManager.LeagueAwards leagueAwards = new CareerDataManager.LeagueAwards();
				string rankString = string.Empty;
				if (m_conditionTextArray[leagueAwards.condition_type] == "MSG_LEAGUE_T_AWARDCONDITIONS1")
				{
					int rank = leagueAwards.condition_value;
					if (rank >= m_rankTextArray.Length) rank = m_rankTextArray.Length - 1;
					if (m_rankTextArray[rank].Length > 0)
					{
						rankString = TextDataManager.Change(m_rankTextArray[rank]).FormatWith();
					}
				}
				// Placeholder i gets evaluation type, condition type and condition value i+1, and
				// only the last one is marked clear. For example, index 0 gives 1/1/1 not cleared,
				// and index 2 gives 3/3/3 cleared.
				leagueAwards.league_evaluation_type = index + 1;
				leagueAwards.condition_type = index + 1;
				leagueAwards.condition_value = index + 1;
				leagueAwards.is_clear = index < STAR_NUM - 1 ? false : true;
				leagueAwards.condition_string = TextDataManager.Change(m_conditionTextArray[leagueAwards.condition_type]).FormatWith(leagueAwards.condition_value + rankString);
				CareerDataManager.Instance.mLeagueAwardList.Add(leagueAwards);
			}
		}

		// Runs after the award setup, so an emblem number that is zero or negative becomes 1
		// before statusInit may replace it with the opponent's emblem.
		if (CareerDataManager.Instance.mEmblemNo <= 0)
		{
			CareerDataManager.Instance.mEmblemNo = DEFAULT_EMBLEM_NO;
		}
	}

	/// <summary>
	/// Clears the drop list, then fills it from the current league's drop_award_items JSON in
	/// master data, passing each item through GetSubsutituteAwardItem. A null string leaves the
	/// list empty. A null entry or a failed parse stops the loop and keeps the items added before
	/// it.
	/// </summary>
	public static void setAwardData()
	{
		CareerDataManager.Instance.mDropAwardItemList.Clear();

		CareerLeaguesData _mSelectLeague = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(CareerDataManager.Instance.GetLeagueId());

		string leagueAwardItems = _mSelectLeague.drop_award_items;

		if (leagueAwardItems == null) { return; }

		IList list2 = (IList)Json.Deserialize(leagueAwardItems);
		if (list2 != null)
		{
			CareerDataManager.Instance.mDropAwardItemList.Clear();
			foreach (IDictionary dic3 in list2)
			{
				if (dic3 == null)
				{
					return;
				}
				
				CareerDataManager.DropAwardItems _DropAwardItems;
				if (!(JsonHelper.FromJson(dic3, out _DropAwardItems)))
				{
					return;
				}
				AwardItem award_item = new AwardItem();
				award_item.target_type = _DropAwardItems.target_type;
				award_item.target_value = _DropAwardItems.target_value;
				award_item.cnt =  _DropAwardItems.cnt;
				award_item = GameCommonManager.GetSubsutituteAwardItem(award_item);
				CareerDataManager.Instance.mDropAwardItemList.Add(award_item);
			}
		}
	}

	/// <summary>
	/// Rebuilds mLeagueAwardList from the selected league's award JSON. If the string is null or
	/// does not parse to a list, the existing list is left as it is, and statusDataInit then
	/// decides whether placeholders are needed. A null entry or a failed parse stops early with a
	/// partial list and skips the sort.
	/// </summary>
	public static void statusDataLoad()
	{
		string strAwardItems = CareerDataManager.Instance.mSelectLeague.mAwardItems;
		if (strAwardItems == null)
		{
			return;
		}
		IList List = (IList)Json.Deserialize(strAwardItems);
		if (List != null)
		{
			CareerDataManager.Instance.mLeagueAwardList.Clear();
			foreach (IDictionary dic in List)
			{
				if (dic == null)
				{
					return;
				}
				
				CareerDataManager.LeagueAwards leagueAwardData;
				if (!(JsonHelper.FromJson(dic, out leagueAwardData)))
				{
					return;
				}
				CareerDataManager.LeagueAwards la = new CareerDataManager.LeagueAwards();
				la.league_evaluation_type = leagueAwardData.league_evaluation_type;
				la.condition_type = leagueAwardData.condition_type;
				la.condition_value = leagueAwardData.condition_value;
				la.is_clear = leagueAwardData.is_clear;
				
				// mClear is a bit mask with bit (evaluation type - 1) for each star. For example,
				// mClear = 5 (binary 101) forces types 1 and 3 to cleared, while type 2 keeps the
				// is_clear value from the JSON.
				if((CareerDataManager.Instance.mSelectLeague.mClear & (1 << (la.league_evaluation_type - 1))) != 0)
				{
					la.is_clear = true;
				}
				
				string rankString = string.Empty;
				// Only the rank condition gets a rank suffix. For example, condition_value 7 is
				// clamped to 4 and appends the RANK04 text, while 0 appends nothing. The value and
				// the suffix are joined into one format argument.
				if (m_conditionTextArray[la.condition_type] == "MSG_LEAGUE_T_AWARDCONDITIONS1")
				{
					int rank = la.condition_value;
					if (rank >= m_rankTextArray.Length) rank = m_rankTextArray.Length - 1;
					if (m_rankTextArray[rank].Length > 0)
					{
						rankString = TextDataManager.Change(m_rankTextArray[rank]).FormatWith();
					}
				}
				la.condition_string = TextDataManager.Change(m_conditionTextArray[la.condition_type]).FormatWith(la.condition_value + rankString);
				CareerDataManager.Instance.mLeagueAwardList.Add(la);
			}


			// 星の段階に応じて条件をソートします
			CareerDataManager.Instance.mLeagueAwardList.Sort
				(
					(a, b) => a.league_evaluation_type - b.league_evaluation_type
				);
		}
	}

	/// <summary>
	/// The order matters: awards load from JSON first, so that statusDataInit adds placeholders
	/// only when nothing loaded, and drop items are rebuilt before the prize icons below read them.
	/// </summary>
	private void statusInit()
	{
		statusDataLoad();
		statusDataInit();
		setAwardData();

		CareerLeaguesData _mSelectLeague = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(CareerDataManager.GetInstance().GetLeagueId());

		// The legend info button is shown only for leagues where IsAdventRaid is true.
		if(_mSelectLeague.IsAdventRaid())
		{
			eLegendInfoButton.gameObject.SetActive(true);
		}
		else
		{
			eLegendInfoButton.gameObject.SetActive(false);
		}

		// With a server result, each nullable stat counts as 0 when missing. Without one, the
		// values cached by statusDataInit are used instead.
		UserCareerLeagueResult userLeagueResult = CareerDataManager.Instance.mUserCareerLeagueResult;
		if (userLeagueResult != null)
		{
			eLeagueStep.text = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_01").FormatWith(CareerDataManager.Instance.GetAreaName(), CareerDataManager.Instance.GetLeagueName(), CareerDataManager.Instance.mLeagueStepNum, CareerDataManager.Instance.mLeagueStepMax);

			// Rank 0 shows the hyphen text over texture 0. Ranks 1 to Length-1 show their own icon
			// with the text hidden. Higher ranks show texture 0 with the GetRankString text. For
			// example, with four textures rank 2 shows eRankingTexture[2] and rank 5 shows texture
			// 0 plus text.
			if (CareerDataManager.Instance.mRank == 0)
			{
				eRankingIcon.gameObject.SetActive(true);
				eRanking.gameObject.SetActive(true);
				eRanking.text = TextDataManager.Change("MSG_COMMON_T_HYPHEN");
				eRankingIcon.texture = eRankingTexture[0];
			}
			else if (CareerDataManager.Instance.mRank < eRankingTexture.Length)
			{
				eRankingIcon.gameObject.SetActive(true);
				eRanking.gameObject.SetActive(false);
				eRankingIcon.texture = eRankingTexture[CareerDataManager.Instance.mRank];
			}
			else
			{
				eRankingIcon.gameObject.SetActive(true);
				eRanking.gameObject.SetActive(true);
				eRanking.text = GameCommonManager.GetRankString(CareerDataManager.Instance.mRank);
				eRankingIcon.texture = eRankingTexture[0];
			}

			int tmpGD = 0;
			string strGD = string.Empty;
			if(userLeagueResult.goal_diff != null)
			{
				tmpGD = (int)userLeagueResult.goal_diff;
			}
			// Only positive differences get a "+" added. A negative value already carries its "-".
			// For example, 3 becomes "+3", -2 becomes "-2" and 0 becomes "0".
			if (tmpGD > 0)
			{
				strGD = "+" + tmpGD.ToString();
			}
			else
			{
				strGD = tmpGD.ToString();
			}
			
			int tmpPoint = 0;
			if(userLeagueResult.point != null)
			{
				tmpPoint = (int)userLeagueResult.point;
			}

			int tmpWin = 0;
			int tmpDraw = 0;
			int tmpLose = 0;
			if(userLeagueResult.win != null)
			{
				tmpWin = (int)userLeagueResult.win;
			}
			if(userLeagueResult.draw != null)
			{
				tmpDraw = (int)userLeagueResult.draw;
			}
			if(userLeagueResult.lose != null)
			{
				tmpLose = (int)userLeagueResult.lose;
			}

			eScoreText.text = TextDataManager.Change("MSG_COMMON_T_RESULT02").FormatWith(tmpWin, tmpDraw, tmpLose);
			eGdText.text = TextDataManager.Change("MSG_COMMON_T_RESULT05_GD_PTS").FormatWith(strGD, tmpPoint);

			int iconFlag = 0;
			// The streak badge appears only for two or more consecutive wins.
			iconFlag = userLeagueResult.consecutive_victory;
			if (iconFlag > 1)
			{
				eStreakBase.SetActive(true);
				eWinningText.text = TextDataManager.Change("MSG_GAME_T_WINNINGSTREAK_INFO").FormatWith(iconFlag);
				eWinningText.gameObject.SetActive(true);
			}
			else
			{
				eStreakBase.SetActive(false);
				eWinningText.gameObject.SetActive(false);
			}
		}
		else
		{
			eLeagueStep.text = TextDataManager.Change("MSG_MATCH_BEFORE_T_MATCHCLASS_01").FormatWith(CareerDataManager.Instance.GetAreaName(), CareerDataManager.Instance.GetLeagueName(), CareerDataManager.Instance.mLeagueStepNum, CareerDataManager.Instance.mLeagueStepMax);

			// Unlike the other branch, rank 0 shows eRankingTexture[0] with no text, and ranks
			// past the textures hide the icon and show only the text.
			if (CareerDataManager.Instance.mRank < eRankingTexture.Length)
			{
				eRankingIcon.gameObject.SetActive(true);
				eRanking.gameObject.SetActive(false);
				eRankingIcon.texture = eRankingTexture[CareerDataManager.Instance.mRank];
			}
			else
			{
				eRankingIcon.gameObject.SetActive(false);
				eRanking.gameObject.SetActive(true);
				eRanking.text = GameCommonManager.GetRankString(CareerDataManager.Instance.mRank);
			}
			
			int tmpGD = CareerDataManager.Instance.mGoalDiff;
			string strGD = string.Empty;
			if (tmpGD > 0)
			{
				strGD = "+" + tmpGD.ToString();
			}
			else
			{
				strGD = tmpGD.ToString();
			}

			int tmpPoint = CareerDataManager.Instance.mPoint;
			int tmpWin = CareerDataManager.Instance.mWin;
			int tmpDraw = CareerDataManager.Instance.mDraw;
			int tmpLose = CareerDataManager.Instance.mLose;
			eScoreText.text = TextDataManager.Change("MSG_COMMON_T_RESULT02").FormatWith(tmpWin, tmpDraw, tmpLose);
			eGdText.text = TextDataManager.Change("MSG_COMMON_T_RESULT05_GD_PTS").FormatWith(strGD, tmpPoint);

			int iconFlag = 0;
			// userLeagueResult is null in this branch, so iconFlag is 0 and the streak is hidden.
			iconFlag = userLeagueResult != null ? userLeagueResult.consecutive_victory : 0;
			if (iconFlag > 1)
			{
				eStreakBase.SetActive(true);
				eWinningText.text = TextDataManager.Change("MSG_GAME_T_WINNINGSTREAK_INFO").FormatWith(iconFlag);
				eWinningText.gameObject.SetActive(true);
			}
			else
			{
				eStreakBase.SetActive(false);
				eWinningText.gameObject.SetActive(false);
			}
		}

		eSubTitleText.text = TextDataManager.Change("MSG_RANKING_T_LEAGUERECORD");
		eButtonTextGiveUp.text = TextDataManager.Change("MSG_COMMON_B_RETIRE");
		eButtonTextStarters.text = TextDataManager.Change("MSG_COMMON_B_SMFORMATION");
		eButtonTextNext.text = TextDataManager.Change("MSG_COMMON_B_NEXT");
		eInfoButtonText.text = TextDataManager.Change("MSG_GAME_B_RANKING");

		System.Collections.Generic.List<MissionPanel.MissionData> mission_data_list = new System.Collections.Generic.List<MissionPanel.MissionData>();
		// Takes the first three awards. When they were loaded from JSON, the list is sorted by
		// evaluation type, so they appear in star order.
		for (int index = 0; index < STAR_NUM; ++index)
		{
			CareerDataManager.LeagueAwards league_award_info = CareerDataManager.Instance.mLeagueAwardList[index];

			MissionPanel.MissionData temp_data = new MissionPanel.MissionData();
			
			temp_data.mIsClear = league_award_info.is_clear;
			temp_data.mText = league_award_info.condition_string;
			mission_data_list.Add(temp_data);
		}
		eMissionPanel.SetMissionData(mission_data_list.ToArray());
		eMissionPanel.SetMissionTitle(TextDataManager.Change("MSG_GAME_T_LEAGUEMISSION"));
		eMissionPanel.SetButtonText(TextDataManager.Change("MSG_COMMON_B_AWARD"));

		eLeagueNext.text = TextDataManager.Change("MSG_GAME_T_NEXTGAME");
		// The match label depends on whether the next game counts as an official league game.
		if (!CareerDataManager.Instance.IsCareerLeagueOfficalGame())
		{
			eLeagueMatch.text = TextDataManager.Change("MSG_COMMON_T_EXHIBITIONMATCH");
		}
		else
		{
			eLeagueMatch.text = TextDataManager.Change("MSG_GAME_T_REGULARMATCH");
		}
		// The opponent name stays empty when there is no next match user. It is also stored in
		// CareerDataManager.mTeamName.
		string stringTeam = string.Empty;
		if (CareerDataManager.Instance.mNextMatchUser != null)
		{
			stringTeam = CareerDataManager.Instance.mNextMatchUser.club_name;
		}
		CareerDataManager.Instance.mTeamName = stringTeam;
		eTeamName.text = TextDataManager.Change("MSG_GAME_T_NEXTOPPONENT").FormatWith(stringTeam);

		// The opponent's emblem replaces the stored one. With no opponent, the previous value or
		// the default of 1 stays.
		if (CareerDataManager.Instance.mNextMatchUser != null)
		{
			CareerDataManager.Instance.mEmblemNo = CareerDataManager.Instance.mNextMatchUser.emblem_item_id;
		}
		GameCommonManager.SetEmblemItemImage(eIconImage.gameObject, CareerDataManager.Instance.mEmblemNo);
		
		ePrizeText.text = TextDataManager.Change("MSG_GAME_T_PRIZE");

		// Slots past the end of the drop list are disabled, and drop items past the last slot are
		// not shown.
		for(int i = 0; i < ePrizeIcon.Length; i++)
		{
			if(i >= CareerDataManager.Instance.mDropAwardItemList.Count)
			{
				ePrizeIcon[i].SetEnable(false);
			}
			else
			{
				AwardItem temp_award_item = CareerDataManager.Instance.mDropAwardItemList[i];

				ePrizeIcon[i].SetParam(temp_award_item);
				bool getFlag = false;

				CareerDataManager.PanelData temp_league_data = CareerDataManager.Instance.GetSelectLeagueData(false);
				if(temp_league_data != null)
				{
					if(temp_league_data.league_drops != null)
					{
						// Icon i is drawn white when IsNoFlag(league_drops, i) is true. Otherwise
						// it is drawn gray, including when there is no panel data or no
						// league_drops.
						if(CareerDataManager.IsNoFlag(temp_league_data.league_drops, i))
						{
							getFlag = true;
						}
					}
				}

				if(getFlag)
				{
					ePrizeIcon[i].SetColor(Color.white.r, Color.white.g, Color.white.b, Color.white.a);
				}
				else
				{
					ePrizeIcon[i].SetColor(Color.gray.r, Color.gray.g, Color.gray.b, Color.gray.a);
				}
			}
		}

		TimeSpan value;
		// The end time is fixed once here from the current game time. Later checks compare the
		// current time against it.
		if (CareerDataManager.Instance.GetLeagueLimitTime(out value))
		{
			m_isTime = true;
			m_endTime = GameStateManager.GetCurrentTime().Add(value);
		}
		if (!m_isTime)
		{
			eTimePanel.SetActive(false);
		}
		else
		{
			eTimePanel.SetActive(true);
		}
		updateTime();
	}

	public void OnButtonClickRaking()
	{
		Sound.PlayDecideSE();
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RANKING, true);
	}
	/// <summary>
	/// Builds the mission reward dialog from the raw award JSON, because it needs each star's award
	/// item, which mLeagueAwardList does not keep. If the award string is null, or an entry is null
	/// or fails to parse, no dialog opens.
	/// </summary>
	public void OnButtonClickMissionInfo()
	{
		Sound.PlayDecideSE();

		string strAwardItems = CareerDataManager.Instance.mSelectLeague.mAwardItems;
		if (strAwardItems == null)
		{
			return;
		}

		System.Collections.Generic.List<MissionAwardPanel.MISSION_PARAM> mission_param_list = new System.Collections.Generic.List<MissionAwardPanel.MISSION_PARAM>();

		// 星報酬リストの生成
		IList List = (IList)Json.Deserialize(strAwardItems);
		if (List != null)
		{
			foreach (IDictionary dic in List)
			{
				if (dic == null)
				{
					return;
				}
				
				CareerDataManager.LeagueAwards leagueAwardData;
				if (!(JsonHelper.FromJson(dic, out leagueAwardData)))
				{
					return;
				}
				MissionAwardPanel.MISSION_PARAM mission_param = new MissionAwardPanel.MISSION_PARAM();
				mission_param.evaluation_type = (MissionAwardPanel.EVALUATION_TYPE)leagueAwardData.league_evaluation_type;
				mission_param.condition_type = leagueAwardData.condition_type;
				mission_param.condition_value = leagueAwardData.condition_value;
				mission_param.is_area = false;
				mission_param.is_last = false;
				// Only the first award item of each star is shown. A star with no items gets a
				// null award.
				if (leagueAwardData.league_award_items.Count > 0)
				{
					AwardItem award_item = leagueAwardData.league_award_items[0];
					AwardItem award_item_tmp = GameCommonManager.GetSubsutituteAwardItem(award_item);
					mission_param.award_item = award_item_tmp;
				}
				else
				{
					mission_param.award_item = null;
				}
				mission_param_list.Add(mission_param);
			}
		}

		// リスト並び替え
		mission_param_list.Sort
			(
				(a, b) => (int)a.evaluation_type - (int)b.evaluation_type
			);

		// エントリー報酬リスト生成
		if (CareerDataManager.Instance.mSelectLeague.mEntryAwardItems != null)
		{
			strAwardItems = CareerDataManager.Instance.mSelectLeague.mEntryAwardItems;
			List = (IList)Json.Deserialize(strAwardItems);
			if (List != null)
			{
				foreach (IDictionary dic in List)
				{
					if (dic == null)
					{
						return;
					}
					
					AwardItem award_item = null;
					if (!(JsonHelper.FromJson(dic, out award_item)))
					{
						return;
					}

					MissionAwardPanel.MISSION_PARAM mission_param = new MissionAwardPanel.MISSION_PARAM();
					mission_param.evaluation_type = MissionAwardPanel.EVALUATION_TYPE.NONE;
					mission_param.condition_type = 0;
					mission_param.condition_value = 0;

					AwardItem award_item_tmp = GameCommonManager.GetSubsutituteAwardItem(award_item);
					mission_param.award_item = award_item_tmp;
					mission_param.is_area = CareerDataManager.Instance.mSelectLeague.mIsArea ? true : false;
					mission_param.is_last = false;
					mission_param_list.Add(mission_param);
				}
			}
		}

		// クリアフラグの設定
		for (int i = 0; i < STAR_NUM; i++)
		{
			MissionAwardPanel.MISSION_PARAM temp = mission_param_list[i];
			// Entries of type NONE are entry rewards and are skipped. Star entries copy is_clear
			// from the first mLeagueAwardList entry with the same evaluation type, so the clear
			// bits applied in statusDataLoad show up here. If no entry matches, is_clear stays at
			// its default.
			if (temp.evaluation_type != MissionAwardPanel.EVALUATION_TYPE.NONE)
			{
				CareerDataManager.LeagueAwards temp2 = null;
				for (int j = 0; j < CareerDataManager.Instance.mLeagueAwardList.Count; ++j)
				{
					CareerDataManager.LeagueAwards temp3 = CareerDataManager.Instance.mLeagueAwardList[j];
					if (temp.evaluation_type == (MissionAwardPanel.EVALUATION_TYPE)temp3.league_evaluation_type)
					{
						temp2 = temp3;
						break;
					}
				}
				if (temp2 != null)
				{
					temp.is_clear = temp2.is_clear;
					mission_param_list[i] = temp;
				}
			}
		}

		// Marks the final entry: the last entry reward if there are any, otherwise the highest
		// star. An empty list would make this index -1.
		MissionAwardPanel.MISSION_PARAM temp4 = mission_param_list[mission_param_list.Count - 1];
		temp4.is_last = true;
		mission_param_list[mission_param_list.Count - 1] = temp4;

		// The dialog callback is empty, so closing the dialog leaves this scene as it was.
		DialogManager.mInstance.CallMissionAwardDialog(mission_param_list.ToArray(), (Dialog dialog, int result) => {});
	}

	/// <summary>
	/// After OK, sets both the league-clear and event-time-up flags and returns to the career
	/// scene.
	/// </summary>
	void finishEventDialog()
	{
		DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GAME_D_FINISHEVENT"), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
		{
			CareerDataManager.Instance.mIsLeagueClear = true;
			CareerDataManager.Instance.mIsEventLeagueTimeUp = true;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
		});
	}

	/// <summary>
	/// Goes negative once the end time has passed. The buttons treat zero or less as expired.
	/// </summary>
	TimeSpan getRemainingTime()
	{
		DateTime current = GameStateManager.GetCurrentTime();
		TimeSpan time = m_endTime - current;
		return time;
	}
	//------------------------------------------------------------------------
	// GUI event listeners.
	//------------------------------------------------------------------------
	public void OnButtonClickStarters()
	{
		Sound.PlayDecideSE();

		if (m_isTime)
		{
			if (getRemainingTime().TotalSeconds <= 0)
			{
				finishEventDialog();
				return;
			}
		}
		GameStateManager.mGameMode = GameStateManager.GameMode.Career;
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION, true);
	}

	/// <summary>
	/// Result 1 (Yes) sends a retire request for the current league. The reply is handled by
	/// callbackMessage, which changes scene only on success.
	/// </summary>
	public void OnButtonClickGiveUp()
	{
		Sound.PlayDecideSE();
		if (m_isTime)
		{
			if (getRemainingTime().TotalSeconds <= 0)
			{
				finishEventDialog();
				return;
			}
		}

		String str = "MSG_GAME_D_RETIRE";
		str = TextDataManager.Change(str);
		str = str.FormatWith(CareerDataManager.Instance.GetLeagueName());

		DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.YesNoClose, (Dialog dialog, int result) =>
		{
			if (result == 1)
			{
				int leagueID = CareerDataManager.Instance.GetLeagueId();
				new MessageRetireLeague(callbackMessage, leagueID).Send();
			}
			else
			{
				// 閉じるボタン
			}
		});
	}

	/// <summary>
	/// EndButton is called right after sending, without waiting for the reply. The scene change to
	/// the match happens in callbackMessage.
	/// </summary>
	public void OnButtonClickGetReady()
	{
		Sound.PlayDecideSE();
		if (m_isTime)
		{
			if (getRemainingTime().TotalSeconds <= 0)
			{
				finishEventDialog();
				return;
			}
		}
		new MessageGetCareerMatchOpponent(callbackMessage, CareerDataManager.Instance.GetLeagueId()).Send();

		TutorialManager.GetInstance().EndButton();
	}

	public void OnButtonClickLegendInfo()
	{
		Sound.PlayDecideSE();

		eRaidBattleLogWindow.SetTextTitle(TextDataManager.Change("MSG_LEGENDLIST_T_TITLE"));
		eRaidBattleLogWindow.SetTextSubTitle(TextDataManager.Change("MSG_LEGENDLIST_T_LEAGUEHEADLINE"));
		eRaidBattleLogWindow.OpenWindow(null,CareerDataManager.Instance.GetLeagueId());
	}

	/// <summary>
	/// Clears mIsLeagueClear before returning, unlike the retire and expiry paths, which set it.
	/// </summary>
	public void OnButtonClickBack()
	{
		CareerDataManager.Instance.mIsLeagueClear = false;
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
		TutorialManager.GetInstance().EndButton();
	}

	//------------------------------------------------------------------------
	// Network event listeners.
	//------------------------------------------------------------------------
	private bool callbackMessage(Message message)
	{
		bool isError = false;

		if (message == null) return isError;

        switch (message.api)
		{
		case Api.aJSON_RLR:
			MessageRetireLeague messageRetire = (MessageRetireLeague)message;
			if (messageRetire.IsSuccessful)
			{
				CareerDataManager.Instance.mIsLeagueClear = true;
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
				isError = true;
			}
			break;
		case Api.aJSON_GCO:
			MessageGetCareerMatchOpponent _MessageGetCareerMatchOpponent = (MessageGetCareerMatchOpponent)message;
			if (_MessageGetCareerMatchOpponent.IsSuccessful)
			{	
				CareerDataManager _CareerDataManager = CareerDataManager.Instance;

				// The opponent data and transaction key are stored in CareerDataManager, and the
				// opponent user is also copied into MatchSceneData.
				_CareerDataManager.SetOpponentData(_MessageGetCareerMatchOpponent.mOtherUser, _MessageGetCareerMatchOpponent.mUserTeam, _MessageGetCareerMatchOpponent.mUserFootballers, _MessageGetCareerMatchOpponent.mTransactionKey, _MessageGetCareerMatchOpponent.mParamCorrectionSeed);

				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
				isError = true;
				GameStateManager.mGameMode = GameStateManager.GameMode.Career;
				// The match type follows the same official-game check that chose the match label
				// in statusInit.
				if (CareerDataManager.Instance.IsCareerLeagueOfficalGame())
				{
					GameStateManager.mIsCareerMatchType = GameStateManager.CareerMatchType.Official;
				}
				else
				{
					GameStateManager.mIsCareerMatchType = GameStateManager.CareerMatchType.Friend;
				}

				MatchSceneData.GetInstance().m_OpponentOtherUser = _MessageGetCareerMatchOpponent.mOtherUser;
			}
			else if(_MessageGetCareerMatchOpponent.mStatusCode == StatusCode.CAREER_EVENT_AREA_EXPIRED)
			{
				String str = "MSG_GAME_D_FINISHEVENT";
				DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change(str), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
				{
					CareerDataManager.Instance.mIsLeagueClear = true;
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
				}
				, _MessageGetCareerMatchOpponent.mStatusCode);
				isError = true;
			}
			break;
		}


		return isError;
	}
}
