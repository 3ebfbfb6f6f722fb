/*
 * Drives the guild cup panel on the guild screen. Init reads the messenger's current cup schedule
 * and result to fill the period, rank, points and ticket texts, or hides the info container and
 * shows a waiting message when no schedule id is set. Init also stores the remaining time and
 * starts a stopwatch, after which Update recomputes the countdown every frame. OnEnable sets the
 * fixed labels from text data, and clicks are passed on to the scene.
 */
namespace GuildClient
{
	using UnityEngine;
	using System;
	using UnityEngine.UI;

	public class GuildCupButton : MonoBehaviour
	{
		//シーン
		public GuildScene eGuildScene;

		//ギルドトップ
		public GuildTop eGuildTop;

		//カップイベント情報コンテナ
		public GameObject eCupInfo;

		//期間
		public Text ePeriodText;

		//ランキング数　
		public Text eRankNumText;

		//イベント終了までの残り時間
		public Text eTimeNumText;

		//ポイント数
		public Text eScoreNumText;

		//所持チケット数
		public Text eTicketNumText;

		//タイトルテキスト
		public Text eTitleText;

		//ランキングテキスト
		public Text eRankText;

		//ポイントテキスト
		public Text eScoreText;

		/// <summary>
		/// OnApplicationQuit
		/// </summary>
		private void OnApplicationQuit()
		{
			// Destroys only this component, not the GameObject it sits on.
			GameObject.Destroy(this);
		}

		/// <summary>
		/// OnEnable
		/// </summary>
		private void OnEnable()
		{
			this.localize();
		}

		/// <summary>
		/// ギルドカップボタン
		/// </summary>
		public void ClickGuildCup()
		{
			this.eGuildScene.ClickGuildCup();
		}
		/// <summary>
		/// Stays null until Init finds schedule data, so Update does nothing before that or while
		/// no schedule exists.
		/// </summary>
		StopWatchTimer m_timer = null;
		TimeSpan m_limit_time = new TimeSpan();

		void Update()
		{
			if (m_timer != null)
			{
				// The remaining time is the limit captured in Init minus the stopwatch's elapsed
				// time, so the messenger is not queried every frame.
				TimeSpan time = m_limit_time - m_timer.GetElapsed();

				// Clamps to zero once the limit has passed, so the countdown never shows negative
				// time.
				if (time.TotalSeconds < 0)
				{
					time = new TimeSpan();
				}

				// With 1 day 3 hours left, Days is 1 and the day-count message is used; with 23
				// hours left, Days is 0 and hours, minutes and seconds are shown instead.
				if (time.Days > 0)
				{
					this.eTimeNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), time.Days);
				}
				else
				{
					// Adding the span to DateTime(0) lets it be formatted as a time of day; this
					// is correct only under one day, which the branch above ensures.
					this.eTimeNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), TextUtility.Replace((new DateTime(0) + time).ToString(GameCommonManager.GetElapsedHMS())));
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			if (this.eGuildScene.mMessanger.mCurrentGuildCupScheduleId != null)
			{
			
				// The null check above means the 0 fallback is never taken here.
				int guild_cup_schedule_id = this.eGuildScene.mMessanger.mCurrentGuildCupScheduleId ?? 0;

				GuildCupSchedulesData shedule_data = GuildCupSchedulesDataManager.Get(guild_cup_schedule_id);
				if (shedule_data != null)
				{


					// The start of day 1 and the end of day 7 are each parsed, converted to the
					// national time zone, then formatted as a date and a time.
					this.ePeriodText.text = TextUtility.Replace(TextDataManager.Change("MSG_COMMON_B_GUILDCUPTIME"), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL, DateTime.Parse(shedule_data.day_1_start_at)).ToString(GameCommonManager.GetYMD()), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL, DateTime.Parse(shedule_data.day_1_start_at)).ToString(GameCommonManager.GetHMS(false)), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL, DateTime.Parse(shedule_data.day_7_end_at)).ToString(GameCommonManager.GetYMD()), GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL, DateTime.Parse(shedule_data.day_7_end_at)).ToString(GameCommonManager.GetHMS(false)));

					this.m_limit_time = this.eGuildScene.mMessanger.GetLimitTime(guild_cup_schedule_id, true);

					this.m_timer = new StopWatchTimer();
					this.m_timer.Start();
					// Sets the countdown text at once, using the same rule as Update, so it is not
					// blank before the first frame.
					if (m_limit_time.Days > 0)
					{
						this.eTimeNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN2"), m_limit_time.Days);
					}
					else
					{
						this.eTimeNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_COMMON_T_COUNTDOWN3"), TextUtility.Replace((new DateTime(0) + m_limit_time).ToString(GameCommonManager.GetElapsedHMS())));
					}
				}
				//ギルドカップ参加結果
				if (this.eGuildScene.mMessanger.mCurrentGuildCupResult != null)
				{
					//ギルドランキング
					int rank = this.eGuildScene.mMessanger.mCurrentGuildCupResult.guild_ranking ?? 0;

					// A missing rank shows as 0 with the suffix that GetRankEndString returns for
					// 0.
					this.eRankNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_GUILD_B_GUILDRANKING2"), rank.ToString() + GameCommonManager.GetRankEndString(rank));
					this.eScoreText.gameObject.SetActive(true);
					//スコア
					int point = this.eGuildScene.mMessanger.mCurrentGuildCupResult.total_guild_get_point ?? 0;

					this.eScoreNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_GUILD_B_GUILDCUPPOINT"), point);
				}
				else
				{
					// Without a result, the rank and points are cleared and the points label is
					// hidden.
					this.eRankNumText.text = string.Empty;
					this.eScoreText.gameObject.SetActive(false);
					this.eScoreNumText.text = string.Empty;
				}

				UserData userdata = GameStateManager.mUserData.mValue;
				// Stays 0 when no user data is loaded, and is shown against the MAX_GUILD_POINT
				// constant.
				int guild_point = 0;

				if (userdata != null)
				{
					guild_point = userdata.guild_point;
				}
				this.eTicketNumText.text = TextUtility.Replace(TextDataManager.Change("MSG_GUILD_T_UNIONTICKETNUM"), guild_point, GameConstantDataManager.Get("MAX_GUILD_POINT").intValue);

				this.eCupInfo.gameObject.SetActive(true);
			}
			else
			{
				// No timer is started on this path, so the countdown stays idle.
				this.eCupInfo.gameObject.SetActive(false);
				this.ePeriodText.text = TextDataManager.Change("MSG_GUILD_B_NEXTWAIT");
			}

		}

		/// <summary>
		/// 言語化に伴い、文言をテキストデータから取得
		/// </summary>
		private void localize()
		{
			this.eTitleText.text = TextDataManager.Change("MSG_GUILD_T_UNIONEVENTINFOTITLE");
			this.eRankText.text = TextDataManager.Change("MSG_GUILD_B_GUILDRANKING");
			this.eScoreText.text = TextDataManager.Change("MSG_GUILD_B_GUILDCUPPOINT2");
		}
	}
}
