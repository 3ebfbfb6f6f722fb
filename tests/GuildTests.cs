using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnionClient;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// A guild's membership and the chat between clubs from the player, through the player's commands on
/// the game's own screens against the server stand-in; one player runs at a time, so the clubs take
/// turns, each a launch of its own.
/// </summary>
public class GuildTests
{
	private const int FRAMES = 30 * 60;

	// ---- the jobs ----

	[Fact]
	public void AClubFindsAGuildAsksToJoinAndTheMasterAccepts()
	{
		string master = guildMaster("FC Door Keeper", "Open Doors");
		string joiner = null;
		Runner runner = SocialTests.startAtTop("FC Door Knocker", UnlockContentStageManager.UnlockStage.STAGE_5, x => joiner = x);
		openGuild(runner);
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionFreeTop>() != null, FRAMES));

		// The search (the free top's first panel): no proposals yet, so its search opens; a guild by its name.
		SocialTests.does(runner, "click e_FreeTopPrefab(Clone)/e_PanelList[1]");
		Assert.True(runner.RunUntil(() => SocialTests.active<SearchDialog>() != null, FRAMES));
		runner.RunFrames(30);
		SocialTests.does(runner, "click CanvasBackDialog/(Clone)/e_ButtonSelect[1]");
		Assert.True(runner.RunUntil(() => SocialTests.active<SelectWindowDialog>() != null, FRAMES));
		runner.RunFrames(5);
		// The categories: nationality, language, stance, the guild's name, its number.
		SocialTests.does(runner, "click eContentsPanel/ePrefab(Clone)[4]");
		SocialTests.does(runner, "click CanvasDialog/(Clone)/eButtonOk");
		runner.RunFrames(5);
		SocialTests.does(runner, "type CanvasBackDialog/(Clone)/e_InputField[2] Open");
		runner.RunFrames(2);
		SocialTests.does(runner, "click CanvasBackDialog/(Clone)/e_TextDecideButton");

		// The guild found, its information opened from its panel, the proposal sent with a message.
		UnionSearchMenuPanel found = null;
		Assert.True(runner.RunUntil(() => (found = listed()) != null, FRAMES));
		Assert.Equal("Open Doors", UnionMessenger.Instance.mGuildJoinCandidates.Single().guild_name);
		Session.HelpShows(runner, "e_ObjHelpButton", HelpDefine.HelpID.help_112);
		SocialTests.does(runner, "click " + Runner.PathOf(found.gameObject));
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionInfoWindow>() != null, FRAMES));
		SocialTests.does(runner, "type eInputMessage Let me in");
		SocialTests.does(runner, "click eBtnOfferRequest");
		SocialTests.answerDialog(runner, "eButtonOk");
		Assert.True(runner.RunUntil(() => listed() == null, FRAMES));

		// The master's members screen, its join tab: the proposal with its message, accepted.
		runner = atJoinTab(master);
		UnionMember members = SocialTests.active<UnionMember>();
		Assert.Same(members.e_ToggleBtn[3].gameObject, members.e_LabelToggle[3].gameObject);
		UnionMemberPanel proposal = null;
		Assert.True(runner.RunUntil(() => (proposal = proposalShown()) != null, FRAMES));
		runner.RunFrames(10);
		Assert.Equal("Let me in", UnionMessenger.Instance.mGuildInviting.Single().comment);
		SocialTests.does(runner, "click " + Runner.PathOf(proposal.gameObject) + "/m_Button[1]");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionInvitationWindow>() != null, FRAMES));
		runner.RunFrames(3);
		SocialTests.does(runner, "click e_YesButtonText");
		SocialTests.answerDialog(runner, "eButtonOk");
		Assert.True(runner.RunUntil(() => proposalShown() == null, FRAMES));

		// A member now: the master's guild, two members, its notices telling of the admission.
		JsonNode joined = Session.Call("get_user", new JsonObject(), joiner)["other_user"];
		Assert.Equal((int)Session.Call("get_user", new JsonObject(), master)["other_user"]["guild_id"], (int)joined["guild_id"]);
		Assert.Equal(2, (int)Session.Call("get_guild", new JsonObject(), joiner)["guild"]["guild_member_count"]);
	}

	[Fact]
	public void TheMasterDeclinesAProposalToJoin()
	{
		string master = guildMaster("FC Strict Keeper", "Closed Doors");
		string joiner = Session.KnownUser("FC Turned Away");
		int guild = (int)Session.Call("get_user", new JsonObject(), master)["other_user"]["guild_id"];
		Assert.Equal(0, (int)Session.Call("propose_guild_joins", new JsonObject { ["guild_id"] = guild, ["comment"] = "Please" }, joiner)["status_code"]);

		// The proposal's second button declines it, asked once more.
		Runner runner = atJoinTab(master);
		UnionMemberPanel proposal = null;
		Assert.True(runner.RunUntil(() => (proposal = proposalShown()) != null, FRAMES));
		runner.RunFrames(10);
		SocialTests.does(runner, "click " + Runner.PathOf(proposal.gameObject) + "/m_Button[2]");
		SocialTests.answerDialog(runner, "eButtonYes");
		SocialTests.answerDialog(runner, "eButtonOk");
		Assert.True(runner.RunUntil(() => proposalShown() == null, FRAMES));

		// No guild for the club, and its proposal gone.
		Assert.Equal(0, (int)Session.Call("get_user", new JsonObject(), joiner)["other_user"]["guild_id"]);
		Assert.Empty(Session.Call("get_guild_user_proposals", new JsonObject { ["type"] = 1 }, joiner)["guild_statuses"].AsArray());
	}

	[Fact]
	public void TwoClubsOfAGuildChatInTheirFriendRoomAndTheGuildRoom()
	{
		// The master with two friends; the member proposes to join, and is accepted while it plays.
		string master = guildMaster("FC Chat Host", "Talkers");
		string member = Session.KnownUser("FC Chat Guest");
		SocialTests.befriend(member, master);
		SocialTests.befriend(Session.KnownUser("FC Chat Bystander"), master);
		int guild = (int)Session.Call("get_user", new JsonObject(), master)["other_user"]["guild_id"];
		Assert.Equal(0, (int)Session.Call("propose_guild_joins", new JsonObject { ["guild_id"] = guild }, member)["status_code"]);
		Runner runner = Session.StartAtTop("FC Chat Guest", member);
		int memberId = GameStateManager.mUserData.mValue.user_id;
		Assert.Equal(0, (int)Session.Call("accept_guild_join_proposals", new JsonObject { ["user_id"] = memberId }, master)["status_code"]);

		// The member's messages, in its friend room with the master and in the guild's room.
		openChat(runner);
		string friendRoom = enterFriendRoom(runner, "FC Chat Host");
		say(runner, "Hello host", friendRoom);
		string guildRoom = enterGuildRoom(runner);
		say(runner, "Hello guild", guildRoom);

		// The master sees them in both rooms and answers in each.
		runner = Session.StartAtTop("FC Chat Host", master);
		openChat(runner);
		Assert.Equal(2, Singleton<ChatData>.Instance.m_FriendList.Count);
		Assert.Equal(friendRoom, enterFriendRoom(runner, "FC Chat Guest"));
		sees(runner, friendRoom, "Hello host");
		say(runner, "Hello guest", friendRoom);
		Assert.Equal(guildRoom, enterGuildRoom(runner));
		sees(runner, guildRoom, "Hello guild");
		say(runner, "Welcome", guildRoom);

		// The member sees the master's answers.
		runner = Session.StartAtTop("FC Chat Guest", member);
		openChat(runner);
		enterFriendRoom(runner, "FC Chat Host");
		sees(runner, friendRoom, "Hello guest");
		enterGuildRoom(runner);
		sees(runner, guildRoom, "Welcome");
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void AProposalIsRefusedTwiceToOneGuildAndInAnyGuildOnceAMember()
	{
		string master = guildMaster("FC Rule Keeper", "Rules");
		string joiner = Session.KnownUser("FC Eager");
		int guild = (int)Session.Call("get_user", new JsonObject(), master)["other_user"]["guild_id"];
		var propose = new JsonObject { ["guild_id"] = guild };
		Assert.Equal(0, (int)Session.Call("propose_guild_joins", propose, joiner)["status_code"]);
		Assert.Equal(GameServer.Server.GUILD_ALREADY_REQUEST, (int)Session.Call("propose_guild_joins", propose, joiner)["status_code"]);
		// Only the master (or a sub master) answers; a proposal not made is inconsistent.
		int joinerId = (int)Session.Call("get_user", new JsonObject(), joiner)["other_user"]["user_id"];
		var answer = new JsonObject { ["user_id"] = joinerId };
		Assert.Equal(GameServer.Server.GUILD_NOT_BELONG, (int)Session.Call("accept_guild_join_proposals", answer, joiner)["status_code"]);
		Assert.Equal(0, (int)Session.Call("accept_guild_join_proposals", answer, master)["status_code"]);
		Assert.Equal(GameServer.Server.GUILD_INCONSISTENT, (int)Session.Call("decline_guild_join_proposals", answer, master)["status_code"]);
		Assert.Equal(GameServer.Server.GUILD_ALREADY_BELONGS, (int)Session.Call("propose_guild_joins", propose, joiner)["status_code"]);
	}

	[Fact]
	public void TheGuildsStanceEmblemAndKitAreChosenOnItsInformationSavedAndKeptAfterARestart()
	{
		string master = guildMaster("FC Stance Taker", "Firm Stance");
		Runner runner = Session.StartAtTop(null, master);
		string dataDir = Application.persistentDataPath;
		UnionInfo info = openInformation(runner);

		// The stance row's button (the second row): the stances (master guild_stance) listed, the third chosen and confirmed.
		SocialTests.does(runner, "click e_UnionInfoPrefab(Clone)/button[2]");
		Assert.True(runner.RunUntil(() => runner.Find("e_ObjChoiceOkPanel(Clone)[3]") != null, FRAMES));
		runner.RunFrames(5);
		SocialTests.does(runner, "click e_ObjChoiceOkPanel(Clone)[3]/e_Toggle");
		SocialTests.does(runner, "click e_SelectWindowPrefab(Clone)/eOkBtn");
		SocialTests.answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => info.e_Stance.text.text == "Beginners welcome", FRAMES));
		Assert.Equal(3, (int)Session.Call("get_guild", new JsonObject(), master)["guild"]["guild_stance_id"]);

		// The emblem button (the image buttons' first) and the field players' shirt's (the second): the guild's emblems and its
		// field shirts (the items it is made with) listed, the second of each chosen and confirmed. The keepers' shirt's window
		// lists the keepers' one and closes at its cancel.
		Assert.Empty(Session.ExceptionsWhile(() =>
		{
			chooseDesign(runner, "button[5]", "Guild emblem", "Star emblem");
			chooseDesign(runner, "button[6]", "Guild shirt", "Striped guild shirt");
			openDesigns(runner, "button[9]");
			Assert.Equal("Guild keeper shirt", runner.TextOf("eLayout/eItemObject(Clone)/eText"));
			SocialTests.does(runner, "click e_UnionDesignWindow/eBtnReset");
			Assert.True(runner.RunUntil(() => !info.e_UnionDesignWindow.gameObject.activeSelf, 30));
		}));
		JsonNode guild = Session.Call("get_guild", new JsonObject(), master)["guild"];
		Assert.Equal(2, (int)guild["guild_emblem_guild_item_id"]);
		Assert.Equal(12, (int)guild["field_guild_uniform_items"]["shirt_guild_item_id"]);

		// The next start: the windows mark the emblem and shirt chosen as worn.
		runner = Session.StartAtTop(uuid: master, dataDir: dataDir);
		openInformation(runner);
		Assert.Empty(Session.ExceptionsWhile(() =>
		{
			foreach (string button in new[] { "button[5]", "button[6]" })
			{
				openDesigns(runner, button);
				Assert.True(runner.Find("eLayout/eItemObject(Clone)[2]/eTelop").activeSelf);
				Assert.False(runner.Find("eLayout/eItemObject(Clone)[1]/eTelop").activeSelf);
				SocialTests.does(runner, "click e_UnionDesignWindow/eBtnReset");
				runner.RunFrames(5);
			}
		}));
	}

	[Fact]
	public void AGuildMadeShowsItsCupButtonsInTheSameSession()
	{
		string uuid = Session.KnownUser("FC Cup Founder");
		Runner runner = Session.StartAtTop(null, uuid);
		openGuild(runner);
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionFreeTop>() != null, FRAMES));
		SocialTests.does(runner, "click e_FreeTopPrefab(Clone)/e_PanelList[3]");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionFreeMake>() != null, FRAMES));
		SocialTests.does(runner, "type e_InputUnionName Early Birds");
		SocialTests.does(runner, "click e_ButtonMake");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionLobby>() != null, FRAMES));
		// It wears the first emblem and the first of each kit part that a guild is made with.
		JsonNode guild = Session.Call("get_guild", new JsonObject(), uuid)["guild"];
		Assert.Equal(1, (int)guild["guild_emblem_guild_item_id"]);
		Assert.Equal(11, (int)guild["field_guild_uniform_items"]["shirt_guild_item_id"]);
		Assert.Equal(21, (int)guild["keeper_guild_uniform_items"]["shirt_guild_item_id"]);
		// Its trophy room: its help shows the guilds topic; a second member joins, so the first trophy (two members) tapped
		// shows its title, condition and the date earned, in Japan's time (the club's region): 9 hours after the server's.
		string second = Session.KnownUser("FC Cup Second");
		Session.Call("propose_guild_joins", new JsonObject { ["guild_id"] = (int)guild["guild_id"] }, second);
		Session.Call("accept_guild_join_proposals", new JsonObject { ["user_id"] = (int)Session.Call("get_user", new JsonObject(), second)["other_user"]["user_id"] }, uuid);
		Assert.Empty(Session.ExceptionsWhile(() =>
		{
			SocialTests.does(runner, "click e_ButtonTrophy");
			Assert.True(runner.RunUntil(() => SocialTests.active<UnionTrophyRoom>() != null, FRAMES));
			Session.HelpShows(runner, "e_TrophyRoomPrefab(Clone)/eBtnHelp", HelpDefine.HelpID.help_112);
			runner.RunFrames(10);
			SocialTests.does(runner, "click e_TrophyRoomPrefab(Clone)/eTrophyButton[1]");
			Assert.True(runner.RunUntil(() => SocialTests.active<UnionTrophyInfoWindow>() != null, FRAMES));
			Assert.Equal("Title 1-1\nHave 2 members in the guild", runner.TextOf("CanvasSkillDialog/(Clone)/eInfoText"));
			string earned = (string)Session.Call("get_guild_achievements", new JsonObject(), uuid)["guild_get_achievements"][0]["achievement_at"];
			Assert.EndsWith(DateTime.Parse(earned).AddHours(9).ToString(GameCommonManager.GetYMDHMS()), runner.TextOf("CanvasSkillDialog/(Clone)/eDateText"));
			SocialTests.does(runner, "click CanvasSkillDialog/(Clone)/eBtnText");
			Assert.True(runner.RunUntil(() => SocialTests.active<UnionTrophyInfoWindow>() == null, FRAMES));
			// a slot its page hides (type 1 has two titles) takes no tap
			Assert.StartsWith("inactive", runner.Execute("click e_TrophyRoomPrefab(Clone)/eTrophyButton[3]"));
		}));
		// Its cup history's two tabs, each label on its toggle, are one group: one on at a time.
		runner.Execute("back");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionLobby>() != null, FRAMES));
		SocialTests.does(runner, "click e_ButtonCupHistory");
		UnionCupHistory history = null;
		Assert.True(runner.RunUntil(() => (history = SocialTests.active<UnionCupHistory>()) != null, FRAMES));
		runner.RunFrames(10);
		Assert.Same(history.eLastTimeToggle.toggle.gameObject, history.eLastTimeToggle.label.gameObject);
		foreach (var (tab, on, off) in new[] { ("toggle[2]", history.eBeforeLastToggle, history.eLastTimeToggle), ("toggle[1]", history.eLastTimeToggle, history.eBeforeLastToggle) })
		{
			SocialTests.does(runner, "click e_UnionCupHistoryPrefab(Clone)/" + tab);
			Assert.True(on.toggle.isOn && !off.toggle.isOn);
		}

		// The club's guild is its own at once: the guild cup's top shows its cup data and ranking buttons.
		Assert.Equal((int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["guild_id"], GameStateManager.mUserData.mValue.guild_id);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.GAME, "e_ButtonCache[5]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION_CUP_TOP_MENU), FRAMES));
		runner.RunFrames(30);
		Assert.True(runner.Find("eUnionCupSituationScore/button[1]").activeInHierarchy);
		Assert.True(runner.Find("eUnionCupSituationScore/button[2]").activeInHierarchy);
	}

	[Fact]
	public void TheMasterExpelsAMemberFromTheMembersMenu()
	{
		string master = guildMaster("FC Strict", "Strict");
		string member = Session.KnownUser("FC Idle");
		var asked = new JsonObject { ["user_id"] = (int)Session.Call("get_user", new JsonObject(), member)["other_user"]["user_id"] };
		Assert.Equal(0, (int)Session.Call("propose_guild_joins", new JsonObject { ["guild_id"] = (int)Session.Call("get_user", new JsonObject(), master)["other_user"]["guild_id"] }, member)["status_code"]);
		Assert.Equal(0, (int)Session.Call("accept_guild_join_proposals", asked, master)["status_code"]);
		Runner runner = atMembers(master);

		// The members screen's menu, its expel button: the member's panel shows its expel button, which (confirmed) expels it.
		SocialTests.does(runner, "click e_ResourceButton");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionHumanResourceWindow>() != null, FRAMES));
		runner.RunFrames(3);
		SocialTests.does(runner, "click " + Runner.PathOf(SocialTests.active<UnionHumanResourceWindow>().gameObject) + "/m_Button[3]");
		UnionMemberPanel expelled = null;
		Assert.True(runner.RunUntil(() => (expelled = UnityEngine.Object.FindObjectsOfType<UnionMemberPanel>().FirstOrDefault(x => x.e_ActionButton[2].m_Button.gameObject.activeInHierarchy)) != null, FRAMES));
		runner.RunFrames(10);
		SocialTests.does(runner, "click " + Runner.PathOf(expelled.e_ActionButton[2].m_Button.gameObject));
		SocialTests.answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => (int)Session.Call("get_user", new JsonObject(), member)["other_user"]["guild_id"] == 0, FRAMES));
		Assert.Equal(1, (int)Session.Call("get_guild", new JsonObject(), master)["guild"]["guild_member_count"]);
	}

	// ---- helpers ----

	// A club that has made a guild of the name, with the guild's screens open to it (the fifth unlock stage).
	private static string guildMaster(string clubName, string guildName)
	{
		string uuid = Session.KnownUser(clubName);
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["content_status"] = (int)UnlockContentStageManager.UnlockStage.STAGE_5 }, uuid)["status_code"]);
		Assert.Equal(0, (int)Session.Call("guild_sign_up", new JsonObject { ["guild_name"] = guildName }, uuid)["status_code"]);
		return uuid;
	}

	// The guild's information, from its lobby.
	private static UnionInfo openInformation(Runner runner)
	{
		openGuild(runner);
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionLobby>() != null, FRAMES));
		runner.RunFrames(10);
		SocialTests.does(runner, "click e_ButtonInfo");
		UnionInfo info = null;
		Assert.True(runner.RunUntil(() => (info = SocialTests.active<UnionInfo>()) != null, FRAMES));
		runner.RunFrames(10);
		return info;
	}

	// A design button of the guild's information tapped: its window, with a panel each guild item of the kind held.
	private static void openDesigns(Runner runner, string button)
	{
		SocialTests.does(runner, "click e_UnionInfoPrefab(Clone)/" + button);
		Assert.True(runner.RunUntil(() => runner.Find("e_UnionDesignWindow/eLayout/eItemObject(Clone)")?.activeInHierarchy == true, FRAMES));
		runner.RunFrames(5);
	}

	// The design window's two items named, the second chosen and confirmed; the window closes once it is saved.
	private static void chooseDesign(Runner runner, string button, string first, string second)
	{
		openDesigns(runner, button);
		Assert.Equal(first, runner.TextOf("eLayout/eItemObject(Clone)[1]/eText"));
		Assert.Equal(second, runner.TextOf("eLayout/eItemObject(Clone)[2]/eText"));
		SocialTests.does(runner, "click eLayout/eItemObject(Clone)[2]");
		SocialTests.does(runner, "click e_UnionDesignWindow/eBtnOk");
		SocialTests.answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionDesignSelectWindow>() == null, FRAMES));
		runner.RunFrames(30);
	}

	// The guild from the footer's community menu.
	private static void openGuild(Runner runner)
	{
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.COMMUNITY, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.UNION + 1) + "]");
	}

	// The first panel of the guild search's list, if it lists one.
	private static UnionSearchMenuPanel listed()
	{
		return UnityEngine.Object.FindObjectsOfType<UnionSearchMenuPanel>().FirstOrDefault(x => x.gameObject.activeInHierarchy && x.transform.parent?.name == "e_LayoutScrollArea");
	}

	// The panel of a club's join proposal on the members screen (its answer buttons shown), if one is.
	private static UnionMemberPanel proposalShown()
	{
		return UnityEngine.Object.FindObjectsOfType<UnionMemberPanel>().FirstOrDefault(x => x.gameObject.activeInHierarchy && x.e_ActionButton[1].m_Button?.gameObject.activeInHierarchy == true);
	}

	// The master at its guild's members screen, on its join proposals' tab (the fourth).
	private static Runner atJoinTab(string master)
	{
		Runner runner = atMembers(master);
		SocialTests.does(runner, "click e_ToggleBtn[4]");
		return runner;
	}

	// The master at its guild's members screen, its members listed (the master first).
	private static Runner atMembers(string master)
	{
		Runner runner = Session.StartAtTop(null, master);
		openGuild(runner);
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionLobby>() != null, FRAMES));
		runner.RunFrames(10);
		SocialTests.does(runner, "click e_ButtonMember");
		Assert.True(runner.RunUntil(() => SocialTests.active<UnionMemberPanel>() != null, FRAMES));
		runner.RunFrames(10);
		return runner;
	}

	// The chat from the header, its rooms listed.
	private static void openChat(Runner runner)
	{
		SocialTests.does(runner, "click MenuCommon(Clone)/e_HeaderButton[4]");
		Assert.True(runner.RunUntil(() => ChatWindow.IsOpened && BellevoSingletonMonoBehaviour<ChatManager>.Instance.IsJoinedControlChannel && Singleton<ChatData>.Instance.m_FriendRoomData.Count > 0, FRAMES));
		runner.RunFrames(10);
	}

	// A friend's room entered from its panel (the panels in the order of the chat's friend list); its number.
	private static string enterFriendRoom(Runner runner, string clubName)
	{
		OtherUser friend = Singleton<ChatData>.Instance.m_FriendList.Single(x => x.club_name == clubName);
		SocialTests.does(runner, "click e_baseFriendPanel " + Singleton<ChatData>.Instance.m_FriendList.IndexOf(friend) + "/e_Button");
		return entered(runner, friend.friend_chat_room_no);
	}

	// The guild's room entered from its panel; its number.
	private static string enterGuildRoom(Runner runner)
	{
		SocialTests.does(runner, "click e_UnionField/e_UnionObject");
		return entered(runner, GameStateManager.mUserData.mValue.guild_chat_room_no);
	}

	private static string entered(Runner runner, string room)
	{
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.m_JoinRoomId == room && Singleton<ChatData>.Instance.m_JoinRoomData != null, FRAMES));
		runner.RunFrames(10);
		return room;
	}

	// A message typed and sent in the room entered: it comes back into the room.
	private static void say(Runner runner, string text, string room)
	{
		SocialTests.does(runner, "type Chat/e_InputField/e_InputField " + text);
		SocialTests.does(runner, "click Chat/e_SendButtonLock");
		sees(runner, room, text);
		runner.RunFrames(10);
	}

	// A message that shows in a room's log.
	private static void sees(Runner runner, string room, string text)
	{
		Assert.True(runner.RunUntil(() => textsIn(room).Contains(text), FRAMES), text + " in " + room);
	}

	// The texts of a room's log as the chat holds it.
	private static string[] textsIn(string room)
	{
		return Singleton<ChatData>.Instance.GetRoom(room).LogDatas.Where(x => x.Event == ChatLogData.EventType.UserText || x.Event == ChatLogData.EventType.OtherText)
			.Select(x => x.Payload.ToUserTextPayload().Text).ToArray();
	}
}
