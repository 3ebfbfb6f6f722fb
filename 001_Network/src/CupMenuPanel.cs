/*
 * Fills a cup menu panel with the current cup's phase, score, remaining time, grade and top-award
 * details, and writes stadium and experience settings into the shared current-cup state. Init
 * resets the award fields, then dispatches on the cup type to one of three init routines. Each
 * routine reads its schedule and phase rows, records the main award and closing time, and fills
 * the grade info panel. Init then writes the rank, score and award texts from those fields, and
 * hands the closing time back through its ref parameter. The award player popup opens later from a
 * button, using the award parameters that Init stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カップメニューパネル.
/// </summary>
public class CupMenuPanel : MonoBehaviour
{
	/// <summary>
	/// Text objects indexed by casting TEXT values, so slot order in the inspector must follow the
	/// enum order; null slots are skipped only when clearing and for the award item name, and every
	/// other write assumes the slot is assigned.
	/// </summary>
	public GameObject[] e_TextObjAll;
    /// <summary>
    /// Position of each entry is its index into e_TextObjAll, so adding or reordering members
    /// shifts every text lookup.
    /// </summary>
    public enum TEXT
    {
        GAME_NUM,            // ゲーム数
        SCORE_SUB_TITLE,     // スコアタイトル
        SCORE_RANKING,       // スコア順位
        SCORE_SCORE,         // スコア
        SCORE_GD_PTS,        // スコアGD
        INFO_SUB_TITLE,      // カップ情報タイトル
        INFO_INFO1,          // カップ情報文言1
        INFO_INFO2,          // カップ情報文言2
        INFO_INFO3,          // カップ情報文言3
        AWARD_SUB_TITLE,      // 入賞特典タイトル
        AWARD_PLAYER_NAME,    // 選手名
        AWARD_SKILL1_BASE,    // スキル1基本枠
        AWARD_SKILL1,         // スキル1
        AWARD_SKILL2_BASE,    // スキル2基本枠
        AWARD_SKILL2,         // スキル2
        AWARD_SKILL3_BASE,    // スキル3基本枠
        AWARD_SKILL3,         // スキル3
        AWARD_SKILL4_BASE,    // スキル4(必殺技)基本枠
        AWARD_SKILL4,         // スキル4(必殺技)
        AWARD_PASSIVE_SKILL_BASE, // パッシブスキル基本枠
        AWARD_PASSIVE_SKILL,  // パッシブスキル
        AWARD_ITEM_NAME,      // 入賞特典アイテム名
		TIME_PANEL,			//残り時間テキスト
    }
	
	public GameObject	e_BtnAwardList;		//賞品一覧ボタン

	public GameObject	e_BtnStartersSet;	//スタメン設定ボタン

	public GameObject	e_BtnGetReady;

	public GameObject	e_BtnFriend;

	public GameObject	e_BtnHelp;

	public GameObject e_ItemImage;
	public GameObject e_PlayerImage;
	public GameObject e_PlayerNationality;
	public GameObject e_PlayerRareIcon;
	public GameObject e_PlayerPositionIcon;
	public GameObject e_PlayerSpecialityIcon;

	public GameObject	e_ScorePanelRankingIcon;

    public GameObject e_GradeIcon;

    public GameObject e_TimePanel;

    /// <summary>
    /// Locked by each init routine once the games played in the phase equal the phase's max_games.
    /// </summary>
    public LockButton e_LockBtnGetReady;

    public GameObject e_AwardPlayer;
    public GameObject e_AwardItem;

    /// <summary>
    /// Receives the phase and grade descriptions for the cup type: normal, regulation, or challenge
    /// with the info bases hidden.
    /// </summary>
    public CupMenuPanelGradeInfo e_CupMenuPanelGradeInfo;

	private int					m_cupId;
	private CupType				m_cupType;
	private CurrentCup			m_currentCup;
	private CupResult			m_cupResult;

	/// <summary>
	/// Starts at 1 in Init; the normal and regulation routines overwrite it from the phase row,
	/// while the challenge routine leaves it at 1.
	/// </summary>
	private int					m_phaseNum;
	/// <summary>
	/// Compared with m_phaseNum inside the grade info panel to tell whether the current phase is
	/// the last one.
	/// </summary>
	private int					m_phasePanelNum;

	/// <summary>
	/// Rank range of the main award; both stay 0 when no main award row is found, and then the
	/// award subtitle takes the single-rank format with rank 0.
	/// </summary>
	private int					m_awardMinRank;
	private int					m_awardMaxRank;
	/// <summary>
	/// Null until setMainAwardData runs; its null state decides whether the award panels are shown
	/// at all.
	/// </summary>
	private AwardImage.ITEM_PARAM	m_awardImageItemParam;

	private ProfileWindow		m_AwardProfileWindow;

	private bool				m_AwardProfileOpenEnabled = true; //入賞特典のポップアップ有効

	/// <summary>
	/// Built by setRemainTime in whichever init routine runs, and copied out to the caller by Init.
	/// </summary>
	private CupScene.CupClosingTime m_cupClosingTime;

	/// <summary>
	/// Gates ClickPlayerStatusButton, so turning it off makes the award button do nothing.
	/// </summary>
	public bool IsAdwordEnable
	{
		get{
			return m_AwardProfileOpenEnabled;
		}
		
		set{
			m_AwardProfileOpenEnabled = value;
		}
	}
	
	private void Awake()
	{
		// Clears every assigned text before Init runs, so an empty or missing value shows blank
		// instead of leftover prefab text.
		initText();
	}
	
	private void initText()
	{
		for( int i = 0; i < e_TextObjAll.Length; i++ )
		{
			if(e_TextObjAll[i] != null) e_TextObjAll[i].GetComponent<Text>().text = null;
		}
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init( CupType cup_type, int cup_id, int phase_panel_num, CurrentCup current_cup, CupResult cup_result, ref CupScene.CupClosingTime cup_closing_time )
	{
		//初期化
		m_phaseNum = 1;
		// Reset before dispatch so a panel initialised again does not keep the previous cup's
		// award when the new cup has no main award.
		m_awardMinRank = 0;
		m_awardMaxRank = 0;
		m_awardImageItemParam = null;

		m_cupId			= cup_id;
		m_cupType		= cup_type;
		m_currentCup	= current_cup;
		m_cupResult		= cup_result;
		m_phasePanelNum	= phase_panel_num;

		// A cup type with no case runs no init routine, so m_cupClosingTime keeps whatever value
		// it held before.
		switch(m_cupType){
		case CupType.NORMAL:
			initNormalCup();
			break;
		case CupType.REGULATION:
			initRegulationCup();
			break;
		case CupType.CHALLENGE:
			initChallengeCup();
			break;
		}

		// Assigned before any of the early returns below, so the caller always receives the
		// closing time.
		cup_closing_time = m_cupClosingTime;

		//// スコア表示出力
		int rank = m_cupResult.GetRanking(m_phaseNum);
		SetRank(rank);

		int gd = m_cupResult.GetGoalDiff(m_phaseNum);
		// The goal difference is formatted by sign: zero goes in raw, a positive value is wrapped
		// in one format, and a negative value is negated into another; for example -2 is passed as
		// 2 to the negative-value format.
		if( gd == 0 )
		{
			e_TextObjAll[(int)TEXT.SCORE_GD_PTS].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT05_GD_PTS"), gd, m_cupResult.GetPoints(m_phaseNum));
		}
		else if( gd > 0 )
		{
			string add_str = TextFormatter.Format(TextDataManager.Change("MSG_CUPRANKING_D_17"),gd);
			e_TextObjAll[(int)TEXT.SCORE_GD_PTS].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT05_GD_PTS"), add_str, m_cupResult.GetPoints(m_phaseNum));	
		}
		else
		{
			string add_str = TextFormatter.Format(TextDataManager.Change("MSG_CUPRANKING_D_18"),-gd);
			e_TextObjAll[(int)TEXT.SCORE_GD_PTS].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT05_GD_PTS"), add_str, m_cupResult.GetPoints(m_phaseNum));
		}
		string score_str = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_RESULT02"), m_cupResult.GetWin(m_phaseNum), m_cupResult.GetDraw(m_phaseNum), m_cupResult.GetLose(m_phaseNum));
		e_TextObjAll[(int)TEXT.SCORE_SCORE].GetComponent<Text>().text = score_str;

		// Set only for a normal cup whose schedule is of a world cup type other than NORMAL; such
		// cups put a grade word into the award subtitle.
		bool is_hide_grade_str = false;
		if(cup_type == CupType.NORMAL)
		{
			CupScheduleData cup_schedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(m_cupId);
			if(cup_schedule.world_cup_type != (int)WorldCupType.NORMAL){
				is_hide_grade_str = true;
			}
		}

		if(is_hide_grade_str){
			// The grade word comes from the rank group minus one, except in the final world phase,
			// and is clamped to at least 1; group 3 outside the final phase gives 2, and group 1
			// gives 1.
			int rankNum = m_cupResult.target_rank_group;
			if(m_phaseNum != CupScene.FINAL_PHASE_WORLD){
				rankNum--;
			}
			if(rankNum <= 0){
				rankNum = 1;
			}
			// A range such as 1 to 3 uses the two-rank format, while equal bounds use the
			// single-rank format.
			if(m_awardMinRank != m_awardMaxRank)
			{
				e_TextObjAll[(int)TEXT.AWARD_SUB_TITLE].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_21"), CupScene.GRADE_WORD[rankNum], CupScene.GetRankStr(m_awardMinRank), CupScene.GetRankStr(m_awardMaxRank));
			}
			else if( m_awardMinRank == m_awardMaxRank )
			{
				e_TextObjAll[(int)TEXT.AWARD_SUB_TITLE].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_21_ONLY"), CupScene.GRADE_WORD[rankNum], CupScene.GetRankStr(m_awardMinRank));
			}
		}
		else
		{
			if(m_awardMinRank != m_awardMaxRank)
			{
				e_TextObjAll[(int)TEXT.AWARD_SUB_TITLE].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_20"), CupScene.GetRankStr(m_awardMinRank), CupScene.GetRankStr(m_awardMaxRank));
			}
			else if( m_awardMinRank == m_awardMaxRank )
			{
				e_TextObjAll[(int)TEXT.AWARD_SUB_TITLE].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_20_ONLY"), CupScene.GetRankStr(m_awardMinRank));
			}
		}

		// With no main award both award panels are hidden; otherwise the item or player panel is
		// chosen by whether the award is a footballer.
		if(m_awardImageItemParam != null)
		{
			if(AwardImage.IsFootballer(m_awardImageItemParam) == false){
				e_AwardPlayer.SetActive(false);
				e_AwardItem.SetActive(true);

				// The substituted id is written back into m_awardImageItemParam, so the image, the
				// name and a later profile popup all use it.
				m_awardImageItemParam.target_value = SubstituteItemDataManager.Substitute(m_awardImageItemParam.target_value, true);
				CupScene.SetAwardImage(e_ItemImage, m_awardImageItemParam, RenderPlayer.CameraType.ICON, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_256);
				GameObject awardItemObj = e_TextObjAll[(int)TEXT.AWARD_ITEM_NAME];
				if( awardItemObj != null )
				{
					string itemName = GameCommonManager.GetItemName(m_awardImageItemParam.target_value);
					// An unknown item hides the item panel; the return only skips the name text,
					// since nothing else follows in Init.
					if(itemName == null){
						e_AwardItem.SetActive(false);
						return;
					}
					string itemNameStr = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_25"), itemName);
					string itemCount = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_26"), m_awardImageItemParam.cnt);
					awardItemObj.GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_TEXTMERGE_SPACE"), itemNameStr, itemCount);
				}
			}
			else
			{
				e_AwardPlayer.SetActive(true);
				e_AwardItem.SetActive(false);

				// As with items, the substituted footballer id replaces the stored one before the
				// image and data lookups.
				m_awardImageItemParam.target_value = SubstituteFootballerDataManager.Substitute(m_awardImageItemParam.target_value, true);
				CupScene.SetAwardImage(e_PlayerImage, m_awardImageItemParam, RenderPlayer.CameraType.CUP_AWARD2, "StatusStandC", RenderPlayer.ResolutionSize.SIZE_256);
				CommonFootballerData commonFootballer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( m_awardImageItemParam.target_value );
				// With no footballer row the player panel is hidden and the icon and skill texts
				// are left as initText cleared them.
				if(commonFootballer == null){
					e_AwardPlayer.SetActive(false);
					return;
				}
				GameCommonManager.SetNationalityImage(e_PlayerNationality, commonFootballer.nationality_id, true);
				
				var rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(commonFootballer.rarity_id);
				GameCommonManager.SetRareStarImage(e_PlayerRareIcon, rarityData.id);
				GameCommonManager.SetPositionImage(e_PlayerPositionIcon, commonFootballer.position_id);
				
				// The speciality icon shows only when the footballer's speciality differs from the
				// configured "none" constant.
				if (commonFootballer.other_pc_footballers_specialty_id != GameConstantDataManager.Get(GameCommonManager.SPECIALTIEY_ID_NONE).intValue)
				{
					GameCommonManager.SetRarityShortImage(e_PlayerSpecialityIcon, commonFootballer.other_pc_footballers_specialty_id);
				}else{
					e_PlayerSpecialityIcon.SetActive(false);
				}
				
				//選手名
				e_TextObjAll[(int)TEXT.AWARD_PLAYER_NAME].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), commonFootballer.name, commonFootballer.playing_year);

				//スキル
				SkillData skillData;
				string	skill;
				
				// Each missing skill row still produces a formatted line, with an empty skill
				// name.
				skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(commonFootballer.skill_id1);
				if( skillData != null )	skill = skillData.name;
				else					skill = string.Empty;
				e_TextObjAll[(int)TEXT.AWARD_SKILL1].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_24"), skill);

				skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(commonFootballer.skill_id2);
				if( skillData != null )	skill = skillData.name;
				else					skill = string.Empty;
				e_TextObjAll[(int)TEXT.AWARD_SKILL2].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_24"), skill);

				skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(commonFootballer.skill_id3);
				if( skillData != null )	skill = skillData.name;
				else					skill = string.Empty;
				e_TextObjAll[(int)TEXT.AWARD_SKILL3].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_24"), skill);
				
				skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(commonFootballer.setplay_skill_id);
				if( skillData != null )	skill = skillData.name;
				else					skill = string.Empty;
				e_TextObjAll[(int)TEXT.AWARD_SKILL4].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_24"), skill);

				PassiveSkillData passiveSkillData;

				passiveSkillData = DataBase.ManagerBase<PassiveSkillDataManager, PassiveSkillData>.Get(commonFootballer.passive_skill_id);
				if( passiveSkillData != null )	skill = passiveSkillData.name;
				else							skill = string.Empty;
				e_TextObjAll[(int)TEXT.AWARD_PASSIVE_SKILL].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_24"), skill);
			}
		}
		else
		{
			e_AwardPlayer.SetActive(false);
			e_AwardItem.SetActive(false);
		}
	}



	//ノーマルカップ情報
	private void initNormalCup()
	{
		// The award group for a normal cup depends on both the player's rank group and the current
		// phase number.
		CupScheduleData now_schedule_data = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(m_cupId);
		
		CupPhaseData		now_phase = DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>.Get( m_currentCup.target_phase_id.Value );
		m_phaseNum = now_phase.phase_number;

		// This reads m_phaseNum set just above, so the phase row must be loaded first.
		CupAwardData mainAward = CupAwardDataManager.GetMainAward(now_schedule_data.GetDispAwardGroupId(m_cupResult.target_rank_group, m_phaseNum));
		if(mainAward != null)
		{
			setMainAwardData(mainAward.cup_award_items, mainAward.rank_min, mainAward.rank_max);
		}
		
		int			max_games = now_phase.max_games;
		
		e_TimePanel.SetActive(true);
		e_CupMenuPanelGradeInfo.SetNormalCupInfo( now_schedule_data, m_phaseNum, m_phasePanelNum, now_phase, m_cupResult.GetRanking(m_phaseNum), m_cupResult.target_rank_group);
		e_BtnFriend.SetActive(true);
		e_BtnHelp.SetActive(true);


		//残り時間
		setRemainTime(now_phase.time_zone_type, now_phase.start_at, now_phase.end_at);
		
		//そこから各値を取得して変数に設定
		if (now_phase != null) {
			//スタジアム
			setStadiumType(now_phase.stadium_type);
			
			//選手の経験値
			setAwardFootballerExp(now_phase.award_win_footballer_exp, now_phase.award_lose_footballer_exp, now_phase.award_draw_footballer_exp);
		}

		// The game count is shown with the world-NORMAL format and no grade icon, or with the
		// grade word and icon of the current rank group.
		int dispGames = m_cupResult.GetDispGameCount( m_phaseNum, max_games, false );
		if(now_schedule_data.world_cup_type == (int)WorldCupType.NORMAL){
			e_TextObjAll[(int)TEXT.GAME_NUM].GetComponent<Text>().text	= TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01_REGULATIONCUP"),now_schedule_data.name,now_phase.name, dispGames, max_games );
			SetGradeIcon(0);
		}else{
			e_TextObjAll[(int)TEXT.GAME_NUM].GetComponent<Text>().text	= TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01"),now_schedule_data.name,now_phase.name, CupScene.GRADE_WORD[m_cupResult.target_rank_group], dispGames, max_games );
			SetGradeIcon(m_cupResult.target_rank_group);
		}

		// Locks the ready button once the played games reach the phase limit.
		e_LockBtnGetReady.mLocked = (m_cupResult.GetGames(m_phaseNum) == max_games);

		e_BtnAwardList.SetActive(true);
		UserData userData = GameStateManager.mUserData.mValue;

		//サブタイトル取得
		Text subTitle = e_TextObjAll[(int)TEXT.SCORE_SUB_TITLE].GetComponent<Text>();
		// A normal world type titles the current phase, REGULATION always titles phase 5, BEGINNER
		// shows the cup name, and any other value leaves the subtitle as it was.
		switch ( (WorldCupType)now_schedule_data.world_cup_type )
		{
		case WorldCupType.NORMAL:
			subTitle.text = getPhaseSubTitle(m_phaseNum, userData.hometown_id);
			break;
            
		case WorldCupType.REGULATION:
            subTitle.text = getPhaseSubTitle(5, userData.hometown_id);
			break;

		case WorldCupType.BEGINNER:
			subTitle.text = TextFormatter.Format(TextDataManager.Change("MSG_CUPMENU_T_46"), now_schedule_data.name);
			break;
		}
		
	}

	//レギュレーションカップ情報
	private void initRegulationCup()
	{
		// Regulation cups take their award from a fixed award group on the schedule and show no
		// grade icon.
		RegulationCupScheduleData now_schedule_data = DataBase.ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>.Get(m_cupId);
		RegulationCupPhaseData		now_phase = DataBase.ManagerBase<RegulationCupPhaseDataManager, RegulationCupPhaseData>.Get( m_currentCup.target_phase_id.Value );
		m_phaseNum = now_phase.phase_number;

		int			max_games = now_phase.max_games;
		
		RegulationCupAwardData mainAward = RegulationCupAwardDataManager.GetMainAward(now_schedule_data.regulation_cup_award_group);
		if(mainAward != null)
		{
			setMainAwardData(mainAward.cup_award_items, mainAward.rank_min, mainAward.rank_max);
		}
		e_CupMenuPanelGradeInfo.SetRegulationAndBeginnerCupInfo(m_phaseNum, m_phasePanelNum, now_schedule_data.name, now_phase.upper_user_count);
		SetGradeIcon(0);
		e_BtnFriend.SetActive(true);
		e_BtnHelp.SetActive(true);
            

		//残り時間
		setRemainTime(now_phase.time_zone_type, now_phase.start_at, now_phase.end_at);
        
		//そこから各値を取得して変数に設定
		if (now_phase != null) {
			//スタジアム
			setStadiumType(now_phase.stadium_type);
			
			//選手の経験値
			setAwardFootballerExp(now_phase.award_win_footballer_exp, now_phase.award_lose_footballer_exp, now_phase.award_draw_footballer_exp);
		}

		int dispGames = m_cupResult.GetDispGameCount( m_phaseNum, max_games, false );
		e_TextObjAll[(int)TEXT.GAME_NUM].GetComponent<Text>().text = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01_REGULATIONCUP"),now_schedule_data.name,now_phase.name, dispGames, max_games);

		e_LockBtnGetReady.mLocked = (m_cupResult.GetGames(m_phaseNum) == max_games);

		e_BtnAwardList.SetActive(true);
		UserData userData = GameStateManager.mUserData.mValue;
		e_TextObjAll[(int)TEXT.SCORE_SUB_TITLE].GetComponent<Text>().text = getPhaseSubTitle(m_phaseNum, userData.hometown_id);
	}

	//カップマッチ情報
	private void initChallengeCup()
	{
		// Challenge cups keep schedule-level timing, stadium, experience and max_games, and have
		// no phase row, so the game count reads phase 1.
		ChallengeCupScheduleData now_schedule_data = DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>.Get(m_cupId);
		ChallengeCupAwardsData mainAward = ChallengeCupAwardsDataManager.GetMainAward(now_schedule_data.challenge_cup_award_group);
		if(mainAward != null)
		{
			setMainAwardData(mainAward.cup_award_items, mainAward.rank_min, mainAward.rank_max);
		}

		int max_games = now_schedule_data.max_games;

		e_CupMenuPanelGradeInfo.SetChallengeCupInfo();
		SetGradeIcon(0);
		// Friend and help buttons are hidden only for challenge cups.
		e_BtnFriend.SetActive(false);
		e_BtnHelp.SetActive(false);

		//残り時間
		setRemainTime(now_schedule_data.time_zone_type, now_schedule_data.start_at, now_schedule_data.end_at);

		//そこから各値を取得して変数に設定
		if (now_schedule_data != null) {

			//スタジアム
			setStadiumType(now_schedule_data.stadium_type);
			
			//選手の経験値
			setAwardFootballerExp(now_schedule_data.award_win_footballer_exp, now_schedule_data.award_lose_footballer_exp, now_schedule_data.award_draw_footballer_exp);
		}

		int dispGames = m_cupResult.GetDispGameCount( 1, max_games, false );
		e_TextObjAll[(int)TEXT.GAME_NUM].GetComponent<Text>().text		= TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_01_CHALLENGECUP"), now_schedule_data.name, dispGames, max_games );
		// This reads m_phaseNum, which the challenge path leaves at the 1 set by Init.
		e_LockBtnGetReady.mLocked = (m_cupResult.GetGames(m_phaseNum) == max_games);

		e_BtnAwardList.SetActive(true);
		e_TextObjAll[(int)TEXT.SCORE_SUB_TITLE].GetComponent<Text>().text = TextDataManager.Change("MSG_CUPTOP_T_38");

	}


    /// <summary>
    /// A stadium type of 0 picks a random stadium id; any other value is used directly as the
    /// stadium id in the shared cup data.
    /// </summary>
    private void setStadiumType(int stadium_type)
    {
        if (stadium_type == 0)
        {
            GameStateManager.mCurrentCupData.stadiumId = StadiumManager.GetRandomStadiumId(true);
        }
        else
        {
            GameStateManager.mCurrentCupData.stadiumId = stadium_type;
        }
    }

    /// <summary>
    /// Stores the per-result footballer experience in the shared current-cup data, not on this
    /// panel.
    /// </summary>
    private void setAwardFootballerExp(int win_exp, int lose_exp, int draw_exp)
    {
        GameStateManager.mCurrentCupData.winFootballerExp = win_exp;
        GameStateManager.mCurrentCupData.loseFootballerExp = lose_exp;
        GameStateManager.mCurrentCupData.drawFootballerExp = draw_exp;
    }
    
    /// <summary>
    /// Parses the award item string into the parameters used by the award image, the texts and the
    /// profile popup.
    /// </summary>
    private void setMainAwardData(string award_items, int min_rank, int max_rank)
    {
        m_awardImageItemParam = new AwardImage.ITEM_PARAM(award_items, true);
        m_awardMinRank = min_rank;
        m_awardMaxRank = max_rank;
    }

    /// <summary>
    /// Keeps the raw zone, start and end values for the caller while the remaining-time text is
    /// drawn from the zone and end only.
    /// </summary>
    private void setRemainTime( int time_zone_type, string start_at, string end_at )
    {
		m_cupClosingTime = new CupScene.CupClosingTime ();
		m_cupClosingTime.m_time_zone = time_zone_type;
		m_cupClosingTime.m_startTime = start_at;
		m_cupClosingTime.m_endTime = end_at;

        CupScene.SetRemainTime( e_TextObjAll[(int)TEXT.TIME_PANEL], time_zone_type, end_at );
    }

    private string getPhaseSubTitle(int phase_num, int hometown_id)
    {
        // The phase shown depends on the phase number and the user's hometown, looked up through
        // the phase groups table.
        int phase_id = PhaseGroupsDataManager.GetPhaseId(phase_num, hometown_id);
        PhasesData phaseData = DataBase.ManagerBase<PhasesDataManager, PhasesData>.Get(phase_id);

        string subTitle = TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_38_PHASE_GROUP"), phaseData.name);
        return subTitle;
        
    }

	/// <summary>
	/// グレードアイコン設定
	/// </summary>
	/// <param name="currentGrade">Current grade.</param>
	public void SetGradeIcon(int currentGrade)
	{
		// Grade 0 always hides the icon; a nonzero grade with no sprite also hides it.
		if( currentGrade != 0 )
		{
			Sprite sprite = CupScene.LoadGradeSprite((CupGrade)currentGrade);

			if (sprite != null)
			{
				//画像セット
				e_GradeIcon.GetComponent<Image>().sprite = sprite;
				e_GradeIcon.SetActive(true);

			}else{
				e_GradeIcon.SetActive(false);
			}
		}
		else
		{
			e_GradeIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Ranks 1 to 3 hide the number text, which leaves only the ranking icon; 0, or any rank up to
	/// RANK_OUT_BOARDER, shows the rank string; anything above shows the out-of-ranking message.
	/// </summary>
	public void SetRank(int rank)
	{
		GameCommonManager.SetRankingIconImage(e_ScorePanelRankingIcon, rank);
		Text e_ScorePanelRanking = e_TextObjAll[(int)TEXT.SCORE_RANKING].GetComponent<Text>();
		if( rank >= 1 && rank <= 3)
		{
			e_TextObjAll[(int)TEXT.SCORE_RANKING].SetActive(false);
		}
		else if( rank == 0 || rank <= CupScene.RANK_OUT_BOARDER)
		{
			e_TextObjAll[(int)TEXT.SCORE_RANKING].SetActive(true);
			e_ScorePanelRanking.text = CupScene.GetRankStr(rank);
		}
		else //圏外
		{
			e_TextObjAll[(int)TEXT.SCORE_RANKING].SetActive(true);
			e_ScorePanelRanking.text = TextDataManager.Change("MSG_CUPTOP_T_08");
		}
	}

	/// <summary>
	/// 選手情報ボタン押下.
	/// </summary>
	public void ClickPlayerStatusButton()
	{
		// Reads m_awardImageItemParam without a check, so this button is usable only when Init
		// found a main award.
		if (m_AwardProfileOpenEnabled == true) //ポップアップを開けるとき
		{
			// The window reference is kept so the close callback deletes this same instance;
			// opening again replaces the stored reference.
			m_AwardProfileWindow = ProfileWindow.InstantiateProfileWindow();
            m_AwardProfileWindow.Init(m_awardImageItemParam.target_type, m_awardImageItemParam.target_value, m_awardImageItemParam.cnt, 
                                      new ProfileWindow.PlayerCallback(onCloseProfileWindow), ProfileWindow.Type.AWARD, false, null, null);
		}
	}

    private void onCloseProfileWindow(Player player)
    {
        ProfileWindow.DeleteProfileWindow(m_AwardProfileWindow);
    }

}
