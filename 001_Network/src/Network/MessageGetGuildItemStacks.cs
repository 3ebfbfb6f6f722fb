/*
 * Fetches the guild's item stacks, optionally narrowed to one category. CallbackNetworkContent
 * converts the "items" list into mItems and stops at the first element that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildItemStacks : A.ap
	{
		private System.Nullable<int> m_category;

		public List<GuildItemStack> mItems;

		public MessageGetGuildItemStacks(A.ap.Callback callback, Nullable<int> category)
		  : base((A.ao)126, callback, null, null, false, default(System.Nullable<int>))
		{
			m_category = category;
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            // Without a category only the header data is sent.
            if (data != null && m_category.HasValue)
                data.Add("category", (object)m_category.Value);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"items", out list))
                return false;
            // A null list leaves mItems as it was; otherwise it is rebuilt from this reply.
            if (list != null)
            {
                this.mItems = new List<GuildItemStack>();
                for (int index = 0; index < list.Count; ++index)
                {
                    GuildItemStack itemStack;
                    if (!JsonHelper.FromJson<GuildItemStack>(list[index] as IDictionary, out itemStack, null))
                        return false;
                    this.mItems.Add(itemStack);
                }
            }
            return true;
        }
    }
}
