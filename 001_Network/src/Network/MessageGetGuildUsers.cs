/*
 * Fetches a guild's member list along with its inviting and invited lists, optionally for a given
 * guild id. CallbackNetworkContent converts the three reply lists one after another into local
 * lists, each element checked to be a dictionary. It assigns all three properties only after every
 * list has converted, so the three always come from the same reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildUsers : A.ap
	{
		private System.Nullable<int> m_guildId;

		public List<GuildMember> mGuildMembers { get; private set; }

		public List<GuildMember> mGuildInviting { get; private set; }

		public List<GuildMember> mGuildInvited { get; private set; }

		public MessageGetGuildUsers(A.ap.Callback callback, Nullable<int> guildId)
		  : base((A.ao)110, callback, null, null, false, default(System.Nullable<int>))
		{
			m_guildId = guildId;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            // Without a guild id only the header data is sent.
            if (data != null && m_guildId.HasValue)
                data.Add("guild_id", (object)m_guildId);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> memberList = null;

            if (!A.ap.GetData(data, (object)"guild_members", out memberList))
                return false;
            // A null reply list yields an empty local list, so each property ends up non-null
            // after a successful parse.
            List<GuildMember> list1 = new List<GuildMember>();
            if (memberList != null)
            {
                foreach (var item in memberList)
                {
                    IDictionary entry = item as IDictionary;
                    // A non-dictionary element returns false before any property changes.
                    if (entry == null)
                        return false;
                    GuildMember member;
                    if (!JsonHelper.FromJson<GuildMember>(entry, out member, null))
                        return false;
                    list1.Add(member);
                }
            }
            List<object> invitingList = null;
            // The inviting and invited lists follow the same rules as the member list.
            if (!A.ap.GetData(data, (object)"guild_inviting", out invitingList))
                return false;
            List<GuildMember> list2 = new List<GuildMember>();
            if (invitingList != null)
            {
                foreach (var item in invitingList)
                {
                    IDictionary entry = item as IDictionary;
                    if (entry == null)
                        return false;
                    GuildMember member;
                    if (!JsonHelper.FromJson<GuildMember>(entry, out member, null))
                        return false;
                    list2.Add(member);
                }
            }
            List<object> invitedList = null;
            if (!A.ap.GetData(data, (object)"guild_invited", out invitedList))
                return false;
            List<GuildMember> list3 = new List<GuildMember>();
            if (invitedList != null)
            {
                foreach (var item in invitedList)
                {
                    IDictionary entry = item as IDictionary;
                    if (entry == null)
                        return false;
                    GuildMember member;
                    if (!JsonHelper.FromJson<GuildMember>(entry, out member, null))
                        return false;
                    list3.Add(member);
                }
            }
            // The properties are set together only at this point, so a false return anywhere above
            // keeps the values from the previous successful parse.
            this.mGuildMembers = list1;
            this.mGuildInviting = list2;
            this.mGuildInvited = list3;
            return true;
        }
    }
}
