/*
 * Shows the daily arena entry reward for one awards record: the reward item's icon, its name with
 * count, how many of today's matches count toward the limit, and a stamp once the limit is
 * reached. SetParam forwards to initUI, which hides the panel first and shows it again only when
 * every lookup succeeds. A null record, an unknown award, a reward that is not an item, or an
 * unknown item returns false and leaves the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
    public class ArenaEntryAward : MonoBehaviourBase
    {
        [SerializeField]
        private GameObject e_arenaEntryAward;
        [SerializeField]
        private AwardIcon e_awardIcon;
        [SerializeField]
        private Image e_awardStampImage;
        [SerializeField]
        private Text e_awardNameText;
        [SerializeField]
        private Text e_awardReceivedText;

        private bool initUI(ArenaClassAwardsData awards_data)
        {
            // Hiding up front means any early return below leaves no stale reward on screen.
            if (e_arenaEntryAward != null)
            {
                e_arenaEntryAward.SetActive(false);
            }

            if (awards_data == null)
                return false;

            AwardItem award_item = ArenaClassAwardsDataManager.GetAwardItem(awards_data);
            if (award_item == null)
                return false;

            //　報酬内容がアイテムではない場合
            if (!ArenaUtility.IsAwardItemItem(award_item))
                return false;

            ItemData item_data = ItemDataManager.Get(awards_data.target_value);
            if (item_data == null)
                return false;

            if (e_awardIcon != null)
            {
                e_awardIcon.SetParam(award_item);
            }

            if (e_awardNameText != null)
            {
                e_awardNameText.text = string.Format(
                    TextDataManager.Change("MSG_ARENA_T_ENTRY_REWARD_DETAIL"),
                    item_data.name,
                    awards_data.cnt);
            }

            int total_today_match_result = ArenaDataManager.GetTotalTodayMatchResult();
            // Clamped so the received count never exceeds the limit. For example, 7 matches today
            // with a limit of 5 gives 5, shown against a limit of 5.
            total_today_match_result = Mathf.Min(total_today_match_result, awards_data.limit);
            if (e_awardReceivedText != null)
            {
                e_awardReceivedText.text = string.Format(
                    TextDataManager.Change("MSG_ARENA_T_ENTRY_REWARD_RECEIVED"),
                    total_today_match_result, awards_data.limit);
            }

            if (e_awardStampImage != null)
            {
                // The clamped count can only reach the limit, never pass it, so the stamp shows
                // exactly when the daily limit is met.
                if (total_today_match_result >= awards_data.limit)
                {
                    e_awardStampImage.gameObject.SetActive(true);
                }
                else
                {
                    e_awardStampImage.gameObject.SetActive(false);
                }
            }

            if (e_arenaEntryAward != null)
            {
                e_arenaEntryAward.SetActive(true);
            }

            return true;
        }

        /// <summary>
        /// パラメータの設定
        /// </summary>
        public bool SetParam(ArenaClassAwardsData awards_data)
        {
            return initUI(awards_data);
        }
    }
}
