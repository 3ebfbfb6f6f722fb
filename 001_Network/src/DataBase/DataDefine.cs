using System;
using System.Linq;

namespace DataBase
{
	/// <summary>
	/// マスターデータ管理の定義
	/// AllManager は GameTotalDataManager が登録・更新するテーブルの一覧で、IsBootDB と IsStayDB はその並びの添字で引く。
	/// </summary>
	public static class DataDefine
	{
		/// <summary>端末のリソース（Resources）からマスターを読む時 true。通常はサーバーから取得する。</summary>
		public static bool IsUseLocal = false;

		public static bool IsDumpAfterSetup = false;

		/// <summary>キャッシュファイル名（{0} = テーブル名に OS・リージョン・言語を付けたもの）</summary>
		public static readonly string SAVE_NAME = "{0}.dat";

		/// <summary>Resources 内のマスターファイル名</summary>
		public static readonly string RESOURCE_NAME = "Master/{0}";

		/// <summary>このレベル以上のテーブルはブート時のセットアップを後回しにできる</summary>
		public static readonly int BOOT_LEVEL_ALTERNATIVE = 1;

		/// <summary>
		/// 登録テーブル（先頭がブート時に必要なテーブル）。サーバーのマスターパックはここにあるテーブルを全て含むこと。
		/// web_view_urls はバージョン取得の応答からセーブデータ経由で作るので、ここには入れない。
		/// </summary>
		public static readonly Type[] AllManager = new Type[]
		{
			// boot
			typeof(RegionDataManager),
			typeof(RegionGroupDataManager),
			typeof(DivisionDataManager),
			typeof(LanguageDataManager),
			typeof(GameConstantDataManager),
			typeof(NgWordDataManager),
			typeof(TextDataManager),
			typeof(UseAgreementDataManager),
			// not boot
			typeof(NationalityDataManager),
			typeof(AreaDataManager),
			typeof(HometownDataManager),
			typeof(RarityDataManager),
			typeof(FootballerLevelDataManager),
			typeof(PcFootballerDataManager),
			typeof(ItemDataManager),
			typeof(AssistantDataManager),
			typeof(AssistantTextsDataManager),
			typeof(TipsDataManager),
			typeof(TopBannerDataManager),
			typeof(TeamTacticsDataManager),
			typeof(ClubLevelDataManager),
			typeof(TutorialsDataManager),
			typeof(SimpleTutorialsDataManager),
			// the help window's topics and their texts
			typeof(HelpMenuDataManager),
			typeof(HelpTextDataManager),
			typeof(AssetBundleDataManager),
			typeof(FormationDataManager),
			typeof(PositionBonusDataManager),
			typeof(MatchConstantDataManager),
			typeof(CampaignSchedulesDataManager),
			typeof(IapShopItemDataManager),
			typeof(IapShopItemAdditionsDataManager),
			typeof(ShopItemDataManager),
			typeof(GachaSchedulesDataManager),
			typeof(GachaStepsDataManager),
			typeof(GachaUnitsDataManager),
			typeof(AdvertiseDemoDataManager),
			typeof(CareerModesDataManager),
			typeof(CareerAreasDataManager),
			typeof(CareerLeaguesDataManager),
			typeof(NpcClubDataManager),
			typeof(CareerRaidsDataManager),
			typeof(RegulationDataManager),
			typeof(RegulationCupScheduleDataManager),
			// mini-games and training
			typeof(DailyTrainingScheduleDataManager),
			typeof(DailyTrainingGameDataManager),
			typeof(CoachesDataManager),
			typeof(AbroadTrainingDataManager),
			// the match
			typeof(FinishPatternsDataManager),
			typeof(FinishPatternCutScenesDataManager),
			typeof(FinishPatternPlayerSelectionManager),
			typeof(MatchStatsCoachResultDataManager),
			// the arena
			typeof(ArenaClassesDataManager),
			typeof(ArenaClassAwardsDataManager),
			typeof(ArenaNpcClubDataManager),
			typeof(ArenaFormationLayoutDataManager),
			typeof(ArenaRankingScheduleDataManager),
			typeof(ArenaRankingAwardsDataManager),
			typeof(ArenaBannerTypesDataManager),
			typeof(FieldEffectsDataManager),
			typeof(FieldEffectConditionsDataManager),
			// the achievements and the titles they give
			typeof(AchievementsDataManager),
			typeof(ExternalAchievementsDataManager),
			typeof(NickNameDataManager),
			// the present box (its footballers offered in trades)
			typeof(PresentReasonsDataManager),
			typeof(MaxFootballerDataManager),
			// the medal and ticket exchanges, and the content stages' unlock conditions
			typeof(ExchangeMedalDataManager),
			typeof(ExchangeTicketsDataManager),
			typeof(UnlockContentDataManager),
			// the items used on the club and its footballers (tickets, skill balls, limit breaks and awakening)
			typeof(ExperienceTicketsDataManager),
			typeof(SkillDataManager),
			typeof(SkillBallDataManager),
			typeof(PcFootballerSpecialtiesDataManager),
			typeof(LimitBreakItemDataManager),
			// the regulation cups' phases and awards, and the phases' names
			typeof(RegulationCupPhaseDataManager),
			typeof(RegulationCupAwardDataManager),
			typeof(PhaseGroupsDataManager),
			typeof(PhasesDataManager),
			// the greetings a club chooses
			typeof(ClubPhraseDataManager),
			// the guild's titles (its trophy room), its stances and the stances a club wishing to be scouted hopes for
			typeof(GuildAchievementDataManager),
			typeof(GuildStanceDataManager),
			typeof(GuildScoutStanceDataManager),
			// the guild's emblems and kit parts, and those a guild is made with
			typeof(GuildItemsDataManager),
			typeof(GuildInitialItemStacksDataManager),
			// the guild cups
			typeof(GuildCupSchedulesDataManager),
		};

		/// <summary>AllManager の先頭からこの数がブート時に必要なテーブル</summary>
		private static readonly int BOOT_COUNT = 8;

		public static readonly bool[] IsBootDB = AllManager.Select((type, index) => index < BOOT_COUNT).ToArray();

		/// <summary>セットアップ後もメモリに残すテーブル（false はキャッシュファイルから必要な時に読み直す）</summary>
		public static readonly bool[] IsStayDB = AllManager.Select(type => true).ToArray();
	}
}
