/*
 * Fans game events out to tracking services behind ITrackingEventDelegate. The component is a
 * singleton that survives scene loads: sInstance creates it on demand, and Awake keeps the first
 * copy and registers the enabled services. Init is a separate call that initialises each
 * registered service. The public TrackEvent methods turn a game fact, such as a purchase tier or a
 * club level, into a TrackingEvents value and send it, with optional parameters, to every
 * registered service.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TrackingServices
{
	public class TrackingManager : MonoBehaviour
	{
		[Flags]
		public enum Services
		{
			NONE 		= 0,
			/// <summary>
			/// Bit flags, so one mask can enable several services.
			/// </summary>
			ADJUST 		= 1 << 0,
		}
		private static TrackingManager s_instance = null;
		private Dictionary<Services, ITrackingEventDelegate> m_services = new Dictionary<Services, ITrackingEventDelegate>();

		private Services m_enableServices
		{
			get
			{
				// A fixed mask, so only Adjust is enabled.
				return Services.ADJUST;
			}
		}
		//------------------------------------------------------------------------------------
		public static TrackingManager sInstance
		{
			get
			{
				if(s_instance == null)
				{
					// AddComponent runs Awake at once, which stores the new component in
					// s_instance, so the returned object is the singleton.
					return new GameObject("TrackingManager").AddComponent<TrackingManager>();
				}

				return s_instance;
			}
		}
		//------------------------------------------------------------------------------------
		private void Awake()
		{
			if(s_instance != null && s_instance != this)
			{
				// A second copy destroys its own GameObject, so the first instance stays the only
				// one.
				GameObject.Destroy(this.gameObject);
				
				return;
			}
			s_instance = this;
			GameObject.DontDestroyOnLoad(this.gameObject);
			setUp();
		}
		//------------------------------------------------------------------------------------
		private void setUp()
		{
			if(checkEnableServices(Services.ADJUST) == true)
			{
				// Assignment by key keeps at most one delegate per service.
				m_services[Services.ADJUST] = AdjustManager<BelleVoAdjustManager>.s_Instance;
			}

		}
		//------------------------------------------------------------------------------------
		//各トラッキングサービスごとの初期化
		public void Init()
		{
			foreach(var service in m_services)
			{
				// Awake does not call Init, so the services are initialised only when this method
				// is called.
				service.Value.Init();
			}
		}
		//------------------------------------------------------------------------------------
		//各トラッキングサービスでイベントを送信する
		private void trackEvents(TrackingEvents events, Dictionary<string, object> param = null)
		{
			foreach(var service in m_services)
			{
				// Each registered service receives the same event and the same param dictionary,
				// which is null for events sent without parameters.
				service.Value.TrackEvent(events, param);
			}
		}
		//------------------------------------------------------------------------------------
		//トラッキングサービスが有効か？
		private bool checkEnableServices(Services service)
		{
			// Mask test: for ADJUST, (ADJUST & ADJUST) == ADJUST is true. Passing NONE always
			// yields true, because x & 0 == 0.
			return (m_enableServices & service) == service;
		}
		//------------------------------------------------------------------------------------
		//クラブ作成完了時
		public void TrackEventCreateClub()
		{
			trackEvents(TrackingEvents.CREATE_CLUB);
		}
		//------------------------------------------------------------------------------------
		//ガチャ関連課金
		public void TrackEventBilling(int price, int tier, string type = "JPY")
		{
			TrackingEvents events = TrackingEvents.BILLING;
			// Listed tiers pick a tier-specific event; any other tier, such as 2, keeps the
			// generic BILLING event.
			switch(tier)
			{
				case 1:
					events = TrackingEvents.BILLING_1;
					break;
				case 3:
					events = TrackingEvents.BILLING_3;
					break;
				case 6:
					events = TrackingEvents.BILLING_6;
					break;
				case 10:
					events = TrackingEvents.BILLING_10;
					break;
				case 25:
					events = TrackingEvents.BILLING_25;
					break;
				case 50:
					events = TrackingEvents.BILLING_50;
					break;
				case 54:
					events = TrackingEvents.BILLING_54;
					break;
			}
			// Every billing event carries price and the type string, which defaults to "JPY".
			var param = new Dictionary<string, object>()
			{
				{"price", price},
				{"type", type},
			};
			trackEvents(events, param);
		}
		//------------------------------------------------------------------------------------
		//クラブのレベルアップ時
		public void TrackEventClubLevelUp(int level)
		{
			TrackingEvents events = TrackingEvents.NONE;
			// Levels 10 to 200 in steps of 10 map to their own event. Any other level, such as 15,
			// stays NONE and is still passed to the services.
			switch(level)
			{
				case 10:
					events = TrackingEvents.LEVEL_C10;
					break;
				case 20:
					events = TrackingEvents.LEVEL_C20;
					break;
				case 30:
					events = TrackingEvents.LEVEL_C30;
					break;
				case 40:
					events = TrackingEvents.LEVEL_C40;
					break;
				case 50:
					events = TrackingEvents.LEVEL_C50;
					break;
				case 60:
					events = TrackingEvents.LEVEL_C60;
					break;
				case 70:
					events = TrackingEvents.LEVEL_C70;
					break;
				case 80:
					events = TrackingEvents.LEVEL_C80;
					break;
				case 90:
					events = TrackingEvents.LEVEL_C90;
					break;
				case 100:
					events = TrackingEvents.LEVEL_C100;
					break;
				case 110:
					events = TrackingEvents.LEVEL_C110;
					break;
				case 120:
					events = TrackingEvents.LEVEL_C120;
					break;
				case 130:
					events = TrackingEvents.LEVEL_C130;
					break;
				case 140:
					events = TrackingEvents.LEVEL_C140;
					break;
				case 150:
					events = TrackingEvents.LEVEL_C150;
					break;
				case 160:
					events = TrackingEvents.LEVEL_C160;
					break;
				case 170:
					events = TrackingEvents.LEVEL_C170;
					break;
				case 180:
					events = TrackingEvents.LEVEL_C180;
					break;
				case 190:
					events = TrackingEvents.LEVEL_C190;
					break;
				case 200:
					events = TrackingEvents.LEVEL_C200;
					break;
			}
			trackEvents(events);
		}
		//------------------------------------------------------------------------------------
	}
}
