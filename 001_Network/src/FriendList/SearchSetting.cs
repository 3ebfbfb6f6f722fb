namespace FriendList
{
    /// <summary>
    /// フレンド：検索設定 (SearchDialog.GetResultSearch が設定する)
    /// </summary>
    public class SearchSetting
    {
        public enum Type
        {
            NONE = 0,
            INVITATION_ID,      // IDで検索
            CLUB_NAME,          // クラブ名で検索
            CLUB_LEVEL,         // クラブレベルで検索
            HOME_TOWN,          // ホームタウンで検索
            NATIONALITY,        // 国籍で検索
        }

        public Type m_Type = Type.NONE;
        public string m_Value = string.Empty;
    }
}
