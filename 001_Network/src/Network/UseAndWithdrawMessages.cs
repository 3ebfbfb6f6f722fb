/*
 * Defines a set of request messages, each deriving from A.ap and passing a fixed A.ao kind and a
 * callback to the base constructor. In every class, SendContent takes the URL from
 * GetURL(HOST_NAME) and the body from GetHeaderData, then adds its own snake_case fields when that
 * body is non-null. CallbackNetworkContent copies reply fields into public m-prefixed members and
 * returns false at the first field that GetData or JsonHelper.FromJson cannot read.
 * MessageUseExpTicket alone tests a status code before the success flag. cRequestGiveSkill is a
 * plain holder that MessageUseItemFootballerGiveSkill creates and exposes.
 */
namespace Network
{
    /// <summary>
    /// Sends one spread type and reads back a SpreadTime object and a list of award items.
    /// </summary>
    public class MessageTeacherDiscipleSpreadResult : A.ap
    {
        private int m_spreadType;
        /// <summary>
        /// Both results are set only inside CallbackNetworkContent, and only mSpreadTime is written
        /// before award_items is read.
        /// </summary>
        public SpreadTime mSpreadTime;
        public System.Collections.Generic.List<AwardItem> mAwardItems;
        public MessageTeacherDiscipleSpreadResult(A.ap.Callback _callback, int spreadType) : base(A.ao.TeacherDiscipleSpreadResult, _callback)
        {
            m_spreadType = spreadType;
        }
        protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
        {
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            System.Collections.IDictionary a = _data;
            if (a != null)
            {
                a.Add((object)"spread_type", (object)m_spreadType);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // A failed spread_time parse returns false before award_items is looked at, so
            // mAwardItems keeps its earlier value in that case.
            if (!JsonHelper.FromJson<SpreadTime>(data, out mSpreadTime, "spread_time"))
            {
                return false;
            }
            System.Collections.Generic.List<object> a = null;
            // A missing award_items key fails the whole callback, but a key present with a null
            // value only leaves mAwardItems unassigned and still returns true.
            if (!GetData(data, (object)"award_items", out a))
            {
                return false;
            }
            if (a != null)
            {
                // The list is stored in the field before parsing, so a failed item returns false
                // with the earlier items already inside it. With three entries where the second
                // fails, mAwardItems holds one item.
                mAwardItems = new System.Collections.Generic.List<AwardItem>();
                // This loop runs i from 0 to a.Count - 1 and breaks at a.Count, the same as a for
                // loop bounded by a.Count.
                for (int i = 0; true; i++)
                {
                    if (i < a.Count)
                    {
                        // An entry that is not a dictionary becomes null through the as cast and
                        // is still handed to FromJson.
                        System.Collections.IDictionary a2 = a[i] as System.Collections.IDictionary;
                        AwardItem data2;
                        if (!JsonHelper.FromJson<AwardItem>(a2, out data2))
                        {
                            return false;
                        }
                        mAwardItems.Add(data2);
                        continue;
                    }
                    break;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Its constructor takes a MessageBase.EventDelegate callback where the other messages here
    /// take A.ap.Callback.
    /// </summary>
    public class MessageUseAbroadTicket : A.ap
    {
        private int m_userFootballerId;
        private int m_abroadSlot;
        private int m_abroadTrainingId;
        /// <summary>
        /// Converted with ToDataList when sent, while m_campaignScheduleIds goes out as the raw
        /// list.
        /// </summary>
        private System.Collections.Generic.List<MasterVersion> m_masterVersions;
        private System.Collections.Generic.List<int> m_campaignScheduleIds;
        /// <summary>
        /// All three results come from one reply: a single footballer object plus two lists, read
        /// in that order.
        /// </summary>
        public OwnedFootballerData mUserFootballer;
        public System.Collections.Generic.List<UserAbroad> mUserAbroads;
        public System.Collections.Generic.List<UserItemStack> mUserItemStacks;
        public MessageUseAbroadTicket(
            MessageBase.EventDelegate callback,
            int user_footballer_id,
            int abroad_slot,
            int abroad_training_id,
            System.Collections.Generic.List<MasterVersion> master_versions,
            System.Collections.Generic.List<int> campaign_schedule_ids
        ) : base(A.ao.UseAbroadTicket, callback)
        {
            m_userFootballerId = user_footballer_id;
            m_abroadSlot = abroad_slot;
            m_abroadTrainingId = abroad_training_id;
            m_masterVersions = master_versions;
            m_campaignScheduleIds = campaign_schedule_ids;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"user_footballer_id", (object)m_userFootballerId);
                a.Add((object)"abroad_slot", (object)m_abroadSlot);
                a.Add((object)"abroad_training_id", (object)m_abroadTrainingId);
                // Master versions are converted with ToDataList before sending; the campaign schedule ids
                // go out as the raw list.
                a.Add((object)"master_versions", (object)ToDataList(m_masterVersions));
                a.Add((object)"campaign_schedule_ids", (object)m_campaignScheduleIds);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // user_footballer is read first, so a later failure still leaves mUserFootballer
            // updated.
            if (!JsonHelper.FromJson<OwnedFootballerData>(data, out mUserFootballer, "user_footballer"))
            {
                return false;
            }
            System.Collections.Generic.List<object> a = null;
            // A missing key fails the callback, while a null value skips the list and leaves
            // mUserAbroads unassigned.
            if (!GetData(data, (object)"user_abroads", out a))
            {
                return false;
            }
            if (a != null)
            {
                mUserAbroads = new System.Collections.Generic.List<UserAbroad>();
                for (int i = 0; true; i++)
                {
                    if (i < a.Count)
                    {
                        System.Collections.IDictionary a2 = a[i] as System.Collections.IDictionary;
                        UserAbroad data2;
                        if (!JsonHelper.FromJson<UserAbroad>(a2, out data2))
                        {
                            return false;
                        }
                        mUserAbroads.Add(data2);
                        continue;
                    }
                    break;
                }
            }
            // Each list key is read on its own; a missing user_item_stacks key returns false even
            // though mUserFootballer and mUserAbroads were already set.
            a = null;
            if (!GetData(data, (object)"user_item_stacks", out a))
            {
                return false;
            }
            if (a != null)
            {
                // As with the first list, the field holds any items parsed before a failing entry.
                mUserItemStacks = new System.Collections.Generic.List<UserItemStack>();
                for (int j = 0; true; j++)
                {
                    if (j < a.Count)
                    {
                        System.Collections.IDictionary a3 = a[j] as System.Collections.IDictionary;
                        UserItemStack data3;
                        if (!JsonHelper.FromJson<UserItemStack>(a3, out data3))
                        {
                            return false;
                        }
                        mUserItemStacks.Add(data3);
                        continue;
                    }
                    break;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Sends a footballer id with two lists and reads back only the updated footballer.
    /// </summary>
    public class MessageUseCoach : A.ap
    {
        private int m_userFootballerId;
        /// <summary>
        /// Holds UserTicket objects, which ToDataList converts when sending.
        /// </summary>
        private System.Collections.Generic.List<UserTicket> m_itemIds;
        private System.Collections.Generic.List<MasterVersion> m_masterVersions;
        public OwnedFootballerData mUserFootballer;
        public MessageUseCoach(
            A.ap.Callback callback,
            int userFootballerId,
            System.Collections.Generic.List<UserTicket> itemIds,
            System.Collections.Generic.List<MasterVersion> masterVersions
        ) : base(A.ao.UseCoach, callback)
        {
            m_userFootballerId = userFootballerId;
            m_itemIds = itemIds;
            m_masterVersions = masterVersions;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"user_footballer_id", (object)m_userFootballerId);
                // Tickets and master versions are both converted with ToDataList.
                a.Add((object)"item_ids", (object)ToDataList(m_itemIds));
                a.Add((object)"master_versions", (object)ToDataList(m_masterVersions));
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // The reply is judged only by the user_footballer object; no other reply field is
            // read.
            if (!JsonHelper.FromJson<OwnedFootballerData>(data, out mUserFootballer, "user_footballer"))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Uses an item with two optional flags and, for one status code, reads a maintenance start
    /// time instead of treating the reply as a plain failure.
    /// </summary>
    public class MessageUseExpTicket : A.ap
    {
        private int m_itemId;
        /// <summary>
        /// Nullable, so a flag without a value leaves its key out instead of sending 0.
        /// </summary>
        private System.Nullable<int> m_rewriting;
        private System.Nullable<int> m_forcing;
        /// <summary>
        /// Set only when the reply has status ITEM_NOT_USE_BEFORE_MAINTENANCE and
        /// maintenance_start_at can be read; stays null otherwise.
        /// </summary>
        private string m_maintenanceStartAt;
        public MessageUseExpTicket(A.ap.Callback callback, int item_id, System.Nullable<int> rewriting, System.Nullable<int> forcing) : base(A.ao.UseExpTicket, callback)
        {
            m_itemId = item_id;
            m_rewriting = rewriting;
            m_forcing = forcing;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"item_id", (object)m_itemId);
                // is_rewriting and is_forcing go out as int values, not bools.
                if (m_rewriting.HasValue)
                {
                    a.Add((object)"is_rewriting", (object)m_rewriting.Value);
                }
                if (m_forcing.HasValue)
                {
                    a.Add((object)"is_forcing", (object)m_forcing.Value);
                }
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            // This status is tested before success, so it is handled the same way whatever success
            // is. It returns true only if maintenance_start_at was read into m_maintenanceStartAt.
            if (statusCode == StatusCode.ITEM_NOT_USE_BEFORE_MAINTENANCE)
            {
                if (GetData(data, (object)"maintenance_start_at", out m_maintenanceStartAt))
                {
                    return true;
                }
                return false;
            }
            // For any other status, the result is just the success flag; the reply body is not
            // read.
            if (!success)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the Minutes part of the TimeSpan between the parsed maintenance start and the
        /// NATIONAL zone time, plus 1. For example, a start of 10:30:00 against 10:05:20 gives a
        /// difference of 00:24:40, so 24 + 1 = 25. It requires m_maintenanceStartAt to be set,
        /// since DateTime.Parse throws on null.
        /// </summary>
        public int GetMaintenanceStartAt()
        {
            return (System.DateTime.Parse(m_maintenanceStartAt) - GameStateManager.GetTimeZoneTypeTime((int)GameStateManager.TimeZoneType.NATIONAL)).Minutes + 1;
        }
    }
    /// <summary>
    /// Sends one item id; success depends only on the success flag, and the reply body is not read.
    /// </summary>
    public class MessageUseItem : A.ap
    {
        private int m_itemId;
        public MessageUseItem(A.ap.Callback callback, int itemId) : base(A.ao.UseItem, callback)
        {
            m_itemId = itemId;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"item_id", (object)m_itemId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Removes a skill from a footballer with an item and reads back updated footballer and team
    /// lists.
    /// </summary>
    public class MessageUseItemFootballerDelSkill : A.ap
    {
        /// <summary>
        /// The footballer id here is a long, while most messages in this file send an int.
        /// </summary>
        private long m_userFootballerId;
        private int m_itemId;
        private int m_skillball_type;
        private int m_slot;
        public System.Collections.Generic.List<OwnedFootballerData> mUserFootballers;
        public System.Collections.Generic.List<TeamData> mUserTeams;
        /// <summary>
        /// The optional error callback goes to the base; the remaining base arguments are fixed to
        /// null, false and a Nullable&lt;int&gt; with no value.
        /// </summary>
        public MessageUseItemFootballerDelSkill(
            A.ap.Callback in_callback,
            long in_user_footballer_id,
            int in_item_id,
            int skill_ball_type,
            int slot_number,
            A.ap.ErrorCallback callbackErrorDialog = null
        ) : base(A.ao.UseItemFootballerDelSkill, in_callback, callbackErrorDialog, null, false, default(System.Nullable<int>))
        {
            m_userFootballerId = in_user_footballer_id;
            m_itemId = in_item_id;
            m_skillball_type = skill_ball_type;
            m_slot = slot_number;
        }
        /// <summary>
        /// These read-only properties give callers the stored request values after the message is
        /// built; the fields are never changed after construction.
        /// </summary>
        public long UserFootballerId
        {
            get
            {
                return m_userFootballerId;
            }
        }
        public int ItemId
        {
            get
            {
                return m_itemId;
            }
        }
        public int SkillballType
        {
            get
            {
                return m_skillball_type;
            }
        }
        public int Slot
        {
            get
            {
                return m_slot;
            }
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"user_footballer_id", (object)m_userFootballerId);
                a.Add((object)"item_id", (object)m_itemId);
                a.Add((object)"skill_ball_type", (object)m_skillball_type);
                // The slot given to the constructor as slot_number is sent under
                // normal_skill_slot_number.
                a.Add((object)"normal_skill_slot_number", (object)m_slot);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            System.Collections.Generic.List<object> a = null;
            // A missing key fails the callback, while a null value leaves mUserFootballers
            // unassigned and goes on to user_teams.
            if (!GetData(data, (object)"user_footballers", out a))
            {
                return false;
            }
            if (a != null)
            {
                // Items parsed before a failing entry stay in mUserFootballers when the callback
                // returns false.
                mUserFootballers = new System.Collections.Generic.List<OwnedFootballerData>();
                for (int i = 0; true; i++)
                {
                    if (i < a.Count)
                    {
                        System.Collections.IDictionary a2 = a[i] as System.Collections.IDictionary;
                        OwnedFootballerData data2;
                        if (!JsonHelper.FromJson<OwnedFootballerData>(a2, out data2))
                        {
                            return false;
                        }
                        mUserFootballers.Add(data2);
                        continue;
                    }
                    break;
                }
            }
            a = null;
            // Read after the footballers; a failure here leaves mUserFootballers already replaced.
            if (!GetData(data, (object)"user_teams", out a))
            {
                return false;
            }
            if (a != null)
            {
                mUserTeams = new System.Collections.Generic.List<TeamData>();
                for (int j = 0; true; j++)
                {
                    if (j < a.Count)
                    {
                        System.Collections.IDictionary a3 = a[j] as System.Collections.IDictionary;
                        TeamData data3;
                        if (!JsonHelper.FromJson<TeamData>(a3, out data3))
                        {
                            return false;
                        }
                        mUserTeams.Add(data3);
                        continue;
                    }
                    break;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Groups the three give-skill values. Its fields are public and mutable, and the message
    /// exposes this same instance, so field changes made before SendContent runs change what is
    /// sent.
    /// </summary>
    public class cRequestGiveSkill
    {
        public long mUserFootballerId;
        public int mItemId;
        public int mSkillSlotNumber;
        public cRequestGiveSkill(long in_user_footballer_id, int in_item_id, int in_skill_slot_number)
        {
            mUserFootballerId = in_user_footballer_id;
            mItemId = in_item_id;
            mSkillSlotNumber = in_skill_slot_number;
        }
    }
    /// <summary>
    /// Gives a skill to a footballer with an item. The request values sit in a cRequestGiveSkill,
    /// and the reply lists are read into privately set properties.
    /// </summary>
    public class MessageUseItemFootballerGiveSkill : A.ap
    {
        private cRequestGiveSkill m_requestGiveSkill;
        public MessageUseItemFootballerGiveSkill(
            A.ap.Callback in_callback,
            long in_user_footballer_id,
            int in_item_id,
            int in_skill_slot_number,
            A.ap.ErrorCallback callbackErrorDialog = null
        ) : base(A.ao.UseItemFootballerGiveSkill, in_callback, callbackErrorDialog, null, false, default(System.Nullable<int>))
        {
            // Created once here, so m_requestGiveSkill is non-null for the life of the message.
            m_requestGiveSkill = new cRequestGiveSkill(in_user_footballer_id, in_item_id, in_skill_slot_number);
        }
        /// <summary>
        /// Returns the stored instance itself, not a copy.
        /// </summary>
        public cRequestGiveSkill RequestGiveSkill
        {
            get
            {
                return m_requestGiveSkill;
            }
        }
        /// <summary>
        /// Both lists are replaced whole by CallbackNetworkContent and cannot be set from outside
        /// the class.
        /// </summary>
        public System.Collections.Generic.List<TeamData> mUserTeam { get; private set; }
        public System.Collections.Generic.List<OwnedFootballerData> mUserFootballers { get; private set; }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            // The body gets the three fields only when both the header dictionary and the request
            // holder exist.
            if (a != null && m_requestGiveSkill != null)
            {
                a.Add((object)"user_footballer_id", (object)m_requestGiveSkill.mUserFootballerId);
                a.Add((object)"item_id", (object)m_requestGiveSkill.mItemId);
                a.Add((object)"normal_skill_slot_number", (object)m_requestGiveSkill.mSkillSlotNumber);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // This list is replaced by TryGetUserFootballers's out value; the new instance only serves as an initial
            // value.
            System.Collections.Generic.List<OwnedFootballerData> a = new System.Collections.Generic.List<OwnedFootballerData>();
            if (!TryGetUserFootballers(data, out a))
            {
                return false;
            }
            mUserFootballers = a;
            System.Collections.Generic.List<object> a2;
            // Unlike the index loops above, the team list is built in a local list and stored only
            // after every entry has parsed.
            if (!GetData(data, (object)"user_teams", out a2))
            {
                return false;
            }
            // Always a new list, empty when user_teams is null, so after a true result mUserTeam
            // is never null.
            System.Collections.Generic.List<TeamData> list = new System.Collections.Generic.List<TeamData>();
            if (a2 != null)
            {
                System.Collections.Generic.List<object>.Enumerator enumerator = a2.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    System.Collections.IDictionary a3 = enumerator.Current as System.Collections.IDictionary;
                    // A non-dictionary entry fails the callback here instead of being passed to
                    // FromJson as null.
                    if (a3 == null)
                    {
                        return false;
                    }
                    TeamData data2;
                    if (!JsonHelper.FromJson<TeamData>(a3, out data2))
                    {
                        return false;
                    }
                    list.Add(data2);
                }
            }
            // Assigned only on full success, so a failed entry leaves any earlier mUserTeam in
            // place, while mUserFootballers was already replaced.
            mUserTeam = list;
            return true;
        }
    }
    /// <summary>
    /// Resets a footballer's status using an item. The reply handling matches the give-skill
    /// request: TryGetUserFootballers for footballers, then the team list.
    /// </summary>
    public class MessageUseItemFootballerStatusReset : A.ap
    {
        /// <summary>
        /// Unlike the skill messages, the footballer id here is an int.
        /// </summary>
        private int m_userFootballerId;
        private int m_itemId;
        public MessageUseItemFootballerStatusReset(A.ap.Callback callback, int userFootballerId, int itemId) : base(A.ao.UseItemFootballerStatusReset, callback)
        {
            m_userFootballerId = userFootballerId;
            m_itemId = itemId;
        }
        public System.Collections.Generic.List<OwnedFootballerData> mUserFootballers { get; private set; }
        public System.Collections.Generic.List<TeamData> mUserTeams { get; private set; }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"user_footballer_id", (object)m_userFootballerId);
                a.Add((object)"item_id", (object)m_itemId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            System.Collections.Generic.List<OwnedFootballerData> a = new System.Collections.Generic.List<OwnedFootballerData>();
            // The footballer list comes from TryGetUserFootballers; when it returns false, neither
            // property is changed.
            if (!TryGetUserFootballers(data, out a))
            {
                return false;
            }
            mUserFootballers = a;
            System.Collections.Generic.List<object> a2;
            if (!GetData(data, (object)"user_teams", out a2))
            {
                return false;
            }
            // This list replaces mUserTeams only when every team entry parsed; when user_teams is
            // null the property becomes an empty list.
            System.Collections.Generic.List<TeamData> list = new System.Collections.Generic.List<TeamData>();
            if (a2 != null)
            {
                System.Collections.Generic.List<object>.Enumerator enumerator = a2.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    System.Collections.IDictionary a3 = enumerator.Current as System.Collections.IDictionary;
                    if (a3 == null)
                    {
                        return false;
                    }
                    TeamData data2;
                    if (!JsonHelper.FromJson<TeamData>(a3, out data2))
                    {
                        return false;
                    }
                    list.Add(data2);
                }
            }
            mUserTeams = list;
            return true;
        }
    }
    /// <summary>
    /// Applies a limit-break item to a footballer and reads back that footballer.
    /// </summary>
    public class MessageUseItemLimitBreak : A.ap
    {
        private int m_userFootballerId;
        private int m_itemId;
        public MessageUseItemLimitBreak(A.ap.Callback callback, int user_footballer_id, int itemId) : base(A.ao.UseItemLimitBreak, callback)
        {
            m_userFootballerId = user_footballer_id;
            m_itemId = itemId;
        }
        /// <summary>
        /// Set privately from the reply; it stays unchanged unless the callback succeeds.
        /// </summary>
        public OwnedFootballerData mOwnedFootballer { get; private set; }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"user_footballer_id", (object)m_userFootballerId);
                a.Add((object)"item_id", (object)m_itemId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            OwnedFootballerData data2;
            // Parsing goes into a local, so a failed parse leaves mOwnedFootballer as it was.
            if (!JsonHelper.FromJson<OwnedFootballerData>(data, out data2, "user_footballer"))
            {
                return false;
            }
            mOwnedFootballer = data2;
            return true;
        }
    }
    /// <summary>
    /// Sends a transaction key with a league id; the reply's transaction_key is stored in the
    /// public mTransactionKey, apart from the private m_transactionKey that was sent.
    /// </summary>
    public class MessageUseRematchCareerMatch : A.ap
    {
        private string m_transactionKey;
        private int m_leagueId;
        public string mTransactionKey;
        public MessageUseRematchCareerMatch(A.ap.Callback callback, string transaction_key, int league_id) : base(A.ao.UseRematchCareerMatch, callback)
        {
            m_transactionKey = transaction_key;
            m_leagueId = league_id;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"transaction_key", (object)m_transactionKey);
                a.Add((object)"league_id", (object)m_leagueId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // The request counts as a failure unless the reply carries transaction_key.
            if (!GetData(data, (object)"transaction_key", out mTransactionKey))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Sends the current play day and reads back two result objects, one for the user and one for
    /// the guild.
    /// </summary>
    public class MessageUseRematchGuildCup : A.ap
    {
        private int m_nowPlayDay;
        public UserGuildCupResult mCurrentUserGuildCupResult;
        public GuildCupResult mCurrentGuildCupResult;
        public MessageUseRematchGuildCup(A.ap.Callback callback, int nowPlayDay) : base(A.ao.UseRematchGuildCup, callback)
        {
            m_nowPlayDay = nowPlayDay;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"now_play_day", (object)m_nowPlayDay);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // Both objects are required; if the second fails, the first has already been
            // overwritten.
            if (!JsonHelper.FromJson<UserGuildCupResult>(data, out mCurrentUserGuildCupResult, "current_user_guild_cup_result"))
            {
                return false;
            }
            if (!JsonHelper.FromJson<GuildCupResult>(data, out mCurrentGuildCupResult, "current_guild_cup_result"))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Works like the career-match rematch, but the constructor's raid_id is sent under
    /// career_raid_id.
    /// </summary>
    public class MessageUseRematchRaidMatch : A.ap
    {
        private string m_transactionKey;
        private int m_careerRaidId;
        public string mTransactionKey;
        public MessageUseRematchRaidMatch(A.ap.Callback callback, string transaction_key, int raid_id) : base(A.ao.UseRematchRaidMatch, callback)
        {
            m_transactionKey = transaction_key;
            m_careerRaidId = raid_id;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"transaction_key", (object)m_transactionKey);
                a.Add((object)"career_raid_id", (object)m_careerRaidId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // As in the career-match rematch, a reply without transaction_key makes the callback
            // return false.
            if (!GetData(data, (object)"transaction_key", out mTransactionKey))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Withdraws a friendship proposal to one user and reads back three Friend lists: friends,
    /// inviting and invited.
    /// </summary>
    public class MessageWithdrawFriendshipProposals : A.ap
    {
        private int m_userId;
        public System.Collections.Generic.List<Friend> mFriends;
        public System.Collections.Generic.List<Friend> mInviting;
        public System.Collections.Generic.List<Friend> mInvited;
        public MessageWithdrawFriendshipProposals(A.ap.Callback _callback, int _userid) : base(A.ao.WithdrawFriendshipProposals, _callback)
        {
            m_userId = _userid;
        }
        protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
        {
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            System.Collections.IDictionary a = _data;
            if (a != null)
            {
                a.Add((object)"user_id", (object)m_userId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // The three keys are read in turn, and each missing key returns false. Lists already
            // filled stay filled, and a null value leaves its field unassigned.
            System.Collections.Generic.List<object> a = null;
            if (!GetData(data, (object)"friends", out a))
            {
                return false;
            }
            if (a != null)
            {
                mFriends = new System.Collections.Generic.List<Friend>();
                for (int i = 0; true; i++)
                {
                    if (i < a.Count)
                    {
                        System.Collections.IDictionary a2 = a[i] as System.Collections.IDictionary;
                        Friend data2;
                        if (!JsonHelper.FromJson<Friend>(a2, out data2))
                        {
                            return false;
                        }
                        mFriends.Add(data2);
                        continue;
                    }
                    break;
                }
            }
            a = null;
            if (!GetData(data, (object)"inviting", out a))
            {
                return false;
            }
            if (a != null)
            {
                // If an inviting entry fails, mFriends is already complete while mInviting holds
                // only the entries parsed before it.
                mInviting = new System.Collections.Generic.List<Friend>();
                for (int j = 0; true; j++)
                {
                    if (j < a.Count)
                    {
                        System.Collections.IDictionary a3 = a[j] as System.Collections.IDictionary;
                        Friend data3;
                        if (!JsonHelper.FromJson<Friend>(a3, out data3))
                        {
                            return false;
                        }
                        mInviting.Add(data3);
                        continue;
                    }
                    break;
                }
            }
            a = null;
            if (!GetData(data, (object)"invited", out a))
            {
                return false;
            }
            if (a != null)
            {
                // Same handling as the two lists above, and the last step before the callback
                // reports success.
                mInvited = new System.Collections.Generic.List<Friend>();
                for (int k = 0; true; k++)
                {
                    if (k < a.Count)
                    {
                        System.Collections.IDictionary a4 = a[k] as System.Collections.IDictionary;
                        Friend data4;
                        if (!JsonHelper.FromJson<Friend>(a4, out data4))
                        {
                            return false;
                        }
                        mInvited.Add(data4);
                        continue;
                    }
                    break;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Withdraws a join proposal to one guild and reads back the list of guild statuses.
    /// </summary>
    public class MessageWithdrawGuildJoinProposals : A.ap
    {
        private int m_guildId;
        public System.Collections.Generic.List<GuildStatus> mGuildStatuses;
        public MessageWithdrawGuildJoinProposals(A.ap.Callback callback, int guildId) : base(A.ao.WithdrawGuildJoinProposals, callback)
        {
            m_guildId = guildId;
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            System.Collections.IDictionary a = data;
            if (a != null)
            {
                a.Add((object)"guild_id", (object)m_guildId);
            }
            return true;
        }
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            System.Collections.Generic.List<object> a = null;
            if (!GetData(data, (object)"guild_statuses", out a))
            {
                return false;
            }
            if (a != null)
            {
                // The new list is stored before parsing, so a failing entry leaves the earlier
                // statuses in mGuildStatuses.
                mGuildStatuses = new System.Collections.Generic.List<GuildStatus>();
                for (int i = 0; true; i++)
                {
                    if (i < a.Count)
                    {
                        System.Collections.IDictionary a2 = a[i] as System.Collections.IDictionary;
                        GuildStatus data2;
                        if (!JsonHelper.FromJson<GuildStatus>(a2, out data2))
                        {
                            return false;
                        }
                        mGuildStatuses.Add(data2);
                        continue;
                    }
                    break;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Clears the guild scout conditions. It carries no parameters, so the body holds only what GetHeaderData
    /// supplies, and the reply body is not read.
    /// </summary>
    public class MessageWithdrawGuildScoutConditionSetting : A.ap
    {
        public MessageWithdrawGuildScoutConditionSetting(A.ap.Callback callback) : base(A.ao.WithdrawGuildScoutConditionSetting, callback)
        {
        }
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            return true;
        }
        /// <summary>
        /// Because the reply body is not read, the outcome is exactly the success flag.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            return true;
        }
    }
}
