/*
 * Sells one or more box items by ID, then reads back the resulting game_point value and an
 * optional list of items received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 備品の売却
	/// </summary>
	public class MessageSellUserBoxItem : global::SnsFramework.BaseMessage
	{
		/// <summary>
		/// Initialized at declaration, so it already exists when either constructor body runs and
		/// AddRange fills an empty list.
		/// </summary>
		private List<int> ids = new List<int>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSellUserBoxItem(CallbackDelegate callback, int id)
			: this(callback, new int[] { id })
		{
		}

		/// <summary>
		/// The single-ID constructor chains here with a one-element array, so both forms send an
		/// "ids" list.
		/// </summary>
		public MessageSellUserBoxItem(CallbackDelegate callback, int[] ids)
			: base(MessageTypes.SellUserBoxItem, callback)
		{	
			// A null array makes AddRange throw ArgumentNullException.
			this.ids.AddRange(ids);
		}
		
		/// <summary>
		/// パラメーターのセットアップ
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
            url = JSON_GET_PARAM_API_URL;
            
			data = GetApiParam();
			if(data != null)
			{
                // The list object itself is added as the value, not a serialized string.
                data.Add("ids", this.ids);
            }
			
			return true;
		}
		
		public int mGamePoint;
		public List<GetItem> mGetItems;
		
		/// <summary>
		/// 受信コンテンツのパース
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

			// game_point is read first; if it cannot be read, the item list is never parsed.
			if (!SetParam(data, "game_point", out mGamePoint))
			{
				return false;
			}

			List<object> get_items = null;
			if (!SetParam(data, "get_items", out get_items))
			{
				return false;
			}
			
			// mGetItems stays null when the reply holds no get_items array.
			if (get_items != null)
			{
				mGetItems = new List<GetItem>();

				for (int i = 0; i < get_items.Count; ++i)
				{
					IDictionary item_data = get_items[i] as IDictionary;

					GetItem getItem;
					// One element that fails conversion fails the response, keeping items already
					// added.
					if (!JsonHelper.FromJson(item_data, out getItem))
					{
						return false;
					}

					mGetItems.Add(getItem);
				}
			}

			return true;
		}
	}
}
