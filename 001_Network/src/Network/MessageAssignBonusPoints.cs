/*
 * Sends one footballer id and seventeen point amounts, each under its own ability key. The reply
 * is accepted only when the request succeeded and the updated footballer in it can be read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Spends a footballer's bonus points on his abilities; the answer holds the footballer after
	/// it.
	/// </summary>
	public class MessageAssignBonusPoints : MessageBase
	{
		// 送る順（コンストラクタの引数の順）
		private static readonly string[] ABILITY_KEYS = {
			"ability_finish", "ability_heading", "ability_control", "ability_assist", "ability_vision",
			"ability_deffense", "ability_tackle", "ability_kick_power", "ability_kick_accuracy", "ability_speed",
			"ability_toughness", "ability_stamina", "ability_saving", "ability_jump", "ability_positioning",
			"ability_reaction", "ability_coaching",
		};

		private int m_userFootballerId;
		private int[] m_points;

		public OwnedFootballerData mOwnedFootballer;

		public MessageAssignBonusPoints(CallbackDelegate callback, int userFootballerId,
			int finish, int heading, int control, int assist, int vision, int deffense, int tackle, int kickPower, int kickAccuracy,
			int speed, int toughness, int stamina, int saving, int jump, int positioning, int reaction, int coaching)
			: base(Api.aJSON_ABP, callback)
		{
			m_userFootballerId = userFootballerId;
			// Filled in ABILITY_KEYS order, so m_points[i] is sent under ABILITY_KEYS[i]; for
			// example, kickPower sits at index 7 and goes out as ability_kick_power. Adding an
			// ability means adding it at the same position in both places.
			m_points = new int[] { finish, heading, control, assist, vision, deffense, tackle, kickPower, kickAccuracy,
				speed, toughness, stamina, saving, jump, positioning, reaction, coaching };
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Unlike the other messages here, the URL and the request body come from UriSSL and
			// CreateSendDataDictionary instead of GetURL and GetHeaderData.
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("user_footballer_id", m_userFootballerId);
			for (int i = 0; i < ABILITY_KEYS.Length; i++)
			{
				data.Add(ABILITY_KEYS[i], m_points[i]);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// Success alone is not enough: the reply must also hold a readable user_footballer.
			return JsonHelper.FromJson(data, out mOwnedFootballer, "user_footballer");
		}
	}
}
