/*
 * Wraps the guild cup network requests and caches what their replies return. Each public request
 * method records the command in mCommand, sends a Network message bound to a callback, and sets
 * m_connect. That callback stores the status code, copies non-null reply parts into the
 * private-set properties, and turns chosen error codes into a bool result, some of them after
 * opening an error dialog. mCurrentGuildCupScheduleId from GetGuildCupInfo drives the day number
 * that the opponent, rematch and change requests send. The rest of the class derives the schedule
 * day, interval state, match count, point totals and time limits from the cached results and
 * GuildCupSchedulesData.
 */
using System;
using System.Collections.Generic;
using Network;
using MessageCommand = Network.Command;

namespace UnionCup
{
	/// <summary>
	/// Each request sets m_connect true right after Send, and each callback except the null-message
	/// branches sets it back to false, so IsConnect reports whether a reply is still outstanding.
	/// </summary>
	public class Messanger
	{
		/// <summary>
		/// Holds the command of the last request sent. Each callback checks message.id against its
		/// own command, not against this field.
		/// </summary>
		private MessageCommand m_command;
		private Network.StatusCode m_statusCode;
		private bool m_masterDownload;
		/// <summary>
		/// Pending-reply flag read through IsConnect. It is never cleared by init.
		/// </summary>
		private bool m_connect;
		/// <summary>
		/// Set to true by the callbacks that handle GUILD_NOT_BELONG. It is reset only by init or
		/// by the public setter.
		/// </summary>
		private bool m_notBelong;

		private Guild m_guild;
		private int m_guildInvitingCount;
		private UserGuildCupResult m_currentUserGuildCupResult;
		/// <summary>
		/// Written only by the mCurrentUserGuildCupResult setter, which moves the old current value
		/// here before replacing it.
		/// </summary>
		private UserGuildCupResult m_prevUserGuildCupResult;
		private GuildCupResult m_currentGuildCupResult;
		private FinishedGuildCupResult m_finishedGuildCupResult;
		private Nullable<int> m_currentGuildCupScheduleId;
		private List<int> m_pastGuildCupScheduleIds;
		private Opponent m_opponent;
		private Nullable<int> m_opponentGuildRanking;
		private Nullable<int> m_opponentTodayPoint;
		private Nullable<int> m_opponentWeekMaxPoint;
		private Nullable<int> m_opponentWeekMaxGetDay;
		private Nullable<int> m_opponentWeekTotalPoint;
		private List<GuildHelper> m_helpers;
		private FieldGuildUniformItems m_opponentFieldGuildUniformItems;
		private KeeperGuildUniformItems m_opponentKeeperGuildUniformItems;
		private FieldGuildUniformItems m_fieldGuildUniformItems;
		private KeeperGuildUniformItems m_keeperGuildUniformItems;
		/// <summary>
		/// Taken from the opponent reply and sent again with ChangeGuildCupMatchOpponent.
		/// </summary>
		private string m_transactionKey;
		private List<OwnedFootballerData> m_userFootballers;
		private List<GetItem> m_getItems;
		private List<WeekTotalPointAward> m_weekTotalPointAwards;
		private ResultGetPoint m_resultGetPoint;
		private List<GuildRanking> m_guildRankings;
		private GuildCupResult m_guildCupResult;
		private GuildCupMember m_mineGuildCupMember;
		/// <summary>
		/// Snapshot of the user's guild_point, taken just before an opponent change is sent, so
		/// callers can compare it with the value after the reply.
		/// </summary>
		private int m_preUnionPenant;
		/// <summary>
		/// Schedule id passed to the last GetGuildCupRanks call. It is kept even when that request
		/// fails.
		/// </summary>
		private int m_rankingGuildCupScheduleId;

		/// <summary>
		/// Optional continuation for the change, ranks and results callbacks. Only
		/// ChangeGuildCupMatchOpponent and GetGuildCupResults assign it.
		/// </summary>
		public MessageAfter mMessageAfter;

		#region method of case Message
		/// <summary>
		/// Starts in BEFORE_SEND with no reply pending, and every cached reply field is cleared
		/// through init.
		/// </summary>
		public Messanger()
		{
			mStatusCode = Network.StatusCode.BEFORE_SEND;
			m_connect = false;
			init();
		}

		public MessageCommand mCommand { get { return m_command; } private set { m_command = value; } }
		public Network.StatusCode mStatusCode { get { return m_statusCode; } private set { m_statusCode = value; } }
		public bool mMasterDownload { get { return m_masterDownload; } private set { m_masterDownload = value; } }
		public bool mNotBelong { get { return m_notBelong; } set { m_notBelong = value; } }

		public Guild mGuild { get { return m_guild; } private set { m_guild = value; } }
		public int mGuildInvitingCount { get { return m_guildInvitingCount; } private set { m_guildInvitingCount = value; } }
		/// <summary>
		/// Every assignment, including the null set by init and the copies from replies, shifts the
		/// old value into the previous slot. For example, after replies A and then B, current is B
		/// and previous is A. GetPrevGetPoint reads that previous slot.
		/// </summary>
		public UserGuildCupResult mCurrentUserGuildCupResult { get { return m_currentUserGuildCupResult; } private set { m_prevUserGuildCupResult = m_currentUserGuildCupResult; m_currentUserGuildCupResult = value; } }
		public UserGuildCupResult mPrevUserGuildCupResult { get { return m_prevUserGuildCupResult; } private set { m_prevUserGuildCupResult = value; } }
		public GuildCupResult mCurrentGuildCupResult { get { return m_currentGuildCupResult; } private set { m_currentGuildCupResult = value; } }
		public FinishedGuildCupResult mFinishedGuildCupResult { get { return m_finishedGuildCupResult; } private set { m_finishedGuildCupResult = value; } }
		public Nullable<int> mCurrentGuildCupScheduleId { get { return m_currentGuildCupScheduleId; } private set { m_currentGuildCupScheduleId = value; } }
		public List<int> mPastGuildCupScheduleIds { get { return m_pastGuildCupScheduleIds; } private set { m_pastGuildCupScheduleIds = value; } }
		public Opponent mOpponent { get { return m_opponent; } private set { m_opponent = value; } }
		public Nullable<int> mOpponentGuildRanking { get { return m_opponentGuildRanking; } private set { m_opponentGuildRanking = value; } }
		public Nullable<int> mOpponentTodayPoint { get { return m_opponentTodayPoint; } private set { m_opponentTodayPoint = value; } }
		public Nullable<int> mOpponentWeekMaxPoint { get { return m_opponentWeekMaxPoint; } private set { m_opponentWeekMaxPoint = value; } }
		public Nullable<int> mOpponentWeekMaxGetDay { get { return m_opponentWeekMaxGetDay; } private set { m_opponentWeekMaxGetDay = value; } }
		public Nullable<int> mOpponentWeekTotalPoint { get { return m_opponentWeekTotalPoint; } private set { m_opponentWeekTotalPoint = value; } }
		public List<GuildHelper> mHelpers { get { return m_helpers; } private set { m_helpers = value; } }
		public FieldGuildUniformItems mOpponentFieldGuildUniformItems { get { return m_opponentFieldGuildUniformItems; } private set { m_opponentFieldGuildUniformItems = value; } }
		public KeeperGuildUniformItems mOpponentKeeperGuildUniformItems { get { return m_opponentKeeperGuildUniformItems; } private set { m_opponentKeeperGuildUniformItems = value; } }
		public FieldGuildUniformItems mFieldGuildUniformItems { get { return m_fieldGuildUniformItems; } private set { m_fieldGuildUniformItems = value; } }
		public KeeperGuildUniformItems mKeeperGuildUniformItems { get { return m_keeperGuildUniformItems; } private set { m_keeperGuildUniformItems = value; } }
		public string mTransactionKey { get { return m_transactionKey; } private set { m_transactionKey = value; } }
		public List<OwnedFootballerData> mUserFootballers { get { return m_userFootballers; } private set { m_userFootballers = value; } }
		public List<GetItem> mGetItems { get { return m_getItems; } private set { m_getItems = value; } }
		public List<WeekTotalPointAward> mWeekTotalPointAwards { get { return m_weekTotalPointAwards; } private set { m_weekTotalPointAwards = value; } }
		public ResultGetPoint mResultGetPoint { get { return m_resultGetPoint; } private set { m_resultGetPoint = value; } }
		/// <summary>
		/// Unlike most properties here, this setter is public, so callers may replace or clear the
		/// rankings list directly.
		/// </summary>
		public List<GuildRanking> mGuildRankings { get { return m_guildRankings; } set { m_guildRankings = value; } }
		public GuildCupResult mGuildCupResult { get { return m_guildCupResult; } private set { m_guildCupResult = value; } }
		public GuildCupMember mMineGuildCupMember { get { return m_mineGuildCupMember; } private set { m_mineGuildCupMember = value; } }
		public int mPreUnionPenant { get { return m_preUnionPenant; } private set { m_preUnionPenant = value; } }
		public int mRankingGuildCupScheduleId { get { return m_rankingGuildCupScheduleId; } private set { m_rankingGuildCupScheduleId = value; } }

		/// <summary>
		/// If an error dialog is showing while a reply is pending, the flag is dropped here.
		/// Callers that poll this method then stop waiting even if no callback ran.
		/// </summary>
		public bool IsConnect()
		{
			if(m_connect == true && DialogManager.mInstance.IsExistErrorDialog == true) { m_connect = false; }
			return m_connect;
		}
		
		//取得
		public void GetGuild(Nullable<int> guild_id = null)
		{
			// With no guild_id, init wipes every cached reply first. With an id, the cached data
			// stays until the reply overwrites parts of it.
			mCommand = MessageCommand.GET_GUILD;

			if(guild_id == null) { init(); }
			// The master check list stored at that index of SceneDefine.m_MasterCheckList goes out
			// with the request.
			List<string> checkList = SceneDefine.m_MasterCheckList[95];
			new Network.MessageGetGuild(callbackGetGuild, guild_id, checkList).Send();
			m_connect = true;
		}
		/// <summary>
		/// Returns true on success or on GUILD_NOT_BELONG, and false for any other failure. A null
		/// message returns false before m_connect is reset.
		/// </summary>
		private bool callbackGetGuild(Network.Message message)
		{
			bool ret = false;

			if(message == null) { return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD)
			{
				Network.MessageGetGuild msg = (Network.MessageGetGuild)message;
				if(message.mSuccess == true)
				{
					// A reply without a guild keeps the previously cached guild. The inviting
					// count is always overwritten.
					if(msg.mGuild != null) { mGuild = msg.mGuild; }
					mGuildInvitingCount		= msg.mGuildInvitingCount;
					ret = true;

					//Master更新
					if(msg.mVersionsList != null)
					{
						// A versions list triggers a master data setup. AddNetworkAccess is
						// balanced later by SubNetworkAccess in MasterDownload, which
						// mMasterDownload gates.
						GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList);
						DialogManager.mInstance.AddNetworkAccess();
						mMasterDownload = true;
					}
				}
				else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG)
				{
					mNotBelong = true;
					ret = true;
				}
			}
			m_connect = false;
			return ret;
		}

		//サトルゲーム情報取得
		public void GetGuildCupInfo()
		{
			// Replies go to callbackGetGuildCupInfo, which fills the cached guild, results and
			// schedule id.
			mCommand = MessageCommand.GET_GUILD_CUP_INFO;

			new Network.MessageGetGuildCupInfo(callbackGetGuildCupInfo).Send();
			m_connect = true;
		}
		/// <summary>
		/// The reply goes to the caller's callback instead of callbackGetGuildCupInfo. The guild
		/// and finished result are cleared first, so they stay null unless that callback fills them
		/// in.
		/// </summary>
		public void GetGuildCupInfo(MessageBase.Callback callback)
		{
			mCommand = MessageCommand.GET_GUILD_CUP_INFO;
			mGuild = null;
			mFinishedGuildCupResult = null;

			new Network.MessageGetGuildCupInfo(new A.ap.Callback(callback)).Send();
			m_connect = true;
		}

		/// <summary>
		/// This callback is public, so it can also be passed as the callback of the overload above.
		/// </summary>
		public bool callbackGetGuildCupInfo(MessageBase message)
		{
			bool ret = false;

			if(message == null) { return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD_CUP_INFO)
			{
				Network.MessageGetGuildCupInfo msg = (Network.MessageGetGuildCupInfo)message;
				// On success, each non-null reply part overwrites its cache. The schedule id is
				// copied as sent, even when null, and later requests then treat it as 0, which
				// GetGuildCupDay maps to day 1.
				if(message.mSuccess == true)
				{
					// ギルド
					if(msg.mGuild != null) { mGuild = msg.mGuild; }

					// 自分のギルドサトル戦履歴
					if(msg.mCurrentUserGuildCupResult != null)
					{
						// The result must be stored before GetMatchCount runs, because that method
						// reads mCurrentUserGuildCupResult. Its return value is not used here.
						mCurrentUserGuildCupResult = msg.mCurrentUserGuildCupResult;
						GetMatchCount();
					}

					// 今回のギルドサトル戦履歴
					if(msg.mCurrentGuildCupResult != null)
					{
						mCurrentGuildCupResult = msg.mCurrentGuildCupResult;
						// SearchMineGuildCupMember scans mCurrentGuildCupResult, so the assignment
						// has to come first.
						SearchMineGuildCupMember();
					}

					// 前回のギルドサトル戦結果
					if(msg.mFinishedGuildCupResult != null) { mFinishedGuildCupResult = msg.mFinishedGuildCupResult; }

					// 開催スケジュールＩＤ
					mCurrentGuildCupScheduleId = msg.mCurrentGuildCupScheduleId;

					ret = true;
				} else {
					// ギルドが未加盟か
					if(msg.mGuild != null) { mGuild = msg.mGuild; }

					// ギルドサトル戦が退会する前の結果か
					if(msg.mFinishedGuildCupResult != null) { mFinishedGuildCupResult = msg.mFinishedGuildCupResult; }

					// GUILD_NOT_BELONG clears the guild even if the failed reply carried one.
					// GUILD_CUP_NOT_JOIN counts as handled, and any other failure code returns
					// false.
					if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
						mGuild = null;
						mNotBelong = true;
						ret = true;
					} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
						ret = true;
					}
				}
			}
			m_connect = false;
			return ret;
		}

		//サトル対戦相手情報取得
		public void GetGuildCupMatchOpponent()
		{
			mCommand = MessageCommand.GET_GUILD_CUP_MATCH_OPPONENT;

			// With no schedule id the fallback is 0, which GetGuildCupDay maps to day 1 without
			// looking up a schedule.
			int schedule_id = mCurrentGuildCupScheduleId ?? 0;

			int day			= GetGuildCupDay(schedule_id);

			new Network.MessageGetGuildCupMatchOpponent(callbackGetGuildCupMatchOpponent, day).Send();
			m_connect = true;
		}
		/// <summary>
		/// NOT_BELONG, NOT_JOIN and DAY_NOT_MATCH each open their dialog and return true. NOT_OPEN
		/// and UPPER_LIMIT_TODAY_MATCH return false with no dialog, the same as any unlisted code.
		/// </summary>
		private bool callbackGetGuildCupMatchOpponent(MessageBase message)
		{
			bool ret = false;

			if(message == null) { return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD_CUP_MATCH_OPPONENT)
			{
				Network.MessageGetGuildCupMatchOpponent msg = (Network.MessageGetGuildCupMatchOpponent)message;
				if(message.mSuccess == true)
				{
					if(msg.mOpponent != null) { mOpponent = msg.mOpponent; }
					mOpponentGuildRanking			= msg.mOpponentGuildRanking;
					mOpponentWeekMaxPoint			= msg.mOpponentWeekMaxPoint;
					// The cached key is kept when the reply has none. The logger is given the
					// reply's key directly, null or not.
					if(msg.mTransactionKey != null) { mTransactionKey = msg.mTransactionKey; }
					Logger l_Logger = Logger.GetInstance();
					l_Logger.SetTransactionKey(msg.mTransactionKey);
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
					OpenGuildNotBelongErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
					OpenNotJoinErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_OPEN) {
					ret = false;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_DAY_NOT_MATCH) {
					OpenDayNotMatchErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_UPPER_LIMIT_TODAY_MATCH) {
					ret = false;
				}
			}
			m_connect = false;
			return ret;
		}

		//ヘルパー繋がり情報取得
		private bool callbackGetGuildCupHelpers(MessageBase message)
		{
			bool ret = false;

			if(message == null) { return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD_CUP_HELPERS)
			{
				Network.MessageGetGuildCupHelpers msg = (Network.MessageGetGuildCupHelpers)message;
				if(message.mSuccess == true)
				{
					if(msg.mHelpers != null) { mHelpers = msg.mHelpers; }
					if(msg.mOpponentFieldGuildUniformItems != null) { mOpponentFieldGuildUniformItems = msg.mOpponentFieldGuildUniformItems; }
					if(msg.mOpponentKeeperGuildUniformItems != null) { mOpponentKeeperGuildUniformItems = msg.mOpponentKeeperGuildUniformItems; }
					if(msg.mOpponentKeeperGuildUniformItems != null) { mOpponentKeeperGuildUniformItems = msg.mOpponentKeeperGuildUniformItems; }
					if(msg.mFieldGuildUniformItems != null) { mFieldGuildUniformItems = msg.mFieldGuildUniformItems; }
					if(msg.mKeeperGuildUniformItems != null) { mKeeperGuildUniformItems = msg.mKeeperGuildUniformItems; }
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
					mNotBelong = true;
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
					ret = true;
				}
			}
			m_connect = false;
			return ret;
		}

		//復讐チケット使用
		public void UseRematchGuildCup()
		{
			mCommand = MessageCommand.USE_REMATCH_GUILD_CUP;

			// The day is computed from the cached schedule the same way as for the opponent
			// request, so GetGuildCupInfo should have run first.
			int schedule_id = mCurrentGuildCupScheduleId ?? 0;

			int day			= GetGuildCupDay(schedule_id);

			new Network.MessageUseRematchGuildCup(callbackUseRematchGuildCup, day).Send();
			m_connect = true;
		}
		/// <summary>
		/// Most failure codes open their matching dialog and return true. NOT_USE_REVENGE_TICKET
		/// returns false, and NOT_ENOUGH_REVENGE_TICKET returns true with no dialog, so the caller
		/// decides how to report it.
		/// </summary>
		private bool callbackUseRematchGuildCup(MessageBase message)
		{
			bool ret = false;

			if(message == null) { return false; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.USE_REMATCH_GUILD_CUP)
			{
				Network.MessageUseRematchGuildCup msg = (Network.MessageUseRematchGuildCup)message;
				if(message.mSuccess == true)
				{
					// On success the user and guild results are refreshed in the same order as in
					// callbackGetGuildCupInfo, so the match count and the user's own member entry
					// follow the new data.
					if(msg.mCurrentUserGuildCupResult != null)
					{
						mCurrentUserGuildCupResult = msg.mCurrentUserGuildCupResult;
						GetMatchCount();
					}

					if(msg.mCurrentGuildCupResult != null)
					{
						mCurrentGuildCupResult = msg.mCurrentGuildCupResult;
						SearchMineGuildCupMember();
					}

					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
					OpenGuildNotBelongErrorDialog();
					mNotBelong = true;
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
					OpenNotJoinErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_OPEN) {
					OpenCupNotOpenErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_DAY_NOT_MATCH) {
					OpenDayNotMatchErrorDialog();
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_USE_REVENGE_TICKET) {
					ret = false;
				} else if(message.mStatusCode == Network.StatusCode.NOT_ENOUGH_REVENGE_TICKET) {
					ret = true;
				}
			}
			m_connect = false;
			return ret;
		}

		//対戦相手変更
		public void ChangeGuildCupMatchOpponent(MessageAfter after = null)
		{
			mCommand = MessageCommand.CHANGE_GUILD_CUP_MATCH_OPPONENT;
			// The continuation is stored in a shared field, so a later request that assigns it
			// replaces this one before its reply arrives.
			mMessageAfter = after;

			// The guild_point is captured before sending, so mPreUnionPenant keeps the pre-change
			// value.
			mPreUnionPenant = GameStateManager.mUserData.mValue.guild_point;

			int schedule_id = mCurrentGuildCupScheduleId ?? 0;

			int day			= GetGuildCupDay(schedule_id);

			// Sends the transaction key obtained from the last opponent fetch, which may be null
			// if no fetch succeeded.
			new Network.MessageChangeGuildCupMatchOpponent(callbackChangeGuildCupMatchOpponent, day, mTransactionKey).Send();
			m_connect = true;
		}
		private bool callbackChangeGuildCupMatchOpponent(MessageBase message)
		{
			bool ret = false;

			// Even a null message reaches the continuation, with false.
			if(message == null) { if(mMessageAfter != null) { mMessageAfter(ret); } return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.CHANGE_GUILD_CUP_MATCH_OPPONENT)
			{
				Network.MessageChangeGuildCupMatchOpponent msg = (Network.MessageChangeGuildCupMatchOpponent)message;
				if(message.mSuccess == true)
				{
					if(msg.mOpponent != null) { mOpponent = msg.mOpponent; }
					mOpponentGuildRanking			= msg.mOpponentGuildRanking;
					mOpponentWeekMaxPoint			= msg.mOpponentWeekMaxPoint;
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
					mNotBelong = true;
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
					ret = true;
				}
			}
			m_connect = false;

			// The continuation runs after m_connect is cleared, so it sees no pending reply. Its
			// return value is ignored here.
			if(mMessageAfter != null) { mMessageAfter(ret); }

			return ret;
		}

		//ギルドサトル順位表取得
		public void GetGuildCupRanks(int schedule_id)
		{
			mCommand = MessageCommand.GET_GUILD_CUP_RANKS;
			// The schedule id is recorded and the old rankings are cleared before sending, so
			// mGuildRankings stays null until a successful reply carries a list.
			mRankingGuildCupScheduleId = schedule_id;
			mGuildRankings = null;

			// This method does not assign mMessageAfter, so the callback invokes whichever
			// continuation the last change or results request left.
			new Network.MessageGetGuildCupRanks(callbackGetGuildCupRanks, schedule_id).Send();
			m_connect = true;
		}
		/// <summary>
		/// SCHEDULE_NOT_FOUND, NOT_BELONG and RANKING_NOT_FOUND all count as handled. A
		/// continuation's return value replaces the result.
		/// </summary>
		private bool callbackGetGuildCupRanks(MessageBase message)
		{
			bool ret = false;

			if(message == null) { if(mMessageAfter != null) { mMessageAfter(ret); } return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD_CUP_RANKS)
			{
				Network.MessageGetGuildCupRanks msg = (Network.MessageGetGuildCupRanks)message;
				if(message.mSuccess == true)
				{
					if(msg.mGuildRankings != null) { mGuildRankings = msg.mGuildRankings; }
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_SCHEDULE_NOT_FOUND) {
					//開催前のダウンロードチェックをしていないため、どうしても通ってしまう
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
					mNotBelong = true;
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_RANKING_NOT_FOUND) {
					ret = true;
				}
			}
			m_connect = false;

			if(mMessageAfter != null) { ret = mMessageAfter(ret); }

			return ret;
		}

		//ギルドサトル戦勝敗表取得
		public void GetGuildCupResults(int guild_id, int schedule_id, MessageAfter after = null)
		{
			mCommand = MessageCommand.GET_GUILD_CUP_RESULTS;
			// Passing null clears any earlier continuation, so the callback then returns its own
			// result.
			mMessageAfter = after;

			new Network.MessageGetGuildCupResults(callbackGetGuildCupResults, guild_id, schedule_id).Send();
			m_connect = true;
		}
		/// <summary>
		/// On success the cached result is replaced only when the reply has one. SCHEDULE_NOT_FOUND
		/// counts as handled, and a null message returns false without running the continuation.
		/// </summary>
		private bool callbackGetGuildCupResults(MessageBase message)
		{
			bool ret = false;

			if(message == null) { return ret; }
			mStatusCode = message.mStatusCode;
			if(message.id == MessageCommand.GET_GUILD_CUP_RESULTS)
			{
				Network.MessageGetGuildCupResults msg = (Network.MessageGetGuildCupResults)message;
				if(message.mSuccess == true)
				{
					if(msg.mGuildCupResult != null) { mGuildCupResult = msg.mGuildCupResult; }
					ret = true;
				} else if(message.mStatusCode == Network.StatusCode.GUILD_CUP_SCHEDULE_NOT_FOUND) {
					//開催前のダウンロードチェックをしていないため、どうしても通ってしまう
					ret = true;
				}
			}
			m_connect = false;

			// When set, the continuation decides the final return value, for example turning a
			// true into false.
			if(mMessageAfter != null) { ret = mMessageAfter(ret); }

			return ret;
		}
		#endregion

		/// <summary>
		/// Clears the reply caches and the not-belong flag. It leaves the command, status code,
		/// pending flag, master-download flag, previous user result, penant snapshot, ranking
		/// schedule id and continuation untouched.
		/// </summary>
		private void init()
		{
			// 有効なデータ
			mNotBelong = false;

			// メンバー変数
			mGuild = null;
			mGuildInvitingCount = 0;
			// Going through the property, this null assignment moves the current user result into
			// mPrevUserGuildCupResult instead of discarding it.
			mCurrentUserGuildCupResult = null;
			mCurrentGuildCupResult = null;
			mFinishedGuildCupResult = null;
			mCurrentGuildCupScheduleId = null;
			mPastGuildCupScheduleIds = null;
			mOpponent = null;
			mOpponentGuildRanking = null;
			mOpponentTodayPoint = null;
			mOpponentWeekMaxPoint = null;
			mOpponentWeekMaxGetDay = null;
			mOpponentWeekTotalPoint = null;
			mHelpers = null;
			mOpponentFieldGuildUniformItems = null;
			mOpponentKeeperGuildUniformItems = null;
			mFieldGuildUniformItems = null;
			mKeeperGuildUniformItems = null;
			mTransactionKey = null;
			mUserFootballers = null;
			mGetItems = null;
			mWeekTotalPointAwards = null;
			mResultGetPoint = null;
			mGuildRankings = null;
			mGuildCupResult = null;
			mMineGuildCupMember = null;
		}



		/// <summary>
		/// Copies the finish-match reply into the caches, nulls included. The current user result
		/// shifts into the previous slot, but unlike the callbacks this method does not refresh
		/// mMineGuildCupMember.
		/// </summary>
		public void SetUnionCupResult(Network.MessageFinishGuildMatch message)
		{
			if(message == null) { return; }

			// 獲得ポイント等
			mGetItems					= message.mGuildCupGetItems;
			mWeekTotalPointAwards		= message.mGuildCupWeekTotalPointAwards;
			mResultGetPoint				= message.mGuildCupResultGetPoint;

			// 自分のギルドサトル戦履歴
			mCurrentUserGuildCupResult = message.mCurrentUserGuildCupResult;

			// 今回のギルドサトル戦履歴
			mCurrentGuildCupResult = message.mCurrentGuildCupResult;
		}

		public void ResetWeekTotalPointAwards()
		{
			// Clears only the award list, so callers can mark the awards as consumed while keeping
			// the other finish-match data.
			mWeekTotalPointAwards		= null;
		}

		/// <summary>
		/// Linear search of the member list for the logged-in user's user_id. The first match wins,
		/// and the result is null when the user, the result or the list is missing or nothing
		/// matches.
		/// </summary>
		public void SearchMineGuildCupMember()
		{
			mMineGuildCupMember = null;
			UserData l_User = GameStateManager.mUserData.mValue;
			if(l_User != null && mCurrentGuildCupResult != null && mCurrentGuildCupResult.guild_cup_members != null) {
				for(int i = 0; i < mCurrentGuildCupResult.guild_cup_members.Count; i++) {
					if(mCurrentGuildCupResult.guild_cup_members[i] != null
					&& mCurrentGuildCupResult.guild_cup_members[i].user != null
					&& mCurrentGuildCupResult.guild_cup_members[i].user.user_id == l_User.user_id) {
						mMineGuildCupMember = mCurrentGuildCupResult.guild_cup_members[i];
						break;
					}
				}
			}
		}



		/* 1日のスコアの合計 */
		public int GetTotalDailyGetPoint(DailyGetPoint point)
		{
			// Adds every non-null match slot from the 1st to the 10th, and a null point gives 0.
			// For example, a 1st slot of 30, a null 2nd and a 3rd of 20 give 50.
			int total_point = 0;
			if(point != null)
			{
				if(point.get_point_1st != null)
				{
					total_point += (int)point.get_point_1st;
				}

				if(point.get_point_2nd != null)
				{
					total_point += (int)point.get_point_2nd;
				}

				if(point.get_point_3rd != null)
				{
					total_point += (int)point.get_point_3rd;
				}

				if(point.get_point_4th != null)
				{
					total_point += (int)point.get_point_4th;
				}

				if(point.get_point_5th != null)
				{
					total_point += (int)point.get_point_5th;
				}

				if(point.get_point_6th != null)
				{
					total_point += (int)point.get_point_6th;
				}

				if(point.get_point_7th != null)
				{
					total_point += (int)point.get_point_7th;
				}

				if(point.get_point_8th != null)
				{
					total_point += (int)point.get_point_8th;
				}

				if(point.get_point_9th != null)
				{
					total_point += (int)point.get_point_9th;
				}

				if(point.get_point_10th != null)
				{
					total_point += (int)point.get_point_10th;
				}
			}
			return total_point;
		}

		/* 今日のサトル戦１０回試合して勝っても、確実に取れる最大合計ポイント */
		public int GetGuildCupTodayMaxScore()
		{
			// Picks the current user's max-point field for today's day number, and any null or
			// unmatched day gives 0. For example, on day 3 with day_3_max_point of 120 the result
			// is 120.
			int? td_max = null;

			int schedule_id = mCurrentGuildCupScheduleId ?? 0;
			GuildCupSchedulesData.DAY day = (GuildCupSchedulesData.DAY)GetGuildCupDay(schedule_id);

			switch(day)
			{
				case GuildCupSchedulesData.DAY.NONE:	td_max = null;																break;
				case GuildCupSchedulesData.DAY._1:		if(mCurrentUserGuildCupResult.day_1_max_point != null) { td_max = mCurrentUserGuildCupResult.day_1_max_point;} break;
				case GuildCupSchedulesData.DAY._2:		if(mCurrentUserGuildCupResult.day_2_max_point != null) { td_max = mCurrentUserGuildCupResult.day_2_max_point;} break;
				case GuildCupSchedulesData.DAY._3:		if(mCurrentUserGuildCupResult.day_3_max_point != null) { td_max = mCurrentUserGuildCupResult.day_3_max_point;} break;
				case GuildCupSchedulesData.DAY._4:		if(mCurrentUserGuildCupResult.day_4_max_point != null) { td_max = mCurrentUserGuildCupResult.day_4_max_point;} break;
				case GuildCupSchedulesData.DAY._5:		if(mCurrentUserGuildCupResult.day_5_max_point != null) { td_max = mCurrentUserGuildCupResult.day_5_max_point;} break;
				case GuildCupSchedulesData.DAY._6:		if(mCurrentUserGuildCupResult.day_6_max_point != null) { td_max = mCurrentUserGuildCupResult.day_6_max_point;} break;
				case GuildCupSchedulesData.DAY._7:		if(mCurrentUserGuildCupResult.day_7_max_point != null) { td_max = mCurrentUserGuildCupResult.day_7_max_point;} break;
			}

			return td_max ?? 0;
		}

		/* サトル戦何回戦目か取得する */
		public int GetGuildCupDay(int schedule_id)
		{
			// Schedule id 0 returns 1 without a master lookup. Otherwise the windows are tested in
			// order, day N and the gap before day N+1 both give N, and the first matching window
			// wins. For example, a time between day_2_end_at and day_3_start_at gives 2. A missing
			// schedule or a time outside every window gives 0.
			if(schedule_id == 0) { return 1; }

			// ギルド戦日数換算
			int day = 0;

			GuildCupSchedulesData now_data = GuildCupSchedulesDataManager.Get(schedule_id);
			if(now_data != null)
			{
				//1_0
				if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_1_start_at, now_data.day_1_end_at) == true)
				{
					day = 1;
				//1_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_1_end_at, now_data.day_2_start_at) == true) {
					day = 1;
				//2_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_2_start_at, now_data.day_2_end_at) == true) {
					day = 2;
				//2_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_2_end_at, now_data.day_3_start_at) == true) {
					day = 2;
				//3_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_3_start_at, now_data.day_3_end_at) == true) {
					day = 3;
				//3_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_3_end_at, now_data.day_4_start_at) == true) {
					day = 3;
				//4_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_4_start_at, now_data.day_4_end_at) == true) {
					day = 4;
				//4_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_4_end_at, now_data.day_5_start_at) == true) {
					day = 4;
				//5_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_5_start_at, now_data.day_5_end_at) == true) {
					day = 5;
				//5_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_5_end_at, now_data.day_6_start_at) == true) {
					day = 5;
				//6_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_6_start_at, now_data.day_6_end_at) == true) {
					day = 6;
				//6_1
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_6_end_at, now_data.day_7_start_at) == true) {
					day = 6;
				//7_0
				} else if(GameStateManager.IsWithinTheTime(now_data.time_zone_type, now_data.day_7_start_at, now_data.day_7_end_at) == true) {
					day = 7;
				}
			}

			return day;
		}

		/* サトル戦インターバル中か取得する */
		public bool GetGuildCupInterval(int schedule_id)
		{
			// ギルドサトル戦インターバル中か
			bool l_Bool = false;

			// True only in a gap between one day's end and the next day's start, and false during
			// a play day, outside every window, or for an unknown schedule. Unlike GetGuildCupDay,
			// id 0 is looked up like any other id.
			GuildCupSchedulesData l_Data = GuildCupSchedulesDataManager.Get(schedule_id);
			if(l_Data != null)
			{
				//1_0
				if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_1_start_at, l_Data.day_1_end_at) == true)
				{
					l_Bool = false;
				//1_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_1_end_at, l_Data.day_2_start_at) == true) {
					l_Bool = true;
				//2_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_2_start_at, l_Data.day_2_end_at) == true) {
					l_Bool = false;
				//2_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_2_end_at, l_Data.day_3_start_at) == true) {
					l_Bool = true;
				//3_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_3_start_at, l_Data.day_3_end_at) == true) {
					l_Bool = false;
				//3_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_3_end_at, l_Data.day_4_start_at) == true) {
					l_Bool = true;
				//4_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_4_start_at, l_Data.day_4_end_at) == true) {
					l_Bool = false;
				//4_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_4_end_at, l_Data.day_5_start_at) == true) {
					l_Bool = true;
				//5_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_5_start_at, l_Data.day_5_end_at) == true) {
					l_Bool = false;
				//5_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_5_end_at, l_Data.day_6_start_at) == true) {
					l_Bool = true;
				//6_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_6_start_at, l_Data.day_6_end_at) == true) {
					l_Bool = false;
				//6_1
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_6_end_at, l_Data.day_7_start_at) == true) {
					l_Bool = true;
				//7_0
				} else if(GameStateManager.IsWithinTheTime(l_Data.time_zone_type, l_Data.day_7_start_at, l_Data.day_7_end_at) == true) {
					l_Bool = false;
				}
			}

			return l_Bool;
		}

		/* 指定日のスコアを取る */
		private DailyGetPoint getCurrentSchedulePoints(bool prev = false, GuildCupSchedulesData.DAY _day = GuildCupSchedulesData.DAY.NONE)
		{
			// With prev set, the previous user result is read instead of the current one. Passing
			// a concrete day skips the schedule lookup, while NONE derives today's day. A null
			// result or an unmatched day gives null.
			DailyGetPoint l_point = null;

			int schedule_id = mCurrentGuildCupScheduleId ?? 0;
			GuildCupSchedulesData.DAY day = _day;
			if(_day == GuildCupSchedulesData.DAY.NONE) { day = (GuildCupSchedulesData.DAY)GetGuildCupDay(schedule_id); }

			UserGuildCupResult l_Result = prev == true ? mPrevUserGuildCupResult : mCurrentUserGuildCupResult;
			if(l_Result != null)
			{
				switch(day)
				{
					case GuildCupSchedulesData.DAY._1:		l_point = l_Result.day_1_get_points;		break;
					case GuildCupSchedulesData.DAY._2:		l_point = l_Result.day_2_get_points;		break;
					case GuildCupSchedulesData.DAY._3:		l_point = l_Result.day_3_get_points;		break;
					case GuildCupSchedulesData.DAY._4:		l_point = l_Result.day_4_get_points;		break;
					case GuildCupSchedulesData.DAY._5:		l_point = l_Result.day_5_get_points;		break;
					case GuildCupSchedulesData.DAY._6:		l_point = l_Result.day_6_get_points;		break;
					case GuildCupSchedulesData.DAY._7:		l_point = l_Result.day_7_get_points;		break;
				}
			}

			return l_point;
		}

		/* 何回戦目か */
		public int GetMatchCount()
		{
			// Reports the highest filled match slot for today, not the number of filled slots. For
			// example, only a 3rd slot gives 3, and 1st to 4th filled gives 4. No points for today
			// gives 0.
			int matchCount = 0;

			DailyGetPoint l_point = getCurrentSchedulePoints();
			if(l_point != null)
			{
				if(l_point.get_point_10th != null){ matchCount = 10; }
				else if(l_point.get_point_9th != null) { matchCount = 9; }
				else if(l_point.get_point_8th != null) { matchCount = 8; }
				else if(l_point.get_point_7th != null) { matchCount = 7; }
				else if(l_point.get_point_6th != null) { matchCount = 6; }
				else if(l_point.get_point_5th != null) { matchCount = 5; }
				else if(l_point.get_point_4th != null) { matchCount = 4; }
				else if(l_point.get_point_3rd != null) { matchCount = 3; }
				else if(l_point.get_point_2nd != null) { matchCount = 2; }
				else if(l_point.get_point_1st != null) { matchCount = 1; }
			}

			return matchCount;
		}

		/* 前日のスコア */
		public int GetPrevGetPoint(GuildCupSchedulesData.DAY _day = GuildCupSchedulesData.DAY.NONE)
		{
			// Sums the previous result's points for the given day, or for today's day when none is
			// given. The callers shift the old result into the previous slot before this is read.
			DailyGetPoint l_point = getCurrentSchedulePoints(true, _day);
			return sumOneDayScore(l_point);
		}

		/* 今日のスコア */
		public int GetCurrentGetPoint(GuildCupSchedulesData.DAY _day = GuildCupSchedulesData.DAY.NONE)
		{
			// Same sum, taken from the current user result.
			DailyGetPoint l_point = getCurrentSchedulePoints(false, _day);
			return sumOneDayScore(l_point);
		}

		/* 1日のスコアの合計 */
		private int sumOneDayScore(DailyGetPoint points)
		{
			// 和集計
			int result = 0;
			// Adds the non-null slots from the 10th down to the 1st. A null points object gives 0.
			if(points != null)
			{
				if(points.get_point_10th != null) { result += (int)points.get_point_10th; }
				if(points.get_point_9th != null) { result += (int)points.get_point_9th; }
				if(points.get_point_8th != null) { result += (int)points.get_point_8th; }
				if(points.get_point_7th != null) { result += (int)points.get_point_7th; }
				if(points.get_point_6th != null) { result += (int)points.get_point_6th; }
				if(points.get_point_5th != null) { result += (int)points.get_point_5th; }
				if(points.get_point_4th != null) { result += (int)points.get_point_4th; }
				if(points.get_point_3rd != null) { result += (int)points.get_point_3rd; }
				if(points.get_point_2nd != null) { result += (int)points.get_point_2nd; }
				if(points.get_point_1st != null) { result += (int)points.get_point_1st; }
			}

			return result;
		}

		/* 指定ギルドサトル開催スケジュールの特定日の試合可能時間 */
		public TimeSpan GetLimitTime(int schedule_id, bool last = false)
		{
			// Starts at zero, and stays zero when the schedule is missing or the day is not 1 to
			// 7. With last set, the time span comes from day 7's end. Otherwise it uses the end of
			// the day GetGuildCupDay computes, taken from IsWithinTheTime's out argument with a
			// null start.
			TimeSpan limit_time = new TimeSpan(0);

			GuildCupSchedulesData now_data = GuildCupSchedulesDataManager.Get(schedule_id);
			if(now_data != null)
			{
				if(last == true) {
					GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_7_end_at, out limit_time);
				} else {
					switch((GuildCupSchedulesData.DAY)GetGuildCupDay(schedule_id))
					{
						case GuildCupSchedulesData.DAY._1:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_1_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._2:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_2_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._3:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_3_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._4:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_4_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._5:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_5_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._6:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_6_end_at, out limit_time);	break;
						case GuildCupSchedulesData.DAY._7:	GameStateManager.IsWithinTheTime(now_data.time_zone_type, null, now_data.day_7_end_at, out limit_time);	break;
					}
				}
			}

			return limit_time;
		}

		public void MasterDownload()
		{
			// Does nothing until a flagged master download has finished its setup, so callers must
			// call it again after GetGuild. On the first successful call it balances the
			// network-access count and clears the flag. If the asset master flag is set, it also
			// shows a dialog whose result 0 returns to the title.
			if(mMasterDownload == true && GameTotalDataManager.mInstance.IsSetupSuccess() == true)
			{
				DialogManager.mInstance.SubNetworkAccess();
				mMasterDownload = false;
				if(GameTotalDataManager.mInstance.mIsDlAstMaster == true)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok,
						delegate (Dialog dialog, int result) { if(result == 0) { GameStateManager.GotoTitle(false); } }, true);
				}
			}
		}

		/// <summary>ギルドサトルに参加してないエラー</summary>
		public void OpenNotJoinErrorDialog()
		{
			// The text key is formatted with the status code's enum name. On close, whatever the
			// button result, the game goes to the scene stored in mUnionCupTopMenuFromScene.
			DialogManager.mInstance.CallAppliDialogBase(StringUtility.Format(TextDataManager.Change("MSG_ERROR_130"), Network.StatusCode.GUILD_CUP_NOT_JOIN.ToString()), BaseDialog.ButtonType.Ok,
			(Dialog _dialog, int _result)=>
			{
				SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene, true);
			}, true);
		}

		/// <summary> ギルドサトルがまだ終わってないのに次の日のデータを取ろうとしたエラー</summary>
		public void OpenDayNotMatchErrorDialog()
		{
			// ギルド戦まだ終わってない
			if(mCurrentGuildCupScheduleId != null)
			{
				// The dialog names the next day and its start date and time. For example, on day 2
				// it shows day 3's start. Without a cached schedule id, no dialog opens.
				int l_Day = GetGuildCupDay((int)mCurrentGuildCupScheduleId) + 1;
				GuildCupSchedulesData l_Data = GuildCupSchedulesDataManager.Get((int)mCurrentGuildCupScheduleId);
				DateTime l_Date = l_Data.GetDateTime(l_Day, true, true);
				string l_Start_YMD = l_Date.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
				string l_Start_HMS = l_Date.ToString(GameCommonManager.GetHMS(true));
				string l_Text = StringUtility.Format(TextDataManager.Change("MSG_GUILDCUP_D_INTERVAL"), l_Day, l_Start_YMD, l_Start_HMS);
				DialogManager.mInstance.CallAppliDialogBase(l_Text, BaseDialog.ButtonType.Ok, null, true);
			}
		}

		/// <summary> ギルドサトルが開催されていないエラー </summary>
		public void OpenCupNotOpenErrorDialog()
		{
			// On close, whatever the button result, the game returns to the same stored scene as
			// the not-join dialog.
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_97"), BaseDialog.ButtonType.Ok,
			(Dialog _dialog, int _result) =>
			{
				SceneChanger.Instance.SceneChange(UnionCupDataManager.mUnionCupTopMenuFromScene, true);
			}, true);
		}

		/// <summary> ギルドに未加盟エラー </summary>
		public void OpenGuildNotBelongErrorDialog()
		{
			// Unlike the cup dialogs, this one sends the user to the UNION scene.
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_33"), BaseDialog.ButtonType.Ok,
			(Dialog _dialog, int _result) =>
			{
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION, true);
			}, true);
		}

		/// <summary>
		/// Continuation type. It receives the callback's result, and in the ranks and results
		/// callbacks its return value becomes that callback's return value.
		/// </summary>
		public delegate bool MessageAfter(bool result);
	}
}
