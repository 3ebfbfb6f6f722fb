using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The home screens from the player after log-in: Top, the daily log-in bonus, the Others settings.
/// </summary>
[Collection("engine")]
public class ScreensTests
{
	public ScreensTests()
	{
		// The tutorial's step ids are the tutorials table's; the known user's finished tutorial is
		// saved before the game has loaded any master data.
		if (TutorialsDataManager.Count == 0L)
			TutorialsDataManager.Instance.Setup(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "master", "tutorials_o0_r0_all.csv")), 1);
	}

	// The server stand-in's kept state of a user (the tests' own look at it).
	private static JsonObject serverUser(string uuid)
	{
		object server = typeof(Session).GetField("s_server", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		var users = (Dictionary<string, JsonObject>)server.GetType().GetField("m_usersByUuid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
		return users[uuid];
	}

	// The player started with the device of uuid and logged in from the title.
	private static Runner logIn(string uuid)
	{
		TitleScene.IsOpeningEnd = false;
		Runner runner = PlayerStart.Create(Directory.CreateTempSubdirectory("screens").FullName, Session.Url);
		PlayerPrefs.SetString("UUID", uuid);
		Assert.True(PlayerStart.Boot(runner, 30 * 60));
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TITLE), 30 * 60));
		runner.RunFrames(30);
		runner.Execute("click eStartButton");
		return runner;
	}

	// The screens the log-in shows before Top left as the player leaves them: the news page closed
	// once it has opened, the assistant's pages of a bonus tapped through.
	private static bool leaveLogInScreensToTop(Runner runner)
	{
		int frames = 0;
		return runner.RunUntil(() =>
		{
			if (++frames % 15 == 0)
			{
				WebViewDialog news = UnityEngine.Object.FindObjectOfType<WebViewDialog>();
				if (news && typeof(WebViewDialog).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(news).ToString() == "Normal")
					runner.Execute("click WebViewDialog/eButtonClose");
				Login.LoginBonusWindow window = UnityEngine.Object.FindObjectOfType<Login.LoginBonusWindow>();
				if (window && window.eSecretaryWindow.gameObject.activeInHierarchy)
					runner.Execute("click eSecretaryWindow");
			}
			return Session.IsActive(SceneChanger.SceneName.TOP);
		}, 30 * 120);
	}

	private static Runner startAtTop(string clubName = null, string uuid = null)
	{
		Runner runner = logIn(uuid ?? Session.KnownUser(clubName));
		Assert.True(leaveLogInScreensToTop(runner));
		return runner;
	}

	[Fact]
	public void TopShowsTheClubNameAndMoney()
	{
		Runner runner = startAtTop("FC Screens");

		Assert.Equal("FC Screens", TopScene.Instance.e_ClubName.text);
		// The money of the header, shown up to its most.
		int money = Math.Min((int)serverUser(PlayerPrefs.GetString("UUID"))["user"]["game_point"], GameConstantDataManager.Get("MAX_GAME_POINT").intValue);
		Assert.Equal(money.ToString(), MenuCommon.Instance.e_MoneyText.text);

		// A tap on what takes none says so and names the handlers at and above it.
		string answer = runner.Execute("click e_ClubName");
		Assert.StartsWith("nothing to click under", answer);
		Assert.Contains("TopScene.OnButtonClickEmblem()", answer);

		// Top's assistant has no message in this version: its window, the panel, is hidden and takes no tap.
		Assert.Empty(Session.ExceptionsWhile(() => answer = runner.Execute("click Top/e_SecretaryManager/ePanel")));
		Assert.StartsWith("inactive", answer);
	}

	[Fact]
	public void TheDailyLogInBonusIsShownAndReceived()
	{
		string uuid = Session.KnownUser("FC Bonus");
		// The club last logged in yesterday.
		serverUser(uuid)["login_bonus_date"] = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
		int before = (int)serverUser(uuid)["user"]["game_point"];

		Runner runner = logIn(uuid);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LOGIN_BONUS), 30 * 60));
		Login.LoginBonusWindow window = UnityEngine.Object.FindObjectOfType<Login.LoginBonusWindow>();
		Assert.True(window.gameObject.activeInHierarchy);
		Assert.Equal(1, LoginBonusScene.mLoginBonusAll.mNormal.get_login_bonus_day);

		// The day's money is the club's at once; the assistant's pages tapped through lead to Top.
		Assert.Equal(before + 100, GameStateManager.mUserData.mValue.game_point);
		Assert.Equal(before + 100, (int)serverUser(uuid)["user"]["game_point"]);
		Assert.True(leaveLogInScreensToTop(runner));
	}

	[Fact]
	public void ALogInBonusItemDayGivesTheItemToTheClub()
	{
		// The club had its first day's bonus yesterday: today's is the second, a stamina drink.
		string uuid = Session.KnownUser("FC Day Two");
		serverUser(uuid)["login_bonus_date"] = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
		serverUser(uuid)["login_bonus_day"] = 1;

		Runner runner = logIn(uuid);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.LOGIN_BONUS), 30 * 60));
		Assert.Equal(2, LoginBonusScene.mLoginBonusAll.mNormal.get_login_bonus_day);
		JsonNode drink = ((JsonArray)Session.Call("get_user_item_stacks", new JsonObject(), uuid)["items"]).Single(stack => (int)stack["item_id"] == 1);
		Assert.Equal(1, (int)drink["cnt"]);

		// The assistant names it on the page after the greeting; Top's items hold it.
		runner.RunFrames(30);
		runner.Execute("click eSecretaryWindow");
		runner.Execute("click eSecretaryWindow");
		runner.RunFrames(5);
		Assert.Equal("Stamina drink x1", runner.TextOf("eSecretaryWindow/eSecretaryText"));
		Assert.True(leaveLogInScreensToTop(runner));
		Assert.True(runner.RunUntil(() => GameStateManager.mItemStack.mValue != null && GameStateManager.mItemStack.mValue.ContainsKey(1), 30 * 30));
		Assert.Equal(1, GameStateManager.mItemStack.mValue[1].cnt);
	}

	[Fact]
	public void OthersKeepsThePasswordAndRefusesAShortOne()
	{
		Runner runner = startAtTop("FC Others");
		string uuid = PlayerPrefs.GetString("UUID");

		// The footer's Others menu, its device move (the second entry) offers its ways; the password is chosen.
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.OTHERS, "e_Buttons[" + ((int)MenuCommon.SUBMENU_OTHERS_PANELS.CHANGEUSERTERMINAL + 1) + "]");
		runner.RunFrames(30);
		Assert.StartsWith("clicked", runner.Execute("click SnsDeviceSelect(Clone)0/ToggleSelect"));
		Assert.StartsWith("clicked", runner.Execute("click SnsOKButton"));
		runner.RunFrames(30);

		// Too short: the screen's own check refuses it and nothing is sent.
		runner.Execute("type PassSetting(Clone)/e_InputField abC1");
		runner.Execute("click PassSetting(Clone)/eButtonOk");
		runner.RunFrames(30);
		Assert.True(DialogManager.mInstance.IsExistErrorDialog);
		Assert.Null(serverUser(uuid)["password"]);
		Assert.StartsWith("clicked", runner.Execute("click eButtonOk"));
		runner.RunFrames(30);

		runner.Execute("type PassSetting(Clone)/e_InputField abcDEF12");
		runner.Execute("click PassSetting(Clone)/eButtonOk");
		Assert.True(runner.RunUntil(() => serverUser(uuid)["password"] != null, 30 * 30));
		Assert.Equal("abcDEF12", (string)serverUser(uuid)["password"]);
	}

	[Fact]
	public void OthersNoticeEndTimeIsSetInItsWindowAndTheAssistantsPickerCancelled()
	{
		Runner runner = startAtTop("FC Notice Time");
		PlatformTests.OpenOptions(runner);
		runner.RunFrames(30);

		// The notice's start time opens the time window; its end tab, the hour 12 and the minute 5, and its OK keep the end.
		Assert.StartsWith("clicked", runner.Execute("click e_TimeTextListAndroid[1]"));
		Assert.True(runner.Find("e_TimeSetting").activeSelf);
		foreach (string tap in new[] { "e_Toggle[16]", "e_HourToggles[4]", "e_MinuteToggles[2]", "e_DialogTimeTextList[8]" })
			Assert.StartsWith("clicked", runner.Execute("click " + tap));
		Assert.False(runner.Find("e_TimeSetting").activeSelf);
		Assert.Equal(12, SaveDataManager.Data.m_LocalNotificationEndHour);
		Assert.Equal(5, SaveDataManager.Data.m_LocalNotificationEndMinute);

		// The assistant's picker, once its assistants are listed, closes at its cancel.
		Assert.StartsWith("clicked", runner.Execute("click e_Setting/eSecretarySelectButton"));
		Assert.True(runner.RunUntil(() => runner.Find("e_SecretarySelect").activeSelf, 30 * 30));
		Assert.StartsWith("clicked", runner.Execute("click e_SecretarySelect/eBtnReset"));
		Assert.False(runner.Find("e_SecretarySelect").activeSelf);
	}

	[Fact]
	public void TheNewsNextPageIsReachedByItsArrow()
	{
		// Twenty-one clubs proposed friendship to this one: a page of twenty notices and a second of one.
		string uuid = Session.KnownUser("FC Popular");
		int userId = (int)serverUser(uuid)["user"]["user_id"];
		for (int proposer = 1; proposer <= 21; proposer++)
			Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = userId }, Session.KnownUser("FC Proposer " + proposer))["status_code"]);
		Runner runner = logIn(uuid);
		Assert.True(leaveLogInScreensToTop(runner));

		Assert.StartsWith("clicked", runner.Execute("click News_Btn"));
		Assert.True(runner.RunUntil(() => runner.Find("ePrefabObj(Clone)[20]") != null, 30 * 30));
		Assert.StartsWith("clicked", runner.Execute("click ePageArrowR"));
		Assert.True(runner.RunUntil(() => runner.TextOf("ePageNumber01") == "2" && runner.Find("ePageArrowL").activeInHierarchy, 30 * 30));
		Assert.False(runner.Find("ePageArrowR").activeInHierarchy);
		Assert.EndsWith("asks to be your friend.", runner.TextOf("ePrefabObj(Clone)/eMessageText"));
	}

	// Others' division button tapped: the division choice's panels once listed.
	private static DivisionSelectPanel[] openDivisions(Runner runner)
	{
		PlatformTests.OpenOptions(runner);
		runner.RunFrames(30);
		Assert.StartsWith("clicked", runner.Execute("click e_DivElement/eDivisionButton"));
		DivisionSelectPanel[] panels = null;
		Assert.True(runner.RunUntil(() => (panels = UnityEngine.Object.FindObjectsOfType<DivisionSelectPanel>()).Length > 0, 30 * 30));
		return panels;
	}

	// The N-th division's change button and the confirmation's yes: the game goes back to the title.
	private static void chooseDivision(Runner runner, int division)
	{
		Assert.StartsWith("clicked", runner.Execute("click ePanelPrefab(Clone)[" + division + "]/eChangeBtn"));
		runner.RunFrames(15);
		Assert.StartsWith("clicked", runner.Execute("click CanvasDialog/(Clone)/eButtonYes"));
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TITLE), 30 * 60));
		Assert.Equal(division, SaveDataManager.Data.division_id);
		runner.RunFrames(30);
		runner.Execute("click eStartButton");
	}

	[Fact]
	public void ADivisionChosenInOthersIsPlayedInFromTheNextStart()
	{
		Runner runner = Session.StartAtTop("FC Division One");
		string uuid = PlayerPrefs.GetString("UUID");

		// The divisions table's three, the club's own the active one (no change button), the others empty.
		DivisionSelectPanel[] panels = openDivisions(runner);
		Assert.Equal(new[] { "FC Division One", "No club yet", "No club yet" }, Array.ConvertAll(panels, panel => panel.eTextTeamName.text));
		Assert.Equal(new[] { false, true, true }, Array.ConvertAll(panels, panel => panel.eChangeBtn.gameObject.activeSelf));

		// Division 2, where the device has no club: the next log-in finds none and leads to the registration, and the club
		// signed up then plays there.
		chooseDivision(runner, 2);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.INITIAL_REGISTRATION), 30 * 60));
		Session.KnownUser("FC Division Two", uuid);
		runner = Session.StartAtTop(uuid: uuid);
		Assert.Equal(2, GameStateManager.mUserData.mValue.division_id);
		panels = openDivisions(runner);
		Assert.Equal("FC Division Two", panels[1].eTextTeamName.text);
		Assert.Equal(new[] { true, false, true }, Array.ConvertAll(panels, panel => panel.eChangeBtn.gameObject.activeSelf));

		// Back to division 1: its club again from the next log-in.
		chooseDivision(runner, 1);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP) || DialogManager.mInstance.IsExistWebViewDialog, 30 * 600));
		Assert.Equal("FC Division One", GameStateManager.mUserData.mValue.club_name);
		Assert.Equal(1, GameStateManager.mUserData.mValue.division_id);
	}

	[Fact]
	public void AnAchievementsRewardIsReceivedAndTheListReopens()
	{
		// A club of level 6 (its goals of level 1 and 5 reached) with money below the header's most.
		string uuid = Session.KnownUser("FC Goals");
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["level"] = 6, ["game_point"] = 120 }, uuid)["status_code"]);
		Runner runner = logIn(uuid);
		Assert.True(leaveLogInScreensToTop(runner));
		Assert.Equal("120", runner.TextOf("e_MoneyText"));

		// Top's Achievement button opens the list; its normal goals' tab shows their rows.
		Assert.StartsWith("clicked", runner.Execute("click Achievement_Btn"));
		runner.RunFrames(60);
		Assert.StartsWith("clicked", runner.Execute("click e_ToggleObj[1]"));
		runner.RunFrames(10);
		Assert.Equal("Found the club", runner.TextOf("ePanelObjectPrefab(Clone)[1]/e_AchievementName"));
		// The tab's label is on its toggle and shows it chosen; the daily tab's list, open before, is hidden.
		AchievementDialog dialog = UnityEngine.Object.FindObjectOfType<AchievementDialog>();
		Assert.Same(dialog.e_ToggleObj[0].gameObject, dialog.e_LabelToggle[0].gameObject);
		Assert.NotEqual(Color.black, dialog.e_LabelToggle[0].view.color);
		Assert.Equal(Color.black, dialog.e_LabelToggle[1].view.color);
		Assert.False(dialog.e_AchievementPanelLists[1].gameObject.activeSelf);

		// Its reward tapped and received: the server's money and the header's.
		Assert.StartsWith("clicked", runner.Execute("click ePanelObjectPrefab(Clone)[1]/e_ReceiveButton"));
		Assert.True(runner.RunUntil(() => DialogManager.mInstance.IsExistDialogAll && serverUser(uuid)["achievements_received"] != null, 30 * 60));
		runner.RunFrames(10);
		Assert.StartsWith("clicked", runner.Execute("click CanvasDialog/(Clone)/eButtonOk"));
		runner.RunFrames(30);
		Assert.Equal(620, (int)serverUser(uuid)["user"]["game_point"]);
		Assert.Equal("620", runner.TextOf("e_MoneyText"));

		// Closed and opened again, the list shows the goal among those received.
		runner.Execute("click AchievementDialog(Clone)/eCloseButton");
		runner.RunFrames(60);
		Assert.StartsWith("clicked", runner.Execute("click Achievement_Btn"));
		runner.RunFrames(60);
		Assert.StartsWith("clicked", runner.Execute("click e_ToggleObj[4]"));
		runner.RunFrames(10);
		Assert.Equal("Found the club", runner.TextOf("e_AchievementPanelLists[4]/eScrollView/ePanelObjectPrefab(Clone)/e_AchievementName"));
	}

	[Fact]
	public void TheClubEmblemShowsTheClubInformation()
	{
		Runner runner = startAtTop("FC Emblem");
		Assert.StartsWith("clicked", runner.Execute("click e_Header/LeftFitUI/TopParent/Front_Top/Emblem"));
		Assert.True(runner.RunUntil(() => runner.TextOf("ClubInformation/e_ClubBasicInfoPanel/e_TextClubNameValue") == "FC Emblem", 30 * 30));
		Assert.Equal("Taro Yamada (2020)", runner.TextOf("ClubInformation/e_ClubBasicInfoPanel/e_TextPlayerName"));
	}

	// The club information from the header's emblem, and its emblem button's window with a panel an emblem held.
	private static void openEmblems(Runner runner)
	{
		Assert.StartsWith("clicked", runner.Execute("click e_Header/LeftFitUI/TopParent/Front_Top/Emblem"));
		Assert.True(runner.RunUntil(() => runner.Find("ClubInformation/e_ClubBasicInfoPanel/e_BtnEmblem") != null, 30 * 30));
		runner.RunFrames(30);
		Assert.StartsWith("clicked", runner.Execute("click e_ClubBasicInfoPanel/e_BtnEmblem"));
		Assert.True(runner.RunUntil(() => runner.Find("e_DesignSelectWindow/eLayout/eItemObject(Clone)[2]") != null, 30 * 30));
	}

	[Fact]
	public void AnEmblemChosenInTheClubInformationIsKeptAfterARestart()
	{
		Runner runner = startAtTop("FC Colours");
		string uuid = PlayerPrefs.GetString("UUID");

		// The emblems the new club holds, the one it wears marked; the second chosen.
		openEmblems(runner);
		Assert.Equal("Club emblem", runner.TextOf("eItemObject(Clone)[1]/eText"));
		Assert.Equal("Striped emblem", runner.TextOf("eItemObject(Clone)[2]/eText"));
		Assert.True(runner.Find("eItemObject(Clone)[1]/eTelop").activeSelf);
		Assert.StartsWith("clicked", runner.Execute("click eItemObject(Clone)[2]"));
		Assert.StartsWith("clicked", runner.Execute("click e_DesignSelectWindow/eBtnOk"));
		Assert.True(runner.RunUntil(() => (int)serverUser(uuid)["user"]["emblem_item_id"] == 4, 30 * 30));
		Assert.True(runner.RunUntil(() => !runner.Find("e_DesignSelectWindow").activeSelf, 30 * 10));
		runner.RunFrames(15);

		// The assistant's window lists the one held; its cancel closes it.
		Assert.StartsWith("clicked", runner.Execute("click e_ClubMyInfoPanel/e_RawImageSecretaryBtn"));
		Assert.True(runner.RunUntil(() => runner.TextOf("e_DesignSelectWindow/eLayout/eItemObject(Clone)/eText") == "Mia", 30 * 30));
		Assert.StartsWith("clicked", runner.Execute("click e_DesignSelectWindow/eBtnReset"));
		Assert.False(runner.Find("e_DesignSelectWindow").activeSelf);

		// The next start: the emblem worn is the one chosen.
		runner = startAtTop(uuid: uuid);
		Assert.Equal(4, GameStateManager.mUserData.mValue.emblem_item_id);
		openEmblems(runner);
		Assert.True(runner.Find("eItemObject(Clone)[2]/eTelop").activeSelf);
		Assert.False(runner.Find("eItemObject(Clone)[1]/eTelop").activeSelf);
	}

	[Fact]
	public void TopsBannerLeadsWhereItPoints()
	{
		Runner runner = startAtTop("FC Banner");
		// the second banner: the shop
		Assert.StartsWith("clicked", runner.Execute("click eScrollItemBase_1"));
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ITEM_SHOP), 30 * 30));
	}

	[Fact]
	public void TopShowsTheNoticesTheServerKeeps()
	{
		// Another club proposed friendship to this one: the server keeps it as a notice not read yet.
		string uuid = Session.KnownUser("FC Noticed");
		string friend = Session.KnownUser("FC Proposer");
		Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = (int)serverUser(uuid)["user"]["user_id"] }, friend)["status_code"]);

		Runner runner = logIn(uuid);
		Assert.True(leaveLogInScreensToTop(runner));

		// Top's badge round (get_badge) shows the count on the news button.
		Assert.True(runner.RunUntil(() => GameStateManager.mUserBadge != null && GameStateManager.mUserBadge.user_notice_cnt == 1, 30 * 60));
		runner.RunFrames(2);
		Assert.Equal("1", runner.TextOf("News_Btn/News_window/News_Text"));

		// The news lists it; tapped, it is read and leads to the friends.
		Assert.StartsWith("clicked", runner.Execute("click News_Btn"));
		Assert.True(runner.RunUntil(() => runner.TextOf("ePrefabObj(Clone)/eMessageText") == "FC Proposer asks to be your friend.", 30 * 30));
		Assert.StartsWith("clicked", runner.Execute("click ePrefabObj(Clone)"));
		Assert.True(runner.RunUntil(() => serverUser(uuid)["notices_read"] != null, 30 * 30));
	}

	[Fact]
	public void TheTutorialsEndLeadsIntoTop()
	{
		// A club whose tutorial match is over (the career's tutorial match saves MATCH_END).
		string uuid = Session.KnownUser("FC Tutored");
		int matchEnd = TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToID();
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["v260_tutorial_status"] = matchEnd }, uuid)["status_code"]);

		// Top shows the game's summary guide, its pages turned as a person does.
		Runner runner = logIn(uuid);
		Assert.True(leaveLogInScreensToTop(runner));
		Assert.True(runner.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimpleTutorialDialog>() != null, 30 * 30));
		runner.RunFrames(5);
		Assert.Equal("1/2", runner.TextOf("e_pageText"));
		Assert.StartsWith("clicked", runner.Execute("click e_nextButton"));
		runner.RunFrames(5);
		Assert.Equal("2/2", runner.TextOf("e_pageText"));
		Assert.StartsWith("clicked", runner.Execute("click e_okButton"));

		// The assistant's word closed, the finished tutorial is saved on the server, and the game goes
		// through the log-in bonus back to Top.
		// (a tap shows the whole of the text, the next closes it)
		int complete = TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE.ToID();
		int frames = 0;
		Assert.True(runner.RunUntil(() =>
		{
			if (++frames % 15 == 0)
				runner.Execute("click CanvasSecretary/(Clone)/ePanel");
			return (int)serverUser(uuid)["user"]["v260_tutorial_status"] == complete;
		}, 30 * 30));
		Assert.True(leaveLogInScreensToTop(runner));
		Assert.True(GameStateManager.mUserData.mValue.CompletedTutorial);
	}
}
