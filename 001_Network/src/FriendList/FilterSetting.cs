/*
 * Holds one filter rule. With Type NONE, OtherUserUtil.FilterList leaves the list unchanged and
 * m_Value is ignored.
 */
namespace FriendList
{
    /// <summary>
    /// フレンド：絞り込み設定 (SearchDialog.GetResultSort が設定する)
    /// </summary>
    public class FilterSetting
    {
        public enum Type
        {
            NONE = 0,
            NATIONALITY_ID,     // 国籍で絞り込み
        }

        public Type m_Type = Type.NONE;
        public int m_Value = 0;
    }
}
