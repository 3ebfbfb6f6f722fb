/*
 * Sends the rental player screen's server requests and keeps their results: the user team, the
 * helper footballer, and the friend and guild cup helper settings. Each public call records the
 * command in mCommand, sends a request with a private callback and sets m_connect. The callback
 * stores the status code and, on a valid status for the matching command, fills the read-only
 * properties, then clears m_connect. Callers poll IsConnect until it turns false, then read
 * mStatusCode and the properties. Guild settings are saved optimistically: the sent values are
 * kept and copied into the guild properties only after the server accepts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using API = Network;

namespace RentalPlayerSetting
{
    public class Messanger
    {
        private API.Command m_command;
        /// <summary>
        /// Starts as BEFORE_SEND and is overwritten by every non-null response.
        /// </summary>
        private Network.StatusCode m_statusCode;
        private bool m_connect;

        /// <summary>
        /// Set only by callbackGetUserCupHelperSetting. It keeps its previous value, null at first,
        /// when a response carries no helper list.
        /// </summary>
        private List<CupHelper> m_friendHelpers;
        private int m_friendManualMode;
        private int m_friendHelperUserId1;
        private int m_friendHelperUserId2;
        private int m_friendHelperUserId3;
        private int m_friendHelperUserId4;
        private int m_friendHelperUserId5;

        /// <summary>
        /// Guild data from callbackGetUserGuildCupHelperSetting. The helper ids and manual mode are
        /// also updated by a successful guild save.
        /// </summary>
        private Guild m_guild;
        private List<GuildHelper> m_guildHelpers;
        private int m_guildManualMode;
        private int m_guildHelperUserId1;
        private int m_guildHelperUserId2;
        private int m_guildHelperUserId3;
        private int m_guildHelperUserId4;
        private int m_guildHelperUserId5;

        private int m_rentPlayerId;


        public API.Command mCommand
        {
            get
            {
                return m_command;
            }
            private set
            {
                m_command = value;
            }
        }
        public Network.StatusCode mStatusCode
        {
            get
            {
                return m_statusCode;
            }
            private set
            {
                m_statusCode = value;
            }
        }

        public List<CupHelper> mFriendHelpers
        {
            get { return m_friendHelpers; } 
            private set { m_friendHelpers = value; } 
        }

        public int mFriendManualMode
        {
            get { return m_friendManualMode; }
            private set { m_friendManualMode = value; }
        }

        public int mFriendHelperUserId1
        {
            get { return m_friendHelperUserId1; }
            private set { m_friendHelperUserId1 = value; }

        }

        public int mFriendHelperUserId2
        {
            get { return m_friendHelperUserId2; }
            private set { m_friendHelperUserId2 = value; }
        }

        public int mFriendHelperUserId3
        {
            get { return m_friendHelperUserId3; }
            private set { m_friendHelperUserId3 = value; }
        }

        public int mFriendHelperUserId4
        {
            get { return m_friendHelperUserId4; }
            private set { m_friendHelperUserId4 = value; }
        }

        public int mFriendHelperUserId5
        {
            get { return m_friendHelperUserId5; }
            private set { m_friendHelperUserId5 = value; }
        }

        public Guild mGuild
        {
            get { return m_guild; }
            private set { m_guild = value; }
        }

        public List<GuildHelper> mGuildHelpers
        {
            get { return m_guildHelpers; }
            private set { m_guildHelpers = value; }
        }

        public int mGuildManualMode
        {
            get { return m_guildManualMode; }
            private set { m_guildManualMode = value; }
        }

        public int mGuildHelperUserId1
        {
            get { return m_guildHelperUserId1; }
            private set { m_guildHelperUserId1 = value; }

        }

        public int mGuildHelperUserId2
        {
            get { return m_guildHelperUserId2; }
            private set { m_guildHelperUserId2 = value; }
        }

        public int mGuildHelperUserId3
        {
            get { return m_guildHelperUserId3; }
            private set { m_guildHelperUserId3 = value; }
        }

        public int mGuildHelperUserId4
        {
            get { return m_guildHelperUserId4; }
            private set { m_guildHelperUserId4 = value; }
        }

        public int mGuildHelperUserId5
        {
            get { return m_guildHelperUserId5; }
            private set { m_guildHelperUserId5 = value; }
        }

        public int mRentPlayerId
        {
            get { return m_rentPlayerId; }
            private set { m_rentPlayerId = value; }
        }

        /// <summary>
        /// Values sent by the last SaveUserGuildCupHelperSetting, held until its callback confirms
        /// them.
        /// </summary>
        private int m_manual_mode = 0;
        private int m_helper_user_id_1 = 0;
        private int m_helper_user_id_2 = 0;
        private int m_helper_user_id_3 = 0;
        private int m_helper_user_id_4 = 0;
        private int m_helper_user_id_5 = 0;

        private static Dialog.Callback evv = null;

        public Messanger()
        {
            mStatusCode = Network.StatusCode.BEFORE_SEND;
            m_connect = false;
        }

        /// <summary>
        /// An error dialog on screen forces m_connect to false, so callers stop waiting on a
        /// request whose callback returned early on error.
        /// </summary>
        public bool IsConnect()
        {
            // 通信エラー中は動かない
            if (m_connect && DialogManager.mInstance.IsExistErrorDialog)
            {
                m_connect = false; 
            }
            return m_connect;
        }

        #region getUserTeam

        public void GetUserTeam()
        {
            this.m_command = API.Command.GET_USER_TEAM;
            // m_connect is set after SendRequest; a callback run before this line returns would
            // have its cleared flag overwritten with true.
            new Network.MessageGetUserTeam(callbackGetUserTeam).SendRequest();
            m_connect = true;
        }

        private bool callbackGetUserTeam(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.GET_USER_TEAM)
            {
                // The cast is made only after checking the command, so the message is the matching
                // type.
                Network.MessageGetUserTeam messageSucceed = (Network.MessageGetUserTeam)message;

                if (message.statusCodeValid)
                {
                    // Owned footballers are updated before team data, and both are updated before
                    // the edit team reloads and takes the entry cup type and schedule value from
                    // the response.
                    GameStateManager.mOwnedFootballerData.UpdateData(messageSucceed.mUserFootballers);
                    GameStateManager.UpdateTeamData(messageSucceed.mUserTeams);

                    EditTeamData editTeamData = TeamManager.mInstance.mEditTeam;
                    if (editTeamData != null)
                    {
                        editTeamData.Reload();

                        editTeamData.mEntryCupType = messageSucceed.mCupType;
                        editTeamData.mEntryScheduleValue = messageSucceed.mTargetScheduleValue;

                        TeamManager.mInstance.AddPlayerReserves(messageSucceed.mUserFootballers.Values.ToList());
                    }
                    result = true;
                }
                else
                {
                    // On an invalid status this returns before m_connect is cleared and hands
                    // error handling to CallBackErrorDialog. IsConnect then turns false once the
                    // error dialog exists.
                    message.onDetailedError = this.CallBackErrorDialog;
                    return false;
                }
            }

            // Also reached when the command does not match; the result stays false.
            m_connect = false;

            return result;
        }

        #endregion

        #region saveUserCupHelperFootballer

        public void SaveUserCupHelperFootballer(int pc_footballer_id)
        {
            this.m_command = API.Command.SAVE_USER_CUP_HELPER_FOOTBALLER;
            new Network.MessageSaveUserCupHelperFootballer(pc_footballer_id, callbackSaveUserCupHelperFootballer).SendRequest();
            m_connect = true;
        }

        private bool callbackSaveUserCupHelperFootballer(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                // A null message returns without clearing m_connect; the same applies to every
                // callback here.
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.SAVE_USER_CUP_HELPER_FOOTBALLER)
            {
                if (message.statusCodeValid)
                {
                    result = true;
                }
            }

            m_connect = false;

            return result;
        }

        #endregion


        #region getUserCupHelperSetting

        public void GetUserCupHelperSetting()
        {
            this.m_command = API.Command.GET_USER_CUP_HELPER_SETTING;
            new Network.MessageGetUserCupHelperSetting(callbackGetUserCupHelperSetting).SendRequest();
            m_connect = true;
        }

        private bool callbackGetUserCupHelperSetting(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.GET_USER_CUP_HELPER_SETTING)
            {
                Network.MessageGetUserCupHelperSetting messageSucceed = (Network.MessageGetUserCupHelperSetting)message;

                if (message.statusCodeValid)
                {
                    mFriendManualMode = messageSucceed.mManualMode;
                    mFriendHelperUserId1 = messageSucceed.mCupHelperUserId1;
                    mFriendHelperUserId2 = messageSucceed.mCupHelperUserId2;
                    mFriendHelperUserId3 = messageSucceed.mCupHelperUserId3;
                    mFriendHelperUserId4 = messageSucceed.mCupHelperUserId4;
                    mFriendHelperUserId5 = messageSucceed.mCupHelperUserId5;
                    if (messageSucceed.mHelpers != null)
                    {
                        mFriendHelpers = messageSucceed.mHelpers;
                        // The response's own list is stored and sorted in place with
                        // CupHelperPlayedAtSort.
                        mFriendHelpers.Sort(new CupHelperPlayedAtSort());
                    }
                    result = true;
                }

            }
            
            m_connect = false;

            return result;
        }

        #endregion

        #region saveUserCupHelperSetting

        /// <summary>
        /// Only sends the values; unlike the guild save, the friend properties are not updated on
        /// success.
        /// </summary>
        public void SaveUserCupHelperSetting(int manual_mode, int user_id_1, int user_id_2, int user_id_3, int user_id_4, int user_id_5)
        {
            this.m_command = API.Command.SAVE_USER_CUP_HELPER_SETTING;
            new Network.MessageSaveUserCupHelperSetting(callbackSaveUserCupHelperSetting,
                manual_mode, user_id_1, user_id_2, user_id_3, user_id_4, user_id_5).SendRequest();
            m_connect = true;
        }

        private bool callbackSaveUserCupHelperSetting(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.SAVE_USER_CUP_HELPER_SETTING)
            {
                if (message.statusCodeValid)
                {
                    result = true;
                }
            }

            m_connect = false;

            return result;
        }

        #endregion

        #region getUserGuildCupHelperSetting

        public void GetUserGuildCupHelperSetting()
        {
            this.m_command = API.Command.GET_USER_GUILD_CUP_HELPER_SETTING;
            new Network.MessageGetUserGuildCupHelperSetting(callbackGetUserGuildCupHelperSetting).SendRequest();
            m_connect = true;
        }

        private bool callbackGetUserGuildCupHelperSetting(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.GET_USER_GUILD_CUP_HELPER_SETTING)
            {
                Network.MessageGetUserGuildCupHelperSetting messageSucceed = (Network.MessageGetUserGuildCupHelperSetting)message;

                if (message.statusCodeValid)
                {
                    mGuildManualMode = messageSucceed.mManualMode;
                    mGuildHelperUserId1 = messageSucceed.mCupHelperUserId1;
                    mGuildHelperUserId2 = messageSucceed.mCupHelperUserId2;
                    mGuildHelperUserId3 = messageSucceed.mCupHelperUserId3;
                    mGuildHelperUserId4 = messageSucceed.mCupHelperUserId4;
                    mGuildHelperUserId5 = messageSucceed.mCupHelperUserId5;
                    if (messageSucceed.mHelpers != null)
                    {
                        mGuildHelpers = messageSucceed.mHelpers;
                        mGuildHelpers.Sort(new GuildHelperPlayedAtSort());
                    }
                    mGuild = messageSucceed.mGuild;
                    result = true;
                }
                else if (message.statusCode == Network.StatusCode.GUILD_NOT_BELONG)
                {
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_HELPER_D_GUILDHELPER5"),
                        BaseDialog.ButtonType.Ok, RentalPlayer.CallBackDialogCommon);
                    result = true;
                }
            }
            
            m_connect = false;

            return result;
        }

        #endregion

        #region saveUserGuildCupHelperSetting

        /// <summary>
        /// The values are kept before sending so that the callback can apply them on success.
        /// </summary>
        public void SaveUserGuildCupHelperSetting(int manual_mode, int user_id_1, int user_id_2, int user_id_3, int user_id_4, int user_id_5)
        {
            this.m_command = API.Command.SAVE_USER_GUILD_CUP_HELPER_SETTING;

            this.m_manual_mode = manual_mode;
            this.m_helper_user_id_1 = user_id_1;
            this.m_helper_user_id_2 = user_id_2;
            this.m_helper_user_id_3 = user_id_3;
            this.m_helper_user_id_4 = user_id_4;
            this.m_helper_user_id_5 = user_id_5;

            new Network.MessageSaveUserGuildCupHelperSetting(callbackSaveUserGuildCupHelperSetting,
                manual_mode, user_id_1, user_id_2, user_id_3, user_id_4, user_id_5).SendRequest();
            m_connect = true;
        }

        private bool callbackSaveUserGuildCupHelperSetting(Network.Message message)
        {
            bool result = false;
            if (message == null)
            {
                return result;
            }

            mStatusCode = message.statusCode;

            if (message.command == API.Command.SAVE_USER_GUILD_CUP_HELPER_SETTING)
            {
                if (message.statusCodeValid)
                {
                    // Mirrors the saved values into the guild properties without re-fetching them
                    // from the server.
                    mGuildManualMode = m_manual_mode;
                    mGuildHelperUserId1 = m_helper_user_id_1;
                    mGuildHelperUserId2 = m_helper_user_id_2;
                    mGuildHelperUserId3 = m_helper_user_id_3;
                    mGuildHelperUserId4 = m_helper_user_id_4;
                    mGuildHelperUserId5 = m_helper_user_id_5;

                    result = true;
                }
            }

            m_connect = false;

            return result;
        }
        #endregion





        /// <summary>
        /// Returns the user to the title for UNKNOWN_ERROR, USER_NOT_FOUND and USER_CLUB_NOT_FOUND.
        /// It returns true for every code, including those it ignores.
        /// </summary>
        public bool CallBackErrorDialog(Network.Message message, Network.StatusCode code)
        {
            switch (code)
            {
                case Network.StatusCode.UNKNOWN_ERROR:
                case Network.StatusCode.USER_NOT_FOUND:
                case Network.StatusCode.USER_CLUB_NOT_FOUND:
                    {
                        GameStateManager.GotoTitle(false, false);
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

    }
}
