/*
 * Answers yes-or-no questions about another user relative to the signed-in user held by
 * GameStateManager. It also filters or sorts a friend list in place, using FilterSetting and
 * SortSetting.
 */
using System.Collections.Generic;

namespace FriendList
{
    /// <summary>
    /// 他のユーザと自分の関係の判定と、フレンド一覧の絞り込み・並び替え
    /// </summary>
    public static class OtherUserUtil
    {
        // friendship の値
        private const int FRIENDSHIP_FRIEND = 3;        // フレンド

        // このアプリのクライアントエディション（Google Play）
        private const int OWN_CLIENT_EDITION = 4;

        private static UserData user
        {
            // Read on every call, so the results follow the current user data.
            get { return GameStateManager.mUserData.mValue; }
        }

        public static bool IsFriendship( OtherUser other_user )
        {
            return other_user.friendship == FRIENDSHIP_FRIEND;
        }

        // トレード中か
        public static bool IsTrading( OtherUser other_user )
        {
            return other_user.trade_alive != 0;
        }

        // 自分と同じギルドのメンバーか
        public static bool IsGuildMember( OtherUser other_user )
        {
            // guild_id 0 means no guild, so two users who both have no guild are not counted as
            // members of the same guild.
            return other_user.guild_id != 0 && other_user.guild_id == user.guild_id;
        }

        // 自分のギルドに誘えるか（自分はギルドに入っていて、相手はどこにも入っていない）
        public static bool IsCanEnrolling( OtherUser other_user )
        {
            return user.guild_id != 0 && other_user.guild_id == 0;
        }

        public static bool IsSamePublisher( OtherUser other_user )
        {
            // Compares the fixed own edition with the other user's edition through the edition
            // group master.
            return ClientEditionGroupsDataManager.IsSamePublisher( OWN_CLIENT_EDITION, other_user.client_edition );
        }

        public static bool IsSameDivision( OtherUser other_user )
        {
            return other_user.division_id == user.division_id;
        }

        // 絞り込み（条件に合わないユーザを外す）
        public static void FilterList( List<OtherUser> list, FilterSetting filter )
        {
            if( filter.m_Type == FilterSetting.Type.NATIONALITY_ID )
            {
                // Removes in place: with m_Value 81, only users whose nationality_id is 81 remain.
                list.RemoveAll( x => x.nationality_id != filter.m_Value );
            }
        }

        // 並び替え
        public static void SortList( List<OtherUser> list, SortSetting sort )
        {
            // UP sorts ascending, and any other rule reverses the comparison.
            int sign = ( sort.m_Rule == SortSetting.Rule.UP ) ? 1 : -1;
            switch( sort.m_Type )
            {
                case SortSetting.Type.LAST_PLAY_TIME:
                    // played_at is compared as raw text, so the order follows time only when every
                    // value uses one fixed-width format.
                    list.Sort( ( a, b ) => sign * string.CompareOrdinal( a.played_at, b.played_at ) );
                    break;
                case SortSetting.Type.CLUB_LEVEL:
                    list.Sort( ( a, b ) => sign * a.level.CompareTo( b.level ) );
                    // Other sort types leave the list unchanged. List.Sort is not stable, so users
                    // with equal keys may change places.
                    break;
            }
        }
    }
}
