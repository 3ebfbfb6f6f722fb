/*
 * Runs the in-menu settings screen and keeps every control in step with SaveDataManager.Data.
 * OnEnable reads the saved values into toggles, texts and the notification-time fields, and each
 * click handler writes its change back and calls SaveDataManager.Save. Changes to language,
 * resolution and division go through backToTitle, which asks for confirmation and then returns to
 * the title screen. The notification-time dialog edits pending enum indices that are saved only on
 * OK and reloaded from the save data on close. Callbacks raise flags (m_isCancelResolution,
 * m_isChangeNotificationTime) that Update acts on later, and m_isPlayToggleSe decides whether any
 * click SE plays.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network;


//====================================================================
/**
 * その他設定
*/
//====================================================================
public class OthersScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Chooses which confirmation branch backToTitle runs: LANGUAGE and RESOLUTION show a Yes/No
	/// dialog first, and DIVISION goes to the title screen at once.
	/// </summary>
	private enum backToTitleMsg
	{
		LANGUAGE,
		RESOLUTION,
		DIVISION,
	}
	
	/// <summary>
	/// The order of each text enum below is the index into its matching inspector array, and its
	/// ALL member sizes that array, so a reorder must be matched by reassigning the array slots.
	/// </summary>
	private enum fpsText
	{
		HEAD_LINE,
		BUTTON_60,
		BUTTON_30,

		ALL,
	}

    /// <summary>
    /// Index order into e_ResolutionTextList; initTextList fills all five slots, so the inspector
    /// array needs an element in each of them.
    /// </summary>
    private enum resolutionText
    {
        HEAD_LINE,
        HIGH_SPEC_DESCRIPTION,
        NORMAL_SPEC_DESCRIPTION,
        BUTTON_HIGH_SPEC,
        BUTTON_NORMAL_SPEC,

        ALL,
    }
    private enum notificationText
    {
        HEAD_LINE,
        DESCRIPTION_EVENT,
        DESCRIPTION_COST,
        DESCRIPTION_TIME,
        BUTTON_EVENT,
        BUTTON_ON_COST,
        BUTTON_OFF_COST,

        ALL,
    }
    /// <summary>
    /// Slots for the iOS notification panel. initTextList fills them even though initCommunications
    /// always hides that panel.
    /// </summary>
    private enum notificationIosText
    {
        HEAD_LINE,
        DESCRIPTION_COST,
        DESCRIPTION_TIME,
        SETTING_DESCRIPTION,
        BUTTON_ON_COST,
        BUTTON_OFF_COST,

        ALL,
    }
    private enum secretaryText
    {
        HEAD_LINE,
        CHANGE_DESCRIPTION,
        CAMPAIGN_DESCRIPTION,
        CHANGE_BUTTON,
        CAMPAIGN_BUTTON_ON,
        CAMPAIGN_BUTTON_OFF,

        ALL,
    }
    private enum divText
    {
        HEAD_LINE,
        BUTTON,

        ALL,
    }
    private enum soundText
    {
        HEAD_LINE,
        SUB_HEAD_LINE_BGM,
        SUB_HEAD_LINE_SE,
        BGM_ON_BUTTON,
        BGM_OFF_BUTTON,
        SE_ON_BUTTON,
        SE_OFF_BUTTON,

        ALL,
    }
    /// <summary>
    /// START and END hold the formatted times and DELIMITER holds the separator text between them;
    /// setNotificationTimeText writes all three.
    /// </summary>
    private enum timeText
    {
        START,
        DELIMITER,
        END,

        ALL,
    }
    /// <summary>
    /// Index 0 is the start side and 1 the end side; OnClickTimeToggle compares its argument
    /// against these same values.
    /// </summary>
    private enum dialogTimeSwitch
    {
        START,
        END,

        ALL,
    }
    /// <summary>
    /// Indexes into e_DialogTimeTextList. initTextList fills the headings and button labels, and
    /// OnClickTimeToggle and the hour/minute handlers rewrite TITLE, DESCRIPTION, START_TIME and
    /// END_TIME.
    /// </summary>
    private enum dialogTimeText
    {
        HOUR_SUB_HEAD_LINE,
        MINUTE_SUB_HEAD_LINE,
        HOUR_TEXT_BOX,
        MINUTE_TEXT_BOX,
        START_TIME_BUTTON,
        END_TIME_BUTTON,
        TITLE,
        BTN_OK,
        BTN_CANCEL,
        DESCRIPTION,
        START_TIME,
        END_TIME,

        ALL,
    }
    /// <summary>
    /// Each side has an "on" and an "off" look; OnClickTimeToggle shows exactly one of
    /// START_ON/START_OFF and one of END_ON/END_OFF.
    /// </summary>
    private enum dialogTimeTextBase
    {
        START_ON,
        START_OFF,
        END_ON,
        END_OFF,

        ALL,
    }
    /// <summary>
    /// Hour order starts at 9 and wraps past midnight, matching HOUR_LIST and hourList position by
    /// position. For example, AM_12 is index 15, and HOUR_LIST[15] is 0.
    /// </summary>
    public enum timeHour
    {
        AM_9,
        AM_10,
        AM_11,
        PM_12,
        PM_1,
        PM_2,
        PM_3,
        PM_4,
        PM_5,
        PM_6,
        PM_7,
        PM_8,
        PM_9,
        PM_10,
        PM_11,
        AM_12,
        AM_1,
        AM_2,
        AM_3,
        AM_4,
        AM_5,
        AM_6,
        AM_7,
        AM_8,

        TIME_HOUR_ALL,
    }
    /// <summary>
    /// Minutes in steps of five; the position matches MINUTE_LIST, so MIN_25 is index 5 and means
    /// minute 25.
    /// </summary>
    public enum timeMinute
    {
        MIN_00,
        MIN_05,
        MIN_10,
        MIN_15,
        MIN_20,
        MIN_25,
        MIN_30,
        MIN_35,
        MIN_40,
        MIN_45,
        MIN_50,
        MIN_55,

        TIME_MINUTE_ALL,
    }
    /// <summary>
    /// UI buttons pass these values as plain ints to OnButtonClickOption, and they index both
    /// e_Toggle and e_LabelToggles. The order must therefore match the inspector arrays and the
    /// button bindings.
    /// </summary>
    private enum toggleType
    {
        BGM_ON,
        BGM_OFF,
        SE_ON,
        SE_OFF,
        FPS_60,
        FPS_30,
        RESOLUTION_H,
        RESOLUTION_N,
        COM_IOS_ON,
        COM_IOS_OFF,
        COM_ANDROID_ON,
        COM_ANDROID_OFF,
        SECRETARY_ON,
        SECRETARY_OFF,
        NOTIFICATION_START,
        NOTIFICATION_END,

        TOGGLE_TYPE_ALL,
    }

    public GameObject e_Setting;                                                                                // 設定背景
    public ClubInfoClient.ClubInfoDesignSelectWindow e_SecretarySelect;	                                        // 秘書選択背景
   
    public GameObject e_DiviceSelect;                                                                           // デバイス
    public GameObject e_SNSSelect;                                                                              // SNS

    public GameObject e_TimeSetting;                                                                            // 時間設定
    public GameObject e_BgBlack;                                                                                // 背景黒
    public GameObject e_DivElement;                                                                             // 区分選択画面

    /// <summary>
    /// Android-side notification time labels, indexed by timeText; setNotificationTimeText writes
    /// these and not the iOS list.
    /// </summary>
    public UnityEngine.UI.Text[] e_TimeTextListAndroid = new UnityEngine.UI.Text[(int)timeText.ALL];            // 通知時間のテキストリスト

    public UnityEngine.UI.ScrollRect e_ScrollRect;                                                              // スクロールレクト
    public RectTransform e_RectTransformArea;                                                                   // エリアのレクト
    /// <summary>
    /// Its height is subtracted from or added back to e_RectTransformArea when the division element
    /// is hidden or shown.
    /// </summary>
    public RectTransform e_RectTransformDiv;                                                                    // 区分のレクト
    public GameObject e_SNSElement;                                                                             // スクロールビュー
    /// <summary>
    /// Its height is removed from the scroll area when the SNS element is hidden, and added back in
    /// SetActive.
    /// </summary>
    public RectTransform e_RectTransformSNS;                                                                    // SNSのレクト

    /// <summary>
    /// Start calls SNSLampCheckStart on it, and Update does its work only while SnsLampCheckEndGet
    /// returns false.
    /// </summary>
    public SNSLamp e_SNSLamp;                                                                                   // SNSランプ

    private static int HEAD_LINE_TEXT_HEAD_LINE = 0;          // 見出しテキスト
    private static int HEAD_LINE_TEXT_SUB_HEAD_LINE = 1;
    private static int HEAD_LINE_TEXT_MAX = 2;
    private static int LANGUAGE_TEXT_HEAD_LINE = 0;           // 言語テキスト
    private static int LANGUAGE_TEXT_BUTTON = 1;
    private static int LANGUAGE_TEXT_MAX = 2;

    [SerializeField]
    public UnityEngine.UI.Text[] e_HeadLineTextList = new UnityEngine.UI.Text[2];

    [SerializeField]
    public UnityEngine.UI.Text[] e_SoundTextList = new UnityEngine.UI.Text[(int)soundText.ALL];                // サウンドのテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_LanguageTextList = new UnityEngine.UI.Text[2];                              // 言語のテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_FpsTextList = new UnityEngine.UI.Text[(int)fpsText.ALL];                    // FPSのテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_ResolutionTextList = new UnityEngine.UI.Text[(int)resolutionText.ALL];      // 解像度のテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_NotificationTextList = new UnityEngine.UI.Text[(int)notificationText.ALL];	// 通知のテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_NotificationIOSTextList = new UnityEngine.UI.Text[(int)notificationIosText.ALL];    // 通知iOSのテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_SecretaryTextList = new UnityEngine.UI.Text[(int)secretaryText.ALL];            // 秘書のテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text[] e_DivTextList = new UnityEngine.UI.Text[(int)divText.ALL];                        // 区分のテキストリスト
    [SerializeField]
    public UnityEngine.UI.Text e_SnsText;

    /// <summary>
    /// Paired slot for slot with e_Toggle; setOnToggle and OnButtonClickOption call UpdateView on
    /// the same index after changing isOn.
    /// </summary>
    [SerializeField]
    public LabelToggle[] e_LabelToggles = new LabelToggle[(int)toggleType.TOGGLE_TYPE_ALL];                                         // ラベルトグルリスト
    [SerializeField]
    public UnityEngine.UI.Toggle[] e_Toggle = new UnityEngine.UI.Toggle[(int)toggleType.TOGGLE_TYPE_ALL];                                     // トグルリスト

    public GameObject e_CommunicationIOS;                                                                       // プッシュ通知
    public GameObject e_CommunicationAndroid;                                                                   // ローカル通知

    /// <summary>
    /// False while OnEnable sets toggles from the save data, so toggleOnSe and the dialog openers
    /// stay silent during that setup.
    /// </summary>
    private bool m_isPlayToggleSe = false;                                                                      // オプションでトグルボタン押した時の決定SE再生フラグ
    private bool m_isPlayNotificationToggleSe = false;                                                          // 通知設定時間でトグルボタン押した時の決定SE再生フラグ
    /// <summary>
    /// Alternates on each OnClickTimeToggle call: a call that plays the SE sets it, and the next
    /// call only clears it, so two calls in a row give one SE.
    /// </summary>
    private bool m_isPlayOverlapToggleSe = false;                                                               // 通知設定時間のすべての場合にトグルのSEが重なって再生されてしまう問題に対応フラグ
    /// <summary>
    /// Kept equal to the saved notification flag (1 or 2) by initToggleSettings and
    /// localNotificationFlag. The notification cases in OnButtonClickOption act only when this and
    /// the saved flag both show the opposite state.
    /// </summary>
    private int m_localNotification = 1;                                                                        // オプション画面が起動している時に通知設定が通知が押されたかの確認（1:ON 2:OFF）

    /// <summary>
    /// Frame-rate values stored in m_FrameRate; initToggleSettings shows the 30 toggle for any
    /// saved value other than 60.
    /// </summary>
    private static int FPS_60 = 60;     // FPS
    private static int FPS_30 = 30;

    /// <summary>
    /// Set from the language dialog's GetToggleId and later compared against, and saved as,
    /// m_LanguageID.
    /// </summary>
    private int selectLanguageID;
    /// <summary>
    /// Pending resolution choice. It can differ from the saved value until the confirmation dialog
    /// is accepted, and it lets the resolution cases skip a choice that is already pending.
    /// </summary>
    private CommonParam.RESOLUTION m_resolution;      // 解像度（設定画面起動中はこれを切り替える）
    private bool m_isCancelResolution = false;        // 高画質モードが実行端末でスペックオーバーだった場合にアラートが表示されるのでキャンセルのフラグ
    /// <summary>
    /// Set by calcScrollAreaSize when it shrinks the scroll area; SetActive(false) uses it to grow
    /// the area back once and then clears it.
    /// </summary>
    private bool m_isScrollReSize = false;            // 区分選択画面がなくスクロールビューのコンテンツにスペースが空くのでその大きさを調整するフラグ
    private bool m_isAdjustDiv = false;               // スクロールビューの大きさ調整後に再度調整しないように区分選択画面を判定するフラグ

    // 通知時間の設定ダイアログ
    public GameObject[] e_DialogTimeTextBase = new GameObject[(int)dialogTimeTextBase.ALL];                             // タイトル
    public UnityEngine.UI.Text[] e_DialogTimeTextList = new UnityEngine.UI.Text[(int)dialogTimeText.ALL];               // テキストリスト
    public LabelToggle[] e_DialogTimeSwitchToggle = new LabelToggle[(int)dialogTimeSwitch.ALL];                         // オンオフボタン
	/// <summary>
	/// Indexed by timeHour, so index i stands for HOUR_LIST[i]; setTimeScrollViewPositon turns on
	/// the one for the current index.
	/// </summary>
	public UnityEngine.UI.Toggle[] e_HourToggles = new UnityEngine.UI.Toggle[(int)timeHour.TIME_HOUR_ALL];              // 時リスト
	public LabelToggle[] e_HourLabelToggles = new LabelToggle[(int)timeHour.TIME_HOUR_ALL];                             // 時トグルリスト
    public GridLayoutGroup e_HourGridLayoutGroup;                                                                       // 時のグリッドレイアウト
    public UnityEngine.UI.Toggle[] e_MinuteToggles = new UnityEngine.UI.Toggle[(int)timeMinute.TIME_MINUTE_ALL];        // 分トグル
    public LabelToggle[] e_MinuteLabelToggles = new LabelToggle[(int)timeMinute.TIME_MINUTE_ALL];                       // 分
    public GridLayoutGroup e_MinuteGridLayoutGroup;                                                                     // 分のグリッドレイアウト
    public ScrollRect e_HourWindowScrollRect;                                                                           // 時のスクロールレクト
    public ScrollRect e_MinuteWindowScrollRect;                                                                         // 分のスクロールレクト

    public UnityEngine.UI.Text[] e_HourLabelTogglesTextList = new UnityEngine.UI.Text[(int)timeHour.TIME_HOUR_ALL];
    public UnityEngine.UI.Text[] e_MinuteLabelTogglesTextList = new UnityEngine.UI.Text[(int)timeMinute.TIME_MINUTE_ALL];

    /// <summary>
    /// Maps a timeHour index to a 24-hour clock hour. For example, index 4 gives 13 and index 15
    /// gives 0. The save data stores these hours, not the indices.
    /// </summary>
    private readonly int[] HOUR_LIST = new int[] { 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    /// <summary>
    /// Maps a timeMinute index to minutes; index i holds i * 5.
    /// </summary>
    private readonly int[] MINUTE_LIST = new int[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55 };

    /// <summary>
    /// Text keys for each hour index, in the same order as HOUR_LIST; getTimeString and
    /// initTextList look them up through TextDataManager.Change.
    /// </summary>
    private string[] hourList = new string[]
    {
        "MSG_SETTING_B_TIME_17", "MSG_SETTING_B_TIME_18", "MSG_SETTING_B_TIME_19", "MSG_SETTING_B_TIME_20",
        "MSG_SETTING_B_TIME_21", "MSG_SETTING_B_TIME_22", "MSG_SETTING_B_TIME_23", "MSG_SETTING_B_TIME_24",
        "MSG_SETTING_B_TIME_25", "MSG_SETTING_B_TIME_26", "MSG_SETTING_B_TIME_27", "MSG_SETTING_B_TIME_28",
        "MSG_SETTING_B_TIME_29", "MSG_SETTING_B_TIME_30", "MSG_SETTING_B_TIME_31", "MSG_SETTING_B_TIME_08",
        "MSG_SETTING_B_TIME_09", "MSG_SETTING_B_TIME_10", "MSG_SETTING_B_TIME_11", "MSG_SETTING_B_TIME_12",
        "MSG_SETTING_B_TIME_13", "MSG_SETTING_B_TIME_14", "MSG_SETTING_B_TIME_15", "MSG_SETTING_B_TIME_16",
    };

    /// <summary>
    /// Text keys for each minute index, in the same order as MINUTE_LIST.
    /// </summary>
    private string[] minuteList = new string[]
    {
        "MSG_SETTING_B_TIME_32", "MSG_SETTING_B_TIME_33", "MSG_SETTING_B_TIME_34", "MSG_SETTING_B_TIME_35",
        "MSG_SETTING_B_TIME_36", "MSG_SETTING_B_TIME_37", "MSG_SETTING_B_TIME_38", "MSG_SETTING_B_TIME_39",
        "MSG_SETTING_B_TIME_40", "MSG_SETTING_B_TIME_41", "MSG_SETTING_B_TIME_42", "MSG_SETTING_B_TIME_43",
    };

	/// <summary>
	/// All four fields hold enum indices (0..23 for hours, 0..11 for minutes), not clock values;
	/// OnClickOkForNotificationSetting turns them back into clock values through HOUR_LIST and
	/// MINUTE_LIST.
	/// </summary>
	private int m_notificationTimeHourStart;                                                                    // 通知設定時間の開始時間の時
	private int m_notificationTimeMinuteStart = (int)timeMinute.MIN_00;                                         // 通知設定時間の開始時間の分
	private int m_notificationTimeHourEnd = (int)timeHour.AM_9;                                                 // 通知設定時間の終了時間の時
	private int m_notificationTimeMinuteEnd = (int)timeMinute.MIN_00;                                           // 通知設定時間の終了時間の分

    /// <summary>
    /// Set by OnClickOkForNotificationSetting after a save; Update then calls
    /// setNotificationTimeText, which clears it.
    /// </summary>
    private bool m_isChangeNotificationTime = false;                                                            // 通知設定時間の変更フラグ

    /// <summary>
    /// Loop bounds for the hour and minute tables; both equal the length of the matching list and
    /// key array.
    /// </summary>
    private static int HOUR_ALL = (int)timeHour.TIME_HOUR_ALL;
    private static int MINUTE_ALL = (int)timeMinute.TIME_MINUTE_ALL;

    // AndroidとiOSでわける
    public UnityEngine.UI.Text[] e_TimeTextListIOS = new UnityEngine.UI.Text[(int)timeText.ALL];        // 通知時間のテキストリスト

    /// <summary>
    /// 時間を時間ラベルへ変換
    /// </summary>
    /// <param name="hour">時間</param>
    /// <returns>時間ラベル</returns>
	private int timeToLabelConverter_Hour( int hour )
	{
        // An hour missing from HOUR_LIST falls back to index 15, whose HOUR_LIST entry is 0.
        const int CORRECTION_INDEX = 15;        // 指定した端末時間で、データベースから得られる通知時間が正しく表示されるのに必要な時間インデックスの位置補正

        // Linear search for the position of a clock hour. For example, saved hour 13 matches
        // HOUR_LIST[4], so index 4 (PM_1) is returned.
        for ( int i = 0; i < HOUR_ALL; i++ )
		{
            if (HOUR_LIST[ i ] == hour)
			{
                return i;
			}
		}

        return CORRECTION_INDEX;
	}

    /// <summary>
    /// 分を分ラベルへ変換
    /// </summary>
    /// <param name="minute">時間</param>
    /// <returns>分ラベル</returns>
	private int timeToLabelConverter_Minute( int minute )
	{
		// Only exact multiples of five up to 55 match. Any other minute, such as 7, returns index
		// 0 (MIN_00).
		for ( int i = 0; i < MINUTE_ALL; i++ )
		{
            if (MINUTE_LIST[ i ] == minute)
			{
                return i;
			}
		}

		return (int)timeMinute.MIN_00;
	}
    
    /// <summary>
    /// 時分から文字列取得
    /// </summary>
    /// <param name="hourIndex">時の列挙インデックス</param>
    /// <param name="minuteIndex">分の列挙インデックス</param>
	private string getTimeString( int hourIndex, int minuteIndex )
	{
		// Both indices must be in range for the key arrays (0..23 and 0..11), or the array access
		// throws.
		string result;

		string hour = TextDataManager.Change(hourList[ hourIndex ]);
        string minute = TextDataManager.Change(minuteList[ minuteIndex ]);
        // The localized format string receives the localized hour as {0} and the minute as {1}.
        result = string.Format(TextDataManager.Change("MSG_SETTING_T_TIME_45"), hour, minute);
		
		return result;
	}

    /// <summary>
    /// 通知設定時間のテキストを設定する
    /// </summary>
	private void setNotificationTimeText()
	{
        // Reloads the saved start and end times into the dialog's working indices, so any unsaved
        // edit is dropped, then writes the three summary labels.
        timeText textIndex = timeText.START;                // 通知設定時間のテキスト設定用インデックス

        // Clearing the flag here stops Update from rebuilding the same text every frame after an
        // OK.
        m_isChangeNotificationTime = false;
		m_notificationTimeHourStart = timeToLabelConverter_Hour( SaveDataManager.Data.m_LocalNotificationStartHour );
		m_notificationTimeMinuteStart = timeToLabelConverter_Minute( SaveDataManager.Data.m_LocalNotificationStartMinute );
		m_notificationTimeHourEnd = timeToLabelConverter_Hour( SaveDataManager.Data.m_LocalNotificationEndHour );
        m_notificationTimeMinuteEnd = timeToLabelConverter_Minute( SaveDataManager.Data.m_LocalNotificationEndMinute );

		string time = getTimeString( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
        e_TimeTextListAndroid[(int)textIndex].text = string.Format(TextDataManager.Change("MSG_SETTINGS_T_TIME_START_01"), time);

		textIndex = timeText.DELIMITER;
		e_TimeTextListAndroid[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_T_TIME_PERIOD");

        string time2 = getTimeString(m_notificationTimeHourEnd, m_notificationTimeMinuteEnd);
          
		textIndex = timeText.END;
		e_TimeTextListAndroid[(int)textIndex].text = string.Format(TextDataManager.Change("MSG_SETTINGS_T_TIME_END_01"), time2);
	}

    /// <summary>
    /// オンにするトグルを指定
    /// </summary>
    /// <param name="type">対象のトグル</param>
	private void setOnToggle( toggleType type )
    {
        // Only sets the chosen toggle on. Turning off the other member of the pair is left to the
        // toggles themselves, and UpdateView then redraws the paired LabelToggle.
        e_Toggle[ (int)type ].isOn = true;     // int型にキャストEnumと紐づいているトグルに対してtrueが入るようになっている
        e_LabelToggles[ (int)type ].UpdateView();
    }

    //! 初期化
    private void Awake()
    {
        // Registers this scene with SceneChanger under OTHERS, then starts it inactive through the
        // base ActivateScene(false, false).
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.OTHERS, this);
        ActivateScene(false, false);
    }

    private void Start()
    {
        // Starts the SNS lamp check; Update stays inactive until that check reports that it has
        // ended.
        e_SNSLamp.SNSLampCheckStart();
    }

    override protected void init()
    {
        // Calls the base setup first, then sets the shared menu to OTHER_NOFOOTER and gives its
        // return button the default handler.
        base.init();
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);
    }

    //! アクティブ状態に遷移した際のイベント
    private void OnEnable()
    {
        // Each time the screen opens it returns to the main settings panel, with every sub-panel
        // and dialog closed.
        e_Setting.SetActive(true);                                                  // 設定画面の表示ON
        e_SecretarySelect.SetActive(false);                                          // 秘書選択画面の表示OFF
        e_DiviceSelect.SetActive(false);                                            // デバイス選択画面の表示OFF
        e_SNSSelect.SetActive(false);                                               // SNS選択画面の表示OFF
        e_TimeSetting.SetActive(false);                                             // 通知設定時間の表示OFF

        e_ScrollRect.verticalNormalizedPosition = 1f;                               // スクロールビューの上から表示
        // calcScrollAreaSize starts from the current size, so this relies on SetActive(false)
        // having restored any earlier shrink before the next enable.
        e_RectTransformArea.sizeDelta = calcScrollAreaSize();                       // スクロールビューのエリアの大きさを調整

        initCommunications();                                                       // iOS・androidの初期化（通知設定のテキスト変更などの処理にiOS・Androidで表示・非表示を設定する処理が呼ばれているのでこの前に実行しておく）
        setNotificationTimeText();

        // Silences click SEs while toggles are set from saved values, then turns them back on for
        // later user input.
        m_isPlayToggleSe = false;
        initToggleSettings();                                                       // ボタンの初期化
        m_isPlayToggleSe = true;

        // Texts are rebuilt on every enable, so a language change shows up the next time the
        // screen opens.
        initTextList();                                                             // テキストを設定
    }

    /// <summary>
    /// 現在の通知設定フラグを取得
    /// </summary>
    /// <returns>通知するか否か</returns>
	private bool isLocalNotification()
	{
        // The saved flag uses 1 for on; any other value, including 2, counts as off.
        return SaveDataManager.Data.m_LocalNotificationFlag == 1;
	}

    /// <summary>
    /// 各種ボタンの初期化
    /// </summary>
	private void initToggleSettings()
	{
        // Each setting turns on exactly one toggle of its on/off pair from the saved value, so the
        // UI shows the saved state before any click is handled.
        if ( SaveDataManager.Data.m_EnableBgm == true )
        {
			setOnToggle( toggleType.BGM_ON );
        }
		else
		{
			setOnToggle( toggleType.BGM_OFF );
		}

        if ( SaveDataManager.Data.m_SeEnable == true )
		{
            setOnToggle( toggleType.SE_ON );
        }
		else
		{
			setOnToggle( toggleType.SE_OFF );
		}

        if (SaveDataManager.Data.m_FrameRate == FPS_60)
        {
			setOnToggle( toggleType.FPS_60 );
        }
        else
        {
			setOnToggle( toggleType.FPS_30 );
        }

        // The resolution toggle and m_resolution are set together so the pending choice starts
        // equal to the saved one.
        if (SaveDataManager.Data.m_Resolution == CommonParam.RESOLUTION.HIGH_SPEC)
        {
            setOnToggle( toggleType.RESOLUTION_H );
            m_resolution = CommonParam.RESOLUTION.HIGH_SPEC;
        }
        else
        {
            setOnToggle( toggleType.RESOLUTION_N );
            m_resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
        }

        // m_localNotification is set alongside the toggle so the notification cases in
        // OnButtonClickOption see a matching state.
        if (isLocalNotification())
        {
			setOnToggle( toggleType.COM_ANDROID_ON );
            m_localNotification = 1;
        }
        else
        {
			setOnToggle( toggleType.COM_ANDROID_OFF );
            m_localNotification = 2;
        }

        if (SaveDataManager.Data.m_IsCampaignSecretary == true)
        {
            setOnToggle( toggleType.SECRETARY_ON );
        }
        else
        {
            setOnToggle( toggleType.SECRETARY_OFF );
        }
	}

    /// <summary>
    /// 通知設定iOSとAndroidで表示を切り替え
    /// </summary>
	private void initCommunications()
	{
        // iOSは無視する
        e_CommunicationIOS.SetActive(false);

        // Androidを表示
        e_CommunicationAndroid.SetActive(true);
	}
    
    /// <summary>
    /// テキストの初期化
    /// </summary>
    private void initTextList()
    {
        // 見出し
        e_HeadLineTextList[0].text = TextDataManager.Change("MSG_SETTINGS_T_20");
        // Writes localized strings into every label slot through fixed text keys; the key for each
        // slot is fixed here, and each array index comes from the section's enum.
        e_HeadLineTextList[1].text = TextDataManager.Change("MSG_SETTINGS_T_HEADLINE");

        // サウンドテキスト
        soundText textIndex = soundText.HEAD_LINE;
        // The BGM and SE on/off buttons share the same two keys, so both pairs show the same
        // labels.
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_T_03");

        textIndex = soundText.SUB_HEAD_LINE_BGM;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_T_01");

        textIndex = soundText.SUB_HEAD_LINE_SE;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_T_02");

        textIndex = soundText.BGM_ON_BUTTON;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_B_01");

        textIndex = soundText.BGM_OFF_BUTTON;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_B_02");

        textIndex = soundText.SE_ON_BUTTON;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_B_01");

        textIndex = soundText.SE_OFF_BUTTON;
        e_SoundTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTINGS_B_02");

        // 言語テキスト
        e_LanguageTextList[ 0 ].text = TextDataManager.Change("MSG_SETTINGS_T_04");
        // The language button's label; its click is handled by OnButtonClickLanguage.
        e_LanguageTextList[ 1 ].text = TextDataManager.Change("MSG_SETTINGS_B_03");

        // FPSテキスト
        fpsText fpsTextIndex = fpsText.HEAD_LINE;
        e_FpsTextList[(int)fpsTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_05");

        fpsTextIndex = fpsText.BUTTON_60;
        e_FpsTextList[(int)fpsTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_13");

        fpsTextIndex = fpsText.BUTTON_30;
        e_FpsTextList[(int)fpsTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_14");
        
        // 解像度テキスト
        resolutionText resolutionTextIndex = resolutionText.HEAD_LINE;
        e_ResolutionTextList[(int)resolutionTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_08");

        resolutionTextIndex = resolutionText.HIGH_SPEC_DESCRIPTION;
        e_ResolutionTextList[(int)resolutionTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_28");

        resolutionTextIndex = resolutionText.NORMAL_SPEC_DESCRIPTION;
        e_ResolutionTextList[(int)resolutionTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_30");

        resolutionTextIndex = resolutionText.BUTTON_HIGH_SPEC;
        e_ResolutionTextList[(int)resolutionTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_04");

        resolutionTextIndex = resolutionText.BUTTON_NORMAL_SPEC;
        e_ResolutionTextList[(int)resolutionTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_15");

        // 通知テキスト
        notificationText notificationTextIndex = notificationText.HEAD_LINE;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_09");

        notificationTextIndex = notificationText.DESCRIPTION_EVENT;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_34");

        notificationTextIndex = notificationText.DESCRIPTION_COST;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_10");

        notificationTextIndex = notificationText.DESCRIPTION_TIME;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_12");

        notificationTextIndex = notificationText.BUTTON_EVENT;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_16");

        notificationTextIndex = notificationText.BUTTON_ON_COST;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_17");

        notificationTextIndex = notificationText.BUTTON_OFF_COST;
        e_NotificationTextList[(int)notificationTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_18");

        // 通知iOSテキスト
        notificationIosText notificationIosTextIndex = notificationIosText.HEAD_LINE;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_09");

        notificationIosTextIndex = notificationIosText.DESCRIPTION_COST;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_10");

        notificationIosTextIndex = notificationIosText.DESCRIPTION_TIME;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_12");

        notificationIosTextIndex = notificationIosText.SETTING_DESCRIPTION;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_14");

        notificationIosTextIndex = notificationIosText.BUTTON_ON_COST;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_17");

        notificationIosTextIndex = notificationIosText.BUTTON_OFF_COST;
        e_NotificationIOSTextList[(int)notificationIosTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_18");

        // 秘書テキスト
        secretaryText secretaryTextIndex = secretaryText.HEAD_LINE;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_15");

        secretaryTextIndex = secretaryText.CHANGE_DESCRIPTION;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_16");

        secretaryTextIndex = secretaryText.CAMPAIGN_DESCRIPTION;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_17");

        secretaryTextIndex = secretaryText.CHANGE_BUTTON;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_19");

        secretaryTextIndex = secretaryText.CAMPAIGN_BUTTON_ON;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_05");

        secretaryTextIndex = secretaryText.CAMPAIGN_BUTTON_OFF;
        e_SecretaryTextList[(int)secretaryTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_06");

        // SNS
        e_SnsText.text = TextDataManager.Change("MSG_SETTINGS_T_18");

        // 区分
        divText divTextIndex = divText.HEAD_LINE;
        e_DivTextList[(int)divTextIndex].text = TextDataManager.Change("MSG_SETTINGS_T_19");

        divTextIndex = divText.BUTTON;
        e_DivTextList[(int)divTextIndex].text = TextDataManager.Change("MSG_SETTINGS_B_07");


        // 通知設定時間のテキスト

        // タイトルテキスト
        dialogTimeText dialogTimeTextIndex = dialogTimeText.HOUR_SUB_HEAD_LINE;
        // The dialog headings and button labels are set here once per enable; OnClickTimeToggle
        // fills the title, description and time texts when the dialog opens.
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_06");
        
        dialogTimeTextIndex = dialogTimeText.HOUR_TEXT_BOX;
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_44");

        dialogTimeTextIndex = dialogTimeText.START_TIME_BUTTON;
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_B_TIME_02");

        // 時間の時リストテキスト
        for (int i = 0; i < HOUR_ALL; i++)
        {
            // One label per hour toggle, in the same order as HOUR_LIST.
            string hour = TextDataManager.Change(hourList[i]);
            e_HourLabelTogglesTextList[i].text = hour;
        }

        dialogTimeTextIndex = dialogTimeText.MINUTE_SUB_HEAD_LINE;
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_07");
        
        dialogTimeTextIndex = dialogTimeText.MINUTE_TEXT_BOX;
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_46");

        dialogTimeTextIndex = dialogTimeText.END_TIME_BUTTON;
        e_DialogTimeTextList[(int)dialogTimeTextIndex].text = TextDataManager.Change("MSG_SETTING_B_TIME_03");

        // 時間の分リストテキスト
        for (int i = 0; i < MINUTE_ALL; i++)
        {
            // One label per minute toggle, in the same order as MINUTE_LIST.
            string minute = TextDataManager.Change(minuteList[i]);
            e_MinuteLabelTogglesTextList[i].text = minute;
        }
    }
    
    /// <summary>
    /// アプリケーション終了
    /// </summary>
    private void OnApplicationQuit()
    {
        // Destroys this component, not its GameObject.
        Destroy(this);
    }
 
    /// <summary>
    /// アクティブ状態変更時のイベント
    /// </summary>
	override public void SetActive( bool active )
	{
        // The GameObject is switched first; the scroll-area restore below runs only on
        // deactivation and only if calcScrollAreaSize shrank the area.
        this.gameObject.SetActive( active );

        // スクロールレクトのサイズ調整
        if ( !active && m_isScrollReSize )
        {
            // Adds back exactly what calcScrollAreaSize removed. For example, with area height
            // 2000, SNS 200 and division 150, enabling with both hidden leaves 1650, and this
            // restores 1650 + 200 + 150 = 2000.
            if ( GameStateManager.isNewDivisionCommunicationPermission )
            {
                float newScrollSize = e_RectTransformSNS.sizeDelta.y + e_RectTransformArea.sizeDelta.y;
                // m_isAdjustDiv is cleared after its height is added back, so a later call cannot
                // add the division height twice.
                if ( m_isAdjustDiv )
                {
                    newScrollSize += e_RectTransformDiv.sizeDelta.y;
                    m_isAdjustDiv = false;
                }
                e_RectTransformArea.sizeDelta = new Vector2(e_RectTransformArea.sizeDelta.x, newScrollSize );
            }
            else
            {
                // Without the permission flag only the division height was removed, so only that
                // height is restored here.
                float newScrollSize = e_RectTransformArea.sizeDelta.y;
                if ( m_isAdjustDiv )
                {
                    newScrollSize += e_RectTransformDiv.sizeDelta.y;
                    m_isAdjustDiv = false;
                }
                e_RectTransformArea.sizeDelta = new Vector2(e_RectTransformArea.sizeDelta.x, newScrollSize );
            }
            // Cleared so that further SetActive(false) calls leave the size alone until the next
            // enable shrinks it again.
            m_isScrollReSize = false;
        }
	}
	
	void Update()
	{
        // All per-frame work, including back-button handling, waits until SnsLampCheckEndGet
        // returns false.
        if ( e_SNSLamp.SnsLampCheckEndGet() == false )
		{
			// Set by a declined resolution confirmation; cancelResolution flips the toggles back
			// on the next frame.
			if ( m_isCancelResolution )
			{
				cancelResolution();
			}

            // Refreshes the summary labels once after the notification time has been saved.
            if ( m_isChangeNotificationTime )
            {
                setNotificationTimeText();
            }

            // 戻るボタン
            BackButtonManager.Instance.BackButtonProc(gameObject);
            // Back-button handling for the screen, the secretary window and the time dialog; the
            // two overlays get their own close callbacks.
            BackButtonManager.Instance.BackButtonProc(e_SecretarySelect.gameObject, OnClickCloseSecretaryWindow);
		    BackButtonManager.Instance.BackButtonProc(e_TimeSetting, OnClickClose);
		}
	}

    /// <summary>
    /// 区分選択画面の有無でスクロールビューのサイズを調整
    /// </summary>
    /// <returns>調整後のスクロールビューのサイズ</returns>
    private Vector2 calcScrollAreaSize()
    {
        // Works on a copy of the current size, and may hide or show the SNS and division elements
        // and set m_isScrollReSize and m_isAdjustDiv, which SetActive uses later.
        Vector2 areaSize = new Vector2( e_RectTransformArea.sizeDelta.x, e_RectTransformArea.sizeDelta.y );

        // 区分選択画面の表示設定
        if ( GameStateManager.isNewDivisionCommunicationPermission )
        {
            // With the permission flag the SNS element is always hidden, and the division element
            // is hidden only when isAdjustDivision is true.
            m_isAdjustDiv = GameStateManager.isAdjustDivision;

            float newScrollSize = e_RectTransformSNS.sizeDelta.y;

            // When the division element stays visible, its y position is set to the hidden SNS
            // element's y plus the division element's own height.
            if ( !m_isAdjustDiv )
            {
                e_DivElement.SetActive( true );
                e_RectTransformDiv.anchoredPosition3D = new Vector3(e_RectTransformDiv.anchoredPosition3D.x, e_RectTransformSNS.anchoredPosition3D.y + e_RectTransformDiv.sizeDelta.y, e_RectTransformDiv.anchoredPosition3D.z );
            }
            else
            {
                e_DivElement.SetActive( false );
                newScrollSize += e_RectTransformDiv.sizeDelta.y;
            }

            // The SNS element's height is always part of the amount removed in this branch.
            e_SNSElement.SetActive( false );

            // Shrinks by the SNS height, plus the division height when that element is hidden. For
            // example, 2000 - (200 + 150) = 1650.
            areaSize.y -= newScrollSize;
            m_isScrollReSize = true;
        }
        else
        {
            // Without the permission flag the SNS element is shown, and only a hidden division
            // element reduces the area.
            m_isAdjustDiv = GameStateManager.isAdjustDivision;
            e_SNSElement.SetActive( true );

            if ( !m_isAdjustDiv )
            {
                e_DivElement.SetActive( true );
            }
            else
            {
                // m_isScrollReSize is set only in this case, so SetActive restores nothing when
                // nothing was removed.
                e_DivElement.SetActive( false );
                areaSize.y -= e_RectTransformDiv.sizeDelta.y;
                m_isScrollReSize = true;
            }
        }

        return areaSize;
    }
    
    /// <summary>
    /// オプション内のトグルの決定SEフラグを設定
    /// </summary>
    /// <param name="isOn">該当トグルがONになっているかどうか</param>
    private void toggleOnSe(bool isOn)
    {
        // Plays the decide SE only for the toggle that turned on, only after sounds are loaded and
        // only outside OnEnable's setup.
        if (!isOn)
        {
            return;
        }

        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            Sound.PlayDecideSE();
        }
    }
    
    /// <summary>
    /// オンにするトグルを指定
    /// </summary>
    /// <param name="num">対象のトグルのEnum数値</param>
    public void OnButtonClickOption(int num)
	{
        // Each case first checks that the request differs from the current state, so clicking a
        // setting that is already selected does nothing.
        toggleType type = (toggleType)num;       // int値をEnum型にキャストして押されたボタンを判定

        switch( type )
        {
            case toggleType.BGM_ON:         // BGMをオンにする
                // The SE check comes before the BGM is enabled; the flag is then copied into the
                // save data and saved.
                if (Sound.mEnableBgm == false)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.BGM_ON ].isOn );
                    Sound.mEnableBgm = true;
                    SaveDataManager.Data.m_EnableBgm = Sound.mEnableBgm;
                    SaveDataManager.Save();

	                // The default BGM restarts here only when the title screen is active.
	                if( GameStateManager.isTitle == true )
	                    Sound.Play(GameStateManager.DEFAULT_BGM_PLAY, true);
                }               
                break;

            case toggleType.BGM_OFF:        // BGMをオフにする
                if (Sound.mEnableBgm == true)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.BGM_OFF ].isOn );
                    Sound.mEnableBgm = false;
                    SaveDataManager.Data.m_EnableBgm = Sound.mEnableBgm;
                    SaveDataManager.Save();
                }
                break;

            case toggleType.SE_ON:        // SEをオンにする
                if (Sound.mEnableSe == false)
                {
                    // SE is enabled before toggleOnSe so that the decide SE is requested after
                    // sound effects are back on.
                    Sound.mEnableSe = true;
                    SaveDataManager.Data.m_SeEnable = Sound.mEnableSe;
                    SaveDataManager.Save();

                    toggleOnSe( e_Toggle[ (int)toggleType.SE_ON ].isOn );
                }               
                break;

            case toggleType.SE_OFF:        // SEをオフにする
                // Turning SE off plays no SE.
                if (Sound.mEnableSe == true)
                {
                    Sound.mEnableSe = false;
                    SaveDataManager.Data.m_SeEnable = Sound.mEnableSe;
                    SaveDataManager.Save();
                }              
                break;

            case toggleType.FPS_60:       // 60FPS
                // Frame rate is only stored here; nothing in this class applies it.
                if (SaveDataManager.Data.m_FrameRate != FPS_60)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.FPS_60 ].isOn );
                    SaveDataManager.Data.m_FrameRate = FPS_60;
                    SaveDataManager.Save();
                }
                break;

            case toggleType.FPS_30:       // 30FPS
                if (SaveDataManager.Data.m_FrameRate != FPS_30)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.FPS_30 ].isOn );
                    SaveDataManager.Data.m_FrameRate = FPS_30;
                    SaveDataManager.Save();
                }
                break;

            case toggleType.RESOLUTION_H:     // 解像度高
                // Both the saved and the pending value must differ. A second click while the
                // confirmation is open therefore does nothing.
                if ( SaveDataManager.Data.m_Resolution != CommonParam.RESOLUTION.HIGH_SPEC &&
                     m_resolution != CommonParam.RESOLUTION.HIGH_SPEC )
                { 
                    toggleOnSe( e_Toggle[ (int)toggleType.RESOLUTION_H ].isOn );
					// Records the pending choice before asking; it is saved only if the dialog is
					// accepted, and cancelResolution reverts it otherwise.
					m_resolution = CommonParam.RESOLUTION.HIGH_SPEC;
                    backToTitle( backToTitleMsg.RESOLUTION );
                }
                break;

            case toggleType.RESOLUTION_N:     // 解像度低
                if ( SaveDataManager.Data.m_Resolution != CommonParam.RESOLUTION.NORMAL_SPEC &&
                     m_resolution != CommonParam.RESOLUTION.NORMAL_SPEC )
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.RESOLUTION_N ].isOn );
					m_resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
                    backToTitle( backToTitleMsg.RESOLUTION );
                }
                break;

            case toggleType.COM_IOS_ON:                                                                     // プッシュ通知有効
            case toggleType.COM_ANDROID_ON:                                                                 // ローカル通知有効
                // The iOS and Android buttons share one path. It acts only when both the saved
                // flag and m_localNotification show off, and then it saves on and registers
                // notifications.
                if ( !isLocalNotification() && m_localNotification == 2 )        
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.COM_IOS_ON ].isOn );
                    toggleOnSe( e_Toggle[ (int)toggleType.COM_ANDROID_ON ].isOn );
					// localNotificationFlag writes 1 only if the Android "on" toggle is actually
					// on.
					localNotificationFlag( true );
	                GameStateManager.LocalNotificationRegist(GameStateManager.mUserData.mValue);
                }
                break;

            case toggleType.COM_IOS_OFF:                                                                    // プッシュ通知無効
            case toggleType.COM_ANDROID_OFF:                                                                // ローカル通知無効
                // Mirror of the case above: both states must show on, and it then saves off and
                // cancels registered notifications.
                if ( isLocalNotification() && m_localNotification == 1 )
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.COM_IOS_OFF ].isOn );
                    toggleOnSe( e_Toggle[ (int)toggleType.COM_ANDROID_OFF ].isOn );
					localNotificationFlag( false );
	                GameStateManager.LocalNotificationCancel(GameStateManager.mUserData.mValue);
                }
                break;

            case toggleType.SECRETARY_ON:                                                                   // 秘書交代なし
                // Saves the campaign-secretary flag directly, with no confirmation.
                if (SaveDataManager.Data.m_IsCampaignSecretary == false)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.SECRETARY_ON ].isOn );
                    SaveDataManager.Data.m_IsCampaignSecretary = true;
                    SaveDataManager.Save();
                }
                break;

            case toggleType.SECRETARY_OFF:                                                                   // 秘書交代あり
                if (SaveDataManager.Data.m_IsCampaignSecretary == true)
                {
                    toggleOnSe( e_Toggle[ (int)toggleType.SECRETARY_OFF ].isOn );
                    SaveDataManager.Data.m_IsCampaignSecretary = false;
                    SaveDataManager.Save();
                }
                break;

            default:
                break;
        }

        // Runs for every num, matched or not, so num must lie within 0..15 or this index throws.
        e_LabelToggles[ num ].UpdateView();                 // iOS実機でトグルの切替がバグるので対処
    }

    /// <summary>
    /// 言語設定
    /// </summary>
	public void OnButtonClickLanguage()
    {
        // Fills the language table from local data when it is empty, so the list below has
        // entries.
        if (DataBase.ManagerBase<LanguageDataManager, LanguageData>.Count == 0)
        {
            // 言語のデータがない場合、ローカルの言語データを DB にセットする
            DataBase.ManagerBase<LanguageDataManager, LanguageData>.Instance.LocalSetup();
        }

        // Defaults to the first entry when the saved language is not in the list or the list is
        // empty.
        int selectToggleId_ = 0;
        List<SelectWindowDialog.DataParam> paramList = new List<SelectWindowDialog.DataParam>();
        var languageList = LanguageDataManager.MakeList();

        // 表示する言語はDB上での表示順、ラベルはDB上に記録された言語名
        if (languageList != null && languageList.Count > 0)
        {
            // Entries are shown in ascending seq order, and each one is labelled with its stored
            // name plus a text looked up from its upper-cased language code.
            var orderedList = languageList.OrderBy(x => x.seq).ToArray();
            foreach (var language in orderedList)
            {
                SelectWindowDialog.DataParam param_ = new SelectWindowDialog.DataParam();
                param_.id = language.id;
                param_.name = language.name;
                param_.text = TextDataManager.Change("MSG_LANGUAGE_T_SELECT_AFTER_" + language.language_code.ToUpper());
                param_.language_code = language.language_code;

                // Stores the position in the sorted list, not the language id, as the preselected
                // toggle.
                if ( ( int ) SaveDataManager.Data.m_LanguageID == language.id )
                {
                    selectToggleId_ = paramList.Count;
                }

                paramList.Add(param_);
            }
        }

        // Opens a selection dialog with OK and close buttons, preselecting selectToggleId_.
        DialogManager.mInstance.CallSelectDialog(
            paramList.ToArray(),
            selectToggleId_,
            SelectWindowDialog.TitleType.Language,
            SelectWindowDialog.ButtonType.OkClose,
            delegate (Dialog dialog, int result)
            {
                // In this dialog a result of 0 means OK; the toggle id read here is passed on as
                // selectLanguageID.
                if (result == 0)
                {
                    SelectWindowDialog selectWindow = (SelectWindowDialog) dialog;
                    selectLanguageID = selectWindow.GetToggleId();
                    dialogOkButtonForGoToTitle();
                }
            }
        );
    }

    /// <summary>
    /// 区分選択
    /// </summary>
	public void OnButtonClickDivision()
	{
        // In the division dialog a result of 1 means confirmed, and backToTitle(DIVISION) then
        // goes to the title screen without a second dialog.
        DialogManager.mInstance.CallDivisionDialog(delegate(Dialog dialog, int result) 
        {
            if (result == 1)
            {
                backToTitle( backToTitleMsg.DIVISION );
            }
        });
	}
	
    /// <summary>
    /// 通知設定フラグの操作
    /// </summary>
    /// <param name="flag">設定したいON/OFFフラグ</param>
	private void localNotificationFlag( bool flag )
	{
        // Writes the flag only when the requested state matches the toggle that is currently on;
        // otherwise nothing is saved.
        if ( e_Toggle[ (int)toggleType.COM_ANDROID_ON ].isOn && flag )
		{
            m_localNotification = 1;
            SaveDataManager.Data.m_LocalNotificationFlag = 1;
            SaveDataManager.Save();
		}
        else if ( e_Toggle[ (int)toggleType.COM_ANDROID_OFF ].isOn && !flag )
		{
            // Saves 2 for off, the value isLocalNotification treats as not notifying.
            m_localNotification = 2;
            SaveDataManager.Data.m_LocalNotificationFlag = 2;
            SaveDataManager.Save();
		}
	}
    
    /// <summary>
    /// 通知設定時間ダイアログのスクロールビュー表示位置変更
    /// </summary>
    /// <param name="hourIndex">開始時なら開始時間、終了時なら終了時間</param>
    /// <param name="minuteIndex">開始時なら開始時間、終了時なら終了時間</param>
	private void setTimeScrollViewPositon( int hourIndex, int minuteIndex )
	{
        // 表示物はFlexibleSpaceで設定している為スクロールビューの中身がない場合に表示がズレるので中身があるかチェック
        float timeScrollViewHourContentNowSizeY = e_HourWindowScrollRect.content.sizeDelta.y;
        // Scroll offset = (cell height + spacing) * index. For example, cell 60 and spacing 10 at
        // index 3 give an offset of 210.
        float hourCellSize = e_HourGridLayoutGroup.cellSize.y;
        float hourSpace = e_HourGridLayoutGroup.spacing.y;
        // Indices 21, 22 and 23 all scroll to index 21.
        int setIndex = hourIndex >= 21 ? ( int )timeHour.AM_6 : hourIndex;       // AM6以降はScrollViewの端(AM6)まで行くようにしておく
        float timeScrollViewHourContentPositionY = (hourCellSize + hourSpace) * setIndex;

        // Clamps to the content height. When content size is still 0, the offset becomes 0.
        if (timeScrollViewHourContentNowSizeY < timeScrollViewHourContentPositionY)
        {
            timeScrollViewHourContentPositionY = timeScrollViewHourContentNowSizeY;
        }

        e_HourWindowScrollRect.content.anchoredPosition3D = new Vector3(0f, timeScrollViewHourContentPositionY, 0);


        // 分のスクロールビュー表示位置
        float timeScrollViewMinuteContentNowSizeY = e_MinuteWindowScrollRect.content.sizeDelta.y;
        float minuteCellSize = e_MinuteGridLayoutGroup.cellSize.y;
        float minuteSpace = e_MinuteGridLayoutGroup.spacing.y;
        // Minute indices 9, 10 and 11 all scroll to index 9.
        setIndex = minuteIndex >= 9 ? ( int )timeMinute.MIN_45 : minuteIndex;       // 50~55は繰り上がり時間の選択肢で存在していないので範囲内で選択肢存在するScrollViewの端(MIN45)に移動
        float timeScrollViewMinuteContentPositionY = (minuteCellSize + minuteSpace) * setIndex;

        // Same clamp as for hours, so the offset never exceeds the content height.
        if (timeScrollViewMinuteContentNowSizeY < timeScrollViewMinuteContentPositionY)
        {
            timeScrollViewMinuteContentPositionY = timeScrollViewMinuteContentNowSizeY;
        }

        e_MinuteWindowScrollRect.content.anchoredPosition3D = new Vector3(0f, timeScrollViewMinuteContentPositionY, 0);

        // トグルの表示を更新
        e_HourToggles[ hourIndex ].isOn = true;
        // The toggle for the real index is turned on, even when the scroll position was clamped to
        // a different row.
        e_HourLabelToggles[ hourIndex ].UpdateView();

        e_MinuteToggles[ minuteIndex ].isOn = true;
        e_MinuteLabelToggles[ minuteIndex ].UpdateView();
	}
	
    /// <summary>
    /// 通知設定時間ダイアログ表示ON
    /// </summary>
    private void enableTimeSettingDialog()
	{
        // Shows the dialog and the dark backdrop, and registers the dialog with BackButtonManager;
        // disableTimeSettingDialog undoes all three.
        e_TimeSetting.SetActive( true );
        e_BgBlack.SetActive( true );
        BackButtonManager.Instance.AddList( e_TimeSetting );
	}

    /// <summary>
    /// 通知設定時間ダイアログ表示OFF
    /// </summary>
	private void disableTimeSettingDialog()
	{
	    e_TimeSetting.SetActive(false);
	    e_BgBlack.SetActive(false);
	    BackButtonManager.Instance.DeleteList( e_TimeSetting );
	}

    /// <summary>
    /// 通知開始設定時間ダイアログ表示
    /// </summary>
	public void OnClickTimeSettingStart()
	{
		// Marks the start side as the one being edited; OnClickChangeTimeHour and
		// OnClickChangeTimeMinute read NOTIFICATION_START to decide which fields to change.
		enableTimeSettingDialog();
		setOnToggle( toggleType.NOTIFICATION_START );
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            // The dialog texts are filled, and the SE flag armed, only when sounds are loaded and
            // toggle SEs are on.
            OnClickTimeToggle((int)dialogTimeSwitch.START);
            Sound.PlayDecideSE();
            m_isPlayNotificationToggleSe = true;
        }
        
        e_HourWindowScrollRect.verticalNormalizedPosition = 1f;             // 再表示時にスクロールビュー表示位置を指定位置に移動
        e_MinuteWindowScrollRect.verticalNormalizedPosition = 1f;           // 再表示時にスクロールビュー表示位置を指定位置に移動
		// Resets both scroll views to the top, then scrolls them to the saved start time and turns
		// on its toggles.
		setTimeScrollViewPositon( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
	}
	
    /// <summary>
    /// 通知終了設定時間ダイアログ表示
    /// </summary>
	public void OnClickTimeSettingEnd()
	{
		// Same as the start opener, but marks the end side and positions the views on the end
		// time.
		enableTimeSettingDialog();
		setOnToggle( toggleType.NOTIFICATION_END );
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            OnClickTimeToggle((int)dialogTimeSwitch.END);
            Sound.PlayDecideSE();
            m_isPlayNotificationToggleSe = true;
        }

        e_HourWindowScrollRect.verticalNormalizedPosition = 1f;             // 再表示時にスクロールビュー表示位置を指定位置に移動
        e_MinuteWindowScrollRect.verticalNormalizedPosition = 1f;           // 再表示時にスクロールビュー表示位置を指定位置に移動
		setTimeScrollViewPositon( m_notificationTimeHourEnd, m_notificationTimeMinuteEnd );
	}
	
    /// <summary>
    /// 通知設定時間ダイアログ内のトグルボタン処理
    /// </summary>
    /// <param name="index">押されたトグルの番号</param>
    public void OnClickTimeToggle(int index)
	{
        // タイトルを更新
        dialogTimeText textIndex = dialogTimeText.TITLE;
        // The title and button texts are rewritten on every call, so they follow the current
        // language.
        e_DialogTimeTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_01");
        
        textIndex = dialogTimeText.BTN_OK;
        e_DialogTimeTextList[(int)textIndex].text = TextDataManager.Change("MSG_COMMON_B_OK");

        textIndex = dialogTimeText.BTN_CANCEL;
        e_DialogTimeTextList[(int)textIndex].text = TextDataManager.Change("MSG_COMMON_B_NO");

		//----------------------------------------------------------

        int onIndex = 0;     // INDEX_START
        // Indices other than 0 or 1 still refresh the title, time texts and SE state, but change
        // neither the description nor the on/off bases.
        int offIndex = 1;    // INDEX_END
		
        // インデックスで違うボタンが押されたのを判定して表示を更新して必要なSEを再生
        if (index == onIndex)
		{
            // The start side shows its description, positions the lists on the start time, and
            // shows START_ON with END_OFF.
            textIndex = dialogTimeText.DESCRIPTION;
            e_DialogTimeTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_04");

			setTimeScrollViewPositon( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
	        
            dialogTimeTextBase baseIndex = dialogTimeTextBase.START_ON;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(true);

            baseIndex = dialogTimeTextBase.START_OFF;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(false);

            baseIndex = dialogTimeTextBase.END_ON;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(false);

            baseIndex = dialogTimeTextBase.END_OFF;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(true);
        }
		else if (index == offIndex)
		{
            textIndex = dialogTimeText.DESCRIPTION;
            e_DialogTimeTextList[(int)textIndex].text = TextDataManager.Change("MSG_SETTING_T_TIME_05");
			
			setTimeScrollViewPositon( m_notificationTimeHourEnd, m_notificationTimeMinuteEnd );

	        // The end side uses the opposite pairing: START_OFF with END_ON.
	        dialogTimeTextBase baseIndex = dialogTimeTextBase.START_ON;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(false);

            baseIndex = dialogTimeTextBase.START_OFF;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(true);

            baseIndex = dialogTimeTextBase.END_ON;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(true);

            baseIndex = dialogTimeTextBase.END_OFF;
            e_DialogTimeTextBase[(int)baseIndex].SetActive(false);
	    }

        // Guards the index into e_DialogTimeSwitchToggle, whose length is dialogTimeSwitch.ALL.
        dialogTimeSwitch switchIndex = dialogTimeSwitch.ALL;
        if (index < (int)switchIndex)
        {
		    e_DialogTimeSwitchToggle[index].UpdateView();
        }
        
        // 時間のテキストを更新
        string time = getTimeString( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
        // Both times are shown from the working indices, so unsaved edits appear here before OK.
        textIndex = dialogTimeText.START_TIME;
        e_DialogTimeTextList[(int)textIndex].text = time;

        string time2 = getTimeString( m_notificationTimeHourEnd, m_notificationTimeMinuteEnd );
        textIndex = dialogTimeText.END_TIME;
        e_DialogTimeTextList[(int)textIndex].text = time2;

        // Plays at most once for each pair of calls, using m_isPlayOverlapToggleSe, and only after
        // an opener has set m_isPlayNotificationToggleSe.
        if (Sound.mIsSoundLoad && m_isPlayNotificationToggleSe == true && !m_isPlayOverlapToggleSe)
        {
            // SE再生
            Sound.PlayDecideSE();

            m_isPlayOverlapToggleSe = true;
        }
        else if (m_isPlayOverlapToggleSe)
        {
            // The call after a played SE only clears the flag, so the next call can play again.
            m_isPlayOverlapToggleSe = false;
        }
	}

    /// <summary>
    /// dialogの時ボタンを押した時のコールバック
    /// </summary>
    /// <param name="index">押された時のインデックス</param>
	public void OnClickChangeTimeHour(int index)
	{
        // index is a timeHour position, not a clock hour. It goes into the start or end field
        // depending on which side's toggle is on.
        dialogTimeText textIndex = dialogTimeText.START_TIME;           // 開始時のテキスト
        // Whether NOTIFICATION_START is on decides the side; if it is off, the end time is edited.
        if (e_Toggle[ (int)toggleType.NOTIFICATION_START ].isOn)
		{
            m_notificationTimeHourStart = index;
            string time = getTimeString( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
            e_DialogTimeTextList[(int)textIndex].text = time;
        }
		else
        {
			m_notificationTimeHourEnd = index;
            string time = getTimeString(m_notificationTimeHourEnd, m_notificationTimeMinuteEnd);
            
            textIndex = dialogTimeText.END_TIME;        // 終了時のテキスト
            e_DialogTimeTextList[(int)textIndex].text = time;
		}

		// Only the pressed hour toggle is redrawn.
		e_HourLabelToggles[ index ].UpdateView();
	}

    /// <summary>
    /// dialogの分ボタンを押した時のコールバック
    /// </summary>
    /// <param name="index">押された分のインデックス</param>
    public void OnClickChangeTimeMinute(int index)
    {
        // Same side choice as the hour handler, but index is a timeMinute position.
        dialogTimeText textIndex = dialogTimeText.START_TIME;           // 開始時のテキスト
        if (e_Toggle[ (int)toggleType.NOTIFICATION_START ].isOn)
		{
            m_notificationTimeMinuteStart = index;
            string time = getTimeString( m_notificationTimeHourStart, m_notificationTimeMinuteStart );
            e_DialogTimeTextList[(int)textIndex].text = time;
        }
		else
        {
			m_notificationTimeMinuteEnd = index;
            string time = getTimeString(m_notificationTimeHourEnd, m_notificationTimeMinuteEnd);

            textIndex = dialogTimeText.END_TIME;        // 終了時のテキスト
            e_DialogTimeTextList[(int)textIndex].text = time;
		}

		// Only the pressed minute toggle is redrawn.
		e_MinuteLabelToggles[ index ].UpdateView();
	}
	
    /// <summary>
    /// 通知時間時変更ダイアログでOKを押した時のコールバック
    /// </summary>
	public void OnClickOkForNotificationSetting()
	{
        // 通知時間設定テキスト
		bool changeFlg = false;
		// Compares each working index with the saved clock value turned into an index, then stores
		// the clock value. For example, index 4 is saved as hour 13.
		if ( m_notificationTimeHourStart != timeToLabelConverter_Hour( SaveDataManager.Data.m_LocalNotificationStartHour ) )
		{
            SaveDataManager.Data.m_LocalNotificationStartHour = HOUR_LIST[ (int)m_notificationTimeHourStart ];
			changeFlg = true;
		}
		if ( m_notificationTimeMinuteStart != timeToLabelConverter_Minute( SaveDataManager.Data.m_LocalNotificationStartMinute ) )
		{
			SaveDataManager.Data.m_LocalNotificationStartMinute = MINUTE_LIST[ (int)m_notificationTimeMinuteStart ];
			changeFlg = true;
		}
		if ( m_notificationTimeHourEnd != timeToLabelConverter_Hour( SaveDataManager.Data.m_LocalNotificationEndHour ) )
		{
			SaveDataManager.Data.m_LocalNotificationEndHour = HOUR_LIST[ (int)m_notificationTimeHourEnd ];
			changeFlg = true;
		}
		if ( m_notificationTimeMinuteEnd != timeToLabelConverter_Minute( SaveDataManager.Data.m_LocalNotificationEndMinute ) )
		{
			SaveDataManager.Data.m_LocalNotificationEndMinute = MINUTE_LIST[ (int)m_notificationTimeMinuteEnd ];
			changeFlg = true;
		}

		// Saves and re-registers notifications only if at least one of the four values changed.
		if ( changeFlg )
		{
			SaveDataManager.Save();
	        GameStateManager.LocalNotificationRegist(GameStateManager.mUserData.mValue);

            // Lets Update refresh the summary labels on the next frame.
            m_isChangeNotificationTime = true;
		}

        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            Sound.PlayDecideSE();
        }
       
        // closeDialog reloads the working indices from the values just saved.
        closeDialog();
	}
    
    /// <summary>
    /// 通知設定時。ダイアログ表示OFF
    /// </summary>
	private void closeDialog()
	{
        // Hides the dialog, then drops any unsaved edits by reloading the four indices from the
        // save data.
        disableTimeSettingDialog();

        // テキストを消去しないよう時間決めの変数を再設定
        m_notificationTimeHourStart = timeToLabelConverter_Hour(SaveDataManager.Data.m_LocalNotificationStartHour);
        m_notificationTimeMinuteStart = timeToLabelConverter_Minute(SaveDataManager.Data.m_LocalNotificationStartMinute);
        m_notificationTimeHourEnd = timeToLabelConverter_Hour(SaveDataManager.Data.m_LocalNotificationEndHour);
        m_notificationTimeMinuteEnd = timeToLabelConverter_Minute(SaveDataManager.Data.m_LocalNotificationEndMinute);
        // Disarms the dialog SE until an opener arms it again.
        m_isPlayNotificationToggleSe = false;
	}

    /// <summary>
    /// 通知設定時間変更設定でいいえ、×クリック時に呼ばれるコールバック
    /// </summary>
	public void OnClickClose()
	{
		// Cancel drops edits the same way as after OK, but plays the cancel SE instead of the
		// decide SE.
		closeDialog();
        
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            Sound.PlayCancelSE();
        }
	}
	
    /// <summary>
    /// 通知設定ボタン
    /// </summary>
	public void OnButtonClickNotification()
	{
        // 決定SE
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            // On platforms other than Android this button only plays the decide SE.
            Sound.PlayDecideSE();
        }
        
        if (Application.platform == RuntimePlatform.Android)
        {
            // AndroidでローカルPUSH通知設定を変更する場合該当アプリ設定画面へ遷移
            Scheduler.Add(delegate
            {
                // The flag reset is queued on Scheduler rather than run here; any exception from
                // the constant lookup or the save is swallowed.
                try
                {
                    // Sets the saved notification flag to the game constant
                    // LOCAL_NOTIFICATION_DEFAULT_FLAG.
                    SaveDataManager.Data.m_LocalNotificationFlag = GameConstantDataManager.Get("LOCAL_NOTIFICATION_DEFAULT_FLAG").intValue;
                    SaveDataManager.Save();
                }
                catch (Exception)
                {
                    //Nothing To Do.
                }
            });

            // ユーザー設定へ飛ぶ
            openAndroidNotificationSettingPage();
        }
	}

    /// <summary>
    /// アンドロイド通知実行パーミッション許可ページを表示する
    /// </summary>
	private void openAndroidNotificationSettingPage()
    {
        // Uses UnityPlayer's currentActivity to launch an Android Intent from this app.
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject intent1 = new AndroidJavaObject("android.content.Intent");
            AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");

            // The "package:" URI built from Application.identifier points the settings page at
            // this app.
            string packageName = Application.identifier;

            AndroidJavaObject packageUri = uri.CallStatic<AndroidJavaObject>(
                "parse",
                "package:" + packageName);

            // APPLICATION_DETAILS_SETTINGS opens the system page for the app named by the URI.
            intent1.Call<AndroidJavaObject>("setAction", "android.settings.APPLICATION_DETAILS_SETTINGS");
            intent1.Call<AndroidJavaObject>("setData", packageUri);
            currentActivity.Call("startActivity", intent1);

            // Both Java objects are disposed inside the using block; the Java class itself is
            // released when the block ends.
            intent1.Dispose();
            currentActivity.Dispose();
        }
    }

    //! 秘書選択
    public void OnButtonClickSecretarySelect()
	{
        // 決定SE
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            Sound.PlayDecideSE();
        }

        // Requests the user's item stacks; the window opens only in callbackMessageItemStack after
        // a successful reply.
        new MessageGetUserItemStacks( this.callbackMessageItemStack, 9, null ).Request();
	}

    //! 秘書選択閉じる
    public void OnClickCloseSecretaryWindow()
	{
        // キャンセルSE
        if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
        {
            Sound.PlayCancelSE();
        }
        
        // Reverses callbackMessageItemStack: hides the window and backdrop and removes the window
        // from BackButtonManager.
        e_SecretarySelect.SetActive(false);
        e_BgBlack.SetActive( false );
        BackButtonManager.Instance.DeleteList( e_SecretarySelect.gameObject );
	}

    /// <summary>
    /// 言語ダイアログのコールバック
    /// </summary>
    private void dialogOkButtonForGoToTitle()
    {
        // リストのインデックスとIDの並び前提が崩れるため、言語設定を改修する場合はここを見直すこと

        if ((int)SaveDataManager.Data.m_LanguageID != selectLanguageID)
        {
            // 決定SE
            if (Sound.mIsSoundLoad && m_isPlayToggleSe == true)
            {
                Sound.PlayDecideSE();
            }

            backToTitle( backToTitleMsg.LANGUAGE );
        }
    }

    /// <summary>
    /// セーブアンドロードのアップデートが更新されたときのイベント
    /// </summary>
    private bool callbackMessageSaveUser(Network.Message message)
    {
        // On success the chosen language is written to both the current and old language fields
        // and saved, then GameStateManager.ChangeRegion runs.
        MessageSaveUser msg = (MessageSaveUser) message;
        // On failure nothing is changed, and the failure is passed back as the return value.
        if (msg.success)
        {
            SaveDataManager.Data.m_ChangeLanguage = true;                               // 言語変更フラグ
            SaveDataManager.Data.m_LanguageID = (DataBase.Language)selectLanguageID;    // 言語情報
            SaveDataManager.Data.m_OldLanguageID = (DataBase.Language)selectLanguageID;
            SaveDataManager.Save();

            // リソース変更＆タイトル画面への遷移
	        GameStateManager.ChangeRegion();
        }

        // Returns msg.success unchanged.
        return msg.success;
    }

    /// <summary>
    /// 言語変更&解像度の変更に掛かるタイトルへ遷移するための確認ダイアログ
    /// </summary>
    /// <param name="msgFlag">言語&解像度の変更をフラグでわける</param>
    private void backToTitle( backToTitleMsg msgFlag )
    {
        // Does nothing while any dialog is open, so a second confirmation cannot stack on top of
        // one already shown.
        if (DialogManager.mInstance.IsExistDialogAll == false)
        {
            if (msgFlag == backToTitleMsg.LANGUAGE)         // 言語設定
            {
                // 確認ダイアログ
                DialogManager.mInstance.CallAppliDialogBase(
                    TextDataManager.Change("MSG_ERC_D_CHECK01"),
                    BaseDialog.ButtonType.YesNoClose,
                    delegate( Dialog dialog, int result )
                    {
                        // result 1 is Yes. The selected language is sent to the server in
                        // MessageSaveUser's last argument, and local data is updated only in
                        // callbackMessageSaveUser.
                        if ( result == 1 )
                        {
                            // OKを押した
                            // チェックがアップデートの後に行われるのでアップデートは判定無しの実行
                            new MessageSaveUser( this.callbackMessageSaveUser, null, null, null, null, null, null, null, null, null, null, null, null, selectLanguageID ).Request();
                        }
                    } );
            }
            else if( msgFlag == backToTitleMsg.RESOLUTION )    // 解像度の変更
            {
				DialogManager.mInstance.CallAppliDialogBase(
                   TextDataManager.Change("MSG_ASSET_D_DLCHECK_TOTITLE"),
				   BaseDialog.ButtonType.YesNoClose,
				   delegate( Dialog dialog, int result )
				   {
                        // On Yes the pending resolution is saved and the game returns to the title
                        // with GotoTitle(true).
                        if(result == 1)
                        {
                            SaveDataManager.Data.m_Resolution = m_resolution;
                            SaveDataManager.Save();
                            GameStateManager.GotoTitle(true);
                        }
                        else
                        {
                            // Any result other than Yes, including close, asks Update to revert
                            // the resolution toggles.
                            m_isCancelResolution = true;
                        }
				   } );
            }
            else if( msgFlag == backToTitleMsg.DIVISION )            // 区分の変更
            {
				// The division dialog already asked the user, so no confirmation is shown here.
				GameStateManager.GotoTitle();
            }
        }
    }

    /// <summary>
    /// 解像度の高画質モードが端末に合ってなくアラートが出た場合、変更をキャンセルする
    /// </summary>
	private void cancelResolution()
	{
		// Flips whichever resolution toggle is on and sets m_resolution to match, restoring the
		// choice made before the declined change.
		if ( e_Toggle[ (int)toggleType.RESOLUTION_H ].isOn )
		{
            setOnToggle( toggleType.RESOLUTION_N );
            m_resolution = CommonParam.RESOLUTION.NORMAL_SPEC;
		}
		else
		{
            setOnToggle( toggleType.RESOLUTION_H );
            m_resolution = CommonParam.RESOLUTION.HIGH_SPEC;
		}

        // Cleared so that Update reverts only once for each declined dialog.
        m_isCancelResolution = false;
	}

    /// <summary>
    /// アイテムスタックがアップデートされたときのイベント
    /// </summary>
    private bool callbackMessageItemStack(Network.Message message)
    {
        // On success the secretary window is filled with the returned items in SECRETARY mode,
        // then shown over the backdrop and registered for the back button.
        MessageGetUserItemStacks msg = (MessageGetUserItemStacks)message;

        if (msg.success == true)
        {
            // 画面表示設定
            e_SecretarySelect.Init(ClubInfoClient.ClubInfoDesignSelectWindow.Mode.SECRETARY, msg.mItems);
            e_SecretarySelect.SetActive(true);
            e_BgBlack.SetActive( true );
            BackButtonManager.Instance.AddList( e_SecretarySelect.gameObject );

            return true;
        }

        // On failure the window stays closed.
        return false;
    }
}
