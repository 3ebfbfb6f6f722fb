/*
 * Pages through the player's item inbox log. The constructor stores an optional limit, filter type
 * and offset, and the request sends only the ones that have values. The parser converts each log
 * entry into a UserNotice and then reads total_count.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// プレイヤーのアイテム受取箱ログ一覧を取得
	// POST "/user/get_user_notices".
	public class MessageGetUserNotices : MessageBase
	{
		public List<UserNotice> mUserNotices;		// プレイヤーアイテム受取箱ログ一覧
		public int	mTotalCount;					// フィルター・ページング前の合計数

		// 表示数
		private int? m_limit;

		// どのアイテム情報を取得するか
		private int? m_filterType;

		// 取得開始位置
		private int? m_offset;

		public MessageGetUserNotices(
			MessageCallback.Callback callback,
			int? limit,
			int? filter_type,
			int? offset
			)
			: base(
			ProtocolDef.URL_GET_USER_NOTICES,
			callback
			)
		{
			m_limit = limit;
			m_filterType = filter_type;
			m_offset = offset;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				// A null argument leaves its key out of the request entirely. For example, limit
				// 20 with a null offset sends limit but no offset key.
				if( m_limit.HasValue )
				{
					data.Add("limit", m_limit.Value);
				}
				if( m_filterType.HasValue )
				{
					data.Add("filter_type", m_filterType.Value);
				}
				if( m_offset.HasValue )
				{
					data.Add("offset", m_offset.Value);
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			// Replaced with an empty list before parsing begins. A null user_notices array
			// therefore leaves it empty, and a failed entry leaves it partly filled.
			mUserNotices = new List<UserNotice>();

			List<object> userNotices = null;
			if( !GetData(data, "user_notices", out userNotices) )
				return false;

			if ( userNotices != null )
			{
				foreach( object userNotice in userNotices )
				{
					IDictionary userNoticeData = userNotice as IDictionary;
					if ( userNoticeData == null )
						return false;

					UserNotice user_notice;
					if( !JsonHelper.FromJson(userNoticeData, out user_notice) )
					{
						return false;
					}

					mUserNotices.Add(user_notice);
				}
			}

			if( !GetData(
					data,
					"total_count",
					out mTotalCount) )
			{
				return false;
			}

			return true;
		}
	};
} // namespace Network
