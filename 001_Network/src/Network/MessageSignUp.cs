/*
 * Registers a new club. The constructor copies the club name, short name, hometown, nationality
 * and tutorial status from a UserData, and SendContent posts them on top of the header data.
 * CallbackNetworkContent turns the reply into the new account's starting state in a fixed chain:
 * login bonuses, the user record, badges, teams, owned footballers, then formations. The first
 * part that fails to parse makes the whole call return false and leaves the later properties
 * unset, so callers should read the properties only after a true result.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSignUp : MessageBase
    {
        private string m_clubName;
        private string m_shortClubName;
        private int m_hometownId;
        private int m_nationalityId;
        private int m_tutorialStatus;

        public LoginBonusAll mLoginBonusAll { get; private set; }
        public UserBadges mUserBadges { get; private set; }
        public List<TeamData> mUserTeams { get; private set; }
        public Dictionary<long, OwnedFootballerData> mUserFootballers { get; private set; }
        public List<int> mUserFormations { get; private set; }
        public UserData mUserData { get; private set; }
        // The new user's division is read from the user data.
        public UserData getDivision { get { return mUserData; } }

        /// <summary>
        /// With a null userData the fields keep their defaults (null names, zero ids), and those
        /// defaults are still sent by SendContent.
        /// </summary>
        public MessageSignUp(Callback callback, UserData userData)
            : base(MessageType.SIGN_UP, callback)
        {
            if (userData != null)
            {
                m_clubName = userData.club_name;
                m_shortClubName = userData.short_club_name;
                m_hometownId = userData.hometown_id;
                m_nationalityId = (int)userData.nationality_id;
                m_tutorialStatus = userData.tutorial_status;
            }
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("club_name", m_clubName);
                data.Add("short_club_name", m_shortClubName);
                data.Add("hometown_id", m_hometownId);
                data.Add("nationality_id", m_nationalityId);
                data.Add("v260_tutorial_status", m_tutorialStatus);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // The login bonus object is built before anything else is parsed, so it is set even
            // when a later step fails.
            mLoginBonusAll = new LoginBonusAll();
            if (mLoginBonusAll != null)
            {
                //当日1回目か
                mLoginBonusAll.mTodayFirstPlay = LoginBonuses.GetTodayFirstPlay(data);

                //通常のログインボーナス
                mLoginBonusAll.mNormal = LoginBonuses.GetJsonLoginBonuses(data);
                //特典のログインボーナス
                mLoginBonusAll.mSpecial = LoginSpecials.GetJsonLoginSpecials(data);
            }

            UserData userData;
            // The user record is required: a missing or unreadable "user" object fails the whole
            // sign-up.
            if (!JsonHelper.FromJson(data, out userData, "user"))
            {
                return false;
            }
            mUserData = userData;

            UserBadges badges = null;
            // Badges are parsed by MessageGetBadge's static helper, so this reply must carry badge
            // data in the same shape that message expects.
            if (!MessageGetBadge.GetDataBadge(data, out badges))
            {
                return false;
            }
            mUserBadges = badges;

            var userTeams = new List<TeamData>();
            List<object> teamsJson = null;
            // A false from GetJsonList fails the call. A true with a null list is accepted and
            // leaves mUserTeams as an empty list.
            if (!GetJsonList(data, "user_teams", out teamsJson))
            {
                return false;
            }
            if (teamsJson != null)
            {
                foreach (object item in teamsJson)
                {
                    IDictionary json = item as IDictionary;
                    // An entry that is not a JSON object aborts parsing rather than being skipped.
                    if (json == null)
                    {
                        return false;
                    }
                    TeamData team = null;
                    if (!JsonHelper.FromJson<TeamData>(json, out team))
                    {
                        return false;
                    }
                    // Every team in this list is flagged with SetIsUser(true) before it is kept.
                    team.SetIsUser(true);
                    userTeams.Add(team);
                }
            }
            mUserTeams = userTeams;

            Dictionary<long, OwnedFootballerData> userFootballers;
            // Owned footballers come back keyed by a long id through the inherited
            // GetOwnedFootballers helper.
            if (!GetOwnedFootballers(data, out userFootballers))
            {
                return false;
            }
            mUserFootballers = userFootballers;

            var userFormations = new List<int>();
            List<object> formationsJson = null;
            if (!GetJsonList(data, "user_formations", out formationsJson))
            {
                return false;
            }
            if (formationsJson != null)
            {
                foreach (object item in formationsJson)
                {
                    IDictionary json = item as IDictionary;
                    if (json == null)
                    {
                        return false;
                    }
                    // Only formation_id is kept from each entry. For example, entries
                    // [{formation_id: 3}, {formation_id: 7}] give mUserFormations = [3, 7]. The -1
                    // start value is either overwritten or the call fails, so it never reaches the
                    // list.
                    int formationId = -1;
                    if (!GetJsonValue(json, "formation_id", out formationId))
                    {
                        return false;
                    }
                    userFormations.Add(formationId);
                }
            }
            mUserFormations = userFormations;

            return true;
        }
    }

}
