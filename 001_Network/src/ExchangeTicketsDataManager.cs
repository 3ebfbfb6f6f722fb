/*
 * Loads the exchange_tickets table, lists all of its rows, and reports whether any ticket product
 * has started since the player last opened the ticket exchange.
 */
using System.Collections.Generic;
public class ExchangeTicketsDataManager : DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>
{
	public ExchangeTicketsDataManager() : base("exchange_tickets", 1, false, false, true)
	{
	}
	/// <summary>
	/// 最終アクセス以降チケット交換に新商品が存在するかチェックする
	/// </summary>
	public static bool IsNewProductExists()
	{
		// The saved UTC time of the last ticket exchange opening.
		System.DateTime lastUtcTime = SaveDataManager.Data.m_ExchangeTicketLastOpenedUtcTime;
		
		foreach (ExchangeTicketsData data in AllData)
		{
			int timeZoneType = data.time_zone_type;
			System.DateTime startTime = new System.DateTime();
			// Rows with an unparsable start_at are ignored.
			if (System.DateTime.TryParse(data.start_at, out startTime))
			{
				// Converts the start to UTC using the row's time zone type, so it can be compared
				// with the saved UTC time.
				startTime = GameStateManager.ConvertTimeToUTCZero(timeZoneType, startTime);
				// A product is new only if its start falls after the last opening.
				if (lastUtcTime.CompareTo(startTime) < 0)
				{
					System.DateTime endTime = new System.DateTime();
					// end_at has to parse; the current-window check below works on the raw
					// strings.
					if (System.DateTime.TryParse(data.end_at, out endTime))
					{
						// True for the first row that is open now and whose level limit is 0 or
						// not below the user's level.
						if (GameStateManager.IsWithinTheTime(timeZoneType, data.start_at, data.end_at))
						{
							//ランク制限が無いか、ユーザーランクがランク制限以下であれば
							if (data.limit_level == 0 || GameStateManager.mUserData.mValue.level <= data.limit_level)
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}
	public static ExchangeTicketsData[] MakeList()
	{
		List<ExchangeTicketsData> list = new List<ExchangeTicketsData>();

		foreach (ExchangeTicketsData data in AllData) 
		{
			list.Add(data);
		}
		return list.ToArray();
	}
}
