// The start (not Unity): the player's part - loads scene AppRoot through the engine stand-in, runs frames at 1/30 s, prints the log, reads typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

public static class PlayerStart
{
    /// <summary>The first scene the Unity player loads.</summary>
    public const string FirstScene = "AppRoot";

    /// <summary>A fresh player set up as the game's build is: the scenes in build order (SceneChanger's table, whose order the
    /// build settings follow), the data folder, and the server the client's own choice reads (ServerSettings.ServerUrlKey).</summary>
    public static Runner Create(string dataDir, string serverUrl)
    {
        // The game's assembly is loaded first so the stand-in finds its scene components by name.
        Assembly game = Assembly.Load("Game");
        var changer = Engine.FindType("SceneChanger");
        var table = changer?.GetField("SCENE_NAME_TBL", BindingFlags.NonPublic | BindingFlags.Static);
        // The earlier player's process has ended before this one starts: the game's worker threads still in flight (its
        // ThreadManager counts them) finish first, so none of them reaches into the new player's objects.
        var inFlight = Engine.FindType("Sys.ThreadManager")?.GetField("sThreadCount");
        for (var waited = Stopwatch.StartNew(); inFlight != null && (int)inFlight.GetValue(null) > 0 && waited.Elapsed.TotalSeconds < 60; )
            Thread.Sleep(1);
        var runner = new Runner(dataDir, table != null ? (string[])table.GetValue(null) : new[] { FirstScene });
        StartStatics(game);
        // The game's clips call its AnimationControler's OnAnimationStart and OnAnimationFinish at their start and end.
        Animator.ClipEvents = new[] { "OnAnimationStart", "OnAnimationFinish" };
        // A cut scene's file holds, beside the scene's root component: its director (the CutScene CS_<scene> or
        // <scene>, the penalty kick's CutScene_PK, else the plain CutScene), its skip button and its end trigger,
        // and the run of its paths (CutSceneRun). The formation scene's menu object holds its edit menu (FormationScene
        // finds it by name, as FormationMenu.Base); the menus showing footballers' panels hold the panels' effects
        // (PanelEffectManage, which nothing else makes; the helper settings' own, RentalPlayerSetting's).
        // The free kick's pitch: its goal posts and bar, bodies no field refers to (the ball's contacts with them come from the
        // player's contact command). The cup scene holds its cup's panel.
        UnityEngine.SceneManagement.SceneManager.SceneObjects = scene => CutSceneObjects(scene)
            .Concat(scene == "FreeKick" ? new[] { "Game/GoalPost:BoxCollider", "Game/GoalPost:BoxCollider", "Game/GoalBar:BoxCollider" } : new string[0])
            .Concat(scene == "Cup" ? new[] { "CupMenuPanel" } : new string[0])
            .Concat(scene == "ArenaScout" ? Enumerable.Repeat("ePanel:Arena.ArenaScoutAwardPanel", 10).Append("eBadge:UnityEngine.UI.Image") : new string[0])
            .Concat(scene == "Formation" ? new[] { "FormationMenu:FormationMenu.FormationEditMenu" } : new string[0])
            .Concat(new[] { "Formation", "Stockyard", "PlayerList", "PlayerSellList", "Trade" }.Contains(scene) ? new[] { "PanelEffectManage" } : new string[0])
            .Concat(scene == "FriendRental" ? new[] { "RentalPlayerSetting.PanelEffectManage" } : new string[0]).ToArray();
        // The match's TheGame is instantiated from its prefab by the match scene: no scene file refers to one; the
        // formation's reserve list is made from its prefab when first opened (createReserveList); the sell list's sell box
        // refers to no stockyard (SellListManager reads the club's footballers without one; the stockyard's, its own stocks);
        // a panel's copy source is set as it is
        // copied (PlayerPanelBase.CopyPanel); the formation button's list is the one in the front canvas that its tap makes
        // (TacticalManager.createFormation, then FormartionBtn.Init).
        Engine.RuntimeOnly = new[] { "TheGame", "FormationMenu.FormationEditMenu.eReserveList", "FormationMenu.FormartionBtn.eList", "PlayerSellList/SellListManager.eStockyard", "PlayerPanelBase.mCopyBase", "ButtonItem.mItemScene" };
        // The formation tutorial hooks a bench footballer's drag (it adds the hook when it asks for the swap).
        // A career league panel's detail lies under its anchor only once the list has put it there.
        Engine.AddedByCode = new[] { "FormationMenu.Tutorial.TutorialDragAction", "CareerDetailPanel" };
        // A sell list's panels, selection and sell button share the scene's one sell box; its drag overlay, too, and the
        // stockyard's the stockyard's one reserve panel.
        Engine.OnePerScene = new[] { "SellListManager", "SellBoxPanel", "ReservePanel" };
        // A footballers' list panel takes its taps itself: its click control (LongShortClick, which hands a short or long
        // press of the panel to the selection manager) sits on the panel's own object, beside the panel; a sell list's and a
        // stock's beside their drag handler (DragAndDrop, which hands their drag to the screen's drag overlay).
        foreach (string panel in new[] { "PlayerSellPanel", "StockPanel", "PlayerListPanel" })
        {
            Engine.FileValues[panel + ".eClickControl"] = "";
            Engine.FileComponents[panel + ".eClickControl"] = panel == "PlayerListPanel" ? "LongShortClick" : "LongShortClick,DragAndDrop";
        }
        // The sell list's and the stockyard's drag overlays (InitLink hands them the panels' drags) show the footballer dragged
        // on their own panel and drop him on the sell box (DragSellListPanel) or, a stock, on the reserve panel (DragStockPanel):
        // drop icons (their category) that take the finger as the panels do.
        Engine.FileComponents["PlayerSellListScene.eDragObj"] = Engine.FileComponents["StockyardScene.eDragSellObj"] = "PlayerSellPanel,DragSellListPanel";
        Engine.FileComponents["StockyardScene.eDragObj"] = "StockPanel,DragStockPanel";
        Engine.FileComponents["SellListManager.eIconPanel"] = "SellBoxPanel,DragAndDrop";
        Engine.FileComponents["Stockyard.e_ReservePanel"] = "ReservePanel,DragAndDrop";
        Engine.FileValues["SellBoxPanel.ePanelCategory"] = Engine.FileValues["ReservePanel.ePanelCategory"] = "Icon";
        // The footballers' list's selection manager is the list's own (a long press opens a footballer's detail).
        Engine.FileComponents["PlayerList.eSelManager"] = "PlayerListSelectionManager";
        // A footballers' list makes panels for the first rows on the screen (the rest are made as it scrolls).
        Engine.FileValues["ScrollPlayerGridViewControl.eLimitCount"] = "30";
        // The footballers' sell list's check window sells footballers.
        Engine.FileValues["SellCheckWindow.eItemType"] = "DECK_MEMBER";
        // A scout's detail shows two costs (a ticket and the scout's own currency).
        Engine.FileValues["Scout.ScoutDetail.eCost"] = "2";
        // The detail's and the result's ticket toggle (tickets first) saves its choice.
        Engine.FileCalls["Scout.ScoutDetail.eToggleTicket"] = "ValueChanged:ClickUseTicket()";
        Engine.FileCalls["Scout.ScoutResultInfo.eToggleTicket"] = "ValueChanged:ClickUseTicket()";
        // A scout's staging scenes hold the drawn footballer.
        Engine.FileValues["ScoutDirectorPartAScene.eFootballer"] = "1";
        Engine.FileValues["ScoutDirectorPartBScene.eFootballer"] = "1";
        // Each staging scene of parts B and C is the scene of its kind (a rare footballer's, an item's, a coach's, a trainer's).
        Engine.FileValues["ScoutDirectorPartB_02_01/ScoutDirectorPartBScene.ePartB"] = "RARE";
        Engine.FileValues["ScoutDirectorPartB_01_02/ScoutDirectorPartBScene.eTarget"] = "ITEM";
        Engine.FileValues["ScoutDirectorPartB_01_03/ScoutDirectorPartBScene.eTarget"] = "COACH";
        Engine.FileValues["ScoutDirectorPartB_01_04/ScoutDirectorPartBScene.eTarget"] = "TRAINER";
        Engine.FileValues["ScoutDirectorPartC_02_01/ScoutDirectorPartCScene.ePartC"] = "RARE";
        // A scout's result: the three skill headings and skills of a footballer, a panel per kind drawn (footballer, item, coach, trainer).
        Engine.FileValues["Scout.ScoutResultStatus.eTextSkillLabel"] = "3";
        Engine.FileValues["Scout.ScoutResultStatus.eTextSkill"] = "3";
        Engine.FileValues["Scout.ScoutResultEleven.ePanels"] = "4";
        // A footballer's detail (ProfileWindow) names his four skills (SkillViewer), as its file's four skill texts show them.
        Engine.FileValues["SkillViewer.eSkillText"] = "4";
        // A scroll list (DynamicScrollList) lies in its scroll view and holds the controller of its items: the scout top's its
        // scouts' panels, and the scroller that moves it (ScoutScroller); Top's banner list its banners. The scout top's
        // centre panel is a scout's panel (TopButton), which shows two costs, as the list's panels and the club's balances
        // below do.
        Engine.FileValues["Scout.ScoutTop.e_ScrollList"] = "eScrollRect/e_ScrollList";
        Engine.FileValues["Scout.ScoutTop.e_Scroller"] = "eScrollRect/e_ScrollList";
        Engine.FileComponents["Scout.ScoutTop.e_ScrollList"] = "DynamicScrollList,Scout.ScoutScrollItemController,ScoutScroller";
        Engine.FileValues["TopBannerManager.e_ScrollList"] = "e_ScrollRect/e_ScrollList";
        Engine.FileValues["TopBannerManager.e_ScrollRect"] = "e_ScrollRect";
        Engine.FileComponents["TopBannerManager.e_ScrollList"] = "DynamicScrollList,TopBannerScrollController";
        Engine.FileComponents["Scout.ScoutTop.eScoutButton"] = "Scout.TopButton";
        Engine.FileValues["Scout.TopButton.eObjectCost"] = "2";
        Engine.FileValues["Scout.TopButton.eImageCostIcon"] = "2";
        Engine.FileValues["Scout.TopButton.eTextCostValue"] = "2";
        Engine.FileValues["Scout.ScoutTop.e_InfoArray"] = "2";
        // The league result's animations: each clip's controller sits beside its animator.
        Engine.FileValues["LeagueResultWait.eLeagueBaseAnimCtrl"] = "eLeagueBaseAnim";
        Engine.FileValues["LeagueResultWait.eLeagueStarAnimCtrl"] = "eLeagueStarAnim";
        Engine.FileValues["LeagueResultScene.eRaidBossInAnimCtrl"] = "eRaidBossInAnim";
        Engine.FileValues["LeagueResultScene.eRaidAnimCtrl"] = "eRaidAnim";
        Engine.FileValues["LeagueResultScene.eRaidBossNameAnimCtrl"] = "eRaidBossNameAnim";
        // The formation scene's tutorial (FormationTutorialParam) points at its edit menu's field and bench, whose footballers'
        // panels hold their drag handler (DragAndDrop, as DragPanel moves them), as the reserve list's panels do.
        Engine.FileValues["FormationTutorialParam.m_StartingRoot"] = "FormationMenu/eFieldList";
        Engine.FileValues["FormationTutorialParam.m_BenchRoot"] = "FormationMenu/eBenchList";
        foreach (string panels in new[] { "FieldPlayerManager.ePlayer", "FieldPlayerManager.eGoalKeeper", "BenchManager.ePlayer", "ReserveManager.ePlayerPanel" })
            Engine.FileComponents[panels] = "PlayerPanel,DragAndDrop";
        // The formation's change button opens the reserve list.
        Engine.FileCalls["FormationMenu.TacticalManager.eChangeBtn"] = "FormationMenu.FormationEditMenu.OnClickReserveBtn()";
        // A formation's start buttons: the match's kick-off (Select), the cup briefing's and the second half's (Score) are one
        // button, the one holding the game start (StartButton keeps the briefing slot's GameStartButton; GetGameStart gives the
        // select slot; the half-time tutorial's kick-off starts the game through the one it finds shown).
        Engine.FileSharedSlots["FormationMenu.StartButton.eButtons"] = "3=1,5=1";
        // The field's role icons each sit under their own holder, which follows the footballer holding the role.
        foreach (string icon in new[] { "e_CaptainIcon", "e_LeftCornerKickIcon", "e_RightCornerKickIcon", "e_ShortFreeKickIcon", "e_LongFreeKickIcon", "e_PKIcon" })
            Engine.FileValues["FieldPlayerManager." + icon] = icon + "Holder/" + icon;
        // The match screen's result window lies in its result part, which the scene file saves hidden until a game's result;
        // its stats part (hidden too) holds the stats window (StatsWindowManager), which the result's stats button opens.
        Engine.FileValues["MatchScene.e_ResultWindowManager"] = "eResult";
        Engine.FileComponents["MatchScene.eStats"] = "StatsWindowManager";
        // The career screen's and the club information's legend windows (RaidBattleLogWindow) are saved hidden until opened.
        Engine.FileInactive = new[] { "MatchScene.eResult", "MatchScene.eStats", "CupScene.e_CupRanking", "CupScene.e_CupMatchList", "CupScene.e_CupInfoPanel",
            "CareerAreaSelect.eRaidBattleLogWindow", "ClubInformation.e_RaidBattleLogWindow" };
        // The result's friend and rematch locks are the LockButtons of their buttons' objects.
        Engine.FileValues["ResultWindowManager.e_LockFriendButton"] = "eFriend";
        Engine.FileValues["ResultWindowManager.e_LockRematchButton"] = "eRematch";
        // The match screen's start buttons (each mode's: plain, pennant, cost, arena ticket) go to the formation; the result
        // window's Next goes on; the formation's start button (the one slot of the match's starts) starts the game.
        foreach (int start in new[] { 0, 1, 2, 9 })
            Engine.FileCalls["MatchScene.e_MatchObjectParts[" + start + "]"] = "GoToFormationScene()";
        Engine.FileCalls["ResultWindowManager.eNext"] = "PushNextButton()";
        Engine.FileCalls["FormationMenu.StartButton.eButtons[1]"] = "OnClickGameStartBtn()";
        // The free kick's ball, target and keeper are in its game (FreeKickScene finds the ball there by name); the zones the
        // ball's sweep looks for are the target's rings, the goal mouth and the area wide of it, each a collider under an object
        // whose name the ball reads (a post, the bar and the keeper it meets by their own names).
        Engine.FileValues["FreeKickScene.e_Ball"] = "Game/Ball";
        Engine.FileValues["FreeKickScene.e_Target"] = "Game/Target";
        Engine.FileValues["FreeKickScene.e_Keeper"] = "Game/Keeper";
        Engine.FileComponents["FreeKickScene.e_Keeper"] = "FreeKick.Keeper,CapsuleCollider";
        Engine.FileValues["FreeKick.Ball.eRayTriggerCollider"] = "Game/Target/Excellent/Zone,Game/Target/Great/Zone,Game/Target/Good/Zone,Game/Goal/Zone,Game/Miss/Zone";
        Engine.FileComponents["FreeKick.Ball.eRayTriggerCollider"] = "MeshCollider";
        foreach (string zone in new[] { "Miss", "Goal", "Good", "Great", "GoalPostBar", "GoalPost", "GoalBar" })
            Engine.FileValues["FreeKick.Ball.e" + zone] = zone;
        Engine.FileValues["FreeKick.Ball.eExellent"] = "Excellent";
        Engine.FileValues["FreeKick.Ball.eKeeper"] = "Keeper";
        // The flick's canvas is the screen's.
        Engine.FileComponents["FreeKick.FlickLocus.e_CanvasRect"] = "Canvas";
        // A mini-game's result lists the day's awards in its own list (not the daily training scene's, which has gone by then).
        Engine.FileValues["MiniGame.Result.eAwardList"] = "eAwardList";
        // A grade's effect has a slot per grade (Miss, Good, Great, Excellent).
        Engine.FileValues["GradeEffectManage.eGrade"] = "4";
        Engine.FileValues["GradeEffectManage.eGradeSE"] = "4";
        // The footer: each menu's button (its EventTrigger, in MenuCommon.FOOTER_MENUS order) passes its menu to the footer's
        // press, enter, exit and release; the open button toggles it. A menu with no scene of its own opens its sub-menu
        // (MenuCommon.e_SubMenuPrefabs, in the same order), whose entries pass their panel (SUBMENU_*_PANELS, the order of their
        // buttons, locks and badges) to OnClickSubMenu, and whose close button closes it.
        Engine.FileCalls["MenuFooter.e_EventTriggers"] = "PointerDown:OnPointerDownFooterMenu(#);PointerEnter:OnPointerEnterFooterMenu(#);PointerExit:OnPointerExitFooterMenu();PointerUp:OnPointerUpFooterMenu()";
        Engine.FileCalls["MenuFooter.e_MenuOpenButton"] = "OnClickMenu()";
        Engine.FileCalls["FooterSubMenu.e_CloseButton"] = "OnClickClose()";
        foreach (var (slot, menu, entries, buttons) in new[] { (1, "GameSubMenu", 5, "e_ButtonCache"), (2, "TrainingSubMenu", 3, "e_ButtonCache"),
            (5, "TeamSubMenu", 6, "e_Buttons"), (6, "OthersSubMemu", 5, "e_Buttons"), (7, "CommunitySubMenu", 6, "e_ButtonCache") })
        {
            Engine.FileComponents["MenuCommon.e_SubMenuPrefabs[" + slot + "]"] = menu;
            Engine.FileValues[menu + ".e_Buttons"] = entries.ToString();
            Engine.FileCalls[menu + "." + buttons] = "OnClickSubMenu(#)";
        }
        Engine.FileValues["GameSubMenu.e_LockObject"] = "5";
        Engine.FileValues["TrainingSubMenu.e_LockObject"] = "3";
        // The community's entries open no web page of their own (the game's friends, teacher and disciple, guild).
        Engine.FileValues["CommunitySubMenu.e_UrlKeys"] = "6";
        // A dialog's buttons answer it (those of its answers it has).
        foreach (string answer in new[] { "Ok", "Yes", "No", "Close", "Left", "Right" })
            Engine.FileCalls["Dialog.eButton" + answer] = "OnButtonClick" + answer + "()";
        // The chat's input text is its input field's text (what is typed shows there, and the send reads it).
        Engine.FileValues["ChatWindowInputField.e_InputText"] = "e_InputField/Text";
        Engine.FileCalls["ChatWindow.e_SendButtonLock"] = "OnSendText()";
        // The chat's close button; its friends' page arrows.
        Engine.FileCalls["ChatWindow/eCloseButton"] = "OnCloseWindow()";
        Engine.FileCalls["ChatWindowFriendField.e_PageArrowLeft"] = "OnPrev()";
        Engine.FileCalls["ChatWindowFriendField.e_PageArrowRight"] = "OnNext()";
        // The chat's log and friend list each lie in their scroll view (its ScrollRect on their mask, their rows in its Content),
        // whose move shows the rows then in view; a friend's panel is placed by its own rect (e_RectTransform).
        Engine.FileValues["ChatWindowLogField.e_ScrollWindowRect"] = "e_ScrollWindow/Content";
        Engine.FileValues["ChatWindowLogField.e_ScrollWindowMaskRect"] = Engine.FileValues["ChatWindowLogField.e_ScrollWindowScrollRect"] = "e_ScrollWindow";
        Engine.FileValues["ChatWindowFriendField.e_FieldRect"] = "e_MaskRect/Content";
        Engine.FileValues["ChatWindowFriendField.e_MaskRect"] = Engine.FileValues["ChatWindowFriendField.e_MaskScrollRect"] = "e_MaskRect";
        Engine.FileValues["ChatWindowFriendObject.e_RectTransform"] = "";
        Engine.FileComponents["ChatWindowLogField.e_ScrollWindowScrollRect"] = Engine.FileComponents["ChatWindowFriendField.e_MaskScrollRect"] = "ScrollRect";
        Engine.FileCalls["ChatWindowLogField.e_ScrollWindowScrollRect"] = Engine.FileCalls["ChatWindowFriendField.e_MaskScrollRect"] = "ValueChanged:OnValueChangedScrollRect(*)";
        // The header's chat button (MenuCommon's header buttons in HEADER_BUTTON order: back, emblem, coins, iC coins, chat) opens the chat.
        Engine.FileCalls["MenuCommon.e_HeaderButton[4]"] = "OnButtonClickChat()";
        // The guild: the chat's guild panel enters the guild's room.
        Engine.FileCalls["ChatWindowUnionField.e_UnionObject"] = "ChatWindow.OnSelectChatGuild(False)";
        // The guild search's tabs (its proposals and the search) report their toggle's change with its value.
        Engine.FileCalls["UnionClient.UnionSearchMenu.e_ToggleList[0]"] = "ValueChanged:OnToggleValueChangedApplication(*)";
        Engine.FileCalls["UnionClient.UnionSearchMenu.e_ToggleList[1]"] = "ValueChanged:OnToggleValueChangedUnionSearch(*)";
        // Their labels sit on their toggles (as the members screen's, study abroad's courses', the friend screen's, the shop's and the
        // item screens' tabs' labels: the trade's item list's and the present box's too).
        Engine.FileSharedSlots["UnionClient.UnionSearchMenu.e_LabelToggleList"] = "e_ToggleList";
        Engine.FileSharedSlots["UnionClient.UnionMember.e_LabelToggle"] = "e_ToggleBtn";
        Engine.FileSharedSlots["TrainingSettingPanel.e_LabelToggle"] = "e_ToggleBtn";
        Engine.FileSharedSlots["FriendList.CanvasFriend.e_LabelToggles"] = "e_Toggles";
        Engine.FileSharedSlots["ItemShopDialog.eLabelToggle"] = "eToggle";
        Engine.FileSharedSlots["ItemBaseScene.eLabelToggle"] = "eToggle";
        // The guild search's and the friend screen's tabs are one group each: the tab shown stays chosen at a tap on it.
        Engine.FileToggleGroups["UnionClient.UnionSearchMenu.e_ToggleList"] = "0,1";
        Engine.FileToggleGroups["FriendList.CanvasFriend.e_Toggles"] = "0,1,2,3";
        // A guild found is listed on its panel (UnionSearchMenuPanel).
        Engine.FileComponents["UnionClient.UnionSearchMenu.e_ObjUnionPanelPrefab"] = "UnionClient.UnionSearchMenuPanel";
        // The guild search's help (shown in the free search) and the trophy room's: help openers at the guilds topic.
        foreach (string help in new[] { "UnionClient.UnionSearchMenu.e_ObjHelpButton", "UnionTrophyRoom.eBtnHelp" })
        {
            Engine.FileComponents[help] = "HelpOpenButton";
            Engine.FileCalls[help] = "HelpOpenButton.OnClick(112)";
        }
        // A guild's information window: its close, members, trophies, join (a scout taken), proposal, proposal's withdrawal and log buttons.
        foreach (var (button, call) in new[] { ("eBtnClose", "ClickClose"), ("eBtnUnionMember", "ClickMember"), ("eBtnTrophy", "ClickTrophy"), ("eBtnOffer", "ClickAccept"),
            ("eBtnOfferRequest", "ClickOfferRequest"), ("eBtnOfferCancel", "ClickOfferCancel"), ("eBtnLog", "ClickLog") })
            Engine.FileCalls["UnionInfoWindow." + button] = call + "()";
        // The guild members screen's tabs (members, scouts sent, scouting, join proposals) pass their tab.
        Engine.FileCalls["UnionClient.UnionMember.e_ToggleBtn"] = "ValueChanged:ClickToggleButton(#)";
        // A club's invitation window (a join proposal answered, a scout sent): its yes and no buttons, under their labels.
        Engine.FileCalls["UnionInvitationWindow.e_YesButtonText"] = "ClickAccept()";
        Engine.FileCalls["UnionInvitationWindow.e_NoButtonText"] = "ClickClose()";
        // The trophy room: a slot a title of a page (the ten trophies' images), its two backgrounds (gold, silver) and their covers.
        foreach (string slots in new[] { "eTrophyParentObj", "eTrophyImage", "eTrophyButton" })
            Engine.FileValues["UnionTrophyRoom." + slots] = "10";
        // A trophy's button opens its dialog (ClickTrophy takes the trophy's place on the page from 1), whose OK is under its label.
        for (int slot = 0; slot < 10; slot++)
            Engine.FileCalls["UnionTrophyRoom.eTrophyButton[" + slot + "]"] = "ClickTrophy(" + (slot + 1) + ")";
        Engine.FileCalls["UnionTrophyInfoWindow.eBtnText"] = "OnButtonClickOk()";
        // A trophy's slot is its button's object: a slot the page hides takes no tap.
        Engine.FileSharedSlots["UnionTrophyRoom.eTrophyParentObj"] = "eTrophyButton";
        Engine.FileValues["UnionTrophyRoom.eBgTexture"] = "2";
        Engine.FileValues["UnionTrophyRoom.eBgCoverTexture"] = "2";
        // The tabs' toggles (from 0, in the order of the screen's ToggleType or ListType) call the screen's change for their tab:
        // the shop's, the friend screen's and the achievements'.
        string[][] tabs = { new[] { "ItemShopDialog.eToggle", "OnButtonClickToggleBelleVoPoint", "OnButtonClickToggleItem", "OnButtonClickToggleUniform", "OnButtonClickToggleEmblem", "OnButtonClickToggleSpiritExchange" },
            new[] { "FriendList.CanvasFriend.e_Toggles", "OnToggleValueChangedFriendList", "OnToggleValueChangedFriendSearch", "OnToggleValueChangedApplicationApproval", "OnToggleValueChangedSnsFriendList" },
            new[] { "AchievementDialog.e_ToggleObj", "clickNormalListButton", "clickDailyListButton", "clickEventListButton", "clickAlreadyListButton" } };
        foreach (string[] tab in tabs)
            for (int slot = 1; slot < tab.Length; slot++)
                Engine.FileCalls[tab[0] + "[" + (slot - 1) + "]"] = "ValueChanged:" + tab[slot] + "()";
        // The item screen's two tabs (its items, its designs).
        Engine.FileCalls["Item/ItemBaseScene.eToggle[0]"] = "ValueChanged:OnButtonClickToggleItem()";
        Engine.FileCalls["Item/ItemBaseScene.eToggle[1]"] = "ValueChanged:OnButtonClickToggleAvatar()";
        // A choice window's panel (the friend search's categories) reports its toggle's change.
        Engine.FileCalls["ChoiceOkPanel.e_Toggle"] = "ValueChanged:OnToggleValueChanged()";
        // A guild top's panel manager scrolls to the top's three panels (UnionFreeTop's search, offers and make; GuildTop's, GuildFreeTop's).
        Engine.FileValues["UnionClient.UnionPanelManager.e_PanelList"] = "3";
        // The header's back button returns (the screen's own return callback); the league result's raid button goes to the raid.
        Engine.FileCalls["MenuCommon.e_HeaderButton[0]"] = "OnButtonClickReturn()";
        Engine.FileCalls["LeagueResultScene.eCareerRaidButton"] = "OnButtonClickCareerRaid()";
        // The cup's panel's starting line-up button opens the formation for the entry; the formation's entry button (the Entry
        // slot of its start buttons) enters the cup, its regulation button shows the cup's rules.
        Engine.FileCalls["CupMenuPanel.e_BtnStartersSet"] = "CupScene.OnButtonClickStartersSet()";
        Engine.FileCalls["FormationMenu.StartButton.eButtons[4]"] = "OnClickEntryBtn()";
        Engine.FileCalls["FormationMenu.TacticalManager.eRegurationBtn"] = "OnClickRegulationBtn()";
        // The formation's sub-menu button opens its sub-menu, whose entry cancel cancels the cup entry of the deck.
        Engine.FileCalls["FormationMenu.TacticalManager.eSubMenuBtn"] = "FormationMenu.FormationEditMenu.OnClickSubMenu()";
        // The cup: the scene's panel is its CupMenuPanel (its texts in CupMenuPanel.TEXT order), whose Get Ready button goes to the next match of the cup entered;
        // the formation's deck switch (its five markers, each with its animator) goes on to the next deck with its right arrow.
        Engine.FileValues["CupScene.e_CupMenuPanel"] = "CupMenuPanel";
        Engine.FileValues["CupMenuPanel.e_TextObjAll"] = "23";
        Engine.FileComponents["CupMenuPanel.e_TextObjAll"] = "UnityEngine.UI.Text";
        Engine.FileCalls["CupMenuPanel.e_BtnGetReady"] = "CupScene.OnButtonClickGetReady()";
        // The cup's panel's score opens the cup's table (the scene's ranking, hidden until then, as its match list is), whose
        // stats button opens the club's matches, its change button the top or own ranks, its arrows the pages.
        Engine.FileCalls["CupMenuPanel/ScorePanel"] = "CupScene.OnButtonClickRanking()";
        Engine.FileCalls["CupRankingBase/SafeAreaHeight/FrameWindow/Aspect/StatsButton"] = "ClickMatchListButton()";
        Engine.FileCalls["CupRankingBase/SafeAreaHeight/FrameWindow/Aspect/ViewChangeButton"] = "ClickViewChangeButton()";
        Engine.FileCalls["CupRankingBase.ePageArrowL"] = "ClickArrowLeftButton()";
        Engine.FileCalls["CupRankingBase.ePageArrowR"] = "ClickArrowRightButton()";
        Engine.FileValues["FormationMenu.DeckSwitchBtn.eMarker"] = "5";
        Engine.FileComponents["FormationMenu.DeckSwitchBtn.eMarker"] = "Animator";
        Engine.FileCalls["FormationMenu.DeckSwitchBtn.eRightBtn"] = "OnClickDeckRight()";
        // The guild cup: its top's Get Ready goes to the club's menu, whose next game button plays the next match. A result's
        // score window (its points, its badges' animations each beside its animator) goes on with a tap.
        Engine.FileCalls["UnionCup.GuildCupTopMenuScene.eBtnGetReady"] = "ClickGetReady()";
        Engine.FileCalls["UnionCup.UnionCupUserMenu.eNextGameButton"] = "ClickNextGame()";
        // The match screen's opponent change; the guild's record's ranking button opens the guilds' ranking, whose guild's
        // panel opens that guild's results.
        Engine.FileCalls["MatchScene.m_MatchObject.e_ChangeOpponent"] = "OnButtonClickChangeOpponent()";
        Engine.FileCalls["UnionCup.UnionCupSituationScore.eUnionRankingButton.button"] = "OnClickUnionRanking()";
        Engine.FileCalls["UnionCup.UnionRankPanel/"] = "ClickProfile()";
        Engine.FileCalls["ResultWindowManager.e_UnionScoreWindow"] = "PushNextOnUnionScoreResultWindow()";
        // The guild cup result's evaluation button shows the evaluation, whose window a tap moves on and closes.
        Engine.FileCalls["ResultWindowManager.eScoreEvaluate"] = "PushEvaluateButton()";
        Engine.FileCalls["ResultWindowManager.e_GuildScoreEvaluate"] = "OnClickGuildScoreWindowOK()";
        foreach (string badge in new[] { "e_ScoreBadgeAnim", "e_TotalScoreBadgeAnim" })
            Engine.FileComponents["UnionScoreResultWindow." + badge] = "AnimationControler,Animator";
        // Its points' and total's effects each hold one setting, a count-up (index 0), whose text shows the number counted to.
        Engine.FileValues["ScoreChangeEffect.e_EffectSettings"] = "1";
        Engine.FileValues["ScoreChangeEffect.e_TextFormat"] = "{0}";
        // The career screen holds its list beside its panels (CareerListSwitcher, which CareerAreaSelect finds below it, in its
        // scroll view), here the world tour's league list: a scroll list of league panels (CareerAreaItemPanel), whose detail
        // button opens the league's detail panel (CareerDetailLeaguePanel), whose rank button opens the league table.
        Engine.FileComponents["CareerModeScene.eAreaSelect"] = "CareerAreaSelect,CareerListSwitcher";
        Engine.FileValues["CareerListSwitcher.eScrollRect"] = "";
        Engine.FileComponents["CareerListSwitcher.eScrollRect"] = "ScrollRect";
        Engine.FileValues["CareerListSwitcher.eListSwitchDesc"] = "1";
        Engine.FileValues["CareerListSwitcher+ListSwitchDesc.eListType"] = "LEAGUE";
        Engine.FileComponents["CareerListSwitcher+ListSwitchDesc.eScrollContent"] = "DynamicScrollList,CareerAreaItemController";
        Engine.FileComponents["Career/DynamicScrollList.eScrollItemBase"] = "CareerAreaItemPanel";
        Engine.FileComponents["CareerListSwitcher+ListSwitchDesc.eDetailPanel"] = "CareerDetailLeaguePanel";
        // The arrow drawn beside an opened detail holds its marker (CareerExpandPanelArrow), by which closing finds and removes it.
        Engine.FileComponents["CareerListSwitcher.eExpandPanelArrow"] = "CareerExpandPanelArrow";
        Engine.FileCalls["CareerAreaItemPanel.eDetailButton"] = "OnClickDetailButton()";
        Engine.FileCalls["CareerDetailLeaguePanel.eRankButton"] = "OnClickRankButton()";
        // Its rank's label takes no tap: only the rank button, shown while the league is entered, opens the table.
        Engine.FileCalls["CareerDetailLeaguePanel.eRankText"] = "";
        // Its rank shows as the league situation's does: a texture for no rank and one for each of the first three.
        Engine.FileValues["CareerDetailLeaguePanel.eRankTexture"] = "4";
        // The career's special area lock button and its two tabs (TabMode order, buttons no field points at), its area change
        // button and its difficulty's arrows (left 0, right 1); a league panel's match and legend buttons; the league
        // situation's ranking and mission info buttons.
        Engine.FileCalls["CareerListSwitcher.eSpecialAreaLockButton"] = "OnClickLockButton()";
        Engine.FileCalls["CareerListSwitcher/eWorldTourTab"] = "OnClickTab(0)";
        Engine.FileCalls["CareerListSwitcher/eSpecialAreaTab"] = "OnClickTab(1)";
        Engine.FileCalls["CareerAreaSelect/eAreaChangeButton"] = "OnButtonClickAreaChange()";
        Engine.FileCalls["CareerLeftLayout/eDifficultyArrow/eLeftArrow"] = "OnDifficultyArrawClick(0)";
        Engine.FileCalls["CareerLeftLayout/eDifficultyArrow/eRightArrow"] = "OnDifficultyArrawClick(1)";
        Engine.FileCalls["CareerAreaItemPanel.eMatchButton"] = "OnClickSelectButton()";
        Engine.FileCalls["CareerAreaItemPanel.eLegendButtonNormal"] = "OnClickLegendButton()";
        Engine.FileCalls["CareerAreaItemPanel.eLegendButtonFieldEffect"] = "OnClickLegendButton()";
        // Each legend button lies in its parts, shown for a league with a field effect or for one without.
        Engine.FileValues["CareerAreaItemPanel.eFieldEffectParts"] = Engine.FileValues["CareerAreaItemPanel.eNormalParts"] = "1";
        Engine.FileSharedSlots["CareerAreaItemPanel.eFieldEffectParts"] = "0=eLegendButtonFieldEffect";
        Engine.FileSharedSlots["CareerAreaItemPanel.eNormalParts"] = "0=eLegendButtonNormal";
        Engine.FileCalls["LeagueSituationScene/eRankingButton"] = "OnButtonClickRaking()";
        Engine.FileCalls["LeagueSituationScene/eMissionInfoButton"] = "OnButtonClickMissionInfo()";
        // The cup's panel: its help button (a help opener on it), award list (the cup's information, hidden until then, its
        // tabs' toggles) and friend (the helper settings' friends) buttons.
        Engine.FileComponents["CupMenuPanel.e_BtnHelp"] = "HelpOpenButton";
        Engine.FileCalls["CupMenuPanel.e_BtnHelp"] = "HelpOpenButton.OnClick(56)";
        Engine.FileCalls["CupMenuPanel.e_BtnAwardList"] = "CupScene.OnButtonClickAwardList()";
        Engine.FileCalls["CupMenuPanel.e_BtnFriend"] = "CupScene.OnButtonClickFriend()";
        Engine.FileComponents["CupScene.e_CupInfoPanel"] = "CupInfoPanel,Canvas";
        Engine.FileValues["CupInfoPanel.e_TextObjAll"] = "5";
        Engine.FileComponents["CupInfoPanel.e_TextObjAll"] = "UnityEngine.UI.Text";
        Engine.FileValues["CupInfoPanel.e_AwardChild"] = "9";
        Engine.FileComponents["CupInfoPanel.e_AwardChild"] = "UnityEngine.UI.Text";
        Engine.FileComponents["CupInfoPanel.e_AwardChild[0]"] = Engine.FileComponents["CupInfoPanel.e_AwardChild[1]"] = "AwardImage";
        foreach (var (tab, call) in new[] { ("MainAward", "Award(False)"), ("CupSchedule", "CupSchedule()"), ("AwardList", "AwardList()"), ("Campaign", "Campaign()") })
            Engine.FileCalls["CupInfoPanel.e_Button" + tab] = "ValueChanged:ClickInfoToggleButton" + call;
        // Its tabs' labels sit on their toggles (INFO_BTN order), the four one group; the guild cup information's first label on its eToggle.
        Engine.FileSharedSlots["CupInfoPanel.e_ToggleLabels"] = "0=e_ButtonMainAward,1=e_ButtonCupSchedule,2=e_ButtonAwardList,3=e_ButtonCampaign";
        Engine.FileToggleGroups["CupInfoPanel.e_ToggleLabels"] = "0,1,2,3";
        Engine.FileSharedSlots["UnionCupInfo.eLabelToggles"] = "0=eToggle";
        Engine.FileToggleGroups["UnionCupInfo.eLabelToggles"] = "0,1,2";
        // The guild cup's record: its cup data button and label, the ranking's label, the points' detail (their summary); the
        // cup's information (UnionCupInfo: its three tabs, each with its web view) and the guild's history's two cups' tabs.
        Engine.FileCalls["UnionCup.UnionCupSituationScore.eCupInfoButton.button"] = "OnClickCupInfo()";
        Engine.FileCalls["UnionCup.UnionCupSituationScore.eCupInfoButton.text"] = "OnClickCupInfo()";
        Engine.FileCalls["UnionCup.UnionCupSituationScore.eUnionRankingButton.text"] = "OnClickUnionRanking()";
        Engine.FileCalls["UnionCup.UnionCupSituationScore.eTotalPointDetailText"] = "OnClickPointSummary()";
        foreach (string info in new[] { "UnionCup.GuildCupTopMenuScene.eUnionCupInfoPrefab", "UnionClient.UnionCupHistory.eUnionCupInfoPrefab" })
            Engine.FileComponents[info] = "UnionCupInfo";
        foreach (string views in new[] { "UnionCupInfo.eWebViewPanels", "UnionCupInfo.e_WebViewRect", "UnionCupInfo.eLabelToggles" })
            Engine.FileValues[views] = "3";
        Engine.FileCalls["UnionCupInfo.eToggle"] = "ValueChanged:OnValueChangeCupInfo(*)";
        Engine.FileCalls["UnionCupInfo.eLabelToggles[1]"] = "ValueChanged:OnValueChangeUnionReward(*)";
        Engine.FileCalls["UnionCupInfo.eLabelToggles[2]"] = "ValueChanged:OnValueChangeIndivisualReward(*)";
        Engine.FileCalls["UnionClient.UnionCupHistory.eLastTimeToggle.toggle"] = "ValueChanged:OnClickLastTime()";
        Engine.FileCalls["UnionClient.UnionCupHistory.eBeforeLastToggle.toggle"] = "ValueChanged:OnClickBeforeLast()";
        // Its two tabs' labels sit on their toggles, the two one group.
        Engine.FileSharedSlots["UnionClient.UnionCupHistory+ToggleInfo.label"] = "toggle";
        Engine.FileToggleGroups["UnionClient.UnionCupHistory"] = "eLastTimeToggle.toggle,eBeforeLastToggle.toggle";
        // The guild cup's club menu: its help button (a help opener on it), starting member and award buttons under their
        // labels; a member's panel opens the club's information.
        Engine.FileComponents["UnionCup.UnionCupUserMenu.e_HelpButton"] = "HelpOpenButton";
        Engine.FileCalls["UnionCup.UnionCupUserMenu.e_HelpButton"] = "HelpOpenButton.OnClick(57)";
        Engine.FileCalls["UnionCup.UnionCupUserMenu.eBtnFormationText"] = "ClickStartingMember()";
        Engine.FileCalls["UnionCup.UnionCupUserMenu.eBtnAwardText"] = "ClickAward()";
        Engine.FileCalls["UnionCup.UnionCupMemberPanel/"] = "OnClickClubInformation()";
        // The arena (its other buttons by the rule from names): the ranking's tabs (ListType, then RankingType order); the league's
        // match button; the scout's button, its prizes' panels, the first children of the scout's award list (the scene's own), and
        // its badge's text in its badge.
        string[] rankingTabs = { "e_listTypeToggle[0]", "OnClickButtonTopTen", "e_listTypeToggle[1]", "OnClickButtonRival",
            "e_rankingTypeToggle[0]", "OnClickButtonRanking", "e_rankingTypeToggle[1]", "OnClickButtonLastRanking", "e_rankingTypeToggle[2]", "OnClickButtonLeagueRanking" };
        for (int tab = 0; tab < rankingTabs.Length; tab += 2)
            Engine.FileCalls["Arena.ArenaRankingScene." + rankingTabs[tab]] = "ValueChanged:" + rankingTabs[tab + 1] + "()";
        Engine.FileCalls["Arena.ArenaLeagueScene.e_leagueMatchCostText"] = "OnClickButtonLeagueMatch()";
        Engine.FileCalls["Arena.ArenaScoutScene.eButtonScout"] = "OnClickGacha()";
        // The practice's search dialog's yes; the scout's choice of one draw or as many as the tickets pay for.
        Engine.FileCalls["Arena.ArenaOpponentSearchDialog/eButtonYes"] = "OnClickButtonYes()";
        Engine.FileCalls["ArenaScoutMultiplePlayDialog/eButtonOneTime"] = "OnClickChoiceButton(False)";
        Engine.FileCalls["ArenaScoutMultiplePlayDialog/eButtonMultipleTime"] = "OnClickChoiceButton(True)";
        Engine.FileValues["Arena.ArenaScoutScene.e_awardContent"] = "";
        Engine.FileValues["Arena.ArenaScoutScene.eBadgeText"] = "eBadge/eBadgeText";
        // The award list (ArenaLeagueAwardListDialog): its pages (PanelType order), each listing its rows in its content.
        Engine.FileValues["Arena.ArenaLeagueAwardListDialog.m_panels"] = "JoinAward,PromotionAward";
        Engine.FileValues["Arena.ArenaLeagueAwardListDialog.m_panelContents"] = "JoinAward/eContent,PromotionAward/eContent";
        // Its tabs (PanelType order, one group) are its label toggles (the ranking's too: a label toggle and its tab are one object), passing their tab.
        Engine.FileSharedSlots["Arena.ArenaLeagueAwardListDialog.e_btnToggles"] = "e_LabelToggles";
        Engine.FileCalls["Arena.ArenaLeagueAwardListDialog.e_btnToggles"] = "ValueChanged:OnClickToggle(#)";
        Engine.FileToggleGroups["Arena.ArenaLeagueAwardListDialog.e_btnToggles"] = "0,1";
        Engine.FileSharedSlots["Arena.ArenaRankingScene.e_listTypeToggleText"] = "e_listTypeToggle";
        Engine.FileSharedSlots["Arena.ArenaRankingScene.e_rankingTypeToggleText"] = "e_rankingTypeToggle";
        // The league's how-to-play button (in its header; no field points at it); an award's icon (the league's award rows') shows
        // the award; a scout prize's panel is its button.
        Engine.FileCalls["Arena.ArenaLeagueScene/e_headerUI/HowToPlayButton"] = "OnClickButtonHowToPlay()";
        Engine.FileCalls["AwardIcon/"] = "OnButtonClick()";
        Engine.FileCalls["Arena.ArenaScoutAwardPanel/"] = "OnPanelClick()";
        // A league match's point dialog (after the result's Next) goes on at a tap on its window; its OK closes it once a promotion is told.
        Engine.FileCalls["Arena.ArenaMatchPointDialog/"] = "OnClickWindow()";
        Engine.FileCalls["Arena.ArenaMatchPointDialog.e_lockButton"] = "OnClickPromotionOkButton()";
        // A promotion match won: its staging's controller beside its animator, a tap on it goes on.
        Engine.FileValues["ArenaLeaguePromotionComplete.e_AnimCtrl"] = "e_Animator";
        Engine.FileCalls["ArenaLeaguePromotionComplete/"] = "OnClickButton()";
        // Trade, teacher and cheering: the trade screen's yes (propose, reply, decide), no (cancel) and add-player buttons; the
        // player select's tabs (reserves, club house, present box) and a footballer panel's yes, which offers it.
        Engine.FileCalls["CanvasTrade.e_LockYesButton"] = "OnClickYesButton()";
        Engine.FileCalls["CanvasTrade.e_LockNoButton"] = "OnClickNoButton()";
        Engine.FileCalls["CanvasTrade.e_LockAddPlayerButton"] = "OnClickAddPlayerButton()";
        Engine.FileCalls["CanvasTradePlayerSelect.eToggleReserve"] = "ValueChanged:OnClickReserve()";
        Engine.FileCalls["CanvasTradePlayerSelect.eToggleClubHouse"] = "ValueChanged:OnClickClubHouse()";
        Engine.FileCalls["CanvasTradePlayerSelect.eTogglePresent"] = "ValueChanged:OnClickPresentBox()";
        Engine.FileCalls["TradePlayerPanel.eButtonYes"] = "OnClickYes()";
        // A club's window of the friend screen (the approval tab's, the trade's friends'): its yes and no buttons.
        Engine.FileCalls["FriendList.FriendImageWindow.e_ObjButtonYes"] = "OnClickYes()";
        Engine.FileCalls["FriendList.FriendImageWindow.e_ObjButtonNo"] = "OnClickNo()";
        // The window itself opens the club's information.
        Engine.FileCalls["FriendList.FriendImageWindow/"] = "OnClickProfile()";
        // The club information's present button opens its gift list; an item dialog's present button gives the item.
        Engine.FileCalls["ClubBasicInfoPanel.e_BtnPresent"] = "ClubInformation.OnClickPresent()";
        Engine.FileCalls["ItemDialog.eButtonPresent"] = "OnButtonClickPresent()";
        // The item dialog's count field ends its editing in its handler, which holds the count to its limits.
        Engine.FileCalls["ItemDialog.eInputField"] = "EndEdit:InputEndEdit()";
        // The club information's trade (its prefab, ClubInformation.e_TradeWindowPrefab) is a window; the Trade scene's is not.
        Engine.FileValues["CanvasTrade.e_IsWindow"] = "True";
        Engine.FileValues["Trade/CanvasTrade.e_IsWindow"] = "False";
        // Its other buttons (greeting, starting members, chat, trade, friend request and release, disciple request), and the battle
        // detail's window, which a tap on it closes.
        foreach (var (button, handler) in new[] { ("Greeting", "ClubPhrase"), ("Formation", "Formation"), ("Chat", "Chat"), ("Trade", "Trade"),
            ("FriendApply", "FriendApply"), ("FriendRelease", "FriendRelease"), ("Enrolling", "Enrolling") })
            Engine.FileCalls["ClubBasicInfoPanel.e_Btn" + button] = "ClubInformation.OnClick" + handler + "()";
        Engine.FileCalls["RaidBattleLogWindow/"] = "OnClickClose()";
        // A club's panel of the teacher search and of the disciples' list: its buttons to become its disciple, to let the disciple
        // go, and to cheer it.
        Engine.FileCalls["InvitePanel.e_DiscipleButton"] = "OnButtonClickDisciple()";
        Engine.FileCalls["InvitePanel.e_DiscipleCancelButton"] = "OnButtonClickDiscipleCancel()";
        Engine.FileCalls["InvitePanel.e_CheerButton"] = "OnButtonClickCheer()";
        // A search dialog's (the teacher search's) rows' select buttons each open their row's choice.
        for (int row = 0; row < 4; row++)
            Engine.FileCalls["SearchDialog.e_ButtonSelect[" + row + "]"] = "OnClickButtonSelect" + row + "()";
        // The tutorial's spot mask (SpotSquare, which the list masks its taps with while it moves) has its four panels.
        Engine.FileValues["SpotSquare.e_Panel"] = "4";
        // The buttons, toggles and input fields the files wire to the handler of their component named after them (eButtonScout
        // to ClickScoutButton, e_yesButtonText to OnClickButtonYes, the first of e_ButtonSelect to OnClickButtonSelect0), a call that
        // gives way where the game's code adds its own listener to the button; the others, screen by screen, below.
        Engine.FileCallRule = HandlerNamedFor;
        // Registration: the names' input fields end their editing in their handlers; the confirmation's answers.
        foreach (string form in new[] { "RegistrationForm", "OpeningDemo06Scene" })
        {
            Engine.FileCalls[form + ".eInputClubNameText"] = "EndEdit:OnInputTextClubNameEnd()";
            Engine.FileCalls[form + ".eInputChatNameText"] = "EndEdit:OnInputTextChatNameEnd()";
            Engine.FileCalls[form + ".eYesBtn"] = "OnButtonClickOk()";
            Engine.FileCalls[form + "/eDialogObj/eButtonYes"] = "OnButtonYes()";
            Engine.FileCalls[form + "/eDialogObj/eButtonNo"] = "OnButtonNo()";
        }
        // The assistant's panel goes on with its talk; the club customization's close.
        Engine.FileCalls["SecretaryManager.ePanel"] = "Close()";
        // The panel is the assistant's window: hidden with it (Top's, while no message shows).
        Engine.FileValues["SecretaryManager.eWindowObj"] = "ePanel";
        // The assistant's window (the log-in bonus's) goes on at a tap anywhere on it, as when it waits for a touch.
        Engine.FileCalls["SecretaryWindow/"] = "OnButtonClick()";
        Engine.FileCalls["ClubCustomization/e_ClubInfoWindow/eCloseButton"] = "OnClickClose()";
        // Top: the body's buttons (TopScene finds them by these paths), the career, event and arena buttons; the header's emblem
        // opens the club's information.
        foreach (string body in new[] { "News", "Info", "Box", "Achievement" })
            Engine.FileCalls["TopBodyButton/BodySet/Background/" + body + "_Btn"] = "OnButtonClick" + body + "()";
        Engine.FileCalls["TopBodyButton/BodySet/Background/Community_Btn"] = "OnButtonClickWeb()";
        Engine.FileCalls["TopBodyButton.career_button"] = "OnButtonClickCarrer()";
        Engine.FileCalls["TopBodyButton/Event_Btn"] = "OnButtonClickEvent()";
        Engine.FileCalls["TopBodyButton/Arena_Btn"] = "OnButtonClickArena()";
        Engine.FileCalls["MenuCommon/e_Header/LeftFitUI/TopParent/Front_Top/Emblem"] = "OnButtonClickEmblem()";
        Engine.FileCalls["MenuCommon.e_HeaderButton[1]"] = "OnButtonClickEmblem()";
        Engine.FileCalls["MenuCommon.e_HeaderButton[3]"] = "OnButtonClickBfbCoin()";
        // Club information (and the registration's club customization, which shows the same panels): the emblem, footballer and
        // title buttons, the assistant's and the kits' buttons, the battle detail.
        foreach (var (button, handler) in new[] { ("ClubBasicInfoPanel.e_BtnEmblem", "Emblem"), ("ClubBasicInfoPanel.e_BtnPlayer", "Helper"),
            ("ClubBasicInfoPanel.e_BtnTitle", "Nickname"), ("ClubMyInfoPanel.e_TextBattleDetailBtn", "BattleDetail") })
            Engine.FileCalls[button] = "ClubInformation.OnClick" + handler + "();ClubCustomization.OnClick" + handler + "()";
        foreach (string design in new[] { "Secretary", "Shirt", "Pants", "Socks", "GkShirt", "GkPants", "GkSocks" })
            Engine.FileCalls["ClubMyInfoPanel.e_RawImage" + design + "Btn"] = "ClubInformation.OnClick" + design + "();ClubCustomization.OnClick" + design + "()";
        // The design select windows (club information's, the registration's, the Others' assistant choice): a panel (eItemObject, copied
        // for each item held) selects at a tap; the cancel closes the window.
        Engine.FileComponents["ClubInfoClient.ClubInfoDesignSelectWindow.eItemObject"] = "ClubInfoClient.ClubInfoDesignSelectPanel";
        Engine.FileCalls["ClubInfoClient.ClubInfoDesignSelectPanel/"] = "OnClick_Panel()";
        Engine.FileCalls["ClubInfoClient.ClubInfoDesignSelectWindow.eBtnReset"] = "ClickRESET();ClubInformation.OnClickCloseEmblemUniformWindow();ClubCustomization.OnClickCloseEmblemUniformWindow();OthersScene.OnClickCloseSecretaryWindow()";
        // News: a panel opens its notice. Achievements: a panel's receive button, the dialog's close button.
        Engine.FileCalls["WindowNewsPanel/"] = "OnClickPanel()";
        Engine.FileCalls["AchievementPanelInfo.e_ReceiveButton"] = "OnClickButton()";
        Engine.FileCalls["AchievementDialog/eCloseButton"] = "ClickCloseButton()";
        // Others: each option's toggle passes its option; the two of each setting (BGM, SE, frame rate, resolution, notices on
        // iOS and Android, secretary) are one group. The password's OK and close.
        Engine.FileCalls["OthersScene.e_Toggle"] = "ValueChanged:OnButtonClickOption(#)";
        Engine.FileToggleGroups["OthersScene.e_Toggle"] = "0,1;2,3;4,5;6,7;8,9;10,11;12,13;14,15";
        // The settings' language, notice and assistant buttons; the notice time's start and end (their times), its hours' and minutes' toggles.
        foreach (string setting in new[] { "Language", "Notification", "SecretarySelect" })
            Engine.FileCalls["OthersScene/e_Setting/e" + setting + "Button"] = "OnButtonClick" + setting + "()";
        Engine.FileCalls["OthersScene.e_TimeTextListAndroid[0]"] = "OnClickTimeSettingStart()";
        Engine.FileCalls["OthersScene.e_TimeTextListAndroid[2]"] = "OnClickTimeSettingEnd()";
        Engine.FileCalls["OthersScene.e_HourToggles"] = "ValueChanged:OnClickChangeTimeHour(#)";
        Engine.FileCalls["OthersScene.e_MinuteToggles"] = "ValueChanged:OnClickChangeTimeMinute(#)";
        // The division block's button opens the division choice; a division's panel's change button and the dialog's close.
        Engine.FileCalls["OthersScene/e_DivElement/eDivisionButton"] = "OnButtonClickDivision()";
        Engine.FileCalls["DivisionSelectPanel.eChangeBtn"] = "OnButtonClick()";
        Engine.FileCalls["DivisionSelectDialog/eButtonClose"] = "OnButtonClickClose()";
        Engine.FileCalls["PassSetting/eButtonOk"] = "OnClickOk()";
        Engine.FileCalls["PassSetting/eButtonClose"] = "OnClickClose()";
        // Shop and box: a present's receive, sell and info buttons.
        Engine.FileCalls["PresentPanel.eGetBtn"] = "OnButtonClickReceiveItem()";
        Engine.FileCalls["PresentPanel.eSellBtn"] = "OnButtonClickSellItem()";
        Engine.FileCalls["PresentPanel.e_WindowButton"] = "OnButtonClickInfo()";
        // Sell: the sell button of the footballers' or the items' sell list; the check window's sell and cancel; the sell list's transfer.
        Engine.FileCalls["SellListManager.eSellBtn"] = "PlayerSellList.OnClickSellBtn();Stockyard.OnClickSellBtn()";
        Engine.FileCalls["SellCheckWindow/eSellBtn"] = "OnClickSellBtn()";
        Engine.FileCalls["SellCheckWindow/eCancelBtn"] = "OnClickCancelBtn()";
        Engine.FileCalls["PlayerSellSelectionManager/eTransferBtn"] = "OnClickPlayerTransfer()";
        // Coaching, daily training and study abroad: a footballer's or coach's panel is its button; the footballer slot selects.
        Engine.FileCalls["TrainingPlayerPanelInfo/"] = "OnClickButton()";
        Engine.FileCalls["TrainingPlayerDetail/"] = "ClickSelectButton()";
        Engine.FileCalls["CoachingScene/e_CoachPanel/SettingButton"] = "ClickCoachSettingButton()";
        // The scout screen's histories button; the scout detail's previous and next buttons.
        Engine.FileCalls["ScoutScene/eHistoriesButton"] = "ClickHistoriesButton()";
        Engine.FileCalls["Scout.ScoutDetail.eButtonLeft"] = "ClickPrevButton()";
        Engine.FileCalls["Scout.ScoutDetail.eButtonRight"] = "ClickNextButton()";
        // The footballer's detail: the allocation buttons, the split button.
        Engine.FileCalls["ProfileWindow.eAutoAllocButton"] = "OnClickAutoAllocatableButton()";
        Engine.FileCalls["ProfileWindow/eAllocButton"] = "OnClickAllocatableButton()";
        Engine.FileCalls["ProfileWindow.eProfileSpilitButton"] = "OnClickSpilitButton()";
        // Its close button; the awakening dialog's close.
        Engine.FileCalls["ProfileWindow/eCloseButton"] = "OnClickClose()";
        Engine.FileCalls["AwakeDialog/eCloseButton"] = "OnClickCloseButton()";
        // The footballer's edit (PlayerEditWindowNew): the name's and the number's end of editing, the number's reset, OK and close.
        Engine.FileCalls["PlayerEditWindow.eInputFieldFootballerName"] = "EndEdit:InputFieldFootballerNameOnEndEdit(*)";
        Engine.FileCalls["PlayerEditWindow.eInputFieldUniformNumber"] = "EndEdit:EndInputFieldUniformNumber()";
        Engine.FileCalls["PlayerEditWindow/eButtonResetUniformNumber"] = "OnClickResetUniformNumber()";
        Engine.FileCalls["PlayerEditWindow/eOkButton"] = "OnClickOk()";
        Engine.FileCalls["PlayerEditWindow/eCloseButton"] = "OnClickClose()";
        // The mini-games' pause button (its dialog's answers resume or retire).
        Engine.FileCalls["MiniGame.Pause.e_Button"] = "OnClickPause(true)";
        // Formation: the formation list's button (its close and its explanation's toggle), the edit's save button (the Edit slot of the start buttons).
        Engine.FileCalls["FormationMenu.TacticalManager.e_FormationBtn"] = "OnClickFormation()";
        Engine.FileCalls["FormationMenu.StartButton.eButtons[0]"] = "OnClickSaveBtn()";
        Engine.FileCalls["FormationMenu.FormartionList/eCloseBtn"] = "OnClickClose()";
        Engine.FileCalls["FormationMenu.FormartionList.eExplainToggle"] = "ValueChanged:OnValueChangedExplain(*)";
        // The explanation's clips: its controller sits beside its animator.
        Engine.FileValues["FormationMenu.FormartionExplain.eAnimControl"] = "eAnim";
        // The header's coin button opens the shop, as its iC coin button does. Others: the notice time's start and end toggles
        // switch its window's side, its OK and cancel texts are its buttons; a label toggle sits on its toggle's object
        // (LabelToggle needs the Toggle), the achievements' tabs' too. News: its page arrows and news button.
        // Achievements: a list's page arrows.
        Engine.FileCalls["MenuCommon.e_HeaderButton[2]"] = "OnButtonClickBfbCoin()";
        Engine.FileCalls["OthersScene.e_Toggle[14]"] = "ValueChanged:OnClickTimeToggle(0)";
        Engine.FileCalls["OthersScene.e_Toggle[15]"] = "ValueChanged:OnClickTimeToggle(1)";
        Engine.FileSharedSlots["OthersScene.e_LabelToggles"] = "e_Toggle";
        Engine.FileSharedSlots["OthersScene.e_HourLabelToggles"] = "e_HourToggles";
        Engine.FileSharedSlots["OthersScene.e_MinuteLabelToggles"] = "e_MinuteToggles";
        Engine.FileCalls["OthersScene.e_DialogTimeTextList[7]"] = "OnClickOkForNotificationSetting()";
        Engine.FileCalls["OthersScene.e_DialogTimeTextList[8]"] = "OnClickClose()";
        Engine.FileSharedSlots["AchievementDialog.e_LabelToggle"] = "e_ToggleObj";
        Engine.FileCalls["NewsDialog.ePageArrowL"] = "OnButtonClickLeft()";
        Engine.FileCalls["NewsDialog.ePageArrowR"] = "OnButtonClickRight()";
        Engine.FileCalls["NewsDialog/eNewsButton"] = "OnNewsButton()";
        Engine.FileCalls["AchievementPanelList.ePageLeft"] = "ClickLeftButton()";
        Engine.FileCalls["AchievementPanelList.ePageRight"] = "ClickRightButton()";
        // Formation: the sub-menu's send to the club house (its cancel beside the reserves it shows) and deck reset (the deck
        // switch's), the role choice (and its window's close), the help (its topic), the cost view (as the status view, the other of the two), the
        // previous deck, the tactics skills' view and its window's OK and skill list, the opponent's view (home and away).
        Engine.FileCalls["FormationMenu.SubMenuWindow.eSendClubHouseBtn"] = "FormationMenu.FormationEditMenu.OnClickSendClubHouseBtn()";
        Engine.FileCalls["FormationMenu.FormationEditMenu/eCancelSendClubHouseBtn"] = "OnClickCancelSendClubHouseBtn()";
        Engine.FileCalls["FormationMenu.FormationEditMenu/eSubMenu/eDeckInitBtn"] = "FormationMenu.DeckSwitchBtn.OnClickInitDeck()";
        Engine.FileCalls["FormationMenu.TacticalManager.eSelectRoleBtn"] = "FormationMenu.FormationEditMenu.OnClickSelectRoleBtn()";
        Engine.FileCalls["FormationMenu.SelectRoleWindow/eCloseButton"] = "OnClickClose()";
        Engine.FileComponents["FormationMenu.TacticalManager.eHelpBtn"] = "HelpOpenButton";
        Engine.FileCalls["FormationMenu.TacticalManager.eHelpBtn"] = "HelpOpenButton.OnClick(3)";
        Engine.FileCalls["FormationMenu.FormationEditMenu.eChangeCostBtn"] = "OnClickChangeStatusBtn()";
        Engine.FileCalls["FormationMenu.DeckSwitchBtn.eLeftBtn"] = "OnClickDeckLeft()";
        Engine.FileCalls["FormationMenu.FormationEditMenu/eTacticsSkillBtn"] = "OnClickTacticsSkillViewBtn()";
        Engine.FileCalls["FormationMenu.TacticsSkillWindow/eOkButton"] = "OnClickOkButton()";
        Engine.FileCalls["FormationMenu.TacticsSkillWindow/eSkillListButton"] = "OnClickSkillListButton()";
        Engine.FileCalls["FormationMenu.FormationEditMenu.eAwayTeamChangeBtn"] = "OnClickChangeOpposeBtn()";
        Engine.FileCalls["FormationMenu.FormationEditMenu.eHomeTeamChangeBtn"] = "OnClickChangeOpposeBtn()";
        // The reserves' sub-menu button is the reserve list's, which the edit menu finds as it makes the list.
        Engine.RuntimeOnly = Engine.RuntimeOnly.Concat(new[] { "FormationMenu.FormationEditMenu.e_ReserveSubMenuBtn" }).ToArray();
        // Scout: the top's help (its topic) and the history's panel; a scout's line-up, a slot per kind drawn (footballer 1,
        // item 2, coach 3, trainer 4).
        Engine.FileComponents["Scout.ScoutTop.eHelpLockButton"] = "HelpOpenButton";
        Engine.FileCalls["Scout.ScoutTop.eHelpLockButton"] = "HelpOpenButton.OnClick(4)";
        Engine.FileValues["Scout.ScoutCandidate.eCandidatePanel"] = "5";
        Engine.FileComponents["Scout.ScoutCandidate.eCandidatePanel[1]"] = "Scout.CandidateFootballer";
        // A scout's pick-up footballer's three skills on its detail; a result's data button (its status's) opens the footballer's profile.
        Engine.FileValues["Scout.ScoutDetailStatus.eTextSkill"] = "3";
        Engine.FileCalls["Scout.ScoutResultStatus.eLockButtonData"] = "Scout.ScoutResult.ClickDataButton()";
        // Its tabs (footballers, items, the explanation); a footballer's panel opens his profile.
        foreach (string tab in new[] { "Player", "Item", "Explain" })
            Engine.FileCalls["Scout.ScoutCandidate.eToggle" + tab] = "ValueChanged:Click" + tab + "Button()";
        Engine.FileCalls["Scout.CandidateFootballer/"] = "ClickFootballerPanel()";
        Engine.FileCalls["Scout.ScoutTop/eHistoryButton/eLockButton"] = "ClickHistoriesButton()";
        // A footballer's profile: the bonus points' automatic allocation and its position advice (the panel itself); the
        // awakening's awake and other items' tabs; the limit break's no and close, its effect's skip; the skills' list and close.
        Engine.FileCalls["AllocateWindow.eAutoAllocButton"] = "OnClickAutoAllocation()";
        Engine.FileCalls["PositionAdvice/"] = "OnClickAdvice()";
        Engine.FileCalls["AwakeDialog.m_awakeListToggles[0]"] = "ValueChanged:OnChangeToggleAwake(*)";
        Engine.FileCalls["AwakeDialog.m_awakeListToggles[2]"] = "ValueChanged:OnChangeToggleEtc(*)";
        Engine.FileCalls["SpilitDialog/eNegativeButton"] = "OnNegativeButtonClicked()";
        Engine.FileCalls["SpilitDialog/eCloseButton"] = "OnCloseButtonClicked()";
        Engine.FileCalls["SpilitEffect/eSkipButton"] = "OnSkipButtonClicked()";
        Engine.FileCalls["SkillDialog.m_SkillListButtonObject"] = "OnSkillList()";
        Engine.FileCalls["SkillDialog.m_CloseButtonObject"] = "OnClose()";
        // The sell list's club house toggle; the scout history's page arrows.
        Engine.FileCalls["PlayerSellList.eClubHouseToggle"] = "ValueChanged:OnValueChangeClubHouse(*)";
        Engine.FileCalls["Scout.ScoutHistories/ePage/eButtonArrowL"] = "ScoutScene.ClickPrevPageButton()";
        Engine.FileCalls["Scout.ScoutHistories/ePage/eButtonArrowR"] = "ScoutScene.ClickNextPageButton()";
        // Shop: its help (its topic); study abroad's shop and help; the stockyard's formation; coaching's help.
        Engine.FileComponents["ItemShopDialog.eBtnHelp"] = "HelpOpenButton";
        Engine.FileCalls["ItemShopDialog.eBtnHelp"] = "HelpOpenButton.OnClick(159)";
        Engine.FileCalls["StudyAbroadScene.e_ShopButtonText"] = "ClickItemButton()";
        Engine.FileCalls["StudyAbroadScene/e_HelpButton"] = "ClickHelpButton()";
        Engine.FileCalls["Stockyard.eChangeFormationBtn"] = "OnClickChangeBtn()";
        Engine.FileCalls["CoachingScene/e_HelpButton"] = "ClickHelpButton()";
        // The footballers' list's sort and formation buttons; the sort window's sort types and positions (a button each), keeper,
        // order, OK and cancel.
        Engine.FileCalls["PlayerList/eSortBtn"] = "OnClickSortBtn()";
        Engine.FileCalls["PlayerList/eFormationBtn"] = "OnClickFormationBtn()";
        Engine.FileCalls["PlayerSellList/eSortBtn"] = "OnClickSortBtn()";
        Type sortType = Engine.FindType("PlayerSort.Define")?.GetNestedType("SortType");
        foreach (string sort in sortType != null ? Enum.GetNames(sortType) : new string[0])
            Engine.FileCalls["PlayerSort.SortManager/e" + sort] = "OnClickSortType(" + (int)Enum.Parse(sortType, sort) + ")";
        Type positionType = Engine.FindType("Formation")?.GetNestedType("PositionBonus");
        foreach (string position in positionType != null ? Enum.GetNames(positionType).Where(name => name != "All") : new string[0])
            Engine.FileCalls["PlayerSort.SortManager/e" + position] = "OnClickPosition(" + (int)Enum.Parse(positionType, position) + ")";
        foreach (string sortButton in new[] { "Order", "OK", "Cancel", "Keeper" })
            Engine.FileCalls["PlayerSort.SortManager/e" + sortButton + "Btn"] = "OnClick" + sortButton + "()";
        // The friend search's and search dialog's decide button; a choice window's OK and close.
        Engine.FileCalls["FriendList.FriendSearchSet.e_TextDecideButton"] = "OnClickOK()";
        Engine.FileCalls["SearchDialog.e_TextDecideButton"] = "OnClickOK()";
        // A choice window's panel (the club's titles) is its button; the window's close.
        Engine.FileCalls["ChoicePanel/"] = "OnClick()";
        Engine.FileCalls["ChoiceWindow/eCloseBtn"] = "OnClickCloseBtn()";
        Engine.FileCalls["ChoiceOkWindow/eOkBtn"] = "OnClickOkBtn()";
        Engine.FileCalls["ChoiceOkWindow/eCloseBtn"] = "OnClickCloseBtn()";
        // The league result's drop item; the raid's match and back.
        Engine.FileCalls["LeagueDropItem.eButton"] = "OnClickButton()";
        Engine.FileCalls["CareerRaidScene/eMatchButton"] = "OnButtonClickMatch()";
        Engine.FileCalls["CareerRaidScene/eBackButton"] = "OnButtonClickBack()";
        // Guild: the free top's panels (search, offers, make); the information's buttons; the message's input.
        Engine.FileCalls["UnionClient.UnionFreeTop.e_PanelList[0]"] = "OnClickSearch()";
        Engine.FileCalls["UnionClient.UnionFreeTop.e_PanelList[1]"] = "OnClickOffer()";
        Engine.FileCalls["UnionClient.UnionFreeTop.e_PanelList[2]"] = "OnClickMake()";
        foreach (string info in new[] { "Nationality", "Stance", "Comment", "Language" })
            Engine.FileCalls["UnionClient.UnionInfo.e_" + info + ".button"] = "OnClick" + info + "()";
        Engine.FileCalls["UnionClient.UnionMessageWindow.e_InputMessage"] = "EndEdit:OnEndEdit()";
        // A guild found: its panel opens its information. A member panel's action buttons (ActionButton, in ButtonName order) pass their slot.
        Engine.FileCalls["UnionClient.UnionSearchMenuPanel/"] = "OnClickProfileButton()";
        for (int action = 0; action < 3; action++)
            Engine.FileCalls["UnionClient.UnionMemberPanel.e_ActionButton[" + action + "].m_Button"] = "ClickButtonAction(" + action + ")";
        // The guild scout's condition (UnionFreeOfferSet): its set, nationality, language, stance and cancel buttons under their labels,
        // its help and return buttons, its comment's end of editing.
        foreach (var (button, call) in new[] { ("SetOffer", "Set"), ("SetPlayNationality", "PlayNationality"), ("SetLanguage", "Language"), ("SetPlayStance", "PlayStance"), ("CancelOffer", "Cancel") })
            Engine.FileCalls["UnionClient.UnionFreeOfferSet.e_" + button + "ButtonText"] = "OnClick" + call + "()";
        Engine.FileCalls["UnionClient.UnionFreeOfferSet/eHelpButton"] = "OnClickHelp()";
        Engine.FileCalls["UnionClient.UnionFreeOfferSet/eReturnButton"] = "OnClickReturnButton()";
        Engine.FileCalls["UnionClient.UnionFreeOfferSet.e_SetAppealComment"] = "EndEdit:OnInputEndEdit()";
        // The guild information's emblem and kit buttons (ImageButton, in ImageBtn order); the members' menu window's buttons
        // (ButtonParam) pass their slot; the log's page arrows; the rental and the guild's helpers (buttons no field points at).
        foreach (var (slot, design) in new[] { (0, "Emblem"), (1, "ShirtFP"), (2, "PantsFP"), (3, "SocksFP"), (4, "ShirtGK"), (5, "PantsGK"), (6, "SocksGK") })
            Engine.FileCalls["UnionClient.UnionInfo.e_ImageButton[" + slot + "].button"] = "OnClick" + design + "()";
        // Their design window: a panel (eItemObject, copied for each guild item held) selects at a tap; the cancel closes it.
        Engine.FileComponents["UnionClient.UnionDesignSelectWindow.eItemObject"] = "UnionClient.UnionDesignSelectPanel";
        Engine.FileCalls["UnionClient.UnionDesignSelectPanel/"] = "OnClickPanel()";
        Engine.FileCalls["UnionClient.UnionDesignSelectWindow.eBtnReset"] = "OnClickClose()";
        for (int slot = 0; slot < 3; slot++)
            Engine.FileCalls["UnionHumanResourceWindow.e_ButtonParam[" + slot + "].m_Button"] = "ClickMainButton(" + slot + ")";
        Engine.FileCalls["UnionLogWindow.e_ObjArrowLeft"] = "ClickButtonLogArrowLeft()";
        Engine.FileCalls["UnionLogWindow.e_ObjArrowRight"] = "ClickButtonLogArrowRight()";
        Engine.FileCalls["UnionScene/eUnionRentalButton"] = "ClickUnionRental()";
        Engine.FileCalls["UnionScene/eUnionPlayerButton"] = "ClickUnionPlayer()";
        // The friends' and the chat's help buttons; the trade's item list's and the present box's tabs (ItemBaseScene's toggles 2 to
        // 5) and close buttons.
        Engine.FileCalls["FriendList.CanvasFriend.e_HelpOpenButton"] = "OnButtonClickHelp()";
        Engine.FileCalls["ChatWindow.e_HelpOpenButton"] = "OnButtonClickHelp()";
        // The help window's topics (Scene/Help/prefab/Accordion*): a category opens and closes at a tap on its toggle, its topics under
        // its "Collapse"; a topic shows its text; the open animation's controller is on its animator.
        Engine.FileCalls["HelpToggleButton.eToggle"] = "ValueChanged:OnValueChanged()";
        Engine.FileCalls["HelpLargeVerticalController.eToggle"] = "ValueChanged:OnClick()";
        Engine.FileCalls["HelpMidVerticalController.eToggle"] = "ValueChanged:OnClick()";
        Engine.FileValues["HelpLargeVerticalController.eToggleChildObj"] = "Collapse";
        Engine.FileValues["HelpMidVerticalController.eToggleChildObj"] = "Collapse";
        Engine.FileValues["HelpToggleButton.eOpenAnimationController"] = "eAnimator";
        // (its label on its toggle)
        Engine.FileValues["HelpToggleButton.eLabelToggle"] = "eToggle";
        foreach (var (slot, trade, present) in new[] { (2, "Item", "Item"), (3, "AvatarFp", "AvatarFP"), (4, "AvatarGk", "AvatarGK"), (5, "Emblem", "Emblem") })
        {
            Engine.FileCalls["TradeWindowDialog.eToggle[" + slot + "]"] = "ValueChanged:OnButtonClickToggleTrade" + trade + "()";
            Engine.FileCalls["ItemPresentScene.eToggle[" + slot + "]"] = "ValueChanged:OnButtonClickTogglePresent" + present + "()";
        }
        foreach (string items in new[] { "TradeWindowDialog", "ItemPresentScene" })
            Engine.FileCalls[items + "/eButtonClose"] = "OnButtonClickClose()";
        // A search dialog's rows' inputs end their editing (the first row's end does nothing).
        for (int row = 1; row < 4; row++)
            Engine.FileCalls["SearchDialog.e_InputField[" + row + "]"] = "EndEdit:OnInputTextEnd" + row + "()";
        // Teacher and disciples: an invitation's panel; the disciples wanted's reward button.
        Engine.FileCalls["InvitePanel/"] = "OnButtonClickPanel()";
        Engine.FileCalls["DiscipleWanted/eRewardButton"] = "OnButtonClickReward()";
        // Their help buttons (the teacher search's, the meeting's, the disciples wanted's) open their topics.
        foreach (string screen in new[] { "TeacherSearch", "TeacherAndStudent", "DiscipleWanted" })
            Engine.FileCalls[screen + "/eHelpButton"] = "OnButtonClickHelp()";
        // Exchanges: the shop's tabs (ShopSceneTab, in TabKind order: the medal exchange, the ticket exchange, the shop) go to their
        // screens, each holding the button filter the shop locks; an exchange's or a good's button (ButtonItem) opens its dialog, whose
        // change button (locked, as its lock beside it says, while the club can't pay) asks for the exchange.
        Engine.FileValues["ShopSceneTab.eTabObjects"] = "3";
        Engine.FileComponents["ShopSceneTab.eTabObjects"] = "ButtonFilter";
        Engine.FileCalls["ShopSceneTab.eTabObjects"] = "OnClickSceneTab(#)";
        Engine.FileCalls["ButtonItem.eButtonItem"] = "OnButtonClick()";
        Engine.FileComponents["ExchangeTicketsDialog.eItemPrefab"] = "ExchangeButtonItem";
        foreach (string dialog in new[] { "ExchangeDialog", "ExchangeTicketsExchangeDialog" })
        {
            Engine.FileCalls[dialog + ".eButtonChange"] = "OnButtonClickChange()";
            Engine.FileValues[dialog + ".eLockButtonChange"] = "eButtonChange";
        }
        // The stockyard: the footballers' list's selection is its panels' one, whose send button sends the picked footballers to the stockyard, its club house toggle
        // goes to the stockyard (the scene's one), whose selection (a stock's) and receive button bring the picked ones back.
        Engine.FileValues["PlayerList.eSelManager"] = "ePanelManager/eSelectionMgr";
        Engine.FileCalls["PlayerListSelectionManager.eSendToClubBtn"] = "OnClickSendToClub()";
        Engine.FileCalls["PlayerList.eClubHouseToggle"] = "ValueChanged:OnValueChangePlayerList(True)";
        // The footballers' list's and the sell list's two tabs (the club house, the list shown), each pair one group.
        foreach (string list in new[] { "PlayerList", "PlayerSellList" })
            Engine.FileToggleGroups[list] = "eClubHouseToggle,ePlayerListToggle";
        Engine.FileComponents["StockyardScene.eStockSelection"] = "StockSelectionManager";
        Engine.OnePerScene = Engine.OnePerScene.Concat(new[] { "Stockyard" }).ToArray();
        Engine.FileCalls["StockSelectionManager.eSendToReserveBtn"] = "OnClickSendToReserve()";
        // Its player list tab (the sell stockyard's too) goes back to the list it came from, one group with its club house tab.
        foreach (string mode in new[] { "", "Sell" })
            Engine.FileCalls["Stockyard.e" + mode + "PlayerListToggle"] = "ValueChanged:OnValueChangePlayerList(*)";
        Engine.FileToggleGroups["Stockyard"] = "eClubHouseToggle,ePlayerListToggle;eSellClubHouseToggle,eSellPlayerListToggle";
        // Each pair lies under the parts its mode shows (Stockyard.Init): the sell pair under the release parts, the other under
        // the not-sell toggles; the selection's list tab is the stockyard's own. Its panel manager refers to no footballers'
        // list selection (its SetListData, which alone reads one, is the footballers' list's and never runs here).
        foreach (string mode in new[] { "", "Sell" })
            foreach (string tab in new[] { "ClubHouseToggle", "PlayerListToggle" })
                Engine.FileValues["Stockyard.e" + mode + tab] = (mode == "" ? "eNotSellToggleBtn" : "eReleaseParts") + "/e" + mode + tab;
        Engine.FileSharedSlots["StockSelectionManager.ePlayerListToggle"] = "eStockyard.ePlayerListToggle";
        // The sell box's selection is the stockyard's (its sale clears it), made after the sell box.
        Engine.RuntimeOnly = Engine.RuntimeOnly.Concat(new[] { "StockyardPanelManager.eSelectionMgr", "Stockyard/SellListManager.eSelectionManager" }).ToArray();
        Engine.FileLinks["Stockyard/SellListManager.eSelectionManager"] = "StockyardScene.eStockSelection";
        // Its sort button (its own saved setting in each mode) and reserve button (on to the formation's reserve).
        Engine.FileCalls["Stockyard/eSortBtn"] = "OnClickSortBtn()";
        Engine.FileCalls["Stockyard/eReserveBtn"] = "OnClickReserveBtn()";
        // The club information's choice window (the greeting's and the titles') lists the titles it is given, copies of its panel
        // (InfoPanel, which it keeps under its scroll area).
        Engine.FileComponents["ClubInformation.e_ChoiceWindowPrefab"] = "ChoiceNickNameWindow";
        Engine.FileValues["ChoiceWindow.e_ObjChoicePanel"] = "e_ObjScrollArea/InfoPanel";
        // The scout's history (its fifth part): a panel for each draw, of the kind drawn (footballer 1, item 2).
        Engine.FileComponents["ScoutScene.eScoutObject[4]"] = "Scout.ScoutHistories";
        Engine.FileValues["Scout.ScoutHistories.eHistoryPanel"] = "3";
        // Study abroad's setting panel: its three course toggles (trial, standard, elite), each with its label.
        Engine.FileValues["TrainingSettingPanel.e_ToggleBtn"] = "3";
        Engine.FileValues["TrainingSettingPanel.e_LabelToggle"] = "3";
        Engine.FileCalls["TrainingSettingPanel.e_ToggleBtn"] = "ValueChanged:ClickToggleButton(#)";
        // Items: a footballer's profile (ProfileWindowNew) shows his four skills; its buttons open the bonus points' window
        // (AllocateWindow), the limit break (SpilitDialog), the awakening (AwakeDialog) and the skill items' list. The bonus
        // points' window's rows give or take a point at a tap (LongPress calls at the press), its buttons decide, reset and close.
        Engine.FileCalls["ProfileWindow.eAllocate"] = "OnClickAllocatableButton()";
        Engine.FileCalls["ProfileWindow.eAwakeButton"] = "OnClickAwakeButton()";
        Engine.FileCalls["SpilitDialog.ePositiveButton"] = "OnPositiveButtonClicked()";
        Engine.FileCalls["ProfileWindow.eUseSkillBallButton"] = "OnClickUseSkillBallButton()";
        Engine.FileValues["LongPress.eCallEventFirstPress"] = "True";
        Engine.FileCalls["AllocateWindow.e_OkLockButton"] = "OnClickDecideButton()";
        Engine.FileCalls["AllocateWindow.eResetAllocateButton"] = "OnClickResetAllocate()";
        Engine.FileCalls["AllocateWindow.eCloseButton"] = "OnClickClose()";
        // The awakening's tabs (awake, spirit, other items), its run button and a listed item's add button.
        Engine.FileCalls["AwakeDialog.m_awakeListToggles[1]"] = "ValueChanged:OnChangeToggleSpirit(*)";
        Engine.FileCalls["AwakeDialog.e_execLockButton"] = "OnClickExecButton()";
        Engine.FileCalls["AwakeListElement.e_addButton"] = "OnClickAddButton()";
        // The skill ball's dialog: a slot panel for each skill (three, the set play's and the passive's), its button choosing it.
        Engine.FileValues["SkillBallDialog.eItemUseSkillBallSkillPanel"] = "5";
        Engine.FileCalls["ItemUseSkillBallSkillPanel.eBtnOk"] = "OnButtonClick()";
        // The helper settings (FriendRental): the tabs (the lent footballer, the cup's friends, the guild cup's members), the auto
        // toggle, the OK and close buttons, the guild cup's dispatch button that opens them; a footballer's panel is dragged
        // (DragPanel) onto a slot's.
        Engine.FileCalls["RentalPlayer.eHelperToggle"] = "ValueChanged:ClickHelper(*)";
        Engine.FileCalls["RentalPlayer.eFriendToggle"] = "ValueChanged:ClickFriend(*)";
        Engine.FileCalls["RentalPlayer.eGuildToggle"] = "ValueChanged:ClickGuild(*)";
        Engine.FileCalls["RentalPlayer.eAutoToggle"] = "ValueChanged:ClickAuto()";
        Engine.FileCalls["RentalPlayer/eOkButton"] = "ClickOk()";
        Engine.FileCalls["RentalPlayer/eCloseButton"] = "ClickClose()";
        Engine.FileCalls["UnionCup.UnionCupUserMenu.eBtnDispatchText"] = "ClickDispatcher()";
        Engine.FileComponents["RentalPlayer.eDragPanel"] = "RentalPlayerSetting.PlayerPanel,RentalPlayerSetting.DragPanel";
        foreach (string panel in new[] { "RentalPlayer", "RentalPlayerSetting.HelperPanel", "RentalPlayerSetting.RentalPanel" })
            Engine.FileComponents[panel + ".eRentalPlayerPanel"] = "RentalPlayerSetting.PlayerPanel,RentalPlayerSetting.DragAndDrop";
        // A helper's or a slot's panel, tapped, opens its footballer's profile.
        foreach (string panel in new[] { "RentalPlayerSetting.HelperPanel/", "RentalPlayerSetting.RentalPanel/" })
            Engine.FileCalls[panel] = "ClickPlayerPanel()";
        // The scenes whose root component is not named after them (a scout's staging parts B and C share their part's one).
        UnityEngine.SceneManagement.SceneManager.SceneRoot = scene => scene == "Career" ? "CareerModeScene" : scene == "Guild" ? "UnionScene"
            : scene == "GuildCupUserMenu" ? "UnionCup.UnionCupUserMenu" : scene == "FriendRental" ? "RentalPlayer"
            : scene.StartsWith("Result_") ? "Result" + scene.Substring("Result_".Length) + "Scene"
            : scene.StartsWith("Championship_") ? scene + "_Scene"
            : scene.StartsWith("ScoutDirectorPart") && scene.Contains("_") ? scene.Substring(0, scene.IndexOf('_')) + "Scene" : null;
        if (!string.IsNullOrEmpty(serverUrl))
        {
            var key = Engine.FindType("A.ServerSettings")?.GetField("ServerUrlKey");
            PlayerPrefs.SetString(key != null ? (string)key.GetValue(null) : "ServerUrl", serverUrl);
            PlayerPrefs.Save();
        }
        return runner;
    }

    /// <summary>A new player is a new launch, a new process of the app: the game's static fields start over as a launch finds
    /// them (an earlier player's flags, caches and singletons in this process are not the new one's). Each type's fields go back
    /// to their defaults and its initializer runs again; a second round lets initializers that read other types' fields see
    /// those at their start too.</summary>
    static unsafe void StartStatics(Assembly game)
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        var types = new HashSet<Type>();
        // The game's types and the game's generic bases they close (the singletons' instances).
        foreach (var type in game.GetTypes())
            if (!type.IsGenericTypeDefinition && !type.Name.Contains('<'))
                for (var t = type; t != null && t.Assembly == game; t = t.BaseType) types.Add(t);
        var initializers = new List<ConstructorInfo>();
        foreach (var type in types)
        {
            var fields = type.GetFields(statics).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            if (fields.Length == 0) continue;
            foreach (var f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer != null) initializers.Add(type.TypeInitializer);
        }
        // Invoking a type initializer through reflection only runs it once per process; its code is called directly instead.
        for (int round = 0; round < 2; round++)
            foreach (var initializer in initializers)
            {
                try { ((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())(); }
                catch (Exception e) { if (round == 1) UnityEngine.Debug.LogException(e); }
            }
    }

    /// <summary>The words of a name less its prefix and the words of a tap ("e_LockStartButton" and "ClickStartButton": "start").</summary>
    static string NameCore(string name)
    {
        string[] tapWords = { "on", "click", "button", "btn", "push", "lock", "text", "obj", "tap" };
        return string.Concat(Regex.Split(Regex.Replace(name, "^(m_|e_|e(?=[A-Z]))", ""), "_|(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])")
            .Select(word => word.ToLowerInvariant()).Where(word => !tapWords.Contains(word)));
    }

    /// <summary>The start's rule from names: the handler of the component a button, toggle or text's field is named for (the
    /// N-th of an array's: the handler named for it with N-1, or the one taking the slot).</summary>
    static string HandlerNamedFor(Type type, FieldInfo field, int slot)
    {
        Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
        if ((element.Assembly != typeof(GameObject).Assembly && !element.Name.EndsWith("Button")) || typeof(UnityEngine.UI.InputField).IsAssignableFrom(element)) return null;
        string core = NameCore(field.Name);
        var handler = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(method => method.ReturnType == typeof(void)
            && method.DeclaringType.Assembly == type.Assembly && !method.IsSpecialName
            && (method.GetParameters().Length == 0 ? NameCore(method.Name) == core + (slot >= 0 ? slot.ToString() : "")
                : slot >= 0 && method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(int) && NameCore(method.Name) == core));
        if (handler == null) return null;
        return (typeof(UnityEngine.UI.Toggle).IsAssignableFrom(element) ? "ValueChanged:" : "") + handler.Name + (handler.GetParameters().Length == 0 ? "()" : "(#)");
    }

    static string[] CutSceneObjects(string scene)
    {
        Type root = UnityEngine.SceneManagement.SceneManager.FindSceneType(scene), cut = Engine.FindType("CutScene"), cutBase = Engine.FindType("SceneBaseForCut");
        if (root == null || cut == null || cutBase == null || !cutBase.IsAssignableFrom(root)) return new string[0];
        string director = new[] { "CS_" + scene, scene, scene == "PenaltyKick" ? "CutScene_PK" : null }
            .FirstOrDefault(name => name != null && Engine.FindType(name) is Type t && cut.IsAssignableFrom(t) && !t.IsAbstract) ?? "CutScene";
        return new[] { director, "SceneSkipButton", "EndTrigger", nameof(CutSceneRun) };
    }

    /// <summary>Loads AppRoot and runs until the first scene after it has loaded (at most maxFrames).</summary>
    public static bool Boot(Runner runner, int maxFrames)
    {
        runner.Load(FirstScene);
        return runner.RunUntil(() => runner.LoadedSceneCount > 1, maxFrames);
    }

    public static int Main(string[] args)
    {
        string server = null, data = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else { Console.Error.WriteLine("usage: Player [--server URL] [--data DIR]"); return 2; }
        }
        var runner = Create(data, server);
        bool reached = Boot(runner, 30 * 120);
        if (!reached) Console.WriteLine("(no scene after " + FirstScene + " within " + Time.frameCount + " frames)");
        // A scene loads at a frame's end; a few more frames let its Awake/Start run before showing where it stands.
        runner.RunFrames(3);
        Console.WriteLine("== frame " + Time.frameCount + "; scenes:");
        Console.WriteLine(runner.Scenes().TrimEnd());
        string line;
        while (!runner.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = runner.Execute(line);
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        return 0;
    }
}
