using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using FriendList;
using UnionClient;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The social side from the player at Top: friends, guilds, chat, the arena and trades, each
/// through the game's own screens against the server stand-in.
/// </summary>
public class SocialTests
{
	private const int FRAMES = 30 * 60;
	// ---- the jobs ----

	[Fact]
	public void SearchAUserSendAFriendRequestAndSeeItListed()
	{
		Session.KnownUser("FC Rival Search");
		Runner runner = Session.StartAtTop("FC Seeker");
		MenuCommon.Instance.OnButtonClickCommunity((int)MenuCommon.SUBMENU_COMMUNITY_PANELS.FRIENDSHIP);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIEND), FRAMES));
		CanvasFriend canvas = UnityEngine.Object.FindObjectOfType<CanvasFriend>();

		// The search: by club name (the second category), the name typed, decided.
		canvas.OnButtonClickSearch();
		runner.RunFrames(5);
		FriendSearchSet search = UnityEngine.Object.FindObjectsOfType<FriendSearchSet>().First(x => x.gameObject.activeInHierarchy);
		search.OnClickButtonSelect0();
		runner.RunFrames(5);
		ChoiceOkWindow choice = UnityEngine.Object.FindObjectOfType<ChoiceOkWindow>();
		choice.Select(1);
		choice.OnClickOkBtn();
		runner.RunFrames(5);
		search.e_InputField[1].text = "Rival Search";
		runner.RunFrames(2);
		search.OnClickOK();
		FriendImageWindow found = null;
		Assert.True(runner.RunUntil(() => (found = shown("FC Rival Search")) != null, FRAMES));

		// The proposal, from the found club's own button; it leaves the search list.
		Assert.True(found.e_ObjButtonYes.activeSelf);
		found.OnClickYes();
		Assert.True(runner.RunUntil(() => shown("FC Rival Search") == null, FRAMES));

		// Listed under the proposals, marked as applying.
		canvas.e_Toggles[2].isOn = true;
		canvas.OnToggleValueChangedApplicationApproval();
		Assert.True(runner.RunUntil(() => (found = shown("FC Rival Search")) != null, FRAMES));
		Assert.True(found.e_ObjApplyingIcon.activeSelf);
	}

	[Fact]
	public void CreateAGuildPostANoticeAndSeeItInTheGuild()
	{
		Runner runner = startAtTop("FC Founder", UnlockContentStageManager.UnlockStage.STAGE_5);
		MenuCommon.Instance.OnButtonClickUnion();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.UNION), FRAMES));

		// Not in a guild yet: the free top, then the making panel.
		UnionFreeTop top = null;
		Assert.True(runner.RunUntil(() => (top = active<UnionFreeTop>()) != null, FRAMES));
		top.OnClickMake();
		UnionFreeMake make = null;
		Assert.True(runner.RunUntil(() => (make = active<UnionFreeMake>()) != null, FRAMES));
		make.e_InputUnionName.text = "Night Owls";
		make.e_InputComment.text = "Welcome";
		make.OnClickMake();
		UnionLobby lobby = null;
		Assert.True(runner.RunUntil(() => (lobby = active<UnionLobby>()) != null, FRAMES));
		Assert.Equal("Night Owls", lobby.e_TextUnionName.text);
		Assert.Equal("Welcome", lobby.e_TextComment.text);

		// The notice: the guild's message changed from its information screen.
		lobby.OnClickInfo();
		UnionInfo info = null;
		Assert.True(runner.RunUntil(() => (info = active<UnionInfo>()) != null, FRAMES));
		runner.RunFrames(10);
		info.OnClickComment();
		Assert.True(runner.RunUntil(() => info.e_UnionMessageWindow.gameObject.activeSelf, FRAMES));
		info.e_UnionMessageWindow.e_InputMessage.text = "Training at nine";
		info.e_UnionMessageWindow.OnClickUpdate();
		answerDialog(runner, BaseDialog.Result.Yes);
		Assert.True(runner.RunUntil(() => !UnionMessenger.Instance.IsConnect() && UnionMessenger.Instance.mCommand == Network.Command.SAVE_GUILD, FRAMES));
		info.OnClickOK();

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

		MenuCommon.Instance.OnButtonClickChat();
		Assert.True(runner.RunUntil(() => ChatWindow.IsOpened && Singleton<ChatData>.Instance.m_FriendList.Count == 1 && BellevoSingletonMonoBehaviour<ChatManager>.Instance.IsJoinedControlChannel, FRAMES));
		runner.RunFrames(10);
		ChatWindow window = ChatWindow.Instance;
		OtherUser friend = Singleton<ChatData>.Instance.m_FriendList[0];
		Assert.Equal("FC Pen Pal", friend.club_name);
		window.OnSelectChatFriend(friend);
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.m_JoinRoomId == friend.friend_chat_room_no, FRAMES));
		runner.RunFrames(10);

		window.e_InputField.e_InputField.text = "See you on the pitch";
		window.e_InputField.e_InputText.text = "See you on the pitch";
		window.OnSendText();
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LogDatas.Count > 0, FRAMES));
		ChatLogData log = Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LastLogData;
		Assert.Equal(ChatLogData.EventType.UserText, log.Event);
		Assert.Equal("See you on the pitch", log.Payload.ToUserTextPayload().Text);
	}

	[Fact]
	public void EnterTheArenaPickAnOpponentAndPlayTheMatch()
	{
		Session.KnownUser("FC Arena Rival");
		string uuid = null;
		Runner runner = startAtTop("FC Gladiators", UnlockContentStageManager.UnlockStage.STAGE_4, x => uuid = x);
		MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.ARENA);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		Arena.ArenaLeagueScene league = UnityEngine.Object.FindObjectOfType<Arena.ArenaLeagueScene>();
		runner.RunFrames(10);

		// A league match: its tickets confirmed, the opponents drawn.
		league.OnClickButtonLeagueMatch();
		Arena.ArenaMatchConfirmDialog confirm = null;
		Assert.True(runner.RunUntil(() => (confirm = active<Arena.ArenaMatchConfirmDialog>()) != null, FRAMES));
		confirm.OnClickButtonYes();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_OPPONENT_LIST), FRAMES));
		Assert.Equal(9, Arena.ArenaDataManager.Instance.mArenaTicket);
		ArenaOpponent rival = Arena.ArenaDataManager.Instance.mCachedOpponentData.arena_opponent_list.arena_opponents.First();

		// The rival picked from the list and confirmed: the match starts against it.
		UnityEngine.Object.FindObjectOfType<Arena.ArenaOpponentListScene>().SelectOpponent(rival);
		Arena.ArenaMatchOpponentConfirmDialog pick = null;
		Assert.True(runner.RunUntil(() => (pick = active<Arena.ArenaMatchOpponentConfirmDialog>()) != null, FRAMES));
		pick.OnClickButtonYes();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.MATCH), FRAMES));
		Assert.Equal(GameStateManager.ArenaMatchType.League, GameStateManager.mArenaMatchType);
		Assert.Equal(rival.opponent.other_user.club_name, MatchSceneData.GetInstance().m_OpponentOtherUser.club_name);

		// Played from the match screen's start: the arena's match begun on the server, both halves
		// played, and the result sent: the class's points for it added to the league points.
		UnityEngine.Object.FindObjectOfType<MatchScene>().GoToFormationScene();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FORMATION), FRAMES));
		TheGame game = UnityEngine.Object.FindObjectOfType<TheGame>();
		Session.PressStart(runner);
		Assert.True(runner.RunUntil(() => !string.IsNullOrEmpty(game.m_TransactionKey), FRAMES));
		Assert.True(runner.RunUntil(() => game.m_Is2ndHalf && Session.IsActive(SceneChanger.SceneName.FORMATION), 30 * 300));
		Session.PressStart(runner);
		Assert.True(runner.RunUntil(() => game.m_CutSceneIndex == 5 && Session.IsActive(SceneChanger.SceneName.MATCH) && UnityEngine.Object.FindObjectOfType<ResultWindowManager>() != null, 30 * 600));
		int score = game.m_GameResult.dxx, against = game.m_GameResult.dxy;
		// The class of level 1 (master arena_classes): 10 points a win, 5 a draw, none a loss.
		int points = score > against ? 10 : score < against ? 0 : 5;
		Assert.Equal(points, MatchSceneData.GetInstance().mGetArenaLeaguePoint);
		Assert.Equal(points, (int)Session.Call("get_arena_info", new JsonObject(), uuid)["league_point"]);

		// Back in the arena, its league points are the ones the server added.
		Arena.ArenaUtility.SceneChangeArenaLeague();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.ARENA_LEAGUE), FRAMES));
		Assert.Equal(points, Arena.ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LeaguePoint);
	}

	[Fact]
	public void ProposeATradeAndATradeWithNoPlayerRefused()
	{
		// Trades are open to clubs that have played on seven days (PRESENT_LIMIT_LOGIN_DAY).
		string partnerUuid = Session.KnownUser("FC Swap Partner");
		string uuid = Session.KnownUser("FC Swapper");
		foreach (string device in new[] { partnerUuid, uuid })
			Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["total_login_day"] = 7 }, device)["status_code"]);
		befriend(partnerUuid, uuid);
		// The footballer of the present box taken into the reserves (the team's eleven stay out of trades).
		JsonNode gift = Session.Call("get_user_box_items", new JsonObject(), uuid)["items"].AsArray().First(x => (int)x["target_type"] == 1);
		Assert.Equal(0, (int)Session.Call("receive_user_box_item", new JsonObject { ["box_receive_ids"] = new JsonArray((int)gift["id"]) }, uuid)["status_code"]);
		Runner runner = Session.StartAtTop("FC Swapper", uuid);
		MenuCommon.Instance.OnButtonClickTrade();
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.TRADE), FRAMES));
		FriendImageWindow partner = null;
		Assert.True(runner.RunUntil(() => (partner = shown("FC Swap Partner")) != null, FRAMES));
		partner.OnClickYes();
		CanvasTrade trade = null;
		Assert.True(runner.RunUntil(() => (trade = active<CanvasTrade>()) != null, FRAMES));
		runner.RunFrames(10);

		// The mistake: asked with no player to send, the screen refuses and sends nothing.
		trade.OnClickYesButton();
		answerDialog(runner, BaseDialog.Result.Yes);
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = saying(TextDataManager.Change("MSG_TRADE_D_TRADESETTINGNOT"))) != null, FRAMES));
		refusal.OnButtonClickOk();
		runner.RunFrames(30);
		Assert.Null(Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"]);

		// A player chosen from the reserves, and the proposal sent.
		trade.OnClickAddPlayerButton();
		TradePlayerPanel panel = null;
		Assert.True(runner.RunUntil(() => (panel = UnityEngine.Object.FindObjectsOfType<TradePlayerPanel>().FirstOrDefault(x => x.gameObject.activeInHierarchy && x.eButtonYes != null && x.eButtonYes.gameObject.activeSelf)) != null, FRAMES));
		panel.OnClickYes();
		runner.RunFrames(10);
		Assert.Single(trade.GetSendUserPlayerList());
		trade.OnClickYesButton();
		answerDialog(runner, BaseDialog.Result.Yes);
		Assert.True(runner.RunUntil(() => saying("FC Swap Partner") != null, FRAMES));
		JsonNode proposed = Session.Call("get_trade", new JsonObject(), partnerUuid)["trade"];
		Assert.Equal("FC Swapper", (string)proposed["other_user"]["club_name"]);
		Assert.Equal(trade.GetSendUserPlayerList()[0].id, (long)proposed["from_user_footballer_id1"]);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void AnInvitationIdOfTheWrongLengthIsRefusedWithoutASearch()
	{
		Runner runner = Session.StartAtTop("FC Id Typist");
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FRIEND, true);
		Assert.True(runner.RunUntil(() => Session.IsActive(SceneChanger.SceneName.FRIEND), FRAMES));
		CanvasFriend canvas = UnityEngine.Object.FindObjectOfType<CanvasFriend>();
		canvas.OnButtonClickSearch();
		runner.RunFrames(5);
		FriendSearchSet search = active<FriendSearchSet>();
		search.OnClickButtonSelect0();
		runner.RunFrames(5);
		ChoiceOkWindow choice = UnityEngine.Object.FindObjectOfType<ChoiceOkWindow>();
		choice.Select(0);
		choice.OnClickOkBtn();
		runner.RunFrames(5);
		search.e_InputField[1].text = "123";
		runner.RunFrames(2);
		search.OnClickOK();

		// The first category is the invitation id: three digits are refused with the screen's dialog.
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = active<BaseDialog>()) != null, FRAMES));
		Assert.Equal(TextDataManager.Change("MSG_COMMON_D_USERID"), refusal.eMessageText.text);
		Assert.Null(shown("FC"));
	}

	[Fact]
	public void AFriendAlreadyInAnotherTradeIsRefusedByName()
	{
		string partnerUuid = Session.KnownUser("FC Busy Trader");
		string otherUuid = Session.KnownUser("FC First Offer");
		string uuid = Session.KnownUser("FC Late Offer");
		foreach (string device in new[] { partnerUuid, otherUuid, uuid })
			Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["total_login_day"] = 7 }, device)["status_code"]);
		befriend(otherUuid, partnerUuid);
		befriend(uuid, partnerUuid);
		// Another club's proposal to the partner is alive.
		int partnerId = (int)Session.Call("get_user", new JsonObject(), partnerUuid)["other_user"]["user_id"];
		long offered = (long)Session.Call("get_user_team", new JsonObject(), otherUuid)["user_footballers"][0]["id"];
		Assert.Equal(0, (int)Session.Call("propose_trade", new JsonObject { ["to_user_id"] = partnerId, ["user_footballer_id1"] = offered }, otherUuid)["status_code"]);

		Runner runner = Session.StartAtTop("FC Late Offer", uuid);
		MenuCommon.Instance.OnButtonClickTrade();
		FriendImageWindow partner = null;
		Assert.True(runner.RunUntil(() => (partner = shown("FC Busy Trader")) != null, FRAMES));
		partner.OnClickYes();

		// The trade screen tells whom it cannot trade with and does not open.
		string refusal = string.Format(TextDataManager.Change("MSG_TRADE_D_TRADEFAIL"), "FC Busy Trader");
		Assert.True(runner.RunUntil(() => saying(refusal) != null, FRAMES));
		Assert.Null(active<CanvasTrade>());
		Assert.Null(Session.Call("get_trade", new JsonObject(), uuid)["trade"]);
	}

	[Fact]
	public void AGuildNamedWithARefusedWordIsNotMade()
	{
		string uuid = null;
		Runner runner = startAtTop("FC Rude", UnlockContentStageManager.UnlockStage.STAGE_5, x => uuid = x);
		MenuCommon.Instance.OnButtonClickUnion();
		UnionFreeTop top = null;
		Assert.True(runner.RunUntil(() => (top = active<UnionFreeTop>()) != null, FRAMES));
		top.OnClickMake();
		UnionFreeMake make = null;
		Assert.True(runner.RunUntil(() => (make = active<UnionFreeMake>()) != null, FRAMES));
		make.e_InputUnionName.text = "The badword club";
		make.OnClickMake();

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
		MenuCommon.Instance.OnButtonClickChat();
		Assert.True(runner.RunUntil(() => ChatWindow.IsOpened && BellevoSingletonMonoBehaviour<ChatManager>.Instance.IsJoinedControlChannel && Singleton<ChatData>.Instance.m_FriendList.Count == 1, FRAMES));
		runner.RunFrames(10);
		OtherUser friend = Singleton<ChatData>.Instance.m_FriendList[0];
		ChatWindow.Instance.OnSelectChatFriend(friend);
		Assert.True(runner.RunUntil(() => Singleton<ChatData>.Instance.m_JoinRoomId == friend.friend_chat_room_no, FRAMES));
		runner.RunFrames(10);

		ChatWindow.Instance.e_InputField.e_InputField.text = string.Empty;
		ChatWindow.Instance.e_InputField.e_InputText.text = string.Empty;
		ChatWindow.Instance.OnSendText();
		BaseDialog refusal = null;
		Assert.True(runner.RunUntil(() => (refusal = active<BaseDialog>()) != null, FRAMES));
		Assert.Equal(TextDataManager.Change("MSG_COMMON_NGWORD"), refusal.eMessageText.text);
		runner.RunFrames(30);
		Assert.Empty(Singleton<ChatData>.Instance.GetRoom(friend.friend_chat_room_no).LogDatas);
	}

	// ---- helpers ----

	// The player at Top with a club that has come as far as an unlock stage (its content status).
	private static Runner startAtTop(string clubName, UnlockContentStageManager.UnlockStage stage, Action<string> device = null)
	{
		string uuid = Session.KnownUser(clubName);
		device?.Invoke(uuid);
		Assert.Equal(0, (int)Session.Call("save_user", new JsonObject { ["content_status"] = (int)stage }, uuid)["status_code"]);
		return Session.StartAtTop(clubName, uuid);
	}

	// Two clubs made friends on the server: the one proposes, the other accepts.
	private static void befriend(string proposerUuid, string accepterUuid)
	{
		int proposer = (int)Session.Call("get_user", new JsonObject(), proposerUuid)["other_user"]["user_id"];
		int accepter = (int)Session.Call("get_user", new JsonObject(), accepterUuid)["other_user"]["user_id"];
		Assert.Equal(0, (int)Session.Call("propose_friendships", new JsonObject { ["user_id"] = accepter }, proposerUuid)["status_code"]);
		Assert.Equal(0, (int)Session.Call("accept_friendship_proposals", new JsonObject { ["user_id"] = proposer }, accepterUuid)["status_code"]);
	}


	// The first active object with a component of the type.
	private static T active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	// The open dialog answered with its button.
	private static void answerDialog(Runner runner, BaseDialog.Result result)
	{
		BaseDialog dialog = null;
		Assert.True(runner.RunUntil(() => (dialog = active<BaseDialog>()) != null, FRAMES));
		// Its buttons answer from the frame after it has come in.
		runner.RunFrames(3);
		switch (result)
		{
			case BaseDialog.Result.Ok: dialog.OnButtonClickOk(); break;
			case BaseDialog.Result.Yes: dialog.OnButtonClickYes(); break;
			case BaseDialog.Result.No: dialog.OnButtonClickNo(); break;
		}
		runner.RunFrames(5);
	}

	// The open dialog whose message holds the text, if one does.
	private static BaseDialog saying(string text)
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
