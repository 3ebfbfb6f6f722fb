/*
 * Controls which parts of a cup title panel are visible and fills in its schedule text and grade
 * icon. Awake blanks the text of every entry in e_TextObjAll. SetPattern stores the requested
 * pattern, and only when it differs from the last applied one it calls InitObj. InitObj hides
 * every referenced object through notActiveAllObj, then shows either the normal or the big title
 * pair along with the mood effect. Because of this reset, callers must call SetVisibleSchedule,
 * SetGradeIcon or SetGradeIconActive after SetPattern, or InitObj hides those objects again.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------
//　タイトル
//-------------------------------------------
public class CupTopPanel : MonoBehaviour 
{
	public GameObject e_PicBlack = null;		// 黒板
	public GameObject e_Text_Title = null;		// 大会名（出汁）

	public GameObject e_Text_Main_Info = null;	// いつからいつまで
	public GameObject e_Text_Info_Center = null;
	public GameObject e_Text_Title_Big = null;	// 大会名（お知らせ）
	public GameObject e_Text_Main_Info_4 = null;// いつからいつまで	（お知らせ）

	public GameObject e_TimeBase	   = null;	// 試合などの表記などあるもののルート

	public Text e_TextSchedule = null;

	public GameObject e_MoodEf = null;
	public GameObject e_AwardPlayer = null;	//かわいいプレイヤー
	public GameObject e_AwardInfoBase	= null;	// テキストとパネルの残滓
	public GameObject e_AwardItem		= null;	// 一箇所で満足してほしいので、表示する「もの」はここにおいておく
	public GameObject e_Black		= null;	// イベントデータ取得失敗時、黒パネルをかぶせるためのオブジェクト

	public GameObject e_Button_Info = null; // 解説ボタン
	public GameObject e_Ranking		= null; // ランキングへ遷移
	public GameObject e_ResultRanking	= null; // 終了後結果表示

	public GameObject e_Badge_Notice = null;

	public GameObject e_Tutorial = null;

	/// <summary>
	/// InitObj only checks for TITLE_BIG, so every other value shows the same normal title pair.
	/// INVALID is the starting value of m_oldPattern.
	/// </summary>
	public enum PATTERN {
		TITLE_NORMAL,
		TITLE_BIG,
		PHASE_NOW,	// この時は、e_TimeBase　に情報を収める
		PHASE_OLD,
		INVALID,
	};

	public enum TEXT {
		TITLE,	// 青色の大会名
		MAIN_INFO,	// これからやるよ！
		INFO_CENTER,	// 終了
		TITLE_BIG,
		MAIN_INFO_4,
		DATE,	// 開催日時
		INFO_TEXT,	// 開催中日時　あと○日！
		AWARD,	// 開催中　報酬

		AWARD_NAME,	// 開催終了（打ち切り）	「ひだまり制圧戦は開催終了ピヨー」
		AWARD_NAME_LONG,	// 開催終了（打ち切り）	「ひだまり制圧戦は開催終了ピヨー」

		RESULT,			// 開催終了（ポイント打ち切り）
		RESULT_RANKING,	// 開催終了（ポイント打ち切り）

		BADGE,	// 閉幕時
	};

	/// <summary>
	/// Each non-null entry must carry a Text component, because initText calls
	/// GetComponent&lt;Text&gt;() and sets its text without checking the result.
	/// </summary>
	public GameObject[] e_TextObjAll = null;

    public GameObject e_GradeObject = null;
    public GameObject e_GradeIcon = null;

	public PATTERN m_currentPattern = PATTERN.TITLE_NORMAL;
	/// <summary>
	/// Starts as INVALID so that the first SetPattern call with any real pattern differs from it
	/// and runs InitObj.
	/// </summary>
	private PATTERN m_oldPattern = PATTERN.INVALID;

	private void Awake(){
		initText();
	}
	private void initText()
	{
		for (int i = 0; i < this.e_TextObjAll.Length; ++i) {
			if (e_TextObjAll [i] != null) {
				e_TextObjAll [i].GetComponent<Text> ().text = null;
			}
		}
	}

	//-----------------------------------------------------
	//	ピースの指定ここから
	//-----------------------------------------------------
	public void SetPattern(PATTERN ptn)	
	{
		this.m_currentPattern = ptn;
		// Passing the same pattern again skips InitObj, so visibility set by other calls in the
		// meantime is kept. For example, a second SetPattern(TITLE_BIG) changes nothing.
		if (this.m_currentPattern != this.m_oldPattern) {
			this.InitObj ();
			this.m_oldPattern = this.m_currentPattern;	// とりあえず一周しておければ後は大丈夫

		}
	}

	public void InitObj()
	{
			// This is false only for TITLE_BIG, which shows e_Text_Title_Big and
			// e_Text_Main_Info_4 in place of e_Text_Title and e_Text_Main_Info.
			bool isShowNotice = (m_currentPattern != PATTERN.TITLE_BIG);

			// The schedule, award, ranking, badge, tutorial and grade icon objects stay hidden
			// after this until a caller turns them on again.
			notActiveAllObj();

			if (e_Text_Title				!= null) {e_Text_Title.SetActive(isShowNotice);}
			if (e_Text_Main_Info			!= null) {e_Text_Main_Info.SetActive(isShowNotice);}
			if (e_Text_Title_Big			!= null) {e_Text_Title_Big.SetActive(!isShowNotice);}
			if (e_Text_Main_Info_4			!= null) {e_Text_Main_Info_4.SetActive(!isShowNotice);}
			if (e_MoodEf != null) {e_MoodEf.SetActive (true);}

	}


	//-----------------------------------------------------
	//	ピースの指定ここまで
	/*-----------------------------------------------------
	 * 	文字入力関係
	 */
	public void SetSchedule(System.DateTime start, System.DateTime end)
	{
		// Start and end are each split into a date string, which includes the weekday, and a time
		// string, using formats from GameCommonManager.
		string begin_date = start.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.ADD_DAY_OF_WEEK));
		string begin_time = start.ToString(GameCommonManager.GetHMS(true));
		string finish_date = end.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.ADD_DAY_OF_WEEK));
		string finish_time = end.ToString(GameCommonManager.GetHMS(true));
		if (e_TextSchedule != null) 
		{
			// The localized template receives four values in this order: begin date, begin time,
			// finish date, finish time.
			string strSchedule = TextDataManager.Change("MSG_CUPMENU_T_07_SCHEDULE");
			e_TextSchedule.text = 	TextUtility.Format(	strSchedule,
				begin_date,
				begin_time,
				finish_date,
				finish_time
			);
		}
	}

	public void SetVisibleSchedule(bool is_visible)
	{
		if (this.e_TextSchedule != null) {
			this.e_TextSchedule.gameObject.SetActive (is_visible);
		}
	}

	/// <summary>
	/// The PERFORMANCE step hides the grade object. For any other step, a NONE grade becomes
	/// PROMOTION for QUALIFIED or WIN for FINAL, while other steps load the NONE sprite. Unlike
	/// most members here, this method does not null-check e_GradeIcon or e_GradeObject.
	/// </summary>
	public void SetGradeIcon(CupStep cup_step, CupGrade cup_grade)
	{
        if (cup_step != CupStep.PERFORMANCE)
        {
            if (cup_grade == CupGrade.NONE)
            {
                if (cup_step == CupStep.QUALIFIED)
                {
                    cup_grade = CupGrade.PROMOTION;
                }
                else if (cup_step == CupStep.FINAL)
                {
                    cup_grade = CupGrade.WIN;
                }
            }
            e_GradeIcon.GetComponent<Image>().sprite = CupScene.LoadGradeSprite(cup_grade);
            e_GradeIcon.SetActive(true);
            e_GradeObject.SetActive(true);
        }
        else
        {
            e_GradeObject.SetActive(false);
        }
	}

    /// <summary>
    /// Toggles only the parent object. The active state of e_GradeIcon, which notActiveAllObj turns
    /// off, is left unchanged.
    /// </summary>
    public void SetGradeIconActive(bool active)
    {
        e_GradeObject.SetActive(active);
    }

	/// <summary>
	/// Skips any reference that is null. It hides e_GradeIcon but leaves e_GradeObject as it was.
	/// </summary>
	private void notActiveAllObj(){
		if (e_Text_Title               != null){e_Text_Title.SetActive(false);}
		if (e_Text_Main_Info           != null){e_Text_Main_Info.SetActive(false);}
		if (e_Text_Title_Big           != null){e_Text_Title_Big.SetActive(false);}
		if (e_Text_Main_Info_4         != null){e_Text_Main_Info_4.SetActive(false);}
		if (e_PicBlack				!= null){e_PicBlack.SetActive(false);}
		if (e_Text_Info_Center		!= null){e_Text_Info_Center.SetActive(false);}
		if (e_TimeBase				!= null){e_TimeBase.SetActive(false);}
		if (e_TextSchedule			!= null){e_TextSchedule.gameObject.SetActive(false);}
		if (e_MoodEf				!= null){e_MoodEf.SetActive(false);}

		if (e_AwardPlayer			!= null){e_AwardPlayer.SetActive(false);}
		if (e_AwardInfoBase			!= null){e_AwardInfoBase.SetActive(false);}
		if (e_AwardItem				!= null){e_AwardItem.SetActive(false);}

		if (e_Black					!= null){e_Black.SetActive(false);}

		if (e_Button_Info			!= null){e_Button_Info.SetActive(false);}
		if (e_Ranking				!= null){e_Ranking.SetActive(false);}
		if (e_ResultRanking			!= null){e_ResultRanking.SetActive(false);}

		if (e_Badge_Notice			!= null){e_Badge_Notice.SetActive(false);}
        if (e_Tutorial              != null) { e_Tutorial.SetActive(false); }
        if (e_GradeIcon != null) { e_GradeIcon.SetActive(false); }
	}
}
