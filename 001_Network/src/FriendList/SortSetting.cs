/*
 * Holds the friend list sort choice as a key (none, last play time or club level) plus a
 * direction. The defaults are no key and descending.
 */
namespace FriendList
{
    /// <summary>
    /// フレンド：並び替え設定 (SearchDialog.GetResultSort が設定する)
    /// </summary>
    public class SortSetting
    {
        public enum Type
        {
            NONE = 0,
            LAST_PLAY_TIME,     // 最終プレイ日時
            CLUB_LEVEL,         // クラブレベル
        }

        public enum Rule
        {
            DOWN = 0,           // 降順
            UP,                 // 昇順
        }

        public Type m_Type = Type.NONE;
        public Rule m_Rule = Rule.DOWN;
    }
}
