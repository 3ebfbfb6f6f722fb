/*
 * Shows the signed-in user's own guild cup results: rank within the guild, best single-day score
 * with its day, weekly total, and a row of day cells. All values are read on OnEnable from results
 * already held by the scene's messenger, so the panel shows the data present when it is opened.
 * The cell for the current cup day is tinted with eTodayColor, and the others use eEverydayColor.
 */
namespace GuildCup {
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 個人スコア.
    /// </summary>
    public class PersonalScore : MonoBehaviour {

        /// <summary>
        /// ギルドイベントシーン.
        /// </summary>
        public GuildEventScene eGuildEvent;

        /// <summary>
        /// ギルド内の順位テキスト.
        /// <list>
        /// <item>"{0}位"</item>
        /// </list>
        /// </summary>
        public Text eGuildRankText;

        /// <summary>
        /// 最高得点テキスト.
        /// <list>
        /// <item>"{0}(Day-{1})"</item>
        /// </list>
        /// </summary>
        public Text eBestScoreText;

        /// <summary>
        /// Day用テキスト.
        /// <list>
        /// <item>"-"</item>
        /// <item>"Day-{0}"</item>
        /// </list>
        /// </summary>
        public Text eDaysText;

        /// <summary>
        /// 合計得点テキスト.
        /// <list>
        /// <item>"{0}pts"</item>
        /// </list>
        /// </summary>
        public Text eTotalScoreText;

        /// <summary>
        /// ギルド内の順位ラベルテキスト.
        /// </summary>
        public Text eGuildRankLabel;

        /// <summary>
        /// 最高得点サインテキスト(左).
        /// </summary>
        public Text eBestScoreSignLeftLabel;

        /// <summary>
        /// 最高得点ラベルテキスト.
        /// </summary>
        public Text eBestScoreLabel;

        /// <summary>
        /// 最高得点ポイン数テキスト.
        /// </summary>
        public Text eBestScorePtsLabel;

        /// <summary>
        /// 最高得点サインテキスト(右).
        /// </summary>
        public Text eBestScoreSignRightLabel;

        /// <summary>
	    /// 合計得点ラベルテキスト.
	    /// </summary>
	    public Text eTotalScoreLabel;

        /// <summary>
        /// 合計がポイント数テキスト.
        /// </summary>
        public Text eTotalScorePtsLabel;

        /// <summary>
        /// Dayスコア配列.<see cref="DayScore"/>
        /// </summary>
        public DayScore[] eDayScore;

        /// <summary>
        /// 本日の日付色.
        /// </summary>
        public Color eTodayColor = new Color(1f, 0f, 0.85f, 1f);

        /// <summary>
        /// 普段の日付色.
        /// </summary>
        public Color eEverydayColor = new Color(1f, 1f, 1f, 1f);

        //*************************************************************************
        /// <summary>
        /// アプリケーション終了時イベント
        /// </summary>
        private void OnApplicationQuit() {
            Destroy(this);
        }

        //*************************************************************************
        /// <summary>
        /// 有効時イベント.
        /// </summary>
        private void OnEnable() {
            localize();

            // With no current schedule id, 0 is used for the day and interval queries.
            int scheduleId = eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.HasValue ? eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.Value : 0;
            eGuildEvent.mMessanger.GetGuildCupDay(scheduleId);
            UserData user_data = GameStateManager.mUserData.mValue;
            // The rank is read from the guild members' results; 0 means the user was not found or
            // no results are loaded.
            int rank = this.get_in_guild_ranking(user_data.user_id);
            // The number is followed by the suffix from GetRankEndString, so a rank of 0 still
            // gets a suffix.
            this.eGuildRankText.text = rank.ToString() + GameCommonManager.GetRankEndString(rank);
            int score = 0;
            int big_day = 0;
            if (eGuildEvent.mMessanger.mCurrentUserGuildCupResult != null) {
                // Without a user result, or with null fields, the best score and its day both show
                // as 0.
                score = eGuildEvent.mMessanger.mCurrentUserGuildCupResult.week_max_point ?? 0;
                big_day = eGuildEvent.mMessanger.mCurrentUserGuildCupResult.week_max_get_day ?? 0;
            }
            this.eBestScoreText.text = TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK7").Fmt(score, big_day.ToString());

            int total = 0;
            if (eGuildEvent.mMessanger.mCurrentUserGuildCupResult != null) {
                total = eGuildEvent.mMessanger.mCurrentUserGuildCupResult.week_total_point ?? 0;
            }
            this.eTotalScoreText.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT2").Fmt( total );

            if(this.eDayScore != null) {
                for(int i = 0; i < this.eDayScore.Length; i++) {
                    if(this.eDayScore[i] != null) {
                        // A cell gets the today color only when its eDays equals the current cup
                        // day and the cup is not in an interval. For example, on day 3 outside an
                        // interval, only the cell whose eDays is 3 is tinted; during an interval
                        // no cell is. Null entries in the array are skipped.
                        this.eDayScore[i].Init(((eGuildEvent.mMessanger.GetGuildCupDay(scheduleId) == this.eDayScore[i].eDays) && !eGuildEvent.mMessanger.GetGuildCupInterval(scheduleId)) ? this.eTodayColor : this.eEverydayColor);
                    }
                }
            }
        }
        //*************************************************************************
        /// <summary>
        /// ギルド内ランキング取得.
        /// </summary>
        /// <returns>ギルド内ランキング.</returns>
        /// <param name="user_id">ユーザーID.</param>
        private int get_in_guild_ranking(int user_id) {
            // Every member is checked with no early exit, so if a user id appears twice the later
            // entry's ranking wins.
            int? rank = null;
            if (eGuildEvent.mMessanger.mCurrentGuildCupResult != null &&
            	eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members != null)
            {
                for(int i = 0; i < eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members.Count; i++) {
                    // Each member's user is read directly, so every member entry is expected to
                    // carry a user.
                    if(user_id == eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members[i].user.user_id) {
                        rank = eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members[i].in_guild_ranking;
                    }
                }
            }
            // A missing member, a null in_guild_ranking or no loaded results all give 0.
            return rank ?? 0;
        }

        //*************************************************************************
        /// <summary>
        /// ローカライズ
        /// </summary>
        private void localize() {
            this.eGuildRankLabel.text = TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK4");
            this.eTotalScoreLabel.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT2");
        }
    }
}
