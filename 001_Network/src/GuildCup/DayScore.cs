/*
 * Shows one day's row of a guild cup score table: the day number, ten per-rank point cells, a day
 * score and a running total. Init first paints every cell with the same placeholder text in the
 * given color. When the scene's messenger holds the current user's cup result, Init then uses
 * eDays to pick that day's per-rank points and total, and hands them to the private init, which
 * overwrites each cell that has a value. The day score comes from the messenger's
 * GetTotalDailyGetPoint over the same per-rank data. eDays must be set before Init, since it
 * chooses which day's fields are read.
 */
using UnityEngine ;
using UnityEngine.UI ;

namespace GuildCup
{
	public class DayScore : MonoBehaviour
	{
        /// <summary>
        /// Scene whose mMessanger supplies the current user's result and the day-score sum. It must
        /// be assigned before Init, which reads it for every row.
        /// </summary>
        public GuildEventScene eGuildEvent;                 ///< ギルドイベントシーン.

        public Text eDayText;                               ///< dayテキスト.
        public Text e1stText;                               ///< 1stテキスト.
        public Text e2ndText;                               ///< 2ndテキスト.
        public Text e3rdText;                               ///< 3rdテキスト.
        public Text e4thText;                               ///< 4thテキスト.
        public Text e5thText;                               ///< 5thテキスト.
        public Text e6thText;                               ///< 6thテキスト.
        public Text e7thText;                               ///< 7thテキスト.
        public Text e8thText;                               ///< 8thテキスト.
        public Text e9thText;                               ///< 9thテキスト.
        public Text e10thText;                              ///< 10thテキスト.
        public Text eScoreText;                             ///< スコアテキスト.
        public Text eTotalText;                             ///< totalテキスト.

        /// <summary>
        /// Day number, 1 by default, shown as the day text and cast to GuildCupSchedulesData.DAY to
        /// choose which day_N fields to read.
        /// </summary>
        public int eDays = 1;                               ///< 回数

        //-----------------------------------------------.
		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

        //--------------------------------------------------------------------.
        /// @brief 初期化.
        ///
        /// @param color : スコア順位のタグ色.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        public void Init(Color color) 
        {
            // day テキスト.
            this.eDayText.text = this.eDays.ToString();
            // Color is applied here to every cell. The private init changes only the text, so
            // these colors remain after real values replace the placeholders.
            this.eDayText.color = color;

            // 1stテキスト.
            this.e1stText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e1stText.color = color;

            // 2ndテキスト.
            this.e2ndText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e2ndText.color = color;

            // 3rdテキスト.
            this.e3rdText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e3rdText.color = color;

            // 4thテキスト.
            this.e4thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e4thText.color = color;

            // 5thテキスト.
            this.e5thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e5thText.color = color;

            // 6thテキスト.
            this.e6thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e6thText.color = color;

            // 7thテキスト.
            this.e7thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e7thText.color = color;

            // 8thテキスト.
            this.e8thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e8thText.color = color;

            // 9thテキスト.
            this.e9thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e9thText.color = color;

            // 10thテキスト.
            this.e10thText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.e10thText.color = color;

            // スコアテキスト.
            this.eScoreText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.eScoreText.color = color;

            // totalテキスト.
            this.eTotalText.text  = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
            this.eTotalText.color = color;

            // Without a current result, the whole row stays on placeholders in the given color.
            if (this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult != null)
            {
                // eDays is cast straight to the enum, so it must equal the numeric value of one of
                // the seven day members. A value that matches no case reaches no branch and leaves
                // the placeholders.
                GuildCupSchedulesData.DAY day = (GuildCupSchedulesData.DAY)this.eDays;
                switch (day)
                {
                    // Each case passes the per-rank points and the running total for the same day
                    // from the same result object. Adding a day means adding both a case and the
                    // matching fields.
                    case GuildCupSchedulesData.DAY._1: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_1_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_1_total_point); break;
                    case GuildCupSchedulesData.DAY._2: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_2_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_2_total_point); break;
                    case GuildCupSchedulesData.DAY._3: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_3_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_3_total_point); break;
                    case GuildCupSchedulesData.DAY._4: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_4_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_4_total_point); break;
                    case GuildCupSchedulesData.DAY._5: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_5_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_5_total_point); break;
                    case GuildCupSchedulesData.DAY._6: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_6_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_6_total_point); break;
                    case GuildCupSchedulesData.DAY._7: this.init(this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_7_get_points, this.eGuildEvent.mMessanger.mCurrentUserGuildCupResult.day_7_total_point); break;
                }
            }
        }

        //--------------------------------------------------------------------.
        /// @brief 初期化.
        ///
        /// @param days        : スコア順位の得点.
        /// @param total_score : 累計同様.
        ///
        /// @return None.
        //--------------------------------------------------------------------.
        private void init(DailyGetPoint days, int? total_score )
        {
            // A null days object leaves every cell, including the score and total, on the
            // placeholders written by Init, even when total_score has a value.
            if (days != null) 
            {
                // Each rank cell shows its integer points or, when that rank has no value, the
                // placeholder again. For example, get_point_1st 500 gives "500" and null gives the
                // placeholder. The ten checks are independent, so gaps between ranks are allowed.
                if (days.get_point_1st != null)
                {
                    int score = (int)days.get_point_1st;
                    this.e1stText.text = score.ToString();
                }
                else
                {
                    this.e1stText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_2nd != null)
                {
                    int score = (int)days.get_point_2nd;
                    this.e2ndText.text = score.ToString();
                }
                else
                {
                    this.e2ndText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_3rd != null)
                {
                    int score = (int)days.get_point_3rd;
                    this.e3rdText.text = score.ToString();
                }
                else
                {
                   this. e3rdText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_4th != null)
                {
                    int score = (int)days.get_point_4th;
                    this.e4thText.text = score.ToString();
                }
                else
                {
                    this.e4thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_5th != null)
                {
                    int score = (int)days.get_point_5th;
                    this.e5thText.text = score.ToString();
                }
                else
                {
                    this.e5thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_6th != null)
                {
                    int score = (int)days.get_point_6th;
                    this.e6thText.text = score.ToString();
                }
                else
                {
                    this.e6thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_7th != null)
                {
                    int score = (int)days.get_point_7th;
                    this.e7thText.text = score.ToString();
                }
                else
                {
                    this.e7thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_8th != null)
                {
                    int score = (int)days.get_point_8th;
                    this.e8thText.text = score.ToString();
                }
                else
                {
                    this.e8thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_9th != null)
                {
                    int score = (int)days.get_point_9th;
                    this.e9thText.text = score.ToString();
                }
                else
                {
                    this.e9thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                if (days.get_point_10th != null)
                {
                    int score = (int)days.get_point_10th;
                    this.e10thText.text = score.ToString();
                }
                else
                {
                    this.e10thText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                // The day score appears when either a running total exists or the first rank has
                // points. For example, total_score 900 with get_point_1st null still shows the
                // sum, while both null shows the placeholder.
                if (total_score != null || days.get_point_1st != null)
                {
                    // The sum comes from the messenger's GetTotalDailyGetPoint over the days
                    // object itself, not from the texts written above.
                    int score = this.eGuildEvent.mMessanger.GetTotalDailyGetPoint(days);
                    this.eScoreText.text = string.Format("{0}", score);
                }
                else
                {
                    this.eScoreText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
                // The running total is independent of the per-rank values, and a null total shows
                // the placeholder.
                if (total_score != null)
                {
                    int score = (int)total_score;
                    this.eTotalText.text = string.Format("{0}", score);
                }
                else
                {
                    this.eTotalText.text = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
                }
            }
        }
		
	} // class DayScore
} // namespace GuildCup 
