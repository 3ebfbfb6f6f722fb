/*
 * Static helpers for the guild screens, with no state of their own. They build the select dialogs
 * for nationality, language, guild stance and scout stance, and the nested parameter tree for the
 * guild search dialog. They also check and byte-trim guild name and comment text, work out a
 * user's role from a Guild record to decide edit, leave and disband rights, and sum guild cup
 * points. Each dialog builder turns a master data list into DataParam entries, finds the
 * preselected index by matching ids, and passes the array to DialogManager.mInstance. The
 * single-argument role checks read UnionClient.UnionMessenger.Instance.mGuild and fall back to
 * NO_DATA when no messenger exists, so every permission check then returns false.
 */
using System.Collections.Generic;
using System;

public static class UnionUtility {
	/// <summary>
	/// Language id for "all languages OK". GetUnionLanguageName handles it separately, and both the
	/// language dialog and the language search list put an entry with this id in front of the
	/// master language list.
	/// </summary>
	public const int LANGUAGE_ID_ALL_OK = 0;

	/// <summary>
	/// These limits are in bytes as counted by GetTotalByte in limitText, not in characters, so how
	/// many characters fit depends on how each character is counted there.
	/// </summary>
	private const int UNION_NAME_BYTE_LIMIT = 20;
	private const int UNION_COMMENT_BYTE_LIMIT = 80;

	/// <summary>
	/// The check methods return OK, NG_EMPTY, NG_NGWORD or NG_ETC. NUM is never returned by this
	/// code, and NG_ETC only comes from the name check.
	/// </summary>
	public enum TextCheckResult {
		OK,
		NG_EMPTY,
		NG_NGWORD,
		NG_ETC,
		NUM,
	};

	/// <summary>
	/// NO_POSITION means a Guild record was available but the user id matched none of its three
	/// leader fields. NO_DATA means there was no Guild record to check. NUM is never returned here.
	/// </summary>
	public enum UnionPosition {
		LEADER,
		SUB_LEADER1,
		SUB_LEADER2,
		NO_POSITION,
		NO_DATA,
		NUM,
	};

	// ギルド言語の名称
	public static string GetUnionLanguageName(int language_id) {
		// Unknown ids fall through to an empty string, because nothing is assigned when
		// LanguageDataManager.Get returns null.
		string language_name = string.Empty;
		if(language_id == 0) {	// 全言語OK
			language_name = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10");
		} else {
			LanguageData language_data = LanguageDataManager.Get(language_id);
			if(language_data != null) {
				language_name = language_data.name;
			}
		}
		return language_name;
	}

	// 所属国選択ダイアログ
	public static void OpenNationalitySelectDialog(int default_nationality_id, Dialog.Callback callback) {
		// This holds a list index, not an id. If no entry matches default_nationality_id it stays
		// 0, so the first entry is preselected; if several match, the last match wins.
		int default_select_id = 0;
		List<SelectWindowDialog.DataParam> nationality_list = new List<SelectWindowDialog.DataParam>();
		NationalityData[] nationality_data_array = NationalityDataManager.MakeChoiceList();
		for(int i = 0; i < nationality_data_array.Length; i++) {
			SelectWindowDialog.DataParam param = new SelectWindowDialog.DataParam();
			param.id = nationality_data_array[i].id;
			param.name = nationality_data_array[i].name;
			// Every entry gets the same guide text; only id and name come from the master data.
			param.text = TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE");
			nationality_list.Add(param);
			if(param.id == default_nationality_id) {
				default_select_id = i;
			}
		}
		DialogManager.mInstance.CallSelectDialog(nationality_list.ToArray(), 
												default_select_id, 
												SelectWindowDialog.TitleType.Free, 
												SelectWindowDialog.ButtonType.OkClose, 
												callback, 
												false, 
												TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
												TextDataManager.Change("MSG_REGIONSELECT_T_002"));
	}

	// 言語選択ダイアログ
	public static void OpenLanguageSelectDialog(int default_language_id, Dialog.Callback callback) {
		// An index into language_list, which starts with the "all OK" entry. Passing
		// LANGUAGE_ID_ALL_OK as the default therefore leaves it at 0 and preselects that entry.
		int default_select_id = 0;
		List<SelectWindowDialog.DataParam> language_list = new List<SelectWindowDialog.DataParam>();
		// 【全言語OK】対応
		SelectWindowDialog.DataParam all_ok_param = new SelectWindowDialog.DataParam();
		all_ok_param.id = LANGUAGE_ID_ALL_OK;
		all_ok_param.name = GetUnionLanguageName(LANGUAGE_ID_ALL_OK);
		all_ok_param.text = TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE");
		language_list.Add(all_ok_param);
		List<LanguageData> language_data_list = LanguageDataManager.MakeList();
		for(int i = 0; i < language_data_list.Count; i++) {
			SelectWindowDialog.DataParam param = new SelectWindowDialog.DataParam();
			param.id = language_data_list[i].id;
			param.name = language_data_list[i].name;
			param.text = TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE");
			language_list.Add(param);
			if(param.id == default_language_id) {
				// The +1 skips the "all OK" entry at index 0. For example, a language at position
				// 2 of the master list sits at index 3 in the dialog.
				default_select_id = i + 1;
			}
		}
		DialogManager.mInstance.CallSelectDialog(language_list.ToArray(), 
												default_select_id, 
												SelectWindowDialog.TitleType.Free, 
												SelectWindowDialog.ButtonType.OkClose, 
												callback, 
												false, 
												TextDataManager.Change("MSG_GUILD_T_TITLE_LANGUAGESELECT"),
												TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST"));
	}

	// ギルドスタンスの選択
	public static void OpenUnionStanceSelectDialog(int default_stance_id, Dialog.Callback callback) {
		// Same pattern as the nationality dialog: the index stays 0 when nothing matches. The
		// shown name comes from the stance's text field.
		int default_select_id = 0;
		List<SelectWindowDialog.DataParam> stance_list = new List<SelectWindowDialog.DataParam>();
		List<GuildStanceData> guild_stance_list = GuildStanceDataManager.MakeList();
		for(int i = 0; i < guild_stance_list.Count; i++) {
			SelectWindowDialog.DataParam param = new SelectWindowDialog.DataParam();
			param.id = guild_stance_list[i].id;
			param.name = guild_stance_list[i].text;
			param.text = TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE");
			stance_list.Add(param);
			if(param.id == default_stance_id) {
				default_select_id = i;
			}
		}
		DialogManager.mInstance.CallSelectDialog(stance_list.ToArray(), 
												default_select_id, 
												SelectWindowDialog.TitleType.Free, 
												SelectWindowDialog.ButtonType.OkClose, 
												callback, 
												false, 
												TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
												TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
	}

	// ギルドスカウトスタンスの選択
	public static void OpenUnionScoutStanceSelectDialog(int default_stance_id, Dialog.Callback callback) {
		// Uses the scout stance master list but the same guide, title and list texts as the guild
		// stance dialog.
		int default_select_id = 0;
		List<SelectWindowDialog.DataParam> stance_list = new List<SelectWindowDialog.DataParam>();
		List<GuildScoutStanceData> guild_scout_stance_list = GuildScoutStanceDataManager.MakeList();
		for(int i = 0; i < guild_scout_stance_list.Count; i++) {
			SelectWindowDialog.DataParam param = new SelectWindowDialog.DataParam();
			param.id = guild_scout_stance_list[i].id;
			param.name = guild_scout_stance_list[i].text;
			param.text = TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE");
			stance_list.Add(param);
			if(param.id == default_stance_id) {
				default_select_id = i;
			}
		}
		DialogManager.mInstance.CallSelectDialog(stance_list.ToArray(), 
												default_select_id, 
												SelectWindowDialog.TitleType.Free, 
												SelectWindowDialog.ButtonType.OkClose, 
												callback, 
												false, 
												TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
												TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
	}

	// ギルド検索ダイアログ
	public static void OpenUnionSearchSettingDialog(Dialog.Callback callback) {
		string title = TextDataManager.Change("MSG_GUILD_T_SEARCHDIALOG_TITLE");
		// The message text has the constant SEARCH_GUILD_CANDIDATE_LIST_NUMBER inserted into it
		// through Utility.SetText.
		string message = Utility.SetText(TextDataManager.Change("MSG_COMMON_T_PLEASE01_GUILD"), GameConstantDataManager.Get("SEARCH_GUILD_CANDIDATE_LIST_NUMBER").intValue);
		string btn = TextDataManager.Change("MSG_COMMON_B_OK");

		// The search tree is rebuilt from master data each time the dialog opens.
		DialogManager.mInstance.CallSearchDialog(title, message, btn, getUnionSearchParam(), callback, false, false);
	}

	// 選択可能な検索種別か
	public static bool IsSelectableUnionSearchType(int search_type) {
		// True only for the three search types that getUnionSearchParam gives choice lists:
		// nationality, language and stance. The name and guild id searches use typed input and
		// give false.
		bool is_selectable = false;

		if(search_type == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_NATIONALITY").intValue ||
		   search_type == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_LANGUAGE").intValue ||
		   search_type == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_STANCE").intValue) {
			is_selectable = true;
		}

		return is_selectable;
	}

	// ギルド検索パラメータ
	private static SearchDialog.SearchTopClass getUnionSearchParam() {
		// There are five categories, added in this order: three with child choice lists
		// (nationality, language, stance) and two with typed input (guild name, guild id).
		List<SearchDialog.SearchClass> union_search_type_list = new List<SearchDialog.SearchClass>();
		union_search_type_list.Add(getSearchNationalityParam());
		union_search_type_list.Add(getSearchLanguageParam());
		union_search_type_list.Add(getSearchUnionStanceParam());
		union_search_type_list.Add(getSearchUnionNameParam());
		union_search_type_list.Add(getSearchUnionIdParam());
		SearchDialog.SearchTopClass search_param = new SearchDialog.SearchTopClass(TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCH_TITLE_CATEGORY"),
																					TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCHLIST"),
																					TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCHGUIDE"),
																					union_search_type_list);
		return search_param;
	}

	// 検索 国籍
	private static SearchDialog.SearchClass getSearchNationalityParam() {
		List<SearchDialog.SearchClass> nationality_list = new List<SearchDialog.SearchClass>();
		NationalityData[] nationality_data_array = NationalityDataManager.MakeChoiceList();
		for(int i = 0; i < nationality_data_array.Length; i++) {
			// Each nationality becomes a leaf entry with DATA_NONE and no child list. Its id is
			// the nationality id, and the parent's category id comes from a game constant.
			SearchDialog.SearchClass child_param = new SearchDialog.SearchClass(nationality_data_array[i].id,
																				nationality_data_array[i].name,
																				SearchDialog.DataMode.DATA_NONE,
																				null,
																				-1,
																				null,
																				TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
																				SearchDialog.SearchClass.InputMode.FREE,
																				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
																				TextDataManager.Change("MSG_REGIONSELECT_T_002"));
			nationality_list.Add(child_param);
		}
		// The parent's id is the GUILD_SEARCH_TYPE_NATIONALITY constant, the same value
		// IsSelectableUnionSearchType compares against. The children built above are attached
		// here.
		SearchDialog.SearchClass nationality_param = new SearchDialog.SearchClass(GameConstantDataManager.Get("GUILD_SEARCH_TYPE_NATIONALITY").intValue,
																					TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP"),
																					nationality_list,
																					0,
																					string.Empty,
																					TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
																					TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST"));
		return nationality_param;
	}

	// 検索 言語
	private static SearchDialog.SearchClass getSearchLanguageParam() {
		List<SearchDialog.SearchClass> language_list = new List<SearchDialog.SearchClass>();
		// The "all OK" entry goes first and carries the language dialog's title and list texts.
		// The master-list children below pass null for those two arguments instead.
		SearchDialog.SearchClass all_ok_param = new SearchDialog.SearchClass(LANGUAGE_ID_ALL_OK,
																			GetUnionLanguageName(LANGUAGE_ID_ALL_OK),
																			SearchDialog.DataMode.DATA_NONE,
																			null,
																			-1,
																			null,
																			TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"),
																			SearchDialog.SearchClass.InputMode.FREE,
																			TextDataManager.Change("MSG_GUILD_T_TITLE_LANGUAGESELECT"),
																			TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST"));
		language_list.Add(all_ok_param);
		List<LanguageData> language_data_list = LanguageDataManager.MakeList();
		for(int i = 0; i < language_data_list.Count; i++) {
			SearchDialog.SearchClass child_param = new SearchDialog.SearchClass(language_data_list[i].id,
																				language_data_list[i].name,
																				SearchDialog.DataMode.DATA_NONE,
																				null,
																				-1,
																				null,
																				TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"),
																				SearchDialog.SearchClass.InputMode.FREE,
																				null,
																				null);
			language_list.Add(child_param);
		}
		// Keyed by GUILD_SEARCH_TYPE_LANGUAGE. The child list holds the "all OK" entry followed by
		// every master-list language, in that order.
		SearchDialog.SearchClass language_param = new SearchDialog.SearchClass(GameConstantDataManager.Get("GUILD_SEARCH_TYPE_LANGUAGE").intValue,
																				TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1"),
																				language_list,
																				0,
																				string.Empty,
																				TextDataManager.Change("MSG_GUILD_T_TITLE_LANGUAGESELECT"),
																				TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST"));
		return language_param;
	}

	// 検索 ギルドスタンス
	private static SearchDialog.SearchClass getSearchUnionStanceParam() {
		List<SearchDialog.SearchClass> stance_list = new List<SearchDialog.SearchClass>();
		List<GuildStanceData> guild_stance_list = GuildStanceDataManager.MakeList();
		for(int i = 0; i < guild_stance_list.Count; i++) {
			// Built like the nationality leaves: the stance id plus its text, with the stance
			// title and list texts on each child.
			SearchDialog.SearchClass child_param = new SearchDialog.SearchClass(guild_stance_list[i].id,
																				guild_stance_list[i].text,
																				SearchDialog.DataMode.DATA_NONE,
																				null,
																				-1,
																				null,
																				TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE"),
																				SearchDialog.SearchClass.InputMode.FREE,
																				TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
																				TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
			stance_list.Add(child_param);
		}
		SearchDialog.SearchClass stance_param = new SearchDialog.SearchClass(GameConstantDataManager.Get("GUILD_SEARCH_TYPE_STANCE").intValue,
																			TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1"),
																			stance_list,
																			0,
																			string.Empty,
																			TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
																			TextDataManager.Change("MSG_COMMON_T_STANCELIST"));
		return stance_param;
	}

	// 検索 ギルド名（部分一致）
	private static SearchDialog.SearchClass getSearchUnionNameParam() {
		// Free-text entry for searching by guild name, with no child list. The local variable name
		// is reused from the nationality builder, but the category is the guild name one.
		SearchDialog.SearchClass nationality_param = new SearchDialog.SearchClass(GameConstantDataManager.Get("GUILD_SEARCH_TYPE_UNION_NAME").intValue,
																				TextDataManager.Change("MSG_COMMON_T_GUILDNAMESPACETITLE"),
																				string.Empty,
																				TextDataManager.Change("MSG_GUILD_T_FREEWORDUNIONNAME"),
																				SearchDialog.SearchClass.InputMode.FREE,
																				0);
		return nationality_param;
	}

	// 検索 ギルドID
	private static SearchDialog.SearchClass getSearchUnionIdParam() {
		// Uses InputMode.NUMBER, unlike the free-text name search, so only numeric entry is
		// expected for the guild id.
		SearchDialog.SearchClass leader_name_param = new SearchDialog.SearchClass(GameConstantDataManager.Get("GUILD_SEARCH_TYPE_SEARCH_NO").intValue,
																					TextDataManager.Change("MSG_COMMON_T_GUILDID_SPACETITLE"),
																					string.Empty,
																					TextDataManager.Change("MSG_GUILD_T_FREEWORDUNIONID"),
																					SearchDialog.SearchClass.InputMode.NUMBER,
																					0);
		return leader_name_param;
	}

	// ギルド名（名前）
	public static TextCheckResult CheckUnionNameText(string union_name) {
		UnionUtility.TextCheckResult result = TextCheckResult.OK;
		// The checks run in order and only the first failure is reported. Null and empty both give
		// NG_EMPTY, before any word check runs.
		if(string.IsNullOrEmpty(union_name)) {
			result = TextCheckResult.NG_EMPTY;
		} else if(!NgWordDataManager.IsValid(union_name.Replace("\r", string.Empty).Replace("\n", string.Empty))) {
            result = TextCheckResult.NG_NGWORD;
        } else if (!GameCommonManager.IsStringWordCheck(union_name)) {
			result = TextCheckResult.NG_ETC;
		}
		return result;
	}

	// ギルド名（コメント）
	public static TextCheckResult CheckUnionCommentText(string union_comment) {
		TextCheckResult result = TextCheckResult.OK;
		// An empty or null comment is allowed and returns OK. Unlike the name check, a comment
		// only gets the NG word test and never returns NG_ETC.
		if(!string.IsNullOrEmpty(union_comment)) {
	        if(!NgWordDataManager.IsValid(union_comment.Replace("\r", string.Empty).Replace("\n", string.Empty))) {
            	result = TextCheckResult.NG_NGWORD;
        	}
		}

		return result;
	}

	// ギルド役職
	public static UnionPosition CheckUnionPosition(int user_id) {
		UnionPosition result = UnionPosition.NO_DATA;
		// Without a messenger instance there is no current guild, so the result is NO_DATA.
		if( !UnionClient.UnionMessenger.IsInstance ) {
			return result;
		}

		result = CheckUnionPosition(UnionClient.UnionMessenger.Instance.mGuild, user_id);
		return result;
	}
	public static UnionPosition CheckUnionPosition(Guild data, int user_id) {
		UnionPosition result = UnionPosition.NO_DATA;
		if(data == null) {
			return result;
		}

		// Fields are compared in the order leader, sub-leader 1, sub-leader 2, so if the same id
		// appears in several fields the highest role wins.
		if(data.master_user_id == user_id) {
			result = UnionPosition.LEADER;
		} else if(data.sub_master1_user_id == user_id) {
			result = UnionPosition.SUB_LEADER1;
		} else if(data.sub_master2_user_id == user_id) {
			result = UnionPosition.SUB_LEADER2;
		} else {
			result = UnionPosition.NO_POSITION;
		}
		return result;
	}

	// ギルド編集許可
	public static bool IsGuildEdit(int user_id) {
		UnionPosition position = CheckUnionPosition(user_id);
		// Any of the three leader roles may edit. NO_POSITION and NO_DATA both give false.
		return (position == UnionPosition.LEADER || position == UnionPosition.SUB_LEADER1 || position == UnionPosition.SUB_LEADER2) ? true : false;
	}
	public static bool IsGuildEdit(Guild data, int user_id) {
		UnionPosition position = CheckUnionPosition(data, user_id);
		return (position == UnionPosition.LEADER || position == UnionPosition.SUB_LEADER1 || position == UnionPosition.SUB_LEADER2) ? true : false;
	}

	// ギルド脱退許可
	public static bool IsLeave(int user_id) {
		UnionPosition position = CheckUnionPosition(user_id);
		// Sub-leaders and members without a role may leave, but the leader may not. NO_DATA also
		// gives false.
		return (position == UnionPosition.SUB_LEADER1 || position == UnionPosition.SUB_LEADER2 || position == UnionPosition.NO_POSITION) ? true : false;
	}
	public static bool IsLeave(Guild data, int user_id) {
		UnionPosition position = CheckUnionPosition(data, user_id);
		return (position == UnionPosition.SUB_LEADER1 || position == UnionPosition.SUB_LEADER2 || position == UnionPosition.NO_POSITION) ? true : false;
	}

	// ギルド解散許可
	public static bool IsDisband(int user_id) {
		// Checks the messenger directly instead of going through CheckUnionPosition(int user_id),
		// but the outcome is the same: false when there is no guild, and true only for the leader.
		if( UnionClient.UnionMessenger.IsInstance ) {
			return IsDisband( UnionClient.UnionMessenger.Instance.mGuild, user_id );
		}
		return false;
	}
	public static bool IsDisband(Guild data, int user_id) {
		UnionPosition position = CheckUnionPosition(data, user_id);
		return (position == UnionPosition.LEADER) ? true : false;
	}

	// ギルド脱退申請
	public static bool IsGuildToOffer(int user_id) {
		// Same rule as IsGuildEdit(int): only the leader and the two sub-leaders get true.
		UnionPosition position = CheckUnionPosition(user_id);
		return (position == UnionPosition.LEADER || position == UnionPosition.SUB_LEADER1 || position == UnionPosition.SUB_LEADER2) ? true : false;
	}

	// ギルド設定のサブ役職の空き
	// ※空きがない場合は「0」が設定される
	public static int GetBlankSubLeaderPosition() {
		// A sub-leader field holding 0 counts as empty. Slot 1 is offered before slot 2, so with
		// both empty the result is 1. The result is also 0 when there is no messenger or guild, so
		// 0 does not tell "full" apart from "no data".
		int blank_position = 0;
		if( UnionClient.UnionMessenger.IsInstance ) {
			Guild guilde = UnionClient.UnionMessenger.Instance.mGuild;
			if (guilde != null) {
				if (guilde.sub_master1_user_id == 0) {
					blank_position = 1;
				} else if (guilde.sub_master2_user_id == 0) {
					blank_position = 2;
				}
			}
		}
		return blank_position;
	}

	// ギルド名の文字制限
	public static string LimitUnionName(string union_name) {
		return limitText(union_name, UNION_NAME_BYTE_LIMIT);
	}

	// ギルドコメントの文字制限
	public static string LimitUnionComment(string comment) {
		return limitText(comment, UNION_COMMENT_BYTE_LIMIT);
	}

	// 指定文字のバイト数で文字を制限する
	private static string limitText(string text, int limit_byte) {
		// Null input gives an empty string. A limit of 0 or less returns the text unchanged.
		string result = string.Empty;
		if (text != null) {
			result = text;
			// 「0」は無制限
			if(limit_byte > 0) {
				while (true) {
					// Drops one trailing character per pass until the byte total fits. For
					// example, with a limit of 20, a 22-byte text whose last two characters count
					// one byte each takes two passes.
					if (result.GetTotalByte() > limit_byte) {
						result = result.Substring(0, result.Length - 1);
					} else {
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// ギルド参加大会データから、ギルドの「成果」ポイントを取得する
	/// ※各メンバーの「週間最大貢献ポイント」の合計
	/// </summary>
	/// <returns>The total guild get non bonus point.</returns>
	/// <param name="guild_cup_result">Guild cup result.</param>
	public static int GetTotalGuildGetNonBonusPoint(GuildCupResult guild_cup_result) {
		// A null result or a null member list gives 0 points.
		if( guild_cup_result == null || guild_cup_result.guild_cup_members == null ) {
			return 0;
		}

		int guild_rating = 0;
		foreach( var member in guild_cup_result.guild_cup_members ) {
			// Null member entries are skipped, and a null week_max_point adds 0.
			if( member == null ) {
				continue;
			}
			guild_rating += member.week_max_point ?? 0;
		}
		return guild_rating;
	}

	/// <summary>
	/// ギルド参加大会データから、「ハンデ優遇ギルドポイント」を取得する
	/// </summary>
	/// <returns>The total guild get bonus point.</returns>
	/// <param name="guild_cup_result">Guild cup result.</param>
	public static int GetTotalGuildGetBonusPoint( GuildCupResult guild_cup_result ) {
		if( guild_cup_result == null ) {
			return 0;
		}

		// The bonus is the guild's total points minus the members' summed weekly maximums, with a
		// null total treated as 0. For example, a total of 1500 and members at 400, 300 and 500
		// gives 1500 - 1200 = 300. The result goes negative whenever the total is smaller than
		// that sum.
		int total_guild_get_non_bonus_point = GetTotalGuildGetNonBonusPoint(guild_cup_result);
		return (guild_cup_result.total_guild_get_point ?? 0) - total_guild_get_non_bonus_point;
	}
}
