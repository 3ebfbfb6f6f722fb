/*
 * Shows a countdown on a Unity Text and turns it red when little time is left. Callers pick a
 * display and warning type with SetType or SetTypeAndColor, and an end point with SetTime, a
 * SetTimer overload or SetTimeSpan. They can also set formats with SetString; Start then fills in
 * any formats still null. Each frame, Update works out the remaining span, flags the end, and
 * hides the text when IsDisplay refuses. It then builds the string through getString and picks the
 * colour from WARNING_TABLE. The static GetString overloads reuse the same formatting without a
 * component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 残り時間表示 </summary>
[RequireComponent( typeof(Text) )]
public class RemainingTime : MonoBehaviourBase
{
#region enum
    /// <summary> 残り時間タイプ </summary>
    public enum RemainingType
    {
        ALWAYS,         /// < テキストで表示（＊時間＊＊分＊＊秒）
        DETAIL_DAY_2,   /// < 残り２日までは残り日数・２日を切ったら残り時間を表示
        ABOUT_TIME,     /// < 残り分表示
        DETAIL_MINUTE,  /// < 残り分詳細表示
        NUM,
    }

    /// <summary> 警告時間表示切替 </summary>
    public enum WarningType
    {
        NONE,       /// < なし
        MINUTE_1,   /// < 残り1分未満
        MINUTE_3,   /// < 残り3分未満
        MINUTE_20,  /// < 残り20分未満
        HOUR_1,     /// < 残り1時間未満
        DAY_1,      /// < 残り1日未満
        ALWAYS,     /// < 常に
        NUM,
    }
#endregion Enum

    public readonly Color DEFAULT_TEXT_COLOR = Color.white;     /// < テキストカラー初期値
    public readonly Color WARNING_TEXT_COLOR = Color.red;       /// < テキストカラー(残り時間少ない状態)


    Text m_textObject;      /// < テキストオブジェクト

    Color m_defaultColor    = Color.white;  /// < 指定されているテキストカラー

    RemainingType m_remainingType;          /// < 表示タイプ
    WarningType   m_warningType;            /// < 警告タイプ

    string    m_baseText;           /// < 基底テキスト

    string    m_timeText;           /// < 時間テキスト
    string    m_hoursText;          /// < 時間テキスト(1時間〜）
    string    m_daysText;           /// < 時間テキスト(1日〜）

    int       m_timeZoneType;       /// < 時間ゾーン
    DateTime  m_endTime;            /// < 終わる時間

    bool      m_remainingTime = false;  /// < 残り時間指定
    TimeSpan  m_timeSpan;               /// < 残り時間


    /// <summary>
    /// Indexed by RemainingType. A days or hours value above zero turns on the day or hour format
    /// once the span reaches that many. NUM has no row, so it falls through to the
    /// hours-minutes-seconds format.
    /// </summary>
    static RemainingTime.REMANING_TIME[] REMANING_TABLE =
    {
        //  days    hours
        new REMANING_TIME( 0, 0 ),  // 0 ALWAYS
        new REMANING_TIME( 2, 0 ),  // 1 DETAIL_DAY_2
        new REMANING_TIME( 1, 1 ),  // 2 ABOUT_TIME
        new REMANING_TIME( 1, 1 ),  // 3 DETAIL_MINUTE
    };

    private struct REMANING_TIME
    {
        public REMANING_TIME( int _days, int _hours ){ days = _days; hours = _hours; }
        public int days;
        public int hours;
    }

    /// <summary>
    /// Indexed by WarningType. A positive field means warn when the span is below that many days,
    /// hours or minutes. All zeros never warn, and all negatives always warn.
    /// </summary>
    static RemainingTime.WARNING_TIME[] WARNING_TABLE =
    {
        //  days/hours/minutes
        new WARNING_TIME( 0, 0, 0 ),    // 0 NONE
        new WARNING_TIME( 0, 0, 1 ),    // 1 MINUTE_1
        new WARNING_TIME( 0, 0, 3 ),    // 2 MINUTE_3
        new WARNING_TIME( 0, 0, 20 ),   // 3 MINUTE_20
        new WARNING_TIME( 0, 1, 0 ),    // 4 HOUR_1
        new WARNING_TIME( 1, 0, 0 ),    // 5 DAY_1
        new WARNING_TIME( -1, -1, -1 ), // 6 ALWAYS
    };

    private struct WARNING_TIME
    {
        public WARNING_TIME( int _days, int _hours, int _minutes ){ days = _days; hours = _hours; minutes = _minutes; }
        public int days;
        public int hours;
        public int minutes;
    }


    /// <summary>
    /// Negative means not loaded yet. The properties below read the game constant on first use and
    /// keep it for every instance; they read it again on each access only if the stored constant is
    /// itself negative.
    /// </summary>
    static int s_remainingTimeMatchHideDay = -1;
    static int s_remainingTimeMatchOverFixedDay = -1;
    ///<summary>残日数の表記を変更する日（ここから不要な表記を改める必要がある場合は 16+1日とか）</summary>
    static private int sRemainingTimeMatchHideDay
    {
        get  
        {
            if( s_remainingTimeMatchHideDay < 0 ) { s_remainingTimeMatchHideDay      = GameConstantDataManager.Get( "REMAINING_TIME_MATCH_HIDE_DAY" ).intValue; }
            return s_remainingTimeMatchHideDay;
        }
    }
    ///<summary>残日数の表記を切り上げした日表記にする（ここを越えていたら固定で文字入力する 16日とか）</summary>
    static private int sRemainingTimeMatchOverFixedDay
    {
        get  
        {
            if( s_remainingTimeMatchOverFixedDay < 0 ) { s_remainingTimeMatchOverFixedDay = GameConstantDataManager.Get( "REMAINING_TIME_MATCH_OVER_FIXED_DAY" ).intValue; }
            return s_remainingTimeMatchOverFixedDay;
        }
    }
    


#region variable properties
    /// <summary>
    /// Becomes true once updateText sees a negative span, and each time setter clears it. While the
    /// component is disabled it reads false whatever was stored.
    /// </summary>
    public Boolean mIsEnd       
    { 
        get
        {
            // 起動していなければ常にfalse
            if( enabled == false ) return false;    
            
            // 残り時間終了
            return m_isEnd;
        }
        private set
        {
            m_isEnd = value;
        }
    }
    bool m_isEnd = false;          /// < 残り時間終了
#endregion properties

    /// <summary>
    /// The setters add this one second when is_within is true. As a result, the exact end time
    /// still leaves a positive span and does not yet count as ended.
    /// </summary>
    private readonly TimeSpan m_isWithinAdjustSpan = new TimeSpan(0,0,1);

#region MonoBehaviour
    //=========================================================================
    /// <summary> 初期化 </summary>
    //=========================================================================
    private void Start()
    {
        m_textObject = gameObject.GetComponent<Text>();

        // Only formats left null by SetString are filled here. The minute-only format is chosen
        // from the type set at this point, so SetType or SetString must run before Start to take
        // effect here.
        if( m_timeText == null )
        {
            if( m_remainingType == RemainingType.ABOUT_TIME )
            {
                m_timeText = TextDataManager.Change( "MSG_COMMON_MINUTESLEFT" );  /// < 残り時間表示フォーマット分表記
            }
            else
            {
                m_timeText = TextDataManager.Change( "MSG_COMMON_TIMEDISPLAY" );  /// < 残り時間表示フォーマット時間表記
            }
        }

        if( m_hoursText == null )
        {
            m_hoursText = TextDataManager.Change( "MSG_COMMON_TIMESLEFT" );  /// < 残り時間表示フォーマット（1hour～
        }

        if( m_daysText == null )
        {
            m_daysText = TextDataManager.Change( "MSG_COMMON_DAYSLEFT" );  /// < 残り時間表示フォーマット（1day～
        }

        // This replaces any colour given earlier through SetTypeAndColor with the Text's own
        // colour.
        if( m_textObject != null ) { m_defaultColor = m_textObject.color; }
    }


    //=========================================================================
    /// <summary> 表示更新 </summary>
    //=========================================================================
    private void Update()
    {
        updateText();
    }
#endregion MonoBehaviour


#region private function
    //=========================================================================
    /// <summary> テキストの状態更新系 </summary>
    //=========================================================================
    private void updateText()
    {
        TimeSpan _timeSpan ;
        // In SetTimeSpan mode the span is the stored value, which stays fixed until a setter runs
        // again. Otherwise it is the end time minus the current time in the stored zone.
        if( m_remainingTime == true ) { _timeSpan = m_timeSpan; }
        else { _timeSpan = m_endTime - GameStateManager.GetTimeZoneTypeTime( m_timeZoneType ); }

        ///< 残り時間終了ならタイマーストップ
        if( _timeSpan.TotalSeconds < 0 ) 
        { 
            // The end flag is set before the Text check below, so mIsEnd works even without a
            // Text. The span is then clamped to zero, so the text shows zero instead of a negative
            // value.
            mIsEnd = true;
            _timeSpan = new TimeSpan(0);
        }

        // 表示用のテキストオブジェクトが紐付けられているとき
        if( m_textObject == null ) { return; }

        // 残り時間が表示するものでないならオブジェクトを非表示にして終了
        if( IsDisplay( _timeSpan ) == false ) {
            if( m_textObject.enabled ) { m_textObject.enabled = false; }
            return;
        }

        // 残り時間が表示するものなら、オブジェクトを表示状態にする
        if( m_textObject.enabled == false ) { m_textObject.enabled = true; }

        string _remain_text = getString( m_remainingType, _timeSpan, m_timeText, m_hoursText, m_daysText ) ;

        // 基底テキストが用意されており、残り時間のテキストと組み合わせた形で表示
        if( m_baseText != null )
        { // C# の string.Format()メソッドをC++互換の記述が可能にする拡張追加済
            m_textObject.text = A.CommonUtil.Format( m_baseText, _remain_text );
        }

        else  // 貰ったテキストのみで表示
        {
            m_textObject.text = _remain_text;
        }

        // Example: with MINUTE_3, a span of 2 minutes 30 seconds is under 3 minutes and turns red,
        // and at 3 minutes or more the default colour returns. NONE has all zeros and so always
        // restores the default colour, while ALWAYS is always red.
        int _index = (int)m_warningType;
        if( _index < WARNING_TABLE.Length )
        {
            if( ( WARNING_TABLE[_index].days > 0 && _timeSpan.TotalDays < WARNING_TABLE[_index].days ) ||
                ( WARNING_TABLE[_index].hours > 0 && _timeSpan.TotalHours < WARNING_TABLE[_index].hours ) ||
                ( WARNING_TABLE[_index].minutes > 0 && _timeSpan.TotalMinutes < WARNING_TABLE[_index].minutes ) ||
                ( WARNING_TABLE[_index].days < 0 && WARNING_TABLE[_index].hours < 0 && WARNING_TABLE[_index].minutes < 0 ) )
            {
                m_textObject.color = WARNING_TEXT_COLOR;
            }

            else
            {
                m_textObject.color = m_defaultColor;
            }
        }
    }


    /// <summary>
    /// Only DETAIL_MINUTE can be hidden, once the span reaches the hide-day constant; the same
    /// cut-off makes getString return an empty string.
    /// </summary>
    public bool IsDisplay( TimeSpan remainingTime )
    {
        RemainingType type          = m_remainingType;

        switch( type )
        {
        case RemainingType.DETAIL_MINUTE:
            // 残り時間が規定日数を超えている場合は表示しない
            if( remainingTime.TotalDays >= sRemainingTimeMatchHideDay ) { return false; }
            break;
        }

        return true;
    }
#endregion private function


#region public function
    //=========================================================================
    /// <summary> 表記タイプ・警告設定 </summary>
    /// 
    /// @param  type    表記タイプ。
    /// @param  warning 警告タイプ。
    /// 
    //=========================================================================
    public void SetType( RemainingType remaining_type = RemainingType.ALWAYS, WarningType warningType = WarningType.NONE )
    {
        m_remainingType = remaining_type;
        m_warningType   = warningType;
        // DETAIL_MINUTE loads its own fixed formats, which also clears any base text set by an
        // earlier SetString call.
        if( remaining_type == RemainingType.DETAIL_MINUTE ) { SetString( remaining_type ); } // 表示文字が決められた固定文字列の場合は設定してしまう
    }


    //=========================================================================
    /// <summary> 表記タイプ・警告設定・色 </summary>
    /// 
    /// @param  color   テキストカラー。
    /// @param  type    表記タイプ。
    /// @param  warning 警告タイプ。
    /// 
    //=========================================================================
    public void SetTypeAndColor( Color color, RemainingType remaining_type = RemainingType.ALWAYS, WarningType warningType = WarningType.NONE )
    {
        m_defaultColor  = color;
        SetType( remaining_type, warningType );
    }


    //=========================================================================
    /// <summary> 残り時間の設定(基本) </summary>
    /// 
    /// @param  timeZoneType    日付のタイムゾーンタイプ。
    /// @param  end_time        ゲーム終了時間
    /// @param  is_within       tureだと、endTime ピッタリだと終了にならない
    /// 
    //=========================================================================
    public void SetTime( int time_zone_type, string end_time, bool is_within = true )
    {
        m_remainingTime = false;
        m_timeZoneType  = time_zone_type;
        // TryParse serves only as a validity check. On success the string is parsed again and
        // passed through GetTimeZoneTypeTime with zone type 0. On failure, TryParse has already
        // set m_endTime to DateTime.MinValue, and mIsEnd keeps its old value.
        if( DateTime.TryParse( end_time, out m_endTime ) == true )
        {
            mIsEnd  = false;
            m_endTime = GameStateManager.GetTimeZoneTypeTime( 0, DateTime.Parse( end_time ) );
            if(is_within){
                m_endTime = m_endTime.Add(m_isWithinAdjustSpan);
            }
        }
    }


    //=========================================================================
    /// <summary> 残り時間の設定(第二引数のDateTimeは現在の時間と比較する事！) </summary>
    /// 
    /// @param  endTime   ゲーム終了日
    /// @param  is_within       tureだと、endTime ピッタリだと終了にならない
    /// 
    //=========================================================================
    public void SetTimer( DateTime remain_time, bool is_within = true )
    {
        m_remainingTime = false;
        m_timeZoneType  = 0;
        // Unlike the TimeSpan and int overloads, this one adds the extra second even when the end
        // time is already past.
        m_endTime       = remain_time;
        mIsEnd          = false;
        if(is_within){
            m_endTime = m_endTime.Add(m_isWithinAdjustSpan);
        }
    }


    //=========================================================================
    /// <summary> 残り時間の設定(第二引数のTimeSpanは無条件で足し込まれるのでご注意) </summary>
    /// 
    /// @param  endTime   残り期間
    /// @param  is_within       trueだと、終了時間ピッタリだと終了にならない
    /// 
    //=========================================================================
    public void SetTimer( TimeSpan remain_time, bool is_within = true )
    {
        m_remainingTime = false;
        m_timeZoneType  = 0;
        // The end is fixed at this moment as the current zone-0 time plus the span, and updateText
        // then counts down to it.
        m_endTime       = GameStateManager.GetTimeZoneTypeTime( m_timeZoneType ).Add( remain_time );
        mIsEnd          = false;

        if(is_within){
            // The second is added only for a positive span, so a zero or negative span ends on the
            // next update.
            if( TimeSpan.Compare( remain_time, new TimeSpan(0) ) > 0 ){
                m_endTime = m_endTime.Add(m_isWithinAdjustSpan);
            }
        }
    }


    //=========================================================================
    /// <summary> 残り時間の設定(第二引数のintは秒数が入るのでご注意) </summary>
    /// 
    /// @param  seconds     残り秒数
    /// @param  is_within   trueだと、終了時間ピッタリだと終了にならない
    /// 
    //=========================================================================
    public void SetTimer( int seconds, bool is_within = true )
    {
        m_remainingTime = false;
        m_timeZoneType  = 0;
        m_endTime       = GameStateManager.GetTimeZoneTypeTime( m_timeZoneType ).AddSeconds( seconds );
        mIsEnd          = false;

        if(is_within){
            // Same rule as the TimeSpan overload: 0 or fewer seconds get no extra second. Example:
            // 90 seconds with is_within sets the end 91 seconds from now.
            if( seconds > 0){
                m_endTime = m_endTime.Add(m_isWithinAdjustSpan);
            }
        }
    }


    /// <summary>
    /// Stores a fixed span instead of an end time, so updateText shows this value without counting
    /// down. GetRemainingTime and IsWarning still read m_endTime.
    /// </summary>
    public void SetTimeSpan( int seconds, bool is_within = true )
    {
        m_remainingTime = true;
        m_timeSpan      = TimeSpan.FromSeconds( seconds ); 
        mIsEnd          = false;

        if(is_within){
            if( seconds > 0){
                m_timeSpan = m_timeSpan.Add(m_isWithinAdjustSpan);
            }
        }
    }


    //=========================================================================
    /// <summary> タイムの表記を変更する際に設定する </summary>
    /// 
    /// @param  base_text  基本文字
    /// @param  time_text  時間文字
    /// @param  hours_text 時間文字(1hour～）
    /// @param  days_text  時間文字(1day～）※無条件表示なので１日以下の場合はご注意
    /// 
    //=========================================================================
    public void SetString( string base_text, string time_text, string hours_text, string days_text )
    {
        // Each argument may be null. A null base shows the time text alone, and a null time, hours
        // or days format makes getString fall back to its default text keys.
        m_baseText  = base_text;    /// < 残り時間表示フォーマット
        m_timeText  = time_text;    /// < 残り時間表示フォーマット
        m_hoursText = hours_text;   /// < 残り時間表示フォーマット（1hour～
        m_daysText  = days_text;    /// < 残り時間表示フォーマット（1day～
    }


    public void SetString( RemainingType remaining_type )
    {
        // Only DETAIL_MINUTE has fixed formats; any other type leaves the strings unchanged.
        switch( remaining_type )
        {
        case RemainingType.DETAIL_MINUTE:
            SetString( null, TextDataManager.Change( "MSG_REMAININGTIME_T_MINUTES_LEFT" ), TextDataManager.Change( "MSG_REMAININGTIME_T_TIMES_LEFT" ), TextDataManager.Change( "MSG_REMAININGTIME_T_DAYS_LEFT"    ) );
            break;
        }
    }


    //=========================================================================
    /// <summary> テキストの動的取得系 </summary>
    /// 
    /// @param  type            表記タイプ。
    /// @param  timeZoneType    タイムゾーンタイプ。
    /// @param  endTime         残り時間
    /// @param  time_text       時間文字
    /// @param  hours_text      時間文字(1hour～）
    /// @param  days_text       時間文字(1day～）※無条件表示なので１日以下の場合はご注意
    /// @return テキスト。
    /// 
    //=========================================================================
    static public string GetString( RemainingType remaining_type, int time_zone_type, string end_time, string time_text, string hours_text, string days_text )
    {   
        // 保持情報から差分を作成し取得テキスト文章を返す
        DateTime endTime       = GameStateManager.GetTimeZoneTypeTime( 0, DateTime.Parse( end_time ) );
        // The end string is parsed without a check, so an unparsable value throws here. The result
        // is not clamped, so a past end gives a negative span.
        TimeSpan remain_time   = endTime - GameStateManager.GetTimeZoneTypeTime( time_zone_type );
        return getString( remaining_type, remain_time, time_text, hours_text, days_text );
    }


    static public string GetString( RemainingType remaining_type, TimeSpan remain_time, string time_text, string hours_text, string days_text )
    {
        return getString( remaining_type, remain_time, time_text, hours_text, days_text );
    }


    static public string GetString( RemainingType remaining_type, int seconds, string time_text, string hours_text, string days_text )
    {
        TimeSpan remain_time    = TimeSpan.FromSeconds( seconds );   // 渡された値は秒数
        return getString( remaining_type, remain_time, time_text, hours_text, days_text );
    }
#endregion public function


#region static private functions
    /// <summary>
    /// Checks run in order and the first match wins. They are the DETAIL_MINUTE hide and fixed-text
    /// cut-offs, then the day, hour and minute formats; anything left falls back to hours, minutes
    /// and seconds.
    /// </summary>
    static private string getString( RemainingType remaining_type, TimeSpan remain_time, string time_text, string hours_text, string days_text )
    {
        // 表示ルールの設定
        string _remain_text = null;
        int _index          = (int)remaining_type;
        if( _index < REMANING_TABLE.Length )
        {
            // Because this test comes first, the fixed text below is reached only when the
            // over-fixed-day constant is below the hide-day constant. For example, with 17 and 16,
            // 16.5 days gives the fixed text and 17 days gives an empty string.
            if( remaining_type == RemainingType.DETAIL_MINUTE && remain_time.TotalDays >= sRemainingTimeMatchHideDay )
            {
                _remain_text = "";
            }
            else if( remaining_type == RemainingType.DETAIL_MINUTE && remain_time.TotalDays >= sRemainingTimeMatchOverFixedDay  )
            {
                //残日数が〇〇日以上の時は固定文言を差し込む
                _remain_text = A.CommonUtil.Format( TextDataManager.Change( "MSG_REMAININGTIME_T_OVER_FIXED_DAY" ), sRemainingTimeMatchOverFixedDay );
            }
            else if( REMANING_TABLE[_index].days > 0 && remain_time.TotalDays >= REMANING_TABLE[_index].days )
            {
                // Days are rounded up by truncating and adding one, so 2.5 days gives 3 and
                // exactly 2.0 days also gives 3. This branch starts at 2 days for DETAIL_DAY_2,
                // and at 1 day for ABOUT_TIME and DETAIL_MINUTE.
                int days = (int)remain_time.TotalDays + 1;
                if( days_text != null ) { _remain_text = A.CommonUtil.Format( days_text, days  ); }
                else                    { _remain_text = A.CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_DAYSLEFT" ), days  ); }
            }
            else if( REMANING_TABLE[_index].hours > 0 && remain_time.TotalHours >= REMANING_TABLE[_index].hours )
            {
                // Whole hours are truncated, so 5 hours 40 minutes shows 5.
                if( hours_text != null ) { _remain_text = A.CommonUtil.Format( hours_text, (int)remain_time.TotalHours ); }
                else                     { _remain_text = A.CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_TIMESLEFT" ), (int)remain_time.TotalHours ); }
            }
            else if( remaining_type == RemainingType.ABOUT_TIME ||
                     ( remaining_type == RemainingType.DETAIL_MINUTE && remain_time.TotalMinutes >= 1 ) )
            {
                // Below one hour, ABOUT_TIME always ends here, even at 0 minutes. DETAIL_MINUTE
                // needs at least one minute and otherwise drops to the fallback.
                if( time_text != null ) { _remain_text = A.CommonUtil.Format( time_text,  (int)remain_time.TotalMinutes ); }
                else                    { _remain_text = A.CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_MINUTESLEFT" ), (int)remain_time.TotalMinutes ); }
            }
        }
        if( _remain_text == null )
        {
            // DETAIL_MINUTE never uses its time_text here, because that is a minute format. Other
            // types pass total hours, then the minute and second parts, so 26 hours 5 minutes 3
            // seconds gives 26, 5 and 3.
            if( time_text != null && remaining_type != RemainingType.DETAIL_MINUTE ) { _remain_text = A.CommonUtil.Format( time_text,  (int)remain_time.TotalHours, remain_time.Minutes, remain_time.Seconds ); }
            else { _remain_text = A.CommonUtil.Format( TextDataManager.Change( "MSG_COMMON_TIMEDISPLAY" ),  (int)remain_time.TotalHours, remain_time.Minutes, remain_time.Seconds ); }
        }

        return _remain_text;    
    }
#endregion public functions


#region タイマー状態取得
    //=========================================================================
    /// <summary> 残り時間を計算して内容を返す </summary>
    /// 
    /// @param  なし
    /// @return 残り時間
    /// 
    //=========================================================================
    public TimeSpan GetRemainingTime()
    {
        //残り時間の計算
        TimeSpan _time = m_endTime - GameStateManager.GetTimeZoneTypeTime( m_timeZoneType );
        // Always measured from m_endTime, even in SetTimeSpan mode. It is not clamped, so a past
        // end returns a negative span.
        return _time;   //返却
    }


    //=========================================================================
    /// <summary> 警告を表示するか </summary>
    /// 
    /// @param  type 描画するタイプ
    /// @return Boolean true警告条件クリア
    /// 
    //=========================================================================
    public Boolean IsWarning( WarningType _type )
    { 
        // Uses the same WARNING_TABLE test as updateText but on the unclamped end-time difference,
        // so a passed end counts as under every positive threshold.
        TimeSpan _time = m_endTime - GameStateManager.GetTimeZoneTypeTime( m_timeZoneType );

        int _index = (int)_type;
        if( _index < WARNING_TABLE.Length )
        {
            if( ( WARNING_TABLE[_index].days > 0 && _time.TotalDays < WARNING_TABLE[_index].days ) ||
                ( WARNING_TABLE[_index].hours > 0 && _time.TotalHours < WARNING_TABLE[_index].hours ) ||
                ( WARNING_TABLE[_index].minutes > 0 && _time.TotalMinutes < WARNING_TABLE[_index].minutes ) ||
                ( WARNING_TABLE[_index].days < 0 && WARNING_TABLE[_index].hours < 0 && WARNING_TABLE[_index].minutes < 0 ) )
            {
                return true;   //比較検証にクリアが帰ってきたか
            }
        }
        return false;   //クリア条件が揃っていなかったらfalseを返す
    }
#endregion
}
