/*
 * Fills one row of the activity log from a GuildNotice. The date is parsed, converted by
 * GameStateManager.GetTimeZoneTypeTime and formatted. The message is a localized template chosen
 * by notice type, filled with the club name or with master data looked up from the notice's target
 * values. A null notice leaves both texts unchanged.
 */
using DataBase;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{

    public class GuildActiveLogPanel : MonoBehaviour
    {
        public Text eDate; //!< 日付を表示させるテキスト
        public Text eText;   //!< テキスト

        void OnApplicationQuit()
        {
            Destroy(this);
        }

        public void Init(GuildNotice notice)
        {
            if( notice != null)
            {
                //パネルの日付を作る
                if(eDate != null)
                {
                    // DateTime.Parse reads display_date with the current culture and throws
                    // FormatException when the string cannot be parsed.
                    eDate.text = GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(notice.display_date)).ToString(GameCommonManager.GetYMDHMS());
                }

                if ( eText != null)
                {
                    // Cleared first so that a type with no message, or a lookup that fails, shows
                    // empty text rather than stale text.
                    eText.text = string.Empty;

                    switch ((GuildNoticeType)notice.guild_notice_type)
                    {
                        
                        default:
                            eText.text = string.Empty;
                            break;
                        case GuildNoticeType.ADMISSION:
                            // Most types fill the template's first placeholder with
                            // target_club_name.
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG1"), notice.target_club_name);
                            break;

                        case GuildNoticeType.LEAVE:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG2"), notice.target_club_name);
                            break;

                        case GuildNoticeType.MASTER_APPOINTED:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG5"), notice.target_club_name);
                            break;

                        case GuildNoticeType.MASTER_DISMISSAL:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG3"), notice.target_club_name);
                            break;

                        case GuildNoticeType.SUB_MASTER_APPOINTED:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG6"), notice.target_club_name);
                            break;

                        case GuildNoticeType.SUB_MASTER_DISMISSAL:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG4"), notice.target_club_name);
                            break;

                        case GuildNoticeType.GUILD_CUP_RESULT:
                            // Cup results need both values: value1 is the cup schedule id and
                            // value2 the rank, so rank 3 is shown as "3". An unknown schedule
                            // leaves the text empty.
                            if( notice.guild_target_value1 != null)
                            {
                                if( notice.guild_target_value2 != null)
                                {
                                    int cupid = (notice.guild_target_value1 != null) ? (int)notice.guild_target_value1 : 0;
                                    int rank = (notice.guild_target_value2 != null) ? (int)notice.guild_target_value2 : 0;

                                    GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(cupid);
                                    if( data != null)
                                    {
                                        eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG15"), data.name , rank.ToString());
                                    }
                                }
                            }                            
                            break;

                        case GuildNoticeType.ACHIEVEMENT:
                            // Achievements use value1 as the achievement id, and put the
                            // achievement's type and name into the template; an unknown id leaves
                            // the text empty.
                            if (notice.guild_target_value1 != null)
                            {
                                int achievementid = (notice.guild_target_value1 != null) ? (int)notice.guild_target_value1 : 0;

                                GuildAchievementData data = GuildAchievementDataManager.Get(achievementid);
                                if (data != null)
                                {
                                    eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG7"), data.guild_achievement_type, data.name);
                                }
                            }
                            break;

                        case GuildNoticeType.MESSAGE_CHANGE:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG16"), notice.target_club_name);
                            break;

                        case GuildNoticeType.STANCE_CHANGE:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG17"), notice.target_club_name);
                            break;

                        case GuildNoticeType.EMBLEM_CHANGE:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG19"), notice.target_club_name);
                            break;

                        case GuildNoticeType.UNIFORM_CHANGE:
                            eText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_ACTLOG18"), notice.target_club_name);
                            break;
                    }
                }

            }

            
            var rect = gameObject.GetComponent<RectTransform>();
            if (rect != null)
            {
                // Runs even for a null notice, and sets the panel's z to 0 relative to its parent
                // while keeping x and y.
                rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0);
            }
        }
    }
}
