/*
 * Requests the player's owned item stacks, optionally limited to one category, and converts each
 * entry of the "items" array into an ItemStack. The category is sent only when it has a value. Any
 * entry that is not a dictionary, or that fails conversion, makes the whole parse fail.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// プレイヤーの所有アイテム一覧を取得
	// POST "/user/get_user_item_stacks"
	public class MessageGetUserItemStacks : MessageBase
	{
		public List<ItemStack> mItems
		{
			get;
			private set;
		}

		private int? m_category;
		public int? Category
		{
			get { return m_category; }
		}

		public MessageGetUserItemStacks(
			MessageCallback.Callback callback,
			int? category,
			MessageCallback.CallbackError callbackErrorDialog = null
			)
			: base(
			ProtocolDef.URL_GET_ITEM_STACKS,
			callback,
			callbackErrorDialog
			)
		{
			m_category = category;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				if( m_category.HasValue )
				{
					data.Add("category", m_category);
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			List<object> items;
			if (!GetData(data, "items", out items))
				return false;

			// Entries collect in a local list that is assigned only after every entry converts, so
			// a failed parse leaves mItems unchanged. A null items array yields an empty list, not
			// null.
			List<ItemStack> LitmStack = new List<ItemStack>();
			if ( items != null )
			{
				foreach( object item in items )
				{
					IDictionary itemData = item as IDictionary;
					if ( itemData == null )
						return false;

					ItemStack p;
					if( !JsonHelper.FromJson(itemData, out p) )
					{
						return false;
					}
					LitmStack.Add(p);
				}
			}
			mItems = LitmStack;

			return true;
		}
	};
} // namespace Network
