/*
 * Asks the server to reset the box gacha for one schedule id and rebuilds the user's gacha list
 * from the reply: SendContent posts gacha_schedule_id and CallbackNetworkContent parses
 * user_gachas.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ボックスガチャリセットAPI
	public class MessageResetBoxGacha : MessageBase
	{
		private int m_gachaScheduleId = 0;

		// レスポンス
		public List<UserGacha> mUserGachas;

		public MessageResetBoxGacha(Callback _callback, int _gachaScheduleId) : base(API.RESET_BOX_GACHA, _callback)
		{
			m_gachaScheduleId = _gachaScheduleId;
		}

		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			_url = GetUrl(m_domain);
			_data = GetPostData();
			if (_data != null)
			{
				_data.Add("gacha_schedule_id", m_gachaScheduleId);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

			List<object> json_user_gachas = null;
			if (!GetContent(data, "user_gachas", out json_user_gachas))
			{
				return false;
			}
			// mUserGachas is created only when the array is present, so a null user_gachas leaves
			// it null; an element that FromJson rejects stops parsing with the list partly filled.
			if (json_user_gachas != null)
			{
				mUserGachas = new List<UserGacha>();
				for (int i = 0; i < json_user_gachas.Count; i++)
				{
					UserGacha mUserGacha;
					IDictionary json = json_user_gachas[i] as IDictionary;

					if (!JsonHelper.FromJson<UserGacha>(json, out mUserGacha))
					{
						return false;
					}
					mUserGachas.Add(mUserGacha);
				}
			}

			return true;
		}
	}
}
