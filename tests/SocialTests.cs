using System;
using System.Linq;
using System.Text.Json.Nodes;
using FriendList;
using UnionClient;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The social side from the player at Top: friends, guilds, chat, the arena and trades, each
/// through the player's commands (taps, typing) on the game's own screens against the server stand-in.
/// </summary>
public class SocialTests
{
	private const int FRAMES = 30 * 60;
	// ---- the jobs ----

	[Fact]
	public void FindClubsByInvitationIdAndByNameRequestThemAndSeeThemListed()
	{
		Session.KnownUser("FC Rival By Name");
		string byId = Session.KnownUser("FC Rival By Id");
		// Each club its own invitation id, of the master's nine digits.
		string invitation = Session.Call("get_user", new JsonObject(), byId)["other_user"]["invitation_id"].ToString();
		Assert.Equal(9, invitation.Length);
		Runner runner = Session.StartAtTop("FC Seeker");
		openFriends(runner);
		// (its help: the friends' topic)
		Session.HelpShows(runner, "e_CanvasFriend/e_HelpOpenButton", HelpDefine.HelpID.help_114);

		// By club name (the search's second category): found, and its request sent from its own button; it leaves the list.
		search(runner, 1, "Rival By Name");
		FriendImageWindow found = null;
		Assert.True(runner.RunUntil(() => (found = shown("FC Rival By Name")) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(found.e_ObjButtonYes));
		Assert.True(runner.RunUntil(() => shown("FC Rival By Name") == null, FRAMES));

		// By invitation id (the first category), the search opened again from the friend list's tab.
		tab(runner, 1);
		search(runner, 0, invitation);
		Assert.True(runner.RunUntil(() => (found = shown("FC Rival By Id")) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(found.e_ObjButtonYes));
		Assert.True(runner.RunUntil(() => shown("FC Rival By Id") == null, FRAMES));

		// Both listed under the requests, marked as applying.
		tab(runner, 3);
		Assert.True(runner.RunUntil(() => shown("FC Rival By Name") != null && shown("FC Rival By Id") != null, FRAMES));
		Assert.True(shown("FC Rival By Name").e_ObjApplyingIcon.activeSelf);
		Assert.True(shown("FC Rival By Id").e_ObjApplyingIcon.activeSelf);
		// The tab's label is on its toggle; the tab stays chosen at another tap (the tabs one group).
		CanvasFriend friends = active<CanvasFriend>();
		Assert.Same(friends.e_Toggles[2].gameObject, friends.e_LabelToggles[2].gameObject);
		tab(runner, 3);
		Assert.True(friends.e_Toggles[2].isOn);
	}

	[Fact]
	public void CreateAGuildPostANoticeAndSeeItInTheGuild()
	{
		Runner runner = startAtTop("FC Founder", UnlockContentStageManager.UnlockStage.STAGE_5);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.COMMUNITY, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.UNION + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION), FRAMES));

		// Not in a guild yet: the free top, its making panel, the name and comment typed.
		Assert.True(runner.RunUntil(() => active<UnionFreeTop>() != null, FRAMES));
		does(runner, "click e_FreeTopPrefab(Clone)/e_PanelList[3]");
		Assert.True(runner.RunUntil(() => active<UnionFreeMake>() != null, FRAMES));
		does(runner, "type e_InputUnionName Night Owls");
		does(runner, "type e_InputComment Welcome");
		does(runner, "click e_ButtonMake");
		UnionLobby lobby = null;
		Assert.True(runner.RunUntil(() => (lobby = active<UnionLobby>()) != null, FRAMES));
		Assert.Equal("Night Owls", lobby.e_TextUnionName.text);
		Assert.Equal("Welcome", lobby.e_TextComment.text);

		// The notice: the guild's message changed from its information screen.
		does(runner, "click e_ButtonInfo");
		UnionInfo info = null;
		Assert.True(runner.RunUntil(() => (info = active<UnionInfo>()) != null, FRAMES));
		runner.RunFrames(10);
		// The comment row's button (the rows in order: nationality, stance, comment, language).
		does(runner, "click e_UnionInfoPrefab(Clone)/button[3]");
		Assert.True(runner.RunUntil(() => info.e_UnionMessageWindow.gameObject.activeSelf, FRAMES));
		does(runner, "type e_UnionMessageWindow/e_InputMessage Training at nine");
		does(runner, "click e_UnionMessageWindow/e_BtnUpdateText");
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => !UnionMessenger.Instance.IsConnect() && UnionMessenger.Instance.mCommand == Network.Command.SAVE_GUILD, FRAMES));
		does(runner, "click e_OKButton");

		// Back in the guild: the message shown and told in the guild's notices.
		Assert.True(runner.RunUntil(() => (lobby = active<UnionLobby>()) != null, FRAMES));
		Assert.Equal("Training at nine", lobby.e_TextComment.text);
		Assert.Contains(UnionMessenger.Instance.mGuildNotice, x => x.guild_notice_type == (int)GuildNoticeType.MESSAGE_CHANGE && x.target_club_name == "FC Founder");
	}

	[Fact]
	public void SendAChatMessageAndSeeItComeBackInTheRoom()
	{
		string friendUuid = Session.KnownUser("FC Pen Pal");
		Runner runner = Session.StartAtTop("FC Talker");
		befriend(friendUuid, PlayerPrefs.GetString("UUID"));
		OtherUser friend = openChatWithFriend(runner);
		Assert.Equal("FC Pen Pal", friend.club_name);
		// (its help: the chat's topic)
		Session.HelpShows(runner, "Chat/e_HelpOpenButton", HelpDefine.HelpID.help_160);

		does(runner, "type Chat/e_InputField/e_InputField See you on the pitch");
		does(runner, "click Chat/e_SendButtonLock");
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LogDatas.Count > 0, FRAMES));
		ChatLogData log = Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LastLogData;
		Assert.Equal(ChatLogData.EventType.UserText, log.Event);
		Assert.Equal("See you on the pitch", log.Payload.ToUserTextPayload().Text);
	}

	[Fact]
	public void EnterAFriendsChatRoomAndSeeItsMessagesAndTheOneSent()
	{
		string writerUuid = Session.KnownUser("FC Letter Box");
		Runner runner = Session.StartAtTop("FC Scribe");
		befriend(writerUuid, PlayerPrefs.GetString("UUID"));
		// In frames, however long the answers take: the room's log is shown by the second frame after the tap (its join, then
		// its log), a message sent is added by the frame after the send.
		enterFriendsRoom(runner);
		say(runner, "First word");
		Assert.Equal(new[] { "First word" }, chatRows());

		// The friend's screen: the room shows it, and the answer sent is added below it.
		runner = Session.StartAtTop("FC Letter Box", writerUuid);
		enterFriendsRoom(runner);
		Assert.Equal(new[] { "First word" }, chatRows());
		say(runner, "Second word");
		Assert.Equal(new[] { "Second word", "First word" }, chatRows());

		// A third puts the first out of view; a finger dragged down the log, from a row onto the one below it, brings it back.
		say(runner, "Third word");
		Assert.Equal(new[] { "Third word", "Second word" }, chatRows());
		Assert.StartsWith("dragged", runner.Execute("drag " + Runner.PathOf(chatRow("Second word")) + " " + Runner.PathOf(chatRow("Third word"))));
		Assert.Equal(new[] { "Third word", "Second word", "First word" }, chatRows());
	}

	[Fact]
	public void EnterTheArenaPickTheSecondOpponentAndPlayTheMatch()
	{
		Session.KnownUser("FC Arena Rival");
		Session.KnownUser("FC Arena Second");
		string uuid = null;
		Runner runner = ArenaTests.OpenArena("FC Gladiators", x => uuid = x);

		// A league match: its tickets confirmed, the opponents drawn; the list's second opponent picked and confirmed: the
		// match starts against it.
		ArenaTests.DrawLeagueOpponents(runner);
		string rival = ArenaTests.PickOpponent(runner, "e_opponentItemBase(Clone)[2]");
		Assert.Equal(9, Arena.ArenaDataManager.Instance.mArenaTicket);
		Assert.Equal(GameStateManager.ArenaMatchType.League, GameStateManager.mArenaMatchType);
		Assert.Equal(rival, MatchSceneData.GetInstance().m_OpponentOtherUser.club_name);

		// Played from the match screen's ticket button and the formation's start: the arena's match begun on the
		// server, both halves played, and the result sent: the class's points for it added to the league points.
		TheGame game = ArenaTests.PlayMatch(runner);
		int score = game.m_GameResult.HomeScore, against = game.m_GameResult.AwayScore;
		// The class of level 1 (master arena_classes): 10 points a win, 5 a draw, none a loss.
		int points = score > against ? 10 : score < against ? 0 : 5;
		Assert.Equal(points, MatchSceneData.GetInstance().mGetArenaLeaguePoint);
		Assert.Equal(points, (int)Session.Call("get_arena_info", new JsonObject(), uuid)["league_point"]);
	}

	[Fact]
	public void ProposeATradeOfTheFootballerInThePresentBox()
	{
		string partnerUuid = tradingClub("FC Box Partner");
		string uuid = tradingClub("FC Box Giver");
		befriend(partnerUuid, uuid);
		Runner runner = Session.StartAtTop("FC Box Giver", uuid);
		openTrade(runner, "FC Box Partner");
		Assert.True(runner.RunUntil(() => active<CanvasTrade>() != null, FRAMES));
		runner.RunFrames(10);

		// The player select's present box tab: the box's footballer offered.
		does(runner, "click e_CanvasTrade/e_LockAddPlayerButton");
		Assert.True(runner.RunUntil(() => active<CanvasTradePlayerSelect>() != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click eTogglePresent");
		TradePlayerPanel panel = null;
		Assert.True(runner.RunUntil(() => (panel = offerable(active<TradeListClubHouse>())) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(panel.eButtonYes.gameObject));
		runner.RunFrames(10);
		propose(runner, "FC Box Partner");
		JsonNode offered = Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"]["from_user_box_trade_footballers"][0];
		JsonNode box = Session.Call("get_user_box_items", new JsonObject(), uuid)["items"].AsArray().First(x => (int)x["target_type"] == 1);
		Assert.Equal((int)box["id"], (int)offered["user_box_id"]);
		Assert.Equal((int)box["target_value"], (int)offered["target_value"]);
	}

	[Fact]
	public void ProposeATradeOfAReserveAndATradeWithNoPlayerRefused()
	{
		string partnerUuid = tradingClub("FC Swap Partner");
		string uuid = tradingClub("FC Swapper");
		befriend(partnerUuid, uuid);
		// The footballer of the present box taken into the reserves (the team's eleven stay out of trades).
		receiveFromBox(uuid, 1);
		Runner runner = Session.StartAtTop("FC Swapper", uuid);
		openTrade(runner, "FC Swap Partner");
		CanvasTrade trade = null;
		Assert.True(runner.RunUntil(() => (trade = active<CanvasTrade>()) != null, FRAMES));
		runner.RunFrames(10);

		// The mistake: asked with no player to send, the screen refuses and sends nothing.
		does(runner, "click e_CanvasTrade/e_LockYesButton");
		answerDialog(runner, "eButtonYes");
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = saying(TextDataManager.Change("MSG_TRADE_D_TRADESETTINGNOT"))) != null, FRAMES));
		runner.RunFrames(3);
		does(runner, "click " + Runner.PathOf(refusal.gameObject) + "/eButtonOk");
		runner.RunFrames(30);
		Assert.Null(Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"]);

		// A player chosen from the reserves (the select's first tab), and the proposal sent.
		does(runner, "click e_CanvasTrade/e_LockAddPlayerButton");
		TradePlayerPanel panel = null;
		Assert.True(runner.RunUntil(() => (panel = offerable(active<TradeListReserve>())) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(panel.eButtonYes.gameObject));
		runner.RunFrames(10);
		Assert.Single(trade.GetSendUserPlayerList());
		propose(runner, "FC Swap Partner");
		JsonNode proposed = Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"];
		Assert.Equal("FC Swapper", (string)proposed["other_user"]["club_name"]);
		Assert.Equal(trade.GetSendUserPlayerList()[0].id, (long)proposed["from_user_footballer_id1"]);
	}

	[Fact]
	public void ATradeRepliedToAndDecidedHandsTheFootballersOver()
	{
		string proposerUuid = tradingClub("FC Deal Maker");
		string uuid = tradingClub("FC Deal Taker");
		befriend(proposerUuid, uuid);
		// The taker's reserve: its present box's footballer received. The maker's offer of one of its footballers.
		receiveFromBox(uuid, 1);
		int takerId = (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["user_id"];
		long offered = (long)Session.Call("get_user_team", new JsonObject(), proposerUuid)["user_footballers"][0]["id"];
		Assert.Equal(0, (int)Session.Call("propose_trade", new JsonObject { ["to_user_id"] = takerId, ["user_footballer_id1"] = offered }, proposerUuid)["status_code"]);

		// The taker's reply: the offer shown, a reserve added to it with the add button, sent with the yes button.
		Runner runner = Session.StartAtTop("FC Deal Taker", uuid);
		openTradeScene(runner);
		CanvasTrade trade = null;
		Assert.True(runner.RunUntil(() => (trade = active<CanvasTrade>()) != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click e_CanvasTrade/e_LockAddPlayerButton");
		TradePlayerPanel panel = null;
		Assert.True(runner.RunUntil(() => (panel = offerable(active<TradeListReserve>())) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(panel.eButtonYes.gameObject));
		runner.RunFrames(10);
		long replied = trade.GetSendUserPlayerList()[0].id;
		does(runner, "click e_CanvasTrade/e_LockYesButton");
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => saying(string.Format(TextDataManager.Change("MSG_TRADE_D_TRADEREPLYCOMPLETION"), "FC Deal Maker")) != null, FRAMES));

		// The maker decides: the trade is done, and each footballer plays for the other club.
		runner = Session.StartAtTop("FC Deal Maker", proposerUuid);
		openTradeScene(runner);
		Assert.True(runner.RunUntil(() => active<CanvasTrade>() != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click e_CanvasTrade/e_LockYesButton");
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => saying(string.Format(TextDataManager.Change("MSG_TRADE_D_TRADECOMPLETION"), "FC Deal Taker")) != null, FRAMES));
		Assert.True(GameStateManager.mOwnedFootballerData.mValue.ContainsKey(replied));
		Assert.False(GameStateManager.mOwnedFootballerData.mValue.ContainsKey(offered));
		Assert.Contains(Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"].AsArray(), x => (long)x["id"] == offered);
		Assert.Null(Session.Call("get_trade", new JsonObject(), uuid)["trade"]);
	}

	[Fact]
	public void BecomeADiscipleFoundByClubNameAndSeeTheTeachersCheer()
	{
		// A club above the disciples' level (LIMIT_DISCIPLE_LEVEL, 30) to be the teacher.
		string teacherUuid = Session.KnownUser("FC Wise Mentor");
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["level"] = 31 }, teacherUuid)["status_code"]);
		string uuid = Session.KnownUser("FC Eager Pupil");
		Runner runner = openTeachers(uuid);

		// The teacher search opens with its search: the club name category chosen, the name typed, the teacher found
		// (the search's help shows its topic).
		does(runner, "click CanvasBackDialog/(Clone)/e_ButtonSelect[1]");
		runner.RunFrames(10);
		does(runner, "click CanvasDialog/(Clone)/eContentsPanel/ePrefab(Clone)[3]");
		runner.RunFrames(3);
		does(runner, "click CanvasDialog/(Clone)/eButtonOk");
		runner.RunFrames(10);
		does(runner, "type CanvasBackDialog/(Clone)/e_InputField[2] Wise Mentor");
		runner.RunFrames(3);
		does(runner, "click CanvasBackDialog/(Clone)/e_TextDecideButton");
		InvitePanel teacher = null;
		Assert.True(runner.RunUntil(() => (teacher = active<InvitePanel>()) != null, FRAMES));
		Assert.Equal("FC Wise Mentor", teacher.e_ClubName.text);
		Session.HelpShows(runner, "e_TeacherSearch/eHelpButton", HelpDefine.HelpID.help_121);

		// Its disciple button, confirmed: the club is its disciple and meets its teacher.
		does(runner, "click " + Runner.PathOf(teacher.e_DiscipleButton));
		answerDialog(runner, "eButtonYes");
		answerDialog(runner, "eButtonOk");
		TeacherAndStudent meeting = null;
		Assert.True(runner.RunUntil(() => (meeting = active<TeacherAndStudent>()) != null && meeting.IsInit(), FRAMES));
		Assert.Equal("FC Wise Mentor", InviteManager.Instance.mTeacherUser.club_name);
		Assert.Equal(TextDataManager.Change("MSG_SUPPORTLOG_T_NOTYET"), meeting.e_CheerHistoryText.text);
		Session.HelpShows(runner, "e_TeacherAndStudent/eHelpButton", HelpDefine.HelpID.help_119);

		// The teacher's answer: its disciple listed, cheered from the disciple's cheer button.
		runner = openTeachers(teacherUuid);
		InvitePanel disciple = null;
		Assert.True(runner.RunUntil(() => (disciple = active<InvitePanel>()) != null, FRAMES));
		Assert.Equal("FC Eager Pupil", disciple.e_ClubName.text);
		Session.HelpShows(runner, "e_DiscipleWanted/eHelpButton", HelpDefine.HelpID.help_120);
		does(runner, "click " + Runner.PathOf(disciple.e_CheerButton));
		Assert.True(runner.RunUntil(() => saying(string.Format(TextDataManager.Change("MSG_YELL_D_COMPLETE_GIVE"), "FC Eager Pupil")) != null, FRAMES));

		// The cheer in the disciple's history.
		runner = openTeachers(uuid);
		Assert.True(runner.RunUntil(() => (meeting = active<TeacherAndStudent>()) != null && meeting.IsInit(), FRAMES));
		Assert.Equal("FC Wise Mentor", InviteManager.Instance.mCheeringHistory.teacher_club_name);
		Assert.NotEqual(TextDataManager.Change("MSG_SUPPORTLOG_T_NOTYET"), meeting.e_CheerHistoryText.text);
	}

	[Fact]
	public void AnAcceptedRequestLeavesTheApprovalTab()
	{
		string proposerUuid = Session.KnownUser("FC Hopeful Friend");
		string uuid = Session.KnownUser("FC Approver");
		int accepter = (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["user_id"];
		Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = accepter }, proposerUuid)["status_code"]);
		Runner runner = Session.StartAtTop("FC Approver", uuid);
		openFriends(runner);

		// The request on the approval tab, accepted with its yes button: the row goes, and the two are friends.
		tab(runner, 3);
		FriendImageWindow request = null;
		Assert.True(runner.RunUntil(() => (request = shown("FC Hopeful Friend")) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(request.e_ObjButtonYes));
		Assert.True(runner.RunUntil(() => shown("FC Hopeful Friend") == null, FRAMES));
		Assert.Equal("FC Hopeful Friend", (string)Session.Call("get_friendships", new JsonObject(), uuid)["friends"][0]["other_user"]["club_name"]);
	}

	[Fact]
	public void TheOthersScreensSnsLampShowsALinkedAccount()
	{
		string uuid = Session.KnownUser("FC Linked");
		// The club's Facebook account linked (the check, then the link, as the SNS connection sends them).
		var account = new JsonObject { ["sns_type"] = 1, ["access_token"] = "facebook account of FC Linked" };
		Assert.Equal(0, (int)Session.Call("social_login", account, uuid)["status_code"]);
		account["is_override"] = 1;
		Assert.Equal(0, (int)Session.Call("social_login", account, uuid)["status_code"]);
		Runner runner = Session.StartAtTop("FC Linked", uuid);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.OTHERS, "e_Buttons[" + ((int)MenuCommon.SUBMENU_OTHERS_PANELS.OPTION + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.OTHERS), FRAMES));
		SNSLamp lamp = active<SNSLamp>();
		Assert.True(runner.RunUntil(() => lamp.e_LampFacebook.isOn, FRAMES));

		// Another club's link of the same account is refused at its check.
		account.Remove("is_override");
		Assert.Equal(1094, (int)Session.Call("social_login", account, Session.KnownUser("FC Copycat"))["status_code"]);
	}

	[Fact]
	public void GiveAFriendAnItemFromItsClubInformation()
	{
		string friendUuid = tradingClub("FC Gift Taker");
		string uuid = tradingClub("FC Gift Giver");
		befriend(friendUuid, uuid);
		// The giver's stamina drinks (item 1, which may be given): its present box's items received.
		receiveFromBox(uuid, 2);
		Runner runner = Session.StartAtTop("FC Gift Giver", uuid);
		openFriends(runner);

		// The friend's club information, its present button, the drink's button, the count typed into the item dialog (nine, more
		// than the three held, is held to three; then two) and its present button.
		FriendImageWindow friend = null;
		Assert.True(runner.RunUntil(() => (friend = shown("FC Gift Taker")) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(friend.gameObject));
		Assert.True(runner.RunUntil(() => ClubInformation.IsInstance && runner.Find("e_ClubBasicInfoPanel/e_BtnPresent") != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click e_ClubBasicInfoPanel/e_BtnPresent");
		Assert.True(runner.RunUntil(() => active<ItemPresentScene>() != null && runner.Find("eItemPrefab(Clone)/eButtonItem") != null, FRAMES));
		does(runner, "click eItemPrefab(Clone)/eButtonItem");
		ItemDialog dialog = null;
		Assert.True(runner.RunUntil(() => (dialog = active<ItemDialog>()) != null, FRAMES));
		runner.RunFrames(5);
		does(runner, "type " + Runner.PathOf(dialog.eInputField) + " 9");
		Assert.Equal("3", dialog.GetInputText());
		does(runner, "type " + Runner.PathOf(dialog.eInputField) + " 2");
		does(runner, "click eButtonPresent");

		// Two drinks in the friend's present box, from the giver; one left with the giver.
		Assert.True(runner.RunUntil(() => GameStateManager.mItemStack.mValue[1].cnt == 1, FRAMES));
		JsonNode given = Session.Call("get_user_box_items", new JsonObject(), friendUuid)["items"].AsArray().Single(x => (string)x["send_club_name"] == "FC Gift Giver");
		Assert.Equal(1, (int)given["target_value"]);
		Assert.Equal(2, (int)given["cnt"]);

		// The gift list closed, the club information's trade (a window over it): the drink added, then cancelled with the cancel
		// button and the check's yes: the window closes, the friend screen and the club information stay; back leaves it.
		does(runner, "click " + Runner.PathOf(active<ItemPresentScene>().gameObject) + "/eButtonClose");
		runner.RunFrames(10);
		does(runner, "click e_ClubBasicInfoPanel/e_BtnTrade");
		CanvasTrade trade = null;
		Assert.True(runner.RunUntil(() => (trade = active<CanvasTrade>()) != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click " + Runner.PathOf(trade.e_LockAddItemButton.gameObject));
		Assert.True(runner.RunUntil(() => active<TradeWindowDialog>() != null && runner.Find("eItemPrefab(Clone)[1]/eButtonItem[1]") != null, FRAMES));
		does(runner, "click eItemPrefab(Clone)[1]/eButtonItem[1]");
		Assert.True(runner.RunUntil(() => active<ItemDialog>() != null, FRAMES));
		runner.RunFrames(5);
		does(runner, "click eButtonPresent");
		Assert.True(runner.RunUntil(() => trade.GetComponentInChildren<TradeConditionPanel>() != null, FRAMES));
		runner.RunFrames(30);
		does(runner, "click " + Runner.PathOf(trade.e_LockNoButton.gameObject));
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => active<CanvasTrade>() == null, FRAMES));
		runner.RunFrames(30);
		Assert.True(ClubInformation.IsInstance && Session.IsActive(SceneChanger.SceneName.FRIEND));
		runner.Execute("back");
		Assert.True(runner.RunUntil(() => !ClubInformation.IsInstance, FRAMES));
		Assert.Null(Session.Call("get_trade", new JsonObject(), uuid)["trade"]);
	}

	[Fact]
	public void AFriendsGiftIsListedInThePresentBoxAndReceived()
	{
		string giverUuid = tradingClub("FC Kind Giver");
		string uuid = tradingClub("FC Lucky Taker");
		befriend(giverUuid, uuid);
		// The taker's own presents received first; the giver's drink (item 1) sent to it.
		receiveFromBox(uuid, 1);
		receiveFromBox(uuid, 2);
		receiveFromBox(giverUuid, 2);
		int takerId = (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["user_id"];
		Assert.Equal(0, (int)Session.Call("send_gift", new JsonObject { ["to_user_id"] = takerId, ["item_id"] = 1 }, giverUuid)["status_code"]);
		Runner runner = Session.StartAtTop("FC Lucky Taker", uuid);

		// Top's box button: the gift listed, received with its button.
		does(runner, "click Box_Btn");
		UserBoxScene scene = null;
		Assert.True(runner.RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<UserBoxScene>()) != null && scene.GetComponentsInChildren<PresentPanel>().Length == 1, FRAMES));
		runner.RunFrames(10);
		int drinks = GameStateManager.HaveItemStack(1);
		does(runner, "click " + Runner.PathOf(scene.GetComponentInChildren<PresentPanel>().eGetBtn));
		Assert.True(runner.RunUntil(() => scene.GetComponentsInChildren<PresentPanel>().Length == 0, FRAMES));
		Assert.Equal(drinks + 1, GameStateManager.HaveItemStack(1));
		Assert.Empty(Session.Call("get_user_box_items", new JsonObject(), uuid)["items"].AsArray());
	}

	[Fact]
	public void AFriendRemovedFromItsClubInformationIsGoneForBothClubs()
	{
		string friendUuid = Session.KnownUser("FC Old Pal");
		string uuid = Session.KnownUser("FC Parting");
		befriend(friendUuid, uuid);
		Runner runner = Session.StartAtTop("FC Parting", uuid);
		openFriends(runner);
		FriendImageWindow friend = null;
		Assert.True(runner.RunUntil(() => (friend = shown("FC Old Pal")) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(friend.gameObject));
		Assert.True(runner.RunUntil(() => ClubInformation.IsInstance && runner.Find("e_ClubBasicInfoPanel/e_BtnFriendRelease")?.activeInHierarchy == true, FRAMES));
		runner.RunFrames(10);

		// Its starting members: the friend's footballers on the formation screen's field, set up with no exception; back returns.
		Assert.Empty(Session.ExceptionsWhile(() =>
		{
			does(runner, "click e_ClubBasicInfoPanel/e_BtnFormation");
			Team team = null;
			Assert.True(runner.RunUntil(() => (team = TeamManager.mInstance.mNowShowing) != null && team != TeamManager.mInstance.mPlayerTeam
				&& runner.Get<PlayerPanel>("eFieldList/ePlayer[1]")?.mPlayer is Player shown && team.mFieldPlayers.Contains(shown.gameObject), FRAMES));
			runner.RunFrames(30);
		}));
		runner.Execute("back");
		Assert.True(runner.RunUntil(() => runner.Find("e_ClubBasicInfoPanel/e_BtnFriendRelease")?.activeInHierarchy == true, FRAMES));
		runner.RunFrames(10);

		// Its remove button: the club information offers a request again, and neither club has the other as a friend.
		does(runner, "click e_ClubBasicInfoPanel/e_BtnFriendRelease");
		Assert.True(runner.RunUntil(() => runner.Find("e_ClubBasicInfoPanel/e_BtnFriendApply").activeInHierarchy, FRAMES));
		Assert.Empty(Session.Call("get_friendships", new JsonObject(), uuid)["friends"].AsArray());
		runner = Session.StartAtTop(null, friendUuid);
		openFriends(runner);
		Assert.True(runner.RunUntil(() => runner.TextOf("e_CanvasFriend/e_TextNotFoundMsg") == TextDataManager.Change("MSG_FRIENDSHIP_T_NOFRIEND"), FRAMES));
		Assert.Null(shown("FC Parting"));
	}

	[Fact]
	public void AGreetingChosenOnTheClubInformationIsSavedAndShown()
	{
		string uuid = Session.KnownUser("FC Greeter");
		Runner runner = Session.StartAtTop("FC Greeter", uuid);
		does(runner, "click e_Header/LeftFitUI/TopParent/Front_Top/Emblem");
		Assert.True(runner.RunUntil(() => runner.TextOf("ClubInformation/e_ClubBasicInfoPanel/e_TextClubNameValue") == "FC Greeter", FRAMES));
		runner.RunFrames(10);

		// The greeting button lists the greetings (master club_phrases); the third tapped is the club's, saved and shown.
		does(runner, "click e_ClubBasicInfoPanel/e_BtnGreeting");
		Assert.True(runner.RunUntil(() => runner.Find("e_ChoiceWindowPrefab(Clone)/e_ObjScrollArea[2]/InfoPanel(Clone)[3]") != null, FRAMES));
		runner.RunFrames(5);
		does(runner, "click InfoPanel(Clone)[3]");
		Assert.True(runner.RunUntil(() => runner.TextOf("ClubInformation/e_ClubBasicInfoPanel/e_TextGreetingValue") == "Let us play again!", FRAMES));
		Assert.Equal(3, (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["club_phrase_id"]);

		// The battle detail, hidden on opening, opened and closed with a tap on it; back then leaves the club information.
		Assert.False(runner.Find("ClubInformation/e_RaidBattleLogWindow").activeSelf);
		does(runner, "click e_ClubMyInfoPanel/e_TextBattleDetailBtn");
		Assert.True(runner.RunUntil(() => runner.Find("ClubInformation/e_RaidBattleLogWindow").activeSelf, FRAMES));
		runner.RunFrames(5);
		does(runner, "click ClubInformation/e_RaidBattleLogWindow");
		Assert.True(runner.RunUntil(() => !runner.Find("ClubInformation/e_RaidBattleLogWindow").activeSelf, FRAMES));
		runner.RunFrames(5);
		runner.Execute("back");
		Assert.True(runner.RunUntil(() => !ClubInformation.IsInstance, FRAMES));
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void AnInvitationIdOfTheWrongLengthIsRefusedWithoutASearch()
	{
		Runner runner = Session.StartAtTop("FC Id Typist");
		openFriends(runner);
		search(runner, 0, "123");

		// The first category is the invitation id: three digits are refused with the screen's dialog.
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = active<BaseDialog>()) != null, FRAMES));
		Assert.Equal(TextDataManager.Change("MSG_COMMON_D_USERID"), refusal.eMessageText.text);
		Assert.Null(shown("FC"));
	}

	[Fact]
	public void AFriendAlreadyInAnotherTradeIsRefusedByName()
	{
		string partnerUuid = tradingClub("FC Busy Trader");
		string otherUuid = tradingClub("FC First Offer");
		string uuid = tradingClub("FC Late Offer");
		befriend(otherUuid, partnerUuid);
		befriend(uuid, partnerUuid);
		// Another club's proposal to the partner is alive.
		int partnerId = (int)Session.Call("get_user", new JsonObject(), partnerUuid)["other_user"]["user_id"];
		long offered = (long)Session.Call("get_user_team", new JsonObject(), otherUuid)["user_footballers"][0]["id"];
		Assert.Equal(0, (int)Session.Call("propose_trade", new JsonObject { ["to_user_id"] = partnerId, ["user_footballer_id1"] = offered }, otherUuid)["status_code"]);

		Runner runner = Session.StartAtTop("FC Late Offer", uuid);
		openTrade(runner, "FC Busy Trader");

		// The trade screen tells whom it cannot trade with and does not open.
		string refusal = string.Format(TextDataManager.Change("MSG_TRADE_D_TRADEFAIL"), "FC Busy Trader");
		Assert.True(runner.RunUntil(() => saying(refusal) != null, FRAMES));
		Assert.Null(active<CanvasTrade>());
		Assert.Null(Session.Call("get_trade", new JsonObject(), uuid)["trade"]);
	}

	[Fact]
	public void AProposerCancelsItsTradeWithTheNoButton()
	{
		string partnerUuid = tradingClub("FC Cold Feet Partner");
		string uuid = tradingClub("FC Cold Feet");
		befriend(partnerUuid, uuid);
		int partnerId = (int)Session.Call("get_user", new JsonObject(), partnerUuid)["other_user"]["user_id"];
		long offered = (long)Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"][0]["id"];
		Assert.Equal(0, (int)Session.Call("propose_trade", new JsonObject { ["to_user_id"] = partnerId, ["user_footballer_id1"] = offered }, uuid)["status_code"]);

		// The waiting proposal opened again, cancelled with the no button and the check's yes: no trade is left, nothing moved.
		Runner runner = Session.StartAtTop("FC Cold Feet", uuid);
		openTradeScene(runner);
		Assert.True(runner.RunUntil(() => active<CanvasTrade>() != null, FRAMES));
		runner.RunFrames(10);
		does(runner, "click e_CanvasTrade/e_LockNoButton");
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => saying(string.Format(TextDataManager.Change("MSG_TRADE_D_TRADECANCELREPORT2"), "FC Cold Feet Partner")) != null, FRAMES));
		// The report's OK leaves the trade screen (a screen, not a window) for Top.
		answerDialog(runner, "eButtonOk");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TOP), FRAMES));
		Assert.Null(Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"]);
		Assert.Contains(Session.Call("get_user_team", new JsonObject(), uuid)["user_footballers"].AsArray(), x => (long)x["id"] == offered);
	}

	[Fact]
	public void ATeacherLetsItsDiscipleGo()
	{
		string uuid = Session.KnownUser("FC Strict Mentor");
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["level"] = 31 }, uuid)["status_code"]);
		int teacherId = (int)Session.Call("get_user", new JsonObject(), uuid)["other_user"]["user_id"];
		string discipleUuid = Session.KnownUser("FC Idle Pupil");
		Assert.Equal(0, (int)Session.Call("propose_disciples", new JsonObject { ["user_id"] = teacherId }, discipleUuid)["status_code"]);
		// A club above the disciples' level takes no teacher.
		string elderUuid = Session.KnownUser("FC Too Old");
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["level"] = 31 }, elderUuid)["status_code"]);
		Assert.Equal(GameServer.Server.INVALID_REQUEST_PARAMETER, (int)Session.Call("propose_disciples", new JsonObject { ["user_id"] = teacherId }, elderUuid)["status_code"]);

		// The disciple's panel, its cancel button and the check's yes: the list is empty, the disciple has no teacher.
		Runner runner = openTeachers(uuid);
		InvitePanel disciple = null;
		Assert.True(runner.RunUntil(() => (disciple = active<InvitePanel>()) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(disciple.e_DiscipleCancelButton));
		answerDialog(runner, "eButtonYes");
		answerDialog(runner, "eButtonOk");
		Assert.True(runner.RunUntil(() => InviteManager.Instance.mStudentUsers.Count == 0 && active<InvitePanel>() == null, FRAMES));
		Assert.Null(Session.Call("get_teacher_disciples", new JsonObject(), discipleUuid)["teacher_user"]);
	}

	[Fact]
	public void AGuildNamedWithARefusedWordIsNotMade()
	{
		string uuid = null;
		Runner runner = startAtTop("FC Rude", UnlockContentStageManager.UnlockStage.STAGE_5, x => uuid = x);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.COMMUNITY, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.UNION + 1) + "]");
		Assert.True(runner.RunUntil(() => active<UnionFreeTop>() != null, FRAMES));
		does(runner, "click e_FreeTopPrefab(Clone)/e_PanelList[3]");
		Assert.True(runner.RunUntil(() => active<UnionFreeMake>() != null, FRAMES));
		does(runner, "type e_InputUnionName The badword club");
		does(runner, "click e_ButtonMake");

		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = active<BaseDialog>()) != null, FRAMES));
		Assert.Equal(TextDataManager.Change("MSG_COMMON_NGWORD"), refusal.eMessageText.text);
		Assert.Equal(GameServer.Server.GUILD_NOT_BELONG, (int)Session.Call("get_guild", new JsonObject(), uuid)["status_code"]);
	}

	[Fact]
	public void AnEmptyChatMessageIsNotSent()
	{
		string friendUuid = Session.KnownUser("FC Quiet Pal");
		Runner runner = Session.StartAtTop("FC Mute");
		befriend(friendUuid, PlayerPrefs.GetString("UUID"));
		OtherUser friend = openChatWithFriend(runner);

		// Sent with nothing typed.
		does(runner, "click Chat/e_SendButtonLock");
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = active<BaseDialog>()) != null, FRAMES));
		Assert.Equal(TextDataManager.Change("MSG_COMMON_NGWORD"), refusal.eMessageText.text);
		runner.RunFrames(30);
		Assert.Empty(Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LogDatas);
	}

	// ---- helpers ----

	// The player at Top with a club that has come as far as an unlock stage (its content status).
	internal static Runner startAtTop(string clubName, UnlockContentStageManager.UnlockStage stage, Action<string> device = null)
	{
		string uuid = Session.KnownUser(clubName);
		device?.Invoke(uuid);
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["content_status"] = (int)stage }, uuid)["status_code"]);
		return Session.StartAtTop(clubName, uuid);
	}

	// Two clubs made friends on the server: the one proposes, the other accepts.
	internal static void befriend(string proposerUuid, string accepterUuid)
	{
		int proposer = (int)Session.Call("get_user", new JsonObject(), proposerUuid)["other_user"]["user_id"];
		int accepter = (int)Session.Call("get_user", new JsonObject(), accepterUuid)["other_user"]["user_id"];
		Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = accepter }, proposerUuid)["status_code"]);
		Assert.Equal(0, (int)Session.Call("accept_friendship_proposals", new JsonObject { ["user_id"] = proposer }, accepterUuid)["status_code"]);
	}


	// The first active object with a component of the type.
	internal static T active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	// The open dialog answered with its button (eButtonYes).
	internal static void answerDialog(Runner runner, string button)
	{
		BaseDialog dialog = null;
		Assert.True(runner.RunUntil(() => (dialog = active<BaseDialog>()) != null, FRAMES));
		// Its buttons answer from the frame after it has come in.
		runner.RunFrames(3);
		does(runner, "click " + Runner.PathOf(dialog.gameObject) + "/" + button);
		runner.RunFrames(5);
	}

	// A person's command, done: a tap or typing that reached its object.
	internal static void does(Runner runner, string command)
	{
		string answer = runner.Execute(command);
		Assert.True(answer.StartsWith("clicked") || answer.StartsWith("typed"), command + ": " + answer);
	}

	// The friend screen, from the footer's community menu.
	private static void openFriends(Runner runner)
	{
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.COMMUNITY, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.FRIENDSHIP + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIEND), FRAMES));
		runner.RunFrames(10);
	}

	// A tab of the friend screen (from 1) tapped: its toggle, wired to the screen's change for it.
	private static void tab(Runner runner, int number)
	{
		runner.RunFrames(10);
		does(runner, "click e_CanvasFriend/e_Toggles[" + number + "]");
		runner.RunFrames(5);
	}

	// The friend search from its tab: the category's panel (from 0: the invitation id, the club name...) chosen, the word typed, decided.
	private static void search(Runner runner, int category, string word)
	{
		tab(runner, 2);
		does(runner, "click e_SearchSetPrefab(Clone)/e_ButtonSelect[1]");
		runner.RunFrames(5);
		string panel = "e_ObjChoiceOkPanel(Clone)[" + (category + 1) + "]";
		does(runner, "click " + panel + "/e_Toggle");
		does(runner, "click e_SelectWindowPrefab(Clone)/eOkBtn");
		runner.RunFrames(5);
		does(runner, "type e_SearchSetPrefab(Clone)/e_InputField[2] " + word);
		runner.RunFrames(2);
		does(runner, "click e_SearchSetPrefab(Clone)/e_TextDecideButton");
	}

	// The first entry of the club's present box of a target type (1 a footballer, 2 an item) received.
	private static void receiveFromBox(string uuid, int targetType)
	{
		JsonNode entry = Session.Call("get_user_box_items", new JsonObject(), uuid)["items"].AsArray().First(x => (int)x["target_type"] == targetType);
		Assert.Equal(0, (int)Session.Call("receive_user_box_item", new JsonObject { ["box_receive_ids"] = new JsonArray((int)entry["id"]) }, uuid)["status_code"]);
	}

	// A club open to trades: played on seven days (PRESENT_LIMIT_LOGIN_DAY).
	private static string tradingClub(string clubName)
	{
		string uuid = Session.KnownUser(clubName);
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["total_login_day"] = 7 }, uuid)["status_code"]);
		return uuid;
	}

	// The trade with a friend: the footer's team menu, its sell list, the list's trade button and the friend's own button.
	private static void openTrade(Runner runner, string partner)
	{
		openTradeScene(runner);
		FriendImageWindow window = null;
		Assert.True(runner.RunUntil(() => (window = shown(partner)) != null, FRAMES));
		does(runner, "click " + Runner.PathOf(window.e_ObjButtonYes));
	}

	// The trade scene: the footer's team menu, its sell list and the list's trade button.
	private static void openTradeScene(Runner runner)
	{
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.TEAM, "e_Buttons[" + ((int)MenuCommon.SUBMENU_TEAM_PANELS.SELL + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.PLAYER_SELL_LIST), FRAMES));
		runner.RunFrames(10);
		does(runner, "click eSelManager/eTransferBtn");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TRADE), FRAMES));
	}

	// The player at Top with the club of the device, its teacher and disciples opened from the community's second entry.
	private static Runner openTeachers(string uuid)
	{
		Runner runner = Session.StartAtTop(null, uuid);
		Session.OpenFromFooter(runner, MenuCommon.FOOTER_MENUS.COMMUNITY, "e_ButtonCache[" + ((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.TEACHERDISCIPLE + 1) + "]");
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.INVITE), FRAMES));
		runner.RunFrames(30);
		return runner;
	}

	// The trade proposed with the screen's yes button and the check's yes: the screen tells it went to the partner.
	private static void propose(Runner runner, string partner)
	{
		does(runner, "click e_CanvasTrade/e_LockYesButton");
		answerDialog(runner, "eButtonYes");
		Assert.True(runner.RunUntil(() => saying(partner) != null, FRAMES));
	}

	// The panel of a list of the trade's player select whose footballer can be offered.
	private static TradePlayerPanel offerable(Component list)
	{
		return list == null ? null : list.GetComponentsInChildren<TradePlayerPanel>().FirstOrDefault(x => x.eButtonYes != null && x.eButtonYes.gameObject.activeInHierarchy);
	}

	// The chat from the header, its one friend's room entered from the friend's panel.
	internal static OtherUser openChatWithFriend(Runner runner)
	{
		does(runner, "click MenuCommon(Clone)/e_HeaderButton[4]");
		Assert.True(runner.RunUntil(() => ChatWindow.IsOpened && Singleton<ChatData>.Instance.m_FriendList.Count == 1 && BellevoSingletonMonoBehaviour<ChatManager>.Instance.IsJoinedControlChannel, FRAMES));
		runner.RunFrames(10);
		OtherUser friend = Singleton<ChatData>.Instance.m_FriendList[0];
		does(runner, "click e_baseFriendPanel 0/e_Button");
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.m_JoinRoomId == friend.friend_chat_room_no, FRAMES));
		runner.RunFrames(10);
		return friend;
	}

	// The chat from the header, its one friend's room entered from the friend's panel, two frames run.
	private static void enterFriendsRoom(Runner runner)
	{
		does(runner, "click MenuCommon(Clone)/e_HeaderButton[4]");
		Assert.True(runner.RunUntil(() => ChatWindow.IsOpened && BellevoSingletonMonoBehaviour<ChatManager>.Instance.IsJoinedControlChannel, FRAMES));
		runner.RunFrames(10);
		does(runner, "click e_baseFriendPanel 0/e_Button");
		runner.RunFrames(2);
	}

	// A message typed and sent in the chat's room, one frame run.
	private static void say(Runner runner, string text)
	{
		does(runner, "type Chat/e_InputField/e_InputField " + text);
		does(runner, "click Chat/e_SendButtonLock");
		runner.RunFrames(1);
	}

	// The texts of the chat room's rows shown, the newest (lowest) first.
	private static string[] chatRows()
	{
		return UnityEngine.Object.FindObjectsOfType<ChatWindowLogObject>().Where(x => x.gameObject.activeInHierarchy && x.transform.parent.name == "Content")
			.OrderBy(x => x.transform.localPosition.y).Select(x => x.e_CommentText.text).ToArray();
	}

	// The row that shows the text.
	private static GameObject chatRow(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<ChatWindowLogObject>().Single(x => x.gameObject.activeInHierarchy && x.e_CommentText.text == text).gameObject;
	}

	// The open dialog whose message holds the text, if one does.
	internal static BaseDialog saying(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<BaseDialog>()
			.FirstOrDefault(x => x.gameObject.activeInHierarchy && x.eMessageText != null && x.eMessageText.text.Contains(text));
	}

	// The user window of the friend screen that shows a club, if one does.
	private static FriendImageWindow shown(string clubName)
	{
		return UnityEngine.Object.FindObjectsOfType<FriendImageWindow>()
			.FirstOrDefault(x => x.gameObject.activeInHierarchy && x.e_TextClubName != null && x.e_TextClubName.text.Contains(clubName));
	}
}
