/*
 * Holds one exchange-ticket entry for a menu. The constructor copies the id, item id, time-zone
 * type, start and end strings and sequence from an ExchangeTicketsData record, while the stack
 * count and remaining time start empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeTicketsMenuData
{
	public int Seq;
	public ExchangeTicketsMenuData(ExchangeTicketsData exchangeTicketsData)
	{
		this.Id = exchangeTicketsData.id;
		this.ExchangeTicketItemId = exchangeTicketsData.exchange_ticket_item_id;
		// Not read from the source record; the ticket item shows whatever value is here when its
		// SetParam runs.
		this.StackCnt = 0;
		this.TimeZoneType = exchangeTicketsData.time_zone_type;
		this.StartAt = exchangeTicketsData.start_at;
		this.EndAt = exchangeTicketsData.end_at;
		// Starts as a zero TimeSpan.
		this.RemainingTime = default(TimeSpan);
		this.Seq = exchangeTicketsData.exchange_ticket_item_seq;
	}

	public int Id
	{
		get;
		set;
	}

	public int ExchangeTicketItemId
	{
		get;
		set;
	}

	public int StackCnt
	{
		get;
		set;
	}

	public int TimeZoneType
	{
		get;
		set;
	}

	public string StartAt
	{
		get;
		set;
	}

	public string EndAt
	{
		get;
		set;
	}

	public TimeSpan RemainingTime
	{
		get;
		set;
	}
}
