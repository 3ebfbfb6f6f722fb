/*
 * Client-side store and request layer for the guild cup screens. Each public request method sets
 * mCommand, sends a Network message wired to a private callback, and raises m_connect. The
 * callback records the reply's status code, copies any payload into the properties, counts listed
 * failure statuses as handled, and drops m_connect. Callers poll IsConnect until it turns false
 * and then read mStatusCode and the properties. GetGuildCupInfo fills mCurrentGuildCupScheduleId,
 * which the day-based requests read; until then they fall back to schedule id 0 and day 1. The
 * schedule helpers turn master schedule data and the current time into a cup day, a between-days
 * flag, a remaining time and today's match count.
 */
namespace GuildCup
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using A;
	using Network;

	/// <summary>
	/// One instance holds the state for one guild cup flow. Most properties are replaced only by a
	/// successful reply whose payload is not null, so older values stay until init clears them.
	/// </summary>
	public class Messanger
	{
		/// <summary>
		/// Written at the start of every request method and never in the callbacks, so it names the
		/// most recent request even while its reply is still pending.
		/// </summary>
		public af mCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// BEFORE_SEND until the first reply arrives. Every callback that receives a non-null
		/// message overwrites it, whether the reply succeeded or not, so callers should read it
		/// only after IsConnect reports false.
		/// </summary>
		public StatusCode mStatusCode
		{
			get;
			private set;
		}

		/// <summary>
		/// Raised by callbackGetGuild when the reply carries a version list. It tells
		/// MasterDownload that a master data setup is in progress and that a network access count
		/// must be released once it finishes.
		/// </summary>
		public bool mMasterDownload
		{
			get;
			private set;
		}

		/// <summary>
		/// True from Send until the matching callback runs. IsConnect also clears it when an error
		/// dialog is showing, so polling callers stop waiting.
		/// </summary>
		bool m_connect = false;

		/// <summary>
		/// Set by the callbacks when the reply status is GUILD_NOT_BELONG. Only init resets it to
		/// false on a path that has nothing to do with a reply.
		/// </summary>
		public bool mNotBelong
		{
			get;
			private set;
		}

		public Guild mGuild
		{
			get;
			private set;
		}

		/// <summary>
		/// Copied on every successful GetGuild reply. mGuild, by contrast, keeps its old value when
		/// the reply has no guild.
		/// </summary>
		public int mGuildInvitingCount
		{
			get;
			private set;
		}

		public UserGuildCupResult mCurrentUserGuildCupResult
		{
			get;
			private set;
		}

		public GuildCupResult mCurrentGuildCupResult
		{
			get;
			private set;
		}

		public List<FinishedGuildCupResult> mFinishedGuildCupResults
		{
			get;
			private set;
		}

		/// <summary>
		/// Overwritten on every successful GetGuildCupInfo reply, even with null. A null value
		/// makes the day-based requests use schedule id 0, which GetGuildCupDay maps to day 1.
		/// </summary>
		public int? mCurrentGuildCupScheduleId
		{
			get;
			private set;
		}

		public List<int> mPastGuildCupScheduleIds
		{
			get;
			private set;
		}

		/// <summary>
		/// Kept when a reply has no opponent. The ranking and point values below are assigned
		/// straight from the reply, so a null field there clears the stored value.
		/// </summary>
		public Opponent mOpponent
		{
			get;
			private set;
		}

		public int? mOpponentGuildRanking
		{
			get;
			private set;
		}

		public int? mOpponentTodayPoint
		{
			get;
			private set;
		}

		public int? mOpponentWeekMaxPoint
		{
			get;
			private set;
		}

		public int? mOpponentWeekMaxGetDay
		{
			get;
			private set;
		}

		public int? mOpponentWeekTotalPoint
		{
			get;
			private set;
		}

		public List<GuildHelper> mHelpers
		{
			get;
			private set;
		}

		public FieldGuildUniformItems mOpponentFieldGuildUniformItems
		{
			get;
			private set;
		}

		public KeeperGuildUniformItems mOpponentKeeperGuildUniformItems
		{
			get;
			private set;
		}

		public FieldGuildUniformItems mFieldGuildUniformItems
		{
			get;
			private set;
		}

		public KeeperGuildUniformItems mKeeperGuildUniformItems
		{
			get;
			private set;
		}

		/// <summary>
		/// Kept from the last reply that carried a key. A reply with a null key leaves the previous
		/// key in place.
		/// </summary>
		public string mTransactionKey
		{
			get;
			private set;
		}

		public List<OwnedFootballerData> mUserFootballers
		{
			get;
			private set;
		}

		public List<GetItem> mGetItems
		{
			get;
			private set;
		}

		public List<WeekTotalPointAward> mWeekTotalPointAwards
		{
			get;
			private set;
		}

		public ResultGetPoint mResultGetPoint
		{
			get;
			private set;
		}

		public List<GuildRanking> mGuildRankings
		{
			get;
			private set;
		}

		public GuildCupResult mGuildCupResult
		{
			get;
			private set;
		}

		/// <summary>
		/// The entry in mCurrentGuildCupResult whose user id matches the logged-in user. It is
		/// recomputed by SearchMineGuildCupMember whenever that result is replaced.
		/// </summary>
		public GuildCupMember mMineGuildCupMember
		{
			get;
			private set;
		}

		/// <summary>
		/// Starts with every cached property cleared, no request pending and a status that shows
		/// nothing has been sent yet.
		/// </summary>
		public Messanger()
		{
			this.mStatusCode = global::Network.StatusCode.BEFORE_SEND;
			this.m_connect = false;
			this.init();
		}

		/// <summary>
		/// Polling point for callers waiting on a reply. If an error dialog appears while a request
		/// is pending, the flag is dropped so the caller stops waiting. A late callback would still
		/// update the properties afterwards.
		/// </summary>
		public bool IsConnect()
		{
			if (this.m_connect && DialogManager.mInstance.IsExistErrorDialog)
			{
				this.m_connect = false;
			}
			return this.m_connect;
		}

		/// <summary>
		/// A null guild_id wipes all cached cup state through init before sending. Passing an id
		/// leaves the cached state in place. The master check list at index 4 of
		/// SceneDefine.m_MasterCheckList travels with the request.
		/// </summary>
		public void GetGuild(int? guild_id = default(int?))
		{
			this.mCommand = (af)97;
			if (guild_id == null)
			{
				this.init();
			}
			List<string> masterCheck = SceneDefine.m_MasterCheckList[4];
			new Network.MessageGetGuild(this.callbackGetGuild, guild_id, masterCheck).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Returns true for a success or a recognised failure status. It returns false for a null
		/// message, a reply for another command, or an unlisted status. A null message returns
		/// before m_connect is cleared.
		/// </summary>
		private bool callbackGetGuild(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD)
			{
				Network.MessageGetGuild messageGetGuild = (Network.MessageGetGuild)message;
				if (message.mSuccess)
				{
					if (messageGetGuild.mGuild != null)
					{
						this.mGuild = messageGetGuild.mGuild;
					}
					this.mGuildInvitingCount = messageGetGuild.mGuildInvitingCount;
					handled = true;
					// A version list means master data must be refreshed. SetupAll starts the
					// refresh and AddNetworkAccess raises the network-access count, which
					// MasterDownload lowers again once setup reports success.
					if (messageGetGuild.mVersionsList != null)
					{
						GameTotalDataManager.mInstance.SetupAll(messageGetGuild.mVersionsList, true);
						DialogManager.mInstance.AddNetworkAccess();
						this.mMasterDownload = true;
					}
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = true;
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// Sends no arguments. The reply supplies the current and past schedule ids that the other
		/// requests depend on.
		/// </summary>
		public void GetGuildCupInfo()
		{
			this.mCommand = (af)67;
			new Network.MessageGetGuildCupInfo(this.callbackGetGuildCupInfo).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Handles the same null and wrong-id cases as callbackGetGuild. GUILD_CUP_NOT_JOIN is
		/// accepted as handled without touching any state, so callers tell it apart through
		/// mStatusCode.
		/// </summary>
		private bool callbackGetGuildCupInfo(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD_CUP_INFO)
			{
				Network.MessageGetGuildCupInfo messageGetGuildCupInfo = (Network.MessageGetGuildCupInfo)message;
				if (message.mSuccess)
				{
					if (messageGetGuildCupInfo.mCurrentUserGuildCupResult != null)
					{
						this.mCurrentUserGuildCupResult = messageGetGuildCupInfo.mCurrentUserGuildCupResult;
						// GetMatchCount returns its value without storing anything, and its result
						// is not kept here.
						this.GetMatchCount();
					}
					if (messageGetGuildCupInfo.mCurrentGuildCupResult != null)
					{
						this.mCurrentGuildCupResult = messageGetGuildCupInfo.mCurrentGuildCupResult;
						// mCurrentGuildCupResult must be assigned before this call because
						// SearchMineGuildCupMember scans that property to find the user's own
						// member entry.
						this.SearchMineGuildCupMember();
					}
					if (messageGetGuildCupInfo.mFinishedGuildCupResults != null)
					{
						this.mFinishedGuildCupResults = messageGetGuildCupInfo.mFinishedGuildCupResults;
					}
					this.mCurrentGuildCupScheduleId = messageGetGuildCupInfo.mCurrentGuildCupScheduleId;
					if (messageGetGuildCupInfo.mPastGuildCupScheduleIds != null)
					{
						this.mPastGuildCupScheduleIds = messageGetGuildCupInfo.mPastGuildCupScheduleIds;
					}
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = false;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_JOIN)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// The cup day sent comes from the cached schedule id. Example: with no GetGuildCupInfo
		/// reply yet, the id is null, scheduleId becomes 0, and day 1 is sent.
		/// </summary>
		public void GetGuildCupMatchOpponent()
		{
			this.mCommand = (af)68;
			int scheduleId;
			if (this.mCurrentGuildCupScheduleId != null)
			{
				scheduleId = this.mCurrentGuildCupScheduleId.Value;
			}
			else
			{
				scheduleId = 0;
			}
			int guildCupDay = this.GetGuildCupDay(scheduleId);
			new Network.MessageGetGuildCupMatchOpponent(this.callbackGetGuildCupMatchOpponent, guildCupDay).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Every listed non-success status is marked handled with no state change except
		/// GUILD_NOT_BELONG. Any other status returns false.
		/// </summary>
		private bool callbackGetGuildCupMatchOpponent(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD_CUP_MATCH_OPPONENT)
			{
				Network.MessageGetGuildCupMatchOpponent messageGetGuildCupMatchOpponent = (Network.MessageGetGuildCupMatchOpponent)message;
				if (message.mSuccess)
				{
					if (messageGetGuildCupMatchOpponent.mOpponent != null)
					{
						this.mOpponent = messageGetGuildCupMatchOpponent.mOpponent;
					}
					this.mOpponentGuildRanking = messageGetGuildCupMatchOpponent.mOpponentGuildRanking;
					this.mOpponentTodayPoint = messageGetGuildCupMatchOpponent.mOpponentTodayPoint;
					this.mOpponentWeekMaxPoint = messageGetGuildCupMatchOpponent.mOpponentWeekMaxPoint;
					this.mOpponentWeekMaxGetDay = messageGetGuildCupMatchOpponent.mOpponentWeekMaxGetDay;
					this.mOpponentWeekTotalPoint = messageGetGuildCupMatchOpponent.mOpponentWeekTotalPoint;
					if (messageGetGuildCupMatchOpponent.mTransactionKey != null)
					{
						this.mTransactionKey = messageGetGuildCupMatchOpponent.mTransactionKey;
					}
					// The logger receives the key straight from the reply, whatever the property
					// above kept.
					Logger.GetInstance().SetTransactionKey(messageGetGuildCupMatchOpponent.mTransactionKey);
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = false;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_JOIN)
				{
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_OPEN)
				{
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_DAY_NOT_MATCH)
				{
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_UPPER_LIMIT_TODAY_MATCH)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// The day comes from the same cached-schedule rule as the opponent request. The other two
		/// arguments are passed as null.
		/// </summary>
		public void GetGuildCupHelpers()
		{
			this.mCommand = (af)69;
			int scheduleId;
			if (this.mCurrentGuildCupScheduleId != null)
			{
				scheduleId = this.mCurrentGuildCupScheduleId.Value;
			}
			else
			{
				scheduleId = 0;
			}
			int guildCupDay = this.GetGuildCupDay(scheduleId);
			new Network.MessageGetGuildCupHelpers(this.callbackGetGuildCupHelpers, guildCupDay, default(int?), null).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Each helper and uniform payload is copied separately, and only when present, so a
		/// partial reply updates just the parts it carries.
		/// </summary>
		private bool callbackGetGuildCupHelpers(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD_CUP_HELPERS)
			{
				Network.MessageGetGuildCupHelpers messageGetGuildCupHelpers = (Network.MessageGetGuildCupHelpers)message;
				if (message.mSuccess)
				{
					if (messageGetGuildCupHelpers.mHelpers != null)
					{
						this.mHelpers = messageGetGuildCupHelpers.mHelpers;
					}
					if (messageGetGuildCupHelpers.mOpponentFieldGuildUniformItems != null)
					{
						this.mOpponentFieldGuildUniformItems = messageGetGuildCupHelpers.mOpponentFieldGuildUniformItems;
					}
					if (messageGetGuildCupHelpers.mOpponentKeeperGuildUniformItems != null)
					{
						this.mOpponentKeeperGuildUniformItems = messageGetGuildCupHelpers.mOpponentKeeperGuildUniformItems;
					}
					if (messageGetGuildCupHelpers.mOpponentKeeperGuildUniformItems != null)
					{
						this.mOpponentKeeperGuildUniformItems = messageGetGuildCupHelpers.mOpponentKeeperGuildUniformItems;
					}
					if (messageGetGuildCupHelpers.mFieldGuildUniformItems != null)
					{
						this.mFieldGuildUniformItems = messageGetGuildCupHelpers.mFieldGuildUniformItems;
					}
					if (messageGetGuildCupHelpers.mKeeperGuildUniformItems != null)
					{
						this.mKeeperGuildUniformItems = messageGetGuildCupHelpers.mKeeperGuildUniformItems;
					}
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = true;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_JOIN)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// The day comes from the cached schedule id in the same way as the other day-based
		/// requests.
		/// </summary>
		public void UseRematchGuildCup()
		{
			this.mCommand = (af)72;
			int scheduleId;
			if (this.mCurrentGuildCupScheduleId != null)
			{
				scheduleId = this.mCurrentGuildCupScheduleId.Value;
			}
			else
			{
				scheduleId = 0;
			}
			int guildCupDay = this.GetGuildCupDay(scheduleId);
			new Network.MessageUseRematchGuildCup(this.callbackUseRematchGuildCup, guildCupDay).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// On success it refreshes the user and guild results the same way callbackGetGuildCupInfo
		/// does. It does not touch the schedule ids or the finished results.
		/// </summary>
		private bool callbackUseRematchGuildCup(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.USE_REMATCH_GUILD_CUP)
			{
				Network.MessageUseRematchGuildCup messageUseRematchGuildCup = (Network.MessageUseRematchGuildCup)message;
				if (message.mSuccess)
				{
					if (messageUseRematchGuildCup.mCurrentUserGuildCupResult != null)
					{
						this.mCurrentUserGuildCupResult = messageUseRematchGuildCup.mCurrentUserGuildCupResult;
						this.GetMatchCount();
					}
					if (messageUseRematchGuildCup.mCurrentGuildCupResult != null)
					{
						this.mCurrentGuildCupResult = messageUseRematchGuildCup.mCurrentGuildCupResult;
						this.SearchMineGuildCupMember();
					}
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = true;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_JOIN)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// The day comes from the cached schedule id in the same way as the other day-based
		/// requests.
		/// </summary>
		public void ChangeGuildCupMatchOpponent()
		{
			this.mCommand = (af)73;
			int scheduleId;
			if (this.mCurrentGuildCupScheduleId != null)
			{
				scheduleId = this.mCurrentGuildCupScheduleId.Value;
			}
			else
			{
				scheduleId = 0;
			}
			int guildCupDay = this.GetGuildCupDay(scheduleId);
			new Network.MessageChangeGuildCupMatchOpponent(this.callbackChangeGuildCupMatchOpponent, guildCupDay).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Updates the opponent fields like callbackGetGuildCupMatchOpponent but leaves
		/// mTransactionKey and the logger untouched.
		/// </summary>
		private bool callbackChangeGuildCupMatchOpponent(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.CHANGE_GUILD_CUP_MATCH_OPPONENT)
			{
				Network.MessageChangeGuildCupMatchOpponent messageChangeGuildCupMatchOpponent = (Network.MessageChangeGuildCupMatchOpponent)message;
				if (message.mSuccess)
				{
					if (messageChangeGuildCupMatchOpponent.mOpponent != null)
					{
						this.mOpponent = messageChangeGuildCupMatchOpponent.mOpponent;
					}
					this.mOpponentGuildRanking = messageChangeGuildCupMatchOpponent.mOpponentGuildRanking;
					this.mOpponentTodayPoint = messageChangeGuildCupMatchOpponent.mOpponentTodayPoint;
					this.mOpponentWeekMaxPoint = messageChangeGuildCupMatchOpponent.mOpponentWeekMaxPoint;
					this.mOpponentWeekMaxGetDay = messageChangeGuildCupMatchOpponent.mOpponentWeekMaxGetDay;
					this.mOpponentWeekTotalPoint = messageChangeGuildCupMatchOpponent.mOpponentWeekTotalPoint;
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = true;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_NOT_JOIN)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// Unlike the day-based requests, the caller passes the schedule id, so rankings for a past
		/// id from mPastGuildCupScheduleIds can be fetched too.
		/// </summary>
		public void GetGuildCupRanks(int schedule_id)
		{
			this.mCommand = (af)74;
			new Network.MessageGetGuildCupRanks(this.callbackGetGuildCupRanks, schedule_id).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// GUILD_CUP_SCHEDULE_NOT_FOUND and GUILD_CUP_RANKING_NOT_FOUND are handled without
		/// clearing mGuildRankings, so the previous rankings stay readable after such a reply.
		/// </summary>
		private bool callbackGetGuildCupRanks(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD_CUP_RANKS)
			{
				Network.MessageGetGuildCupRanks messageGetGuildCupRanks = (Network.MessageGetGuildCupRanks)message;
				if (message.mSuccess)
				{
					if (messageGetGuildCupRanks.mGuildRankings != null)
					{
						this.mGuildRankings = messageGetGuildCupRanks.mGuildRankings;
					}
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_SCHEDULE_NOT_FOUND)
				{
					handled = true;
				}
				else if (message.mStatusCode == global::Network.StatusCode.GUILD_NOT_BELONG)
				{
					this.mNotBelong = true;
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_RANKING_NOT_FOUND)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// Fetches the result for any guild and schedule the caller names, independent of the
		/// cached current schedule.
		/// </summary>
		public void GetGuildCupResults(int guild_id, int schedule_id)
		{
			this.mCommand = (af)75;
			new Network.MessageGetGuildCupResults(this.callbackGetGuildCupResults, guild_id, schedule_id).Send();
			this.m_connect = true;
		}

		/// <summary>
		/// Stores into mGuildCupResult, separate from mCurrentGuildCupResult, so looking up another
		/// guild's result does not change mMineGuildCupMember.
		/// </summary>
		private bool callbackGetGuildCupResults(Network.Message message)
		{
			bool handled = false;
			if (message == null)
			{
				return handled;
			}
			this.mStatusCode = message.mStatusCode;
			if (message.id == Command.GET_GUILD_CUP_RESULTS)
			{
				Network.MessageGetGuildCupResults messageGetGuildCupResults = (Network.MessageGetGuildCupResults)message;
				if (message.mSuccess)
				{
					if (messageGetGuildCupResults.mGuildCupResult != null)
					{
						this.mGuildCupResult = messageGetGuildCupResults.mGuildCupResult;
					}
					handled = true;
				}
				else if (message.mStatusCode == StatusCode.GUILD_CUP_SCHEDULE_NOT_FOUND)
				{
					handled = true;
				}
			}
			this.m_connect = false;
			return handled;
		}

		/// <summary>
		/// Clears every cached reply property. It leaves mCommand, mStatusCode, mMasterDownload and
		/// m_connect unchanged, so a pending request or master download survives a reset.
		/// </summary>
		private void init()
		{
			this.mNotBelong = false;
			this.mGuild = null;
			this.mGuildInvitingCount = 0;
			this.mCurrentUserGuildCupResult = null;
			this.mCurrentGuildCupResult = null;
			this.mFinishedGuildCupResults = null;
			this.mCurrentGuildCupScheduleId = null;
			this.mPastGuildCupScheduleIds = null;
			this.mOpponent = null;
			this.mOpponentGuildRanking = null;
			this.mOpponentTodayPoint = null;
			this.mOpponentWeekMaxPoint = null;
			this.mOpponentWeekMaxGetDay = null;
			this.mOpponentWeekTotalPoint = null;
			this.mHelpers = null;
			this.mOpponentFieldGuildUniformItems = null;
			this.mOpponentKeeperGuildUniformItems = null;
			this.mFieldGuildUniformItems = null;
			this.mKeeperGuildUniformItems = null;
			this.mTransactionKey = null;
			this.mUserFootballers = null;
			this.mGetItems = null;
			this.mWeekTotalPointAwards = null;
			this.mResultGetPoint = null;
			this.mGuildRankings = null;
			this.mGuildCupResult = null;
			this.mMineGuildCupMember = null;
		}

		/// <summary>
		/// Cleared first, so it ends null when there is no user data, no current result, no member
		/// list, or no match. The scan skips null entries and users, and the first matching user id
		/// wins.
		/// </summary>
		public void SearchMineGuildCupMember()
		{
			this.mMineGuildCupMember = null;
			UserData mValue = GameStateManager.mUserData.mValue;
			if (mValue != null
				&& this.mCurrentGuildCupResult != null
				&& this.mCurrentGuildCupResult.guild_cup_members != null)
			{
				for (int index = 0; index < this.mCurrentGuildCupResult.guild_cup_members.Count; index++)
				{
					if (this.mCurrentGuildCupResult.guild_cup_members[index] != null
						&& this.mCurrentGuildCupResult.guild_cup_members[index].user != null
						&& this.mCurrentGuildCupResult.guild_cup_members[index].user.user_id == mValue.user_id)
					{
						this.mMineGuildCupMember = this.mCurrentGuildCupResult.guild_cup_members[index];
						return;
					}
				}
			}
		}

		/// <summary>
		/// Adds the ten per-match slots and counts a null slot as zero. A null point returns 0.
		/// Example: 1st = 30, 2nd = null, 3rd = 20 and the rest null gives 50.
		/// </summary>
		public int GetTotalDailyGetPoint(DailyGetPoint point)
		{
			int totalPoint = 0;
			if (point != null)
			{
				if (point.get_point_1st != null)
				{
					totalPoint += point.get_point_1st.Value;
				}
				if (point.get_point_2nd != null)
				{
					totalPoint += point.get_point_2nd.Value;
				}
				if (point.get_point_3rd != null)
				{
					totalPoint += point.get_point_3rd.Value;
				}
				if (point.get_point_4th != null)
				{
					totalPoint += point.get_point_4th.Value;
				}
				if (point.get_point_5th != null)
				{
					totalPoint += point.get_point_5th.Value;
				}
				if (point.get_point_6th != null)
				{
					totalPoint += point.get_point_6th.Value;
				}
				if (point.get_point_7th != null)
				{
					totalPoint += point.get_point_7th.Value;
				}
				if (point.get_point_8th != null)
				{
					totalPoint += point.get_point_8th.Value;
				}
				if (point.get_point_9th != null)
				{
					totalPoint += point.get_point_9th.Value;
				}
				if (point.get_point_10th != null)
				{
					totalPoint += point.get_point_10th.Value;
				}
			}
			return totalPoint;
		}

		/// <summary>
		/// Schedule id 0 returns day 1 without a lookup. Otherwise the windows are tested in order,
		/// and the first one that contains now wins. The gap after day N's end and before day N+1's
		/// start still counts as day N. A missing schedule, a time before day 1 or a time after day
		/// 7's end returns 0. Example: between day_2_end_at and day_3_start_at the result is 2.
		/// </summary>
		public int GetGuildCupDay(int schedule_id)
		{
			if (schedule_id == 0)
			{
				return 1;
			}
			int result = 0;
			GuildCupSchedulesData guildCupSchedulesData = GuildCupSchedulesDataManager.Get(schedule_id);
			if (guildCupSchedulesData != null)
			{
				if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_1_start_at, guildCupSchedulesData.day_1_end_at))
				{
					result = 1;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_1_end_at, guildCupSchedulesData.day_2_start_at))
				{
					result = 1;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_2_start_at, guildCupSchedulesData.day_2_end_at))
				{
					result = 2;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_2_end_at, guildCupSchedulesData.day_3_start_at))
				{
					result = 2;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_3_start_at, guildCupSchedulesData.day_3_end_at))
				{
					result = 3;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_3_end_at, guildCupSchedulesData.day_4_start_at))
				{
					result = 3;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_4_start_at, guildCupSchedulesData.day_4_end_at))
				{
					result = 4;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_4_end_at, guildCupSchedulesData.day_5_start_at))
				{
					result = 4;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_5_start_at, guildCupSchedulesData.day_5_end_at))
				{
					result = 5;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_5_end_at, guildCupSchedulesData.day_6_start_at))
				{
					result = 5;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_6_start_at, guildCupSchedulesData.day_6_end_at))
				{
					result = 6;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_6_end_at, guildCupSchedulesData.day_7_start_at))
				{
					result = 6;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_7_start_at, guildCupSchedulesData.day_7_end_at))
				{
					result = 7;
				}
			}
			return result;
		}

		/// <summary>
		/// Walks the same windows as GetGuildCupDay but returns true only inside a gap between two
		/// days. A time inside a day, outside the whole schedule, or with no schedule data returns
		/// false. Schedule id 0 gets no shortcut here and is looked up like any other id.
		/// </summary>
		public bool GetGuildCupInterval(int schedule_id)
		{
			bool result = false;
			GuildCupSchedulesData guildCupSchedulesData = GuildCupSchedulesDataManager.Get(schedule_id);
			if (guildCupSchedulesData != null)
			{
				if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_1_start_at, guildCupSchedulesData.day_1_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_1_end_at, guildCupSchedulesData.day_2_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_2_start_at, guildCupSchedulesData.day_2_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_2_end_at, guildCupSchedulesData.day_3_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_3_start_at, guildCupSchedulesData.day_3_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_3_end_at, guildCupSchedulesData.day_4_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_4_start_at, guildCupSchedulesData.day_4_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_4_end_at, guildCupSchedulesData.day_5_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_5_start_at, guildCupSchedulesData.day_5_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_5_end_at, guildCupSchedulesData.day_6_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_6_start_at, guildCupSchedulesData.day_6_end_at))
				{
					result = false;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_6_end_at, guildCupSchedulesData.day_7_start_at))
				{
					result = true;
				}
				else if (GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, guildCupSchedulesData.day_7_start_at, guildCupSchedulesData.day_7_end_at))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Picks today's DailyGetPoint from the current user result and reports the
		/// highest-numbered slot that is filled. Example: slots 1 to 3 set and 4 to 10 null gives
		/// 3. Slot 2 set with slot 1 null still gives 2.
		/// </summary>
		public int GetMatchCount()
		{
			int result = 0;
			DailyGetPoint dailyGetPoint = null;
			int scheduleId;
			if (this.mCurrentGuildCupScheduleId != null)
			{
				scheduleId = this.mCurrentGuildCupScheduleId.Value;
			}
			else
			{
				scheduleId = 0;
			}
			// The day number is cast straight to DAY. Any value that no case lists, such as the 0
			// that GetGuildCupDay returns outside the schedule, leaves dailyGetPoint null and the
			// count at 0.
			GuildCupSchedulesData.DAY day = (GuildCupSchedulesData.DAY)this.GetGuildCupDay(scheduleId);
			if (this.mCurrentUserGuildCupResult != null)
			{
				switch (day)
				{
				case GuildCupSchedulesData.DAY._1:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_1_get_points;
					break;
				case GuildCupSchedulesData.DAY._2:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_2_get_points;
					break;
				case GuildCupSchedulesData.DAY._3:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_3_get_points;
					break;
				case GuildCupSchedulesData.DAY._4:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_4_get_points;
					break;
				case GuildCupSchedulesData.DAY._5:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_5_get_points;
					break;
				case GuildCupSchedulesData.DAY._6:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_6_get_points;
					break;
				case GuildCupSchedulesData.DAY._7:
					dailyGetPoint = this.mCurrentUserGuildCupResult.day_7_get_points;
					break;
				}
			}
			// Checking from the 10th slot downward means the first hit is the highest filled slot,
			// so gaps in lower slots do not lower the count.
			if (dailyGetPoint != null)
			{
				if (dailyGetPoint.get_point_10th != null)
				{
					result = 10;
				}
				else if (dailyGetPoint.get_point_9th != null)
				{
					result = 9;
				}
				else if (dailyGetPoint.get_point_8th != null)
				{
					result = 8;
				}
				else if (dailyGetPoint.get_point_7th != null)
				{
					result = 7;
				}
				else if (dailyGetPoint.get_point_6th != null)
				{
					result = 6;
				}
				else if (dailyGetPoint.get_point_5th != null)
				{
					result = 5;
				}
				else if (dailyGetPoint.get_point_4th != null)
				{
					result = 4;
				}
				else if (dailyGetPoint.get_point_3rd != null)
				{
					result = 3;
				}
				else if (dailyGetPoint.get_point_2nd != null)
				{
					result = 2;
				}
				else if (dailyGetPoint.get_point_1st != null)
				{
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// The result starts at zero and is changed only through the out argument of
		/// IsWithinTheTime, whose boolean result is ignored. A missing schedule, or a day that
		/// matches no case, returns a zero span.
		/// </summary>
		public TimeSpan GetLimitTime(int schedule_id, bool last = false)
		{
			TimeSpan result = new TimeSpan(0L);
			GuildCupSchedulesData guildCupSchedulesData = GuildCupSchedulesDataManager.Get(schedule_id);
			if (guildCupSchedulesData != null)
			{
				// With last set, the span runs to the end of day 7 instead of the end of the
				// current day.
				if (last)
				{
					GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_7_end_at, out result);
				}
				else
				{
					// During a gap between days, GetGuildCupDay reports the earlier day, so the
					// span is measured against that day's end time.
					GuildCupSchedulesData.DAY day = (GuildCupSchedulesData.DAY)this.GetGuildCupDay(schedule_id);
					switch (day)
					{
					case GuildCupSchedulesData.DAY._1:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_1_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._2:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_2_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._3:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_3_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._4:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_4_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._5:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_5_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._6:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_6_end_at, out result);
						break;
					case GuildCupSchedulesData.DAY._7:
						GameStateManager.IsWithinTheTime(guildCupSchedulesData.time_zone_type, null, guildCupSchedulesData.day_7_end_at, out result);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Meant to be called repeatedly after GetGuild. It does nothing until a master setup has
		/// started and GameTotalDataManager reports success. It then lowers the network-access
		/// count raised in callbackGetGuild exactly once, because the flag is cleared in the same
		/// step.
		/// </summary>
		public void MasterDownload()
		{
			if (this.mMasterDownload)
			{
				if (GameTotalDataManager.mInstance.IsSetupSuccess())
				{
					DialogManager.mInstance.SubNetworkAccess();
					this.mMasterDownload = false;
					// When mIsDlAstMaster is set, a dialog with a single OK button is shown. Only
					// a button result of 0 sends the game back to the title screen.
					if (GameTotalDataManager.mInstance.mIsDlAstMaster)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
						{
							if (result == 0)
							{
								GameStateManager.GotoTitle(false, false);
							}
						}, true, null, false);
					}
				}
			}
		}
	}
}
