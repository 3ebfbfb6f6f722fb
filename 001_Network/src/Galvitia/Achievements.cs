namespace Galvitia
{
    /// <summary>
    /// 実績の定義
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// 実績のカテゴリ (AchievementsData.category)。NOINPUT は達成条件の入力がない
        /// 特別表示の実績で、リストの先頭に見出し付きで出す
        /// </summary>
        public enum Category
        {
            NOINPUT = 0,
        }
    }
}
