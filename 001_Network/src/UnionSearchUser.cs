/*
 * Builds the nested category tree for a user search dialog and opens that dialog.
 * OpenUserSearchSettingDialog gets a six-category root from getUserSearchParam and passes it,
 * together with the caller's callback, to DialogManager. Nationality, language and stance are flat
 * lists of leaf choices. Hometown is a three-level drill-down of region, area and hometown, built
 * by getSearchNationality, getSearchArea and getSearchHometown. Club level and invitation id take
 * numeric input instead. Every category id comes from a GameConstantDataManager constant, and
 * IsSelectableUnionSearchType names the ids whose value is picked from a list.
 */
using System.Collections.Generic;

public static class UnionSearchUser
{
	public static bool IsSelectableUnionSearchType(int search_type)
	{
		// Returns true only for the nationality, language, stance and hometown type ids; club
		// level, invitation id or any other value gives false. The constants are looked up again
		// on every call.
		bool bIsSelectable = false;
		if( search_type == GameConstantDataManager.Get( "GUILD_SCOUT_SEARCH_TYPE_NATIONALITY" ).intValue ||
		    search_type == GameConstantDataManager.Get( "GUILD_SCOUT_SEARCH_TYPE_LANGUAGE" ).intValue ||
		    search_type == GameConstantDataManager.Get( "GUILD_SCOUT_SEARCH_TYPE_STANCE" ).intValue ||
		    search_type == GameConstantDataManager.Get( "GUILD_SCOUT_SEARCH_TYPE_HOMETOWN" ).intValue)
		{
			bIsSelectable = true;
		}
		
		return bIsSelectable;
	}

	public static void OpenUserSearchSettingDialog(
		Dialog.Callback callback)
	{
		var scountCaption = TextDataManager.Change("MSG_GUILD_T_OFFERSEARCH_TITLE");
		var scountDescription = TextDataManager.Change("MSG_GUILD_T_OFFERSEARCH_TITLE_GUIDE");
		var scountOkButtonText = TextDataManager.Change("MSG_COMMON_B_OK");

		// The whole tree is rebuilt from current master data each time the dialog is opened, and
		// callback is handed to the dialog unchanged.
		DialogManager.mInstance.CallSearchDialog(scountCaption, scountDescription, scountOkButtonText,
		                                         getUserSearchParam(), callback, false, true);
	}
	
	private static SearchDialog.SearchTopClass getUserSearchParam(){
		// The categories go into the root list in the order added, so hometown sits between stance
		// and club level.
		List<SearchDialog.SearchClass> rootList = new List<SearchDialog.SearchClass>();
		rootList.Add (getSearchNationalityParam() );
		rootList.Add (getSearchLanguageParam() );
		rootList.Add (getSearchUserStanceParam() );
		rootList.Add (getSearchHome() );
		rootList.Add (getSearchClubLevelParam() );
		rootList.Add (getSearchInvitationIdParam() );
		
		SearchDialog.SearchTopClass topClass = new SearchDialog.SearchTopClass(
			TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCH_TITLE_CATEGORY"),
			TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCHLIST"),
			TextDataManager.ChangeLanguage("MSG_COMMON_T_SEARCHGUIDE"),
			rootList );
		
		return topClass;
	}
	
	private static SearchDialog.SearchClass getSearchNationalityParam(){
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();
		
		// Each nationality becomes a leaf: DATA_NONE with no child list.
		NationalityData[] dataList = NationalityDataManager.MakeChoiceList();

		for( int i = 0; i < dataList.Length; ++i)
		{
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				dataList[i].id,
				dataList[i].name,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
				TextDataManager.Change("MSG_REGIONSELECT_T_002") );
			
			list.Add( sClass );
		}
		
		// Unlike the hometown category, this category passes 0 and an empty string as the fourth
		// and fifth constructor arguments.
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_NATIONALITY").intValue,
			TextDataManager.Change("MSG_COMMON_T_COUNTRYOFCITIZENSHIP"),
			list,
			0,
			string.Empty,
			TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
			TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST") );
		
		return sc;
	}
	
	private static SearchDialog.SearchClass getSearchLanguageParam(){
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();
		
		// Language id 0 is inserted ahead of the master data, with its name taken from
		// UnionUtility. Only this entry carries the title and list texts; the master entries below
		// pass null for both.
		SearchDialog.SearchClass langNone = new SearchDialog.SearchClass(
			0,
			UnionUtility.GetUnionLanguageName(0),
			SearchDialog.DataMode.DATA_NONE,
			null,
			-1,
			null,
			TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"),
			SearchDialog.SearchClass.InputMode.FREE,
			TextDataManager.Change("MSG_GUILD_T_TITLE_LANGUAGESELECT"),
			TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST") );
		
		list.Add(langNone);

		// Master languages are appended after the id 0 entry, and nothing here skips a master
		// entry whose id is also 0.
		List<LanguageData> dataList = LanguageDataManager.MakeList();
		
		for( int i = 0; i < dataList.Count; ++i)
		{
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				dataList[i].id,
				dataList[i].name,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_LANGUAGEGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				null,
				null );
			
			list.Add( sClass );
		}
		
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_LANGUAGE").intValue,
			TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGESPACETITLE1"),
			list,
			0,
			string.Empty,
			TextDataManager.Change("MSG_GUILD_T_TITLE_LANGUAGESELECT"),
			TextDataManager.Change("MSG_COMMON_T_LANGUAGELIST") );
		
		return sc;
	}

	private static SearchDialog.SearchClass getSearchUserStanceParam(){
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();

		// Stance entries are labelled from the text field rather than a name field.
		var dataList = GuildScoutStanceDataManager.MakeList();
		for( int i = 0; i < dataList.Count; ++i)
		{
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				dataList[i].id,
				dataList[i].text,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_STANCEGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
				TextDataManager.Change("MSG_COMMON_T_STANCELIST") );
			
			list.Add( sClass );
		}
		
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_STANCE").intValue,
			TextDataManager.Change("MSG_COMMON_T_GUILDSTANCESPACETITLE1"),
			list,
			0,
			string.Empty,
			TextDataManager.Change("MSG_COMMON_T_TITLE_STANCE"),
			TextDataManager.Change("MSG_COMMON_T_STANCELIST") );
		
		return sc;
	}
	
	private static SearchDialog.SearchClass getSearchClubLevelParam(){
		// This category has no child list; the user types a number, and the free-word text is the
		// input hint.
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_CLUB_LEVEL").intValue,
			TextDataManager.Change("MSG_COMMON_T_CLUBLEVEL"),
			string.Empty,
			TextDataManager.Change("MSG_COMMON_T_FREEWORDCLUBLEVEL"),
			SearchDialog.SearchClass.InputMode.NUMBER,
			0 );
		
		return sc;
	}

	private static SearchDialog.SearchClass getSearchInvitationIdParam(){
		// The invitation id category has the same numeric free-input shape as club level, labelled
		// with the user id text.
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_INVITATION_ID").intValue,
			TextDataManager.Change("MSG_COMMON_T_USERID"),
			string.Empty,
			TextDataManager.Change("MSG_COMMON_T_FREEWORDUSERID"),
			SearchDialog.SearchClass.InputMode.NUMBER,
			0 );
		
		return sc;
	}
	
	private static SearchDialog.SearchClass getSearchHome(){
		// The children are regions, even though the helper that builds them is named for
		// nationality; that helper builds all three levels before this constructor runs.
		SearchDialog.SearchClass sc = new SearchDialog.SearchClass(
			GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_HOMETOWN").intValue,
			TextDataManager.Change("MSG_COMMON_T_HOMETOWN"),
			getSearchNationality(),
			-1,
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"),
			TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_NATIONALITY"),
			TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE") );
		
		return sc;
	}
	
	private static List<SearchDialog.SearchClass> getSearchNationality()
	{
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();
		
		// Each region becomes a DATA_LIST node whose children are the areas of every nationality
		// in that region.
		RegionData[] dataList = RegionDataManager.MakeList();
		
		for( int i = 0; i < dataList.Length; ++i)
		{
			NationalityData[] natDataList = NationalityDataManager.GetArrayFromRegionId( dataList[i].id );
			
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				dataList[i].id,
				dataList[i].name,
				SearchDialog.DataMode.DATA_LIST,
				getSearchArea( natDataList ),
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_CITYGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_COUNTRY"),
				TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST") );
			
			list.Add( sClass );
		}
		
		return list;
	}
	
	private static List<SearchDialog.SearchClass> getSearchArea(
		NationalityData[] nationality_data_list)
	{
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();
		
		// Areas from all nationalities of the region are flattened into one list in nationality
		// order. For example, nationalities with 3 and 2 areas give 5 area entries. An empty
		// nationality array gives a region with no areas.
		List<AreaData> tmpList = new List<AreaData>();

		for( int i = 0; i < nationality_data_list.Length; ++i ){
			AreaData[] tmpAreaList = AreaDataManager.MakeList(nationality_data_list[i].id) ;

			for( int j = 0; j < tmpAreaList.Length; ++j){
				tmpList.Add(tmpAreaList[j]) ;
			}
		}

		for( int i = 0; i < tmpList.Count; ++i)
		{
			// Each area gets its hometowns as children, so master data is queried once per area
			// while the dialog tree is being built.
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				tmpList[i].id,
				tmpList[i].name,
				SearchDialog.DataMode.DATA_LIST,
				getSearchHometown(tmpList[i].id),
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_CITYGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_CITY"),
				TextDataManager.Change("MSG_COMMON_T_CITYLIST") );
			
			list.Add( sClass );
		}
		
		return list;
	}
	
	private static List<SearchDialog.SearchClass> getSearchHometown(
		int area)
	{
		List<SearchDialog.SearchClass> list = new List<SearchDialog.SearchClass>();
		
		HometownData[] dataList = HometownDataManager.MakeList(area);
		
		for( int i = 0; i < dataList.Length; ++i)
		{
			// Hometowns are the leaves of the drill-down and have no child list.
			SearchDialog.SearchClass sClass = new SearchDialog.SearchClass(
				dataList[i].id,
				dataList[i].name,
				SearchDialog.DataMode.DATA_NONE,
				null,
				-1,
				null,
				TextDataManager.Change("MSG_COMMON_T_HOMETOWNGUIDE"),
				SearchDialog.SearchClass.InputMode.FREE,
				TextDataManager.Change("MSG_COMMON_T_SEARCH_TITLE_HOMETOWN"),
				TextDataManager.Change("MSG_COMMON_T_HOMETOWNLIST") );
			
			list.Add( sClass );
		}
		
		return list;
	}
}
