/*
 * Plugs an Adjust setup into the generic AdjustManager base by supplying the app token, the
 * Production environment and the Assert log level, and turns the game's tracking requests into
 * Adjust events. The overriding TrackEvent receives TrackingServices.TrackingEvents values and
 * maps them with convertEvent onto BelleVoAdjustEvents. Billing kinds are then built into a
 * revenue event in JPY, and everything else goes to TrackEvent(BelleVoAdjustEvents), which drops
 * NONE. Each outgoing AdjustEvent is named by the GetLabel of its BelleVoAdjustEvents value.
 * Further helpers cover club creation, a plain billing amount, level-up milestones and events that
 * carry partner parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using com.adjust.sdk;

/// <summary>
/// Adjustマネージャー
/// </summary>
public class BelleVoAdjustManager : AdjustManager<BelleVoAdjustManager>
{
	/// <summary>
	/// アプリトークン
	/// </summary>
	public static string APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";

	/// <summary>
	/// イベント...クラブ作成完了時
	/// </summary>
	public static string EVENT_TOKEN_CREATE_CLUB		= "YOUR_EVENT_TOKEN_CREATE_CLUB";
	/// <summary>
	/// Billing tokens are matched to event labels through BelleVoAdjustEvents, not read directly here.
	/// </summary>
	public static string EVENT_TOKEN_BILLING			= "YOUR_EVENT_TOKEN_BILLING";
	/// <summary>
	/// These statics are public and writable. There is one field per billing tier and one per club
	/// level milestone from 10 to 200 in steps of 10, matching the BelleVoAdjustEvents names used
	/// below.
	/// </summary>
	public static string EVENT_TOKEN_BILLING_01		= "YOUR_EVENT_TOKEN_BILLING_01";
	public static string EVENT_TOKEN_BILLING_03		= "YOUR_EVENT_TOKEN_BILLING_03";
	public static string EVENT_TOKEN_BILLING_06		= "YOUR_EVENT_TOKEN_BILLING_06";
	public static string EVENT_TOKEN_BILLING_10		= "YOUR_EVENT_TOKEN_BILLING_10";
	public static string EVENT_TOKEN_BILLING_25		= "YOUR_EVENT_TOKEN_BILLING_25";
	public static string EVENT_TOKEN_BILLING_50		= "YOUR_EVENT_TOKEN_BILLING_50";
	public static string EVENT_TOKEN_BILLING_54		= "YOUR_EVENT_TOKEN_BILLING_54";
	public static string EVENT_TOKEN_LEVELUP_CLUB_10	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_10";
	public static string EVENT_TOKEN_LEVELUP_CLUB_20	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_20";
	public static string EVENT_TOKEN_LEVELUP_CLUB_30	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_30";
	public static string EVENT_TOKEN_LEVELUP_CLUB_40	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_40";
	public static string EVENT_TOKEN_LEVELUP_CLUB_50	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_50";
	public static string EVENT_TOKEN_LEVELUP_CLUB_60	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_60";
	public static string EVENT_TOKEN_LEVELUP_CLUB_70	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_70";
	public static string EVENT_TOKEN_LEVELUP_CLUB_80	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_80";
	public static string EVENT_TOKEN_LEVELUP_CLUB_90	= "YOUR_EVENT_TOKEN_LEVELUP_CLUB_90";
	public static string EVENT_TOKEN_LEVELUP_CLUB_100 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_100";
	public static string EVENT_TOKEN_LEVELUP_CLUB_110 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_110";
	public static string EVENT_TOKEN_LEVELUP_CLUB_120 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_120";
	public static string EVENT_TOKEN_LEVELUP_CLUB_130 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_130";
	public static string EVENT_TOKEN_LEVELUP_CLUB_140 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_140";
	public static string EVENT_TOKEN_LEVELUP_CLUB_150 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_150";
	public static string EVENT_TOKEN_LEVELUP_CLUB_160 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_160";
	public static string EVENT_TOKEN_LEVELUP_CLUB_170 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_170";
	public static string EVENT_TOKEN_LEVELUP_CLUB_180 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_180";
	public static string EVENT_TOKEN_LEVELUP_CLUB_190 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_190";
	public static string EVENT_TOKEN_LEVELUP_CLUB_200 = "YOUR_EVENT_TOKEN_LEVELUP_CLUB_200";
	/// <summary>
	/// Returns the current value of the static field, so it reflects any assignment made to
	/// APP_TOKEN before the call.
	/// </summary>
	protected override string getAppToken()
	{
		return APP_TOKEN;
	}

	/// <summary>
	/// 環境設定.
	/// </summary>
	protected override AdjustEnvironment getEnvironment()
	{
		// Fixed to Production; nothing in this class switches it by build or setting.
		return AdjustEnvironment.Production;
	}

	/// <summary>
	/// ログレベル.
	/// </summary>
	protected override AdjustLogLevel getLogLevel()
	{
		// Returns Assert no matter which environment is in use.
		return AdjustLogLevel.Assert;
	}

	/// <summary>
	/// config.
	/// </summary>
	/// <param name="config">Config.</param>
	protected override void setDebugLog(ref AdjustConfig config)
	{
	}

	/// <summary>
	/// トラッキング
	/// </summary>
	/// <param name="events">Events.</param>
	/// <param name="param">Parameter.</param>
	public override void TrackEvent(TrackingServices.TrackingEvents events, Dictionary<string, object> param = null)
	{
		// An unknown kind comes back as NONE and reaches the else branch, where
		// TrackEvent(BelleVoAdjustEvents) returns without sending anything.
		BelleVoAdjustEvents e = this.convertEvent(events);
		if (e == BelleVoAdjustEvents.BILLING ||
		    e == BelleVoAdjustEvents.BILLING_01 ||
		    e == BelleVoAdjustEvents.BILLING_03 ||
		    e == BelleVoAdjustEvents.BILLING_06 ||
		    e == BelleVoAdjustEvents.BILLING_10 ||
		    e == BelleVoAdjustEvents.BILLING_25 ||
		    e == BelleVoAdjustEvents.BILLING_50 ||
		    e == BelleVoAdjustEvents.BILLING_54) {
			// For the billing kinds, param must be non-null and hold the price under "price" as a
			// boxed int, because the unboxing cast accepts only that exact type. Example:
			// TrackingEvents.BILLING_10 with price 1200 maps to BILLING_10 and is sent as one
			// event with revenue 1200 JPY.
			int price = (int)param ["price"];
			AdjustEvent ae = new AdjustEvent(e.GetLabel());
			ae.setRevenue(price, "JPY");
			s_Instance.TrackEvent(ae);
		} else {
			// param is not used on this path, so any keys passed with non-billing events are
			// dropped.
			this.TrackEvent(e);
		}
	}

	/// <summary>
	/// TrackingEventsをAdjustEventに変換
	/// </summary>
	private BelleVoAdjustEvents convertEvent(TrackingServices.TrackingEvents events)
	{
		// Each TrackingEvents value maps one to one onto an BelleVoAdjustEvents value; anything not
		// listed falls to NONE and is never sent.
		switch (events) {
		case TrackingServices.TrackingEvents.BILLING:
			return BelleVoAdjustEvents.BILLING;
		// The TrackingEvents names (BILLING_1, LEVEL_C10) are spelled differently from the
		// BelleVoAdjustEvents names (BILLING_01, LEVELUP_CLUB_10), so a new case has to pair the
		// two spellings by hand.
		case TrackingServices.TrackingEvents.BILLING_1:
			return BelleVoAdjustEvents.BILLING_01;
		case TrackingServices.TrackingEvents.BILLING_3:
			return BelleVoAdjustEvents.BILLING_03;
		case TrackingServices.TrackingEvents.BILLING_6:
			return BelleVoAdjustEvents.BILLING_06;
		case TrackingServices.TrackingEvents.BILLING_10:
			return BelleVoAdjustEvents.BILLING_10;
		case TrackingServices.TrackingEvents.BILLING_25:
			return BelleVoAdjustEvents.BILLING_25;
		case TrackingServices.TrackingEvents.BILLING_50:
			return BelleVoAdjustEvents.BILLING_50;
		case TrackingServices.TrackingEvents.BILLING_54:
			return BelleVoAdjustEvents.BILLING_54;
		case TrackingServices.TrackingEvents.CREATE_CLUB:
			return BelleVoAdjustEvents.CREATE_CLUB;
		case TrackingServices.TrackingEvents.LEVEL_C10:
			return BelleVoAdjustEvents.LEVELUP_CLUB_10;
		case TrackingServices.TrackingEvents.LEVEL_C20:
			return BelleVoAdjustEvents.LEVELUP_CLUB_20;
		case TrackingServices.TrackingEvents.LEVEL_C30:
			return BelleVoAdjustEvents.LEVELUP_CLUB_30;
		case TrackingServices.TrackingEvents.LEVEL_C40:
			return BelleVoAdjustEvents.LEVELUP_CLUB_40;
		case TrackingServices.TrackingEvents.LEVEL_C50:
			return BelleVoAdjustEvents.LEVELUP_CLUB_50;
		case TrackingServices.TrackingEvents.LEVEL_C60:
			return BelleVoAdjustEvents.LEVELUP_CLUB_60;
		case TrackingServices.TrackingEvents.LEVEL_C70:
			return BelleVoAdjustEvents.LEVELUP_CLUB_70;
		case TrackingServices.TrackingEvents.LEVEL_C80:
			return BelleVoAdjustEvents.LEVELUP_CLUB_80;
		case TrackingServices.TrackingEvents.LEVEL_C90:
			return BelleVoAdjustEvents.LEVELUP_CLUB_90;
		case TrackingServices.TrackingEvents.LEVEL_C100:
			return BelleVoAdjustEvents.LEVELUP_CLUB_100;
		case TrackingServices.TrackingEvents.LEVEL_C110:
			return BelleVoAdjustEvents.LEVELUP_CLUB_110;
		case TrackingServices.TrackingEvents.LEVEL_C120:
			return BelleVoAdjustEvents.LEVELUP_CLUB_120;
		case TrackingServices.TrackingEvents.LEVEL_C130:
			return BelleVoAdjustEvents.LEVELUP_CLUB_130;
		case TrackingServices.TrackingEvents.LEVEL_C140:
			return BelleVoAdjustEvents.LEVELUP_CLUB_140;
		case TrackingServices.TrackingEvents.LEVEL_C150:
			return BelleVoAdjustEvents.LEVELUP_CLUB_150;
		case TrackingServices.TrackingEvents.LEVEL_C160:
			return BelleVoAdjustEvents.LEVELUP_CLUB_160;
		case TrackingServices.TrackingEvents.LEVEL_C170:
			return BelleVoAdjustEvents.LEVELUP_CLUB_170;
		case TrackingServices.TrackingEvents.LEVEL_C180:
			return BelleVoAdjustEvents.LEVELUP_CLUB_180;
		case TrackingServices.TrackingEvents.LEVEL_C190:
			return BelleVoAdjustEvents.LEVELUP_CLUB_190;
		case TrackingServices.TrackingEvents.LEVEL_C200:
			return BelleVoAdjustEvents.LEVELUP_CLUB_200;
		default:
			return BelleVoAdjustEvents.NONE;
		}
	}
		
	/// <summary>
	/// トラッキング
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void TrackEvent(BelleVoAdjustEvents evt)
	{
		// NONE is the shared "nothing to send" value from convertEvent and TrackEventClubLevelUp,
		// so it is filtered here before any AdjustEvent is built.
		if (evt == BelleVoAdjustEvents.NONE) {
			return;
		}

		AdjustEvent ae = new AdjustEvent(evt.GetLabel());
		s_Instance.TrackEvent(ae);
	}

	/// <summary>
	/// イベント...クラブ作成完了
	/// </summary>
	public void TrackEventCreateClub()
	{
		// Sends the plain CREATE_CLUB event with no revenue and no parameters.
		this.TrackEvent(BelleVoAdjustEvents.CREATE_CLUB);
	}

	/// <summary>
	/// Track the event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	/// <param name="parameter">Parameter.</param>
	public void TrackEvent(BelleVoAdjustEvents evt, Dictionary<string, string> parameter)
	{
		// parameter must be non-null for the foreach. Each key/value pair becomes one partner
		// parameter, so {"club":"7"} adds a single partner parameter club=7, and the dictionary
		// guarantees no duplicate keys.
		AdjustEvent ae = new AdjustEvent(evt.GetLabel());

		foreach (KeyValuePair<string, string> pair in parameter) {
			ae.addPartnerParameter(pair.Key, pair.Value);
		}
			
		this.TrackEvent(ae);
	}

	/// <summary>
	/// 課金済み
	/// </summary>
	/// <param name="price">Price.</param>
	public void TrackEventBilling(int price)
	{
		// Always uses the generic BILLING label whatever the amount, unlike the override above,
		// which picks a tier label from the incoming event. price is sent as revenue in JPY.
		AdjustEvent ae = new AdjustEvent(BelleVoAdjustEvents.BILLING.GetLabel());
		ae.setRevenue(price, "JPY");
		s_Instance.TrackEvent(ae);
	}

	/// <summary>
	/// クラブレベルアップした
	/// </summary>
	/// <param name="level">Level.</param>
	public void TrackEventClubLevelUp(int level)
	{
		// NONE doubles as "no milestone" for the switch below, which has no default case.
		BelleVoAdjustEvents e = BelleVoAdjustEvents.NONE;
		// Only exact multiples of ten from 10 to 200 match a case; any other level, such as 35 or
		// 210, leaves e as NONE.
		switch (level) {
		case 10:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_10;
			break;
		case 20:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_20;
			break;
		case 30:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_30;
			break;
		case 40:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_40;
			break;
		case 50:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_50;
			break;
		case 60:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_60;
			break;
		case 70:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_70;
			break;
		case 80:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_80;
			break;
		case 90:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_90;
			break;
		case 100:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_100;
			break;
		case 110:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_110;
			break;
		case 120:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_120;
			break;
		case 130:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_130;
			break;
		case 140:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_140;
			break;
		case 150:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_150;
			break;
		case 160:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_160;
			break;
		case 170:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_170;
			break;
		case 180:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_180;
			break;
		case 190:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_190;
			break;
		case 200:
			e = BelleVoAdjustEvents.LEVELUP_CLUB_200;
			break;
		}

		// A non-milestone level therefore sends nothing, while level 40 sends LEVELUP_CLUB_40
		// through TrackEvent(BelleVoAdjustEvents).
		if (e != BelleVoAdjustEvents.NONE) {
			this.TrackEvent(e);
		}
	}
}
