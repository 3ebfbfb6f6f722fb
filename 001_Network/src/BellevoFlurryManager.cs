/*
 * Turns integer menu indices, tab kinds, cup numbers and stage numbers into BellevoFlurryEvents
 * values, and sends each one to the analytics session kept by FlurryManager. Every path ends in
 * one of the two LogEvent overloads at the bottom. These call GetLabel on the event and pass the
 * string to FlurryManager.instance. Create should run first so the manager's Awake starts the
 * session. If no manager exists yet, the instance getter builds one when the first event is sent.
 * Values that match no case send nothing and throw nothing.
 */
using UnityEngine;
using System.Collections;

using Miladex;

public static class BellevoFlurryManager
{
	/// <summary>
	/// 初期化を行う。
	/// AgentParameters.plistのFlurryの初期化。
	/// </summary>
	public static void Create()
	{
		// FlurryManager.Create adds a FlurryManager component to a new GameObject. In its Awake
		// only the first instance survives: it is kept across scene loads and starts the session,
		// and a repeated call destroys the extra object.
		FlurryManager.Create();
	}
	
	/// <summary>
	/// メニューによって分けてログを送信する。
	/// </summary>
	/// <param name="footer">Footer</param>
	public static void FlurryLogEventFooterMenuButton(int footer)
	{
        // The int is cast straight to the enum, so a value with no matching case falls out of the
        // switch and logs nothing. Callers must pass the enum's own numbering.
        switch((MenuCommon.FOOTER_MENUS)footer)
        {
	        case MenuCommon.FOOTER_MENUS.GAME:
			{
				LogEvent(BellevoFlurryEvents.Competitions);
			} break;
	        case MenuCommon.FOOTER_MENUS.TRAINING:
			{
				LogEvent(BellevoFlurryEvents.Training);
			} break;
	        case MenuCommon.FOOTER_MENUS.SCOUT:
			{
				// The SCOUT footer logs ScoutV2_0, but the SHOP footer below sends ShopV2_0. That
				// label is also sent by the scout sub menu's SHOP panel and the shop's SHOP tab,
				// so those three are not told apart in the logged data.
				LogEvent(BellevoFlurryEvents.ScoutV2_0);
			} break;
	        case MenuCommon.FOOTER_MENUS.SHOP:
			{
				LogEvent(BellevoFlurryEvents.ShopV2_0);
			} break;
	        case MenuCommon.FOOTER_MENUS.TEAM:
			{
				LogEvent(BellevoFlurryEvents.MyTeam);
			} break;
	        case MenuCommon.FOOTER_MENUS.OTHERS:
			{
				LogEvent(BellevoFlurryEvents.Options);
			} break;
	        case MenuCommon.FOOTER_MENUS.COMMUNITY:
			{
				LogEvent(BellevoFlurryEvents.Community);
			} break;
		}
    }
	
	/// <summary>
	/// ゲームメッセージによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventGameSubMenu(int index)
	{
        // Only the five listed panels log an event. Any other panel index passes through silently.
        switch((MenuCommon.SUBMENU_GAME_PANELS)index)
        {
			case MenuCommon.SUBMENU_GAME_PANELS.CAREER:
			{
				LogEvent(BellevoFlurryEvents.CareerMode);
			} break;
			case MenuCommon.SUBMENU_GAME_PANELS.ARENA:
			{
				LogEvent(BellevoFlurryEvents.Arena);
			} break;
			case MenuCommon.SUBMENU_GAME_PANELS.CUP:
			{
				LogEvent(BellevoFlurryEvents.BFBCup);
			} break;
			case MenuCommon.SUBMENU_GAME_PANELS.FRIENDLY_MATCH:
			{
				LogEvent(BellevoFlurryEvents.FriendlyMatch);
			} break;
			case MenuCommon.SUBMENU_GAME_PANELS.UNION:
			{
				LogEvent(BellevoFlurryEvents.UnionCup);
			} break;
		}
    }
	
	/// <summary>
	/// トレーニングによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventTrainingSubMenu(int index)
	{
        switch((MenuCommon.SUBMENU_TRAINING_PANELS)index)
        {
			case MenuCommon.SUBMENU_TRAINING_PANELS.DAILY:
			{
				LogEvent(BellevoFlurryEvents.DailyTraining);
			} break;
			case MenuCommon.SUBMENU_TRAINING_PANELS.COACH:
			{
				LogEvent(BellevoFlurryEvents.UseMyCoaches);
			} break;
			case MenuCommon.SUBMENU_TRAINING_PANELS.ABROAD:
			{
				LogEvent(BellevoFlurryEvents.TrainingCamp);
			} break;
		}
    }
	
	/// <summary>
	/// チームメニューによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventTeamSubMenu(int index)
	{
        switch((MenuCommon.SUBMENU_TEAM_PANELS)index)
        {
			case MenuCommon.SUBMENU_TEAM_PANELS.USER_TEAM:
			{
				LogEvent(BellevoFlurryEvents.SquadManagement);
			} break;
			case MenuCommon.SUBMENU_TEAM_PANELS.STOCKYARD:
			{
				LogEvent(BellevoFlurryEvents.Clubhouse);
			} break;
			case MenuCommon.SUBMENU_TEAM_PANELS.ITEM:
			{
				LogEvent(BellevoFlurryEvents.MyItems);
			} break;
			case MenuCommon.SUBMENU_TEAM_PANELS.SELL:
			{
				LogEvent(BellevoFlurryEvents.SellPlayers);
			} break;
			case MenuCommon.SUBMENU_TEAM_PANELS.USER:
			{
				LogEvent(BellevoFlurryEvents.ClubProfile);
			} break;
			case MenuCommon.SUBMENU_TEAM_PANELS.USER_FOOTBALLER:
			{
				LogEvent(BellevoFlurryEvents.PlayerList);
			} break;
		}
    }
	
	/// <summary>
	/// スカウトによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventScoutSubMenu(int index)
	{
		// These three cases send the same events as the matching tabs in
		// FlurryLogEventShopSubMenu. Opening medal exchange from either menu therefore yields one
		// label.
		switch((MenuCommon.SUBMENU_SCOUT_PANELS)index)
        {
			case MenuCommon.SUBMENU_SCOUT_PANELS.SHOP:
			{
				LogEvent(BellevoFlurryEvents.ShopV2_0);
			} break;
			case MenuCommon.SUBMENU_SCOUT_PANELS.MEDAL:
			{
				LogEvent(BellevoFlurryEvents.MedalExchangeV2_0);
			} break;
			case MenuCommon.SUBMENU_SCOUT_PANELS.EXCHANGE_TICKETS:
			{
				LogEvent(BellevoFlurryEvents.TicketExchangeV2_0);
			} break;
		}
	}
	
	/// <summary>
	/// ゲームショップによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventShopSubMenu(int index)
	{
        // Unlike the other sub-menu methods, the index here is read as ShopSceneTab.TabKind, not
        // as a MenuCommon enum.
        switch((ShopSceneTab.TabKind)index)
        {
			case ShopSceneTab.TabKind.EXCHANGE_MEDAL:
			{
				LogEvent(BellevoFlurryEvents.MedalExchangeV2_0);
			} break;
			case ShopSceneTab.TabKind.EXCHANGE_TICKET:
			{
				LogEvent(BellevoFlurryEvents.TicketExchangeV2_0);
			} break;
			case ShopSceneTab.TabKind.SHOP:
			{
				LogEvent(BellevoFlurryEvents.ShopV2_0);
			} break;
		}
    }
	
	/// <summary>
	/// コミュニティによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventCommunitySubMenu(int index)
	{
        switch((MenuCommon.SUBMENU_COMMUNITY_PANELS)index)
        {
			case MenuCommon.SUBMENU_COMMUNITY_PANELS.FRIENDSHIP:
			{
				LogEvent(BellevoFlurryEvents.Friends);
			} break;
			case MenuCommon.SUBMENU_COMMUNITY_PANELS.TEACHERDISCIPLE:
			{
				LogEvent(BellevoFlurryEvents.MentorSystem);
			} break;
			case MenuCommon.SUBMENU_COMMUNITY_PANELS.BASIS:
			{
				LogEvent(BellevoFlurryEvents.BasisV2_0);
			} break;
			case MenuCommon.SUBMENU_COMMUNITY_PANELS.FORUM:
			{
				LogEvent(BellevoFlurryEvents.ForumV2_0);
			} break;
			case MenuCommon.SUBMENU_COMMUNITY_PANELS.DATABASE:
			{
				LogEvent(BellevoFlurryEvents.DatabaseV2_0);
			} break;
		}
	}
	/// <summary>
	/// オプションによって分けてログを送信する。
	/// </summary>
	/// <param name="index">Index</param>
	public static void FlurryLogEventOthersSubMenu(int index)
	{
        switch((MenuCommon.SUBMENU_OTHERS_PANELS)index)
        {
			case MenuCommon.SUBMENU_OTHERS_PANELS.HELP:
			{
				LogEvent(BellevoFlurryEvents.Help);
			} break;
			case MenuCommon.SUBMENU_OTHERS_PANELS.CHANGEUSERTERMINAL:
			{
				LogEvent(BellevoFlurryEvents.DataMigration);
			} break;
			case MenuCommon.SUBMENU_OTHERS_PANELS.SUPPORT:
			{
				LogEvent(BellevoFlurryEvents.Support);
			} break;
			case MenuCommon.SUBMENU_OTHERS_PANELS.OPTION:
			{
				LogEvent(BellevoFlurryEvents.Settings);
			} break;
			case MenuCommon.SUBMENU_OTHERS_PANELS.ENQUETE:
			{
				LogEvent(BellevoFlurryEvents.Enquete);
			} break;
		}
	}
	
	/// <summary>
	/// FlurryLogEventCareer
	/// </summary>
	/// <param name="state"></param>
    public static void FlurryLogEventCareer(int state)
    {
    	// The raw state is matched directly: 1 sends WorldTour, 2 sends Events, and every other
    	// value is ignored.
    	switch(state)
		{
			case 1:
			{
				LogEvent(BellevoFlurryEvents.WorldTour);
			} break;
			case 2:
			{
				LogEvent(BellevoFlurryEvents.Events);
			} break;
		}
    }
	
	/// <summary>
	/// カップの開始確認<br />
	/// はい・いいえについて開始確認ログを送信する。
	/// </summary>
	/// <param name="cupType"></param>
	/// <param name="cupStep"></param>
	/// <param name="isOpen"></param>
    public static void FlurryLogCup(int cupType, int cupStep, bool isOpen)
    {
		// For cupType 1, cupStep picks the stage and isOpen picks Yes or No. For example, (1, 2,
		// false) sends CupPhaseNo. Types 2 and 3 ignore cupStep, and an unknown type or step sends
		// nothing.
		switch(cupType)
		{
			case 1:
			{
				switch(cupStep)
				{
					case 1:
					{
						LogEvent(isOpen ? BellevoFlurryEvents.GroupStageYes : BellevoFlurryEvents.GroupStageNo);
					} break;
					case 2:
					{
						LogEvent(isOpen ? BellevoFlurryEvents.CupPhaseYes : BellevoFlurryEvents.CupPhaseNo);
					} break;
					case 3:
					{
						LogEvent(isOpen ? BellevoFlurryEvents.GrandFinalYes : BellevoFlurryEvents.GrandFinalNo);
					} break;
				}
			} break;
			case 2:
			{
				LogEvent(isOpen ? BellevoFlurryEvents.RandomMatchYes : BellevoFlurryEvents.RandomMatchNo);
			} break;
			case 3:
			{
				LogEvent(isOpen ? BellevoFlurryEvents.LeagueYes : BellevoFlurryEvents.LeagueNo);
			} break;
		}
    }
	
	/// <summary>
	/// FlurryLogEventPhase
	/// </summary>
	/// <param name="phase"></param>
	/// <param name="cupType"></param>
	/// <param name="cupStep"></param>
    public static void FlurryLogEventPhase(int phase, int cupType, int cupStep = -1)
    {
		// The dispatch is three levels deep: type, then step (type 1 only), then phase. Type 1,
		// step 1 and type 2 accept phases 1–4, while steps 2 and 3 accept phases 1–2. The default
		// cupStep of -1 matches no step, so a type 1 call that omits the step logs nothing. For
		// example, (3, 1, 1) sends GrP_Stage3.
		switch(cupType)
		{
			case 1:
			{
				switch(cupStep)
				{
					case 1:
					{
						switch(phase)
						{
							case 1: LogEvent(BellevoFlurryEvents.GrP_Stage1); break;
							case 2: LogEvent(BellevoFlurryEvents.GrP_Stage2); break;
							case 3: LogEvent(BellevoFlurryEvents.GrP_Stage3); break;
							case 4: LogEvent(BellevoFlurryEvents.GrP_Stage4); break;
						}
					} break;
					case 2:
					{
						switch(phase)
						{
							case 1: LogEvent(BellevoFlurryEvents.CP_Stage1); break;
							case 2: LogEvent(BellevoFlurryEvents.CP_Stage2); break;
						}
					} break;
					case 3:
					{
						switch(phase)
						{
							case 1: LogEvent(BellevoFlurryEvents.GlP_Stage1); break;
							case 2: LogEvent(BellevoFlurryEvents.GlP_Stage2); break;
						}
					} break;
				}
			} break;
	        case 2:
			{
				switch(phase)
				{
					case 1: LogEvent(BellevoFlurryEvents.SRC_Stage1); break;
					case 2: LogEvent(BellevoFlurryEvents.SRC_Stage2); break;
					case 3: LogEvent(BellevoFlurryEvents.SRC_Stage3); break;
					case 4: LogEvent(BellevoFlurryEvents.SRC_Stage4); break;
				}
			} break;
		}
    }
	
	/// <summary>
	/// 対戦前の対戦選択画面を開いたときのログを送信。
	/// </summary> 
	/// <param name="cupType">Cup type.</param>
	/// <param name="cupStep">Cup step.</param>
    public static void FlurryLogEventMatchMenu(int cupType, int cupStep = -1)
    {
		// cupType 1 needs a step of 1–3 to choose the screen event. cupType 2 logs
		// SRC_MatchMenuScreen whatever the step is.
		switch(cupType)
		{ 
			case 1:
			{
				switch(cupStep)
				{
					case 1:  LogEvent(BellevoFlurryEvents.GrP_MatchMenuScreen); break;
					case 2:  LogEvent(BellevoFlurryEvents.CP_MatchMenuScreen); break;
					case 3:  LogEvent(BellevoFlurryEvents.GlP_MatchMenuScreen); break;
				}
			} break;
			case 2: LogEvent(BellevoFlurryEvents.SRC_MatchMenuScreen); break;
		}
    }
	
	/// <summary>
	/// 対戦を選択して表示されたVS画面のログを送信
	/// </summary>
	/// <param name="cupType">Cup type.</param>
	/// <param name="cupStep">Cup step.</param>
    public static void FlurryLogEventVSMenu(int cupType, int cupStep = -1)
    {
		// This follows the same type and step mapping as FlurryLogEventMatchMenu, but sends the
		// VS-screen events.
		switch(cupType)
		{
			case 1:
			{
				switch(cupStep)
				{
					case 1: LogEvent(BellevoFlurryEvents.GrP_VSMenu); break;
					case 2: LogEvent(BellevoFlurryEvents.CP_VSMenu); break;
					case 3: LogEvent(BellevoFlurryEvents.GlP_VSMenu); break;
				}
			} break;
			case 2: LogEvent(BellevoFlurryEvents.SRC_VSMenu); break;
		}
    }
	
	/// <summary>
	/// banner_id is always attached. Club level and total login days are added only when user data
	/// has been loaded.
	/// </summary>
	public static void FlurryLogEventTopBanner(int banner_id)
	{
		Hashtable param = new Hashtable() {
			{ "banner_id", banner_id },
		};
		// Both the wrapper and its value are checked, so this is safe to call before login data
		// exists; the event then carries banner_id alone.
		if (GameStateManager.mUserData != null && GameStateManager.mUserData.mValue != null) {
			UserData ud = GameStateManager.mUserData.mValue;
			param.Add("club_level", ud.level);
			param.Add("total_login_day", ud.total_login_day);
		}
		// On Android, FlurryAgentAndroid converts each key and value to a Java string by
		// concatenation, so the int values arrive as their decimal text.
		LogEvent(BellevoFlurryEvents.TopBannerV2_0, param);
	}
	
	public static void FlurryLogEventUnion ()
	{
		LogEvent(BellevoFlurryEvents.ClubUnionV2_0);
	}
	
    /// <summary>
    /// The status returned by FlurryManager is discarded. When no platform agent exists, as in the
    /// editor, the manager returns None and nothing is sent.
    /// </summary>
    public static void LogEvent(BellevoFlurryEvents ev)
    {
		string message = ev.GetLabel();
		FlurryManager.instance.LogEvent(message);
    }
	
	/// <summary>
	/// This is the same as the overload above, but the Hashtable is forwarded as event parameters.
	/// </summary>
	public static void LogEvent(BellevoFlurryEvents ev, Hashtable param)
	{
		string message = ev.GetLabel ();
		FlurryManager.instance.LogEvent (message, param);
	}
}
