/*
 * Declares enums whose members are tagged with strings through a Label attribute, plus two small
 * type enums. BelleVoAdjustEvents gives each member a short code. BellevoFlurryEvents gives
 * screens, cup phases, stage screens and Yes/No answers readable text. NONE in BelleVoAdjustEvents
 * is the only member given an explicit value, so every other member takes its value from its
 * position.
 */
using UnityEngine;

public enum BelleVoAdjustEvents
{
	/// <summary>
	/// NONE is the only untagged member here and is the default value. Later members count up from
	/// it, so CREATE_CLUB is 1, BILLING is 2 and LEVELUP_CLUB_10 is 10.
	/// </summary>
	NONE = 0, 
	[Label("40ygr2")]
	CREATE_CLUB,
	/// <summary>
	/// BILLING and the seven BILLING_ members all carry one and the same label string, so the label
	/// alone does not tell the suffixed members apart; only their names and values differ.
	/// </summary>
	[Label("eppzf7")]
	BILLING,
	[Label("eppzf7")]
	BILLING_01, 
	[Label("eppzf7")]
	BILLING_03, 
	[Label("eppzf7")]
	BILLING_06, 
	[Label("eppzf7")]
	BILLING_10, 
	[Label("eppzf7")]
	BILLING_25, 
	[Label("eppzf7")]
	BILLING_50, 
	[Label("eppzf7")]
	BILLING_54, 
	/// <summary>
	/// The numeric suffix is not the value. LEVELUP_CLUB_10 is 10, but LEVELUP_CLUB_20 is 11 and
	/// LEVELUP_CLUB_200 is 29. Each of the twenty level members has its own distinct label.
	/// </summary>
	[Label("4qp9di")]
	LEVELUP_CLUB_10, 
	[Label("vyugje")]
	LEVELUP_CLUB_20, 
	[Label("3s9dgd")]
	LEVELUP_CLUB_30, 
	[Label("mm1322")]
	LEVELUP_CLUB_40, 
	[Label("my9lcv")]
	LEVELUP_CLUB_50, 
	[Label("sfh6nm")]
	LEVELUP_CLUB_60, 
	[Label("lk33md")]
	LEVELUP_CLUB_70, 
	[Label("vid273")]
	LEVELUP_CLUB_80, 
	[Label("usypir")]
	LEVELUP_CLUB_90, 
	[Label("ij36wq")]
	LEVELUP_CLUB_100, 
	[Label("358zil")]
	LEVELUP_CLUB_110, 
	[Label("q6lvtg")]
	LEVELUP_CLUB_120, 
	[Label("vrq651")]
	LEVELUP_CLUB_130, 
	[Label("nm4umq")]
	LEVELUP_CLUB_140, 
	[Label("3gms50")]
	LEVELUP_CLUB_150, 
	[Label("fua6dc")]
	LEVELUP_CLUB_160, 
	[Label("vts7vc")]
	LEVELUP_CLUB_170, 
	[Label("wu1udw")]
	LEVELUP_CLUB_180, 
	[Label("gx8f59")]
	LEVELUP_CLUB_190, 
	[Label("ol6v7m")]
	LEVELUP_CLUB_200, 
}

/// <summary>
/// Competitions is 0 and every member follows in declaration order, so inserting a member shifts
/// all later values. The Label text can hold spaces, slashes, brackets, ampersands and apostrophes
/// that member names cannot.
/// </summary>
public enum BellevoFlurryEvents
{
    [Label("Competitions")]
    Competitions,
    [Label("Training")]
    Training,
    [Label("My Team")]
    MyTeam,
    [Label("Scout/Shop")]
    Scout_Shop,
    [Label("Scout v2.0")]
    ScoutV2_0,
    [Label("Shop v2.0")]
    ShopV2_0,
    [Label("Community")]
    Community,
    [Label("Options")]
    Options,
    [Label("Top Banner v2.0")]
    TopBannerV2_0,
    [Label("Club Union v2.0")]
    ClubUnionV2_0,
    [Label("Arena")]
    Arena,
    [Label("Career Mode")]
    CareerMode,
    [Label("BFB Cup")]
    BFBCup,
    [Label("Union Cup")]
    UnionCup,
    [Label("Friendly match")]
    FriendlyMatch,
    [Label("Daily Training")]
    DailyTraining,
    [Label("Use my coaches")]
    UseMyCoaches,
    [Label("Team Training")]
    TeamTraining,
    [Label("Individual Training")]
    IndividualTraining,
    [Label("Training Camp")]
    TrainingCamp,
    [Label("Squad Management")]
    SquadManagement,
    [Label("Clubhouse")]
    Clubhouse,
    [Label("My Items")]
    MyItems,
    [Label("Sell Players")]
    SellPlayers,
    [Label("Club Profile")]
    ClubProfile,
    [Label("Player List")]
    PlayerList,
    [Label("Scout")]
    Scout,
    [Label("Shop")]
    Shop,
    [Label("Medal Exchange")]
    MedalExchange,
    [Label("Medal Exchange v2.0")]
    MedalExchangeV2_0,
    [Label("Ticket Exchange v2.0")]
    TicketExchangeV2_0,
    [Label("Club Union")]
    ClubUnion,
    [Label("Friends")]
    Friends,
    [Label("Mentor System")]
    MentorSystem,
    [Label("Player Transfer")]
    PlayerTransfer,
    [Label("Basis v2.0")]
    BasisV2_0,
    [Label("FORUM v2.0")]
    ForumV2_0,
    [Label("Database v2.0")]
    DatabaseV2_0,
    [Label("Help")]
    Help,
    [Label("Data Migration")]
    DataMigration,
    [Label("Support")]
    Support,
    [Label("Settings")]
    Settings,
    [Label("Feedback & Newsletter")]
    Enquete,
    [Label("World Tour")]
    WorldTour,
    [Label("Events")]
    Events,
    [Label("Tutorial Cup (Ongoing)")]
    TutorialCup_Ongoing,
    /// <summary>
    /// The \' is an escaped apostrophe, so the label text reads Beginner's.
    /// </summary>
    [Label("Beginner\'s Cup (Pre-registration period)")]
    BeginnersCup_Pre_registrationperiod,
    [Label("Beginner\'s Cup (Ongoing)")]
    BeginnersCup_Ongoing,
    [Label("Group Phase (Pre-registration period)")]
    GroupPhase_Pre_registrationperiod,
    [Label("Group Phase (Ongoing)")]
    GroupPhase_Ongoing,
    [Label("Continental Phase (Pre-registration period)")]
    ContinentalPhase_Pre_registrationperiod,
    [Label("Continental Phase (Ongoing)")]
    ContinentalPhase_Ongoing,
    [Label("Global Phase (Pre-registration period)")]
    GlobalPhase_Pre_registrationperiod,
    [Label("Global Phase (Ongoing)")]
    GlobalPhase_Ongoing,
    [Label("Special Rules Cup (Pre-registration period)")]
    SpecialRulesCup_Pre_registrationperiod,
    [Label("Special Rules Cup (Ongoing)")]
    SpecialRulesCup_Ongoing,
    [Label("Challenge Cup (info)")]
    ChallengeCup_info,
    [Label("Challenge Cup (Ongoing)")]
    ChallengeCup_Ongoing,
    /// <summary>
    /// Stage members come in groups by label prefix: two stages each for TC, BC, CP and GlP, and
    /// four each for GrP and SRC. The Match Menu Screen and VS Menu groups that follow list the
    /// same six prefixes in the same order.
    /// </summary>
    [Label("[TC]Stage 1")]
    TC_Stage1,
    [Label("[TC]Stage 2")]
    TC_Stage2,
    [Label("[BC]Stage 1")]
    BC_Stage1,
    [Label("[BC]Stage 2")]
    BC_Stage2,
    [Label("[GrP]Stage 1")]
    GrP_Stage1,
    [Label("[GrP]Stage 2")]
    GrP_Stage2,
    [Label("[GrP]Stage 3")]
    GrP_Stage3,
    [Label("[GrP]Stage 4")]
    GrP_Stage4,
    [Label("[CP]Stage 1")]
    CP_Stage1,
    [Label("[CP]Stage 2")]
    CP_Stage2,
    [Label("[GlP]Stage 1")]
    GlP_Stage1,
    [Label("[GlP]Stage 2")]
    GlP_Stage2,
    [Label("[SRC]Stage 1")]
    SRC_Stage1,
    [Label("[SRC]Stage 2")]
    SRC_Stage2,
    [Label("[SRC]Stage 3")]
    SRC_Stage3,
    [Label("[SRC]Stage 4")]
    SRC_Stage4,
    [Label("[TC]Match Menu Screen")]
    TC_MatchMenuScreen,
    [Label("[BC]Match Menu Screen")]
    BC_MatchMenuScreen,
    [Label("[GrP]Match Menu Screen")]
    GrP_MatchMenuScreen,
    [Label("[CP]Match Menu Screen")]
    CP_MatchMenuScreen,
    [Label("[GlP]Match Menu Screen")]
    GlP_MatchMenuScreen,
    [Label("[SRC]Match Menu Screen")]
    SRC_MatchMenuScreen,
    [Label("[TC]VS Menu")]
    TC_VSMenu,
    [Label("[BC]VS Menu")]
    BC_VSMenu,
    [Label("[GrP]VS Menu")]
    GrP_VSMenu,
    [Label("[CP]VS Menu")]
    CP_VSMenu,
    [Label("[GlP]VS Menu")]
    GlP_VSMenu,
    [Label("[SRC]VS Menu")]
    SRC_VSMenu,
    /// <summary>
    /// Answers to a cup's start prompt, one event for each answer.
    /// </summary>
    [Label("Group Stage (Yes)")]
    GroupStageYes,
    /// <summary>
    /// The summary above attaches only to GroupStageYes. GroupStageNo through LeagueNo continue the
    /// pattern, with each Yes member directly followed by its No member.
    /// </summary>
    [Label("Group Stage (No)")]
    GroupStageNo,
    [Label("Cup Phase (Yes)")]
    CupPhaseYes,
    [Label("Cup Phase (No)")]
    CupPhaseNo,
    [Label("Grand Final (Yes)")]
    GrandFinalYes,
    [Label("Grand Final (No)")]
    GrandFinalNo,
    [Label("Random Match (Yes)")]
    RandomMatchYes,
    [Label("Random Match (No)")]
    RandomMatchNo,
    [Label("League (Yes)")]
    LeagueYes,
    [Label("League (No)")]
    LeagueNo,
}

/// <summary>
/// NONE comes first, so it is 0 and is what a default TARGET_TYPE holds.
/// </summary>
public enum TARGET_TYPE
{
    NONE,
    FOOTBALLER,
    ITEM,
    STATUS_FOOTBALLER,
    NICKNAMES,
    FORMATIONS,
}

/// <summary>
/// NON_COMPLETE is 0 and so is the default value; COMPLETE is 1.
/// </summary>
public enum STATUS_TYPE
{
    NON_COMPLETE,
    COMPLETE,
}
