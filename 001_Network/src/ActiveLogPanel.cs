/*
 * Turns one guild notice record into an activity-log line and a local timestamp, and writes them
 * into two UI Text fields. SetAllText is the entry point. It builds the message through
 * getEventStr, which picks a localized format string by notice type and fills it from the club
 * name or the notice's two optional target values. It then parses display_date and passes it
 * through the time-zone helper before formatting it. SetText and SetDate can also be called on
 * their own to overwrite either field.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ActiveLogPanel : MonoBehaviour {

	/// <summary> TEXT : 行動ログ</summary>
	public Text e_Text;

	/// <summary> TEXT : 日付</summary>
	public Text e_Date;

	/// <summary>
	/// ログのテキストと日付を設定
	/// </summary>
	public void SetAllText(GuildNotice data)
	{
		string text = getEventStr(data);
		SetText(text);

		// If display_date does not parse, timeStr stays empty and the date field is cleared
		// instead of keeping an older value.
		string timeStr = string.Empty;
		DateTime dt = new DateTime();
		if (DateTime.TryParse(data.display_date, out dt))
		{
			// The parsed time goes through the time-zone helper first and is then formatted with
			// the shared year-month-day-hour-minute-second pattern.
			timeStr = GameStateManager.GetTimeZoneTypeTime(1, dt).ToString(GameCommonManager.GetYMDHMS());
		}
		SetDate(timeStr);
	}

	/// <summary>
	/// ログのテキストを設定
	/// </summary>
	public void SetText(string str)
	{
		e_Text.text = str;
	}

	/// <summary>
	/// ログの日付を設定
	/// </summary>
	public void SetDate(string str)
	{
		e_Date.text = str;
	}

	/// <summary>
	/// GuildNoticeからテキストを作成する
	/// </summary>
	private string getEventStr(GuildNotice data)
	{
		string text = string.Empty;
		// A notice type with no case here returns the empty string, so that log line shows blank
		// text.
		switch((GuildNoticeType)data.guild_notice_type)
		{
			case GuildNoticeType.ADMISSION://入部
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG1"), data.target_club_name);
				break;
			case GuildNoticeType.LEAVE://退部
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG2"), data.target_club_name);
				break;
			case GuildNoticeType.MASTER_APPOINTED://部長任命
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG5"), data.target_club_name);
				break;
			case GuildNoticeType.SUB_MASTER_APPOINTED://副部長任命
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG6"), data.target_club_name);
				break;
			case GuildNoticeType.MASTER_DISMISSAL://部長解任
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG3"), data.target_club_name);
				break;
			case GuildNoticeType.SUB_MASTER_DISMISSAL://副部長解任
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG4"), data.target_club_name);
				break;
			case GuildNoticeType.GUILD_CUP_RESULT://獲得した部カップの大会と順位
				// Both target values must be present. For example, value1 = 12 and value2 = 3
				// looks up cup schedule 12 and formats its name with rank "3". After this check,
				// the ?? 0 only unwraps the nullable values.
				if (data.guild_target_value1 != null && data.guild_target_value2 != null)
				{
					int guild_cup_schedule_id = data.guild_target_value1 ?? 0;
					int rank = data.guild_target_value2 ?? 0;

					GuildCupSchedulesData guildCupData = GuildCupSchedulesDataManager.Get(guild_cup_schedule_id);
					if (guildCupData != null)
					{
						text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG15"), guildCupData.name, rank.ToString());
					}
				}
				break;
			case GuildNoticeType.ACHIEVEMENT://解放した部実績と獲得日
				if (data.guild_target_value1 != null)
				{
					int guild_achievement_id = data.guild_target_value1 ?? 0;

					// As in the cup case, an unknown achievement id leaves the text empty.
					GuildAchievementData achievementData = GuildAchievementDataManager.Get(guild_achievement_id);
					// The trophy count for this achievement fills the second placeholder, after
					// the achievement type.
					int number_of_achievent = GuildAchievementDataManager.GetTrophyNumber(guild_achievement_id);
					if (achievementData != null)
					{
						text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG7"), achievementData.guild_achievement_type, number_of_achievent);
					}
				}
				break;
			case GuildNoticeType.MESSAGE_CHANGE://部紹介メッセージを変更
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG16"), data.target_club_name);
				break;
			case GuildNoticeType.STANCE_CHANGE://部立ち絵を変更
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG17"), data.target_club_name);
				break;
			case GuildNoticeType.UNIFORM_CHANGE://部ユニフォームを変更
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG19"), data.target_club_name);
				break;
			case GuildNoticeType.EMBLEM_CHANGE://部エンブレムを変更
				text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG18"), data.target_club_name);
				break;
		}

		return text;
	}
}
