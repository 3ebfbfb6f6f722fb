/*
 * Fetches the free-offer shop entries and their related item stacks from a single response. Both
 * arrays are parsed the same way, element by element, and any element that fails conversion aborts
 * the parse with false.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// 無償オファー取得情報取得
	// POST "/user/get_user_shops"
	public class MessageGetUserShops : MessageBase
	{
		public List<UserShop> mUserShops;
		public List<UserItemStack> mUserItemStacks;

		public MessageGetUserShops(MessageCallback.Callback callback)
		: base(ProtocolDef.URL_GET_USER_SHOPS, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			List<object> user_shops = null;
			if( !GetData(data, "user_shops", out user_shops) )
				return false;

			// Each list is created only when its array is non-null, so a null array leaves that
			// member null rather than empty. A failed element leaves its list partly filled.
			if ( user_shops != null )
			{
				mUserShops = new List<UserShop>();
				for ( int i = 0; i < user_shops.Count; i++ )
				{
					IDictionary childData = user_shops[i] as IDictionary;
					UserShop user_shop;
					if( !JsonHelper.FromJson(childData, out user_shop) )
					{
						return false;
					}

					mUserShops.Add(user_shop);
				}
			}

			user_shops = null;
			if( !GetData(data, "user_item_stacks", out user_shops) )
				return false;

			if ( user_shops != null )
			{
				// The user_item_stacks array is read into the same local variable that held the
				// shop array.
				mUserItemStacks = new List<UserItemStack>();
				for ( int i = 0; i < user_shops.Count; i++ )
				{
					IDictionary childData = user_shops[i] as IDictionary;
					UserItemStack user_item_stack;
					if( !JsonHelper.FromJson(childData, out user_item_stack) )
					{
						return false;
					}

					mUserItemStacks.Add(user_item_stack);
				}
			}

			return true;
		}
	};
} // namespace Network
