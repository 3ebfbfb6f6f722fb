/*
 * Supplies the app-specific data that the generic Zendesk manager sends to the native bridge:
 * connection settings, the user identity for authentication, the tag set for each request and a
 * multi-line user-information block. The values come from game state, the saved language, device
 * info and the app UUID. Missing values become null, and the info block prints those as the word
 * null. The bridge calls SetDiaplayState when its menu opens, so the block names the screen it was
 * opened from; until then the Title line reads null.
 */
using System;

public class BelleVoZendeskManager : ZendeskManager<BelleVoZendeskManager>
{
	/// <summary>
	/// Returned by the lookups when user data or a looked-up entry is missing.
	/// </summary>
	private static string NULL_VALUE = null;

	private static string s_displayTitle;
	public static void SetDiaplayState( string disp )
	{
		s_displayTitle = disp;
	}

	// 外部から Helpdesk に設置されている AppID と OAuthToken を書き込む
	public static string ZENDESK_APP_ID = "YOUR_ZENDESK_APP_ID";
	public static string ZENDESK_URL = "https://helpdesk.example";
	public static string ZENDESK_OAUTH = "YOUR_ZENDESK_OAUTH_CLIENT_ID";

	// 問い合わせに付与するタグ
	private static string DEFAULT_TICKET_REVIEW_TAG = "ReportSolution";     // FAQ報告
	private static string DEFAULT_TICKET_GENERAL_TAG = "GeneralInquiry";    // 一般問い合わせ

	public enum TicketType
	{
		REVIEW = 2,					// FAQ報告
		GENERAL = 4,				// 一般
	}

	// ユーザー情報を元にユーザー認証を行う
	protected override void authenticate()
	{
		BelleVoZendeskManager.__updateUserIdentity( getUserMailAddress(), getUserName(), getUserID() );
	}

	/// <summary>
	/// 各問い合わせで付与する tag を返す
	/// </summary>
	protected override string[] getDefaultTag()
	{
		// Spaces in the OS string become underscores, so "Android OS 13" becomes the tag
		// "Android_OS_13"; the language tag is null when no language entry is found.
		var os = UnityEngine.SystemInfo.operatingSystem.Replace(' ', '_');
		string plugin = "Native_plugin";
		return new string[] { plugin, os, getLanguage() };
	}

	// 外部から Helpdesk に設置されている AppID と OAuthToken を書き込む
	protected override string getAppID()
	{
		return ZENDESK_APP_ID;
	}
	protected override string getOAuthToken()
	{
		return ZENDESK_OAUTH;
	}

	protected override string getHelpURL()
	{
		return ZENDESK_URL;
	}

	// 表示する文言として使われる「ユーザー情報」を取得する
	protected override string getUserInfo()
	{
		// Lines are added in call order, with Title first and the encoded UUID last.
		string retValue = string.Empty;

		// 表示
		setFormatVal( "Title: {0}\n", s_displayTitle, ref retValue );			//一番上に表示
		setFormatVal( "Device: {0}\n", getDeviceModel(),  ref retValue );
		setFormatVal( "CoachID: {0}\n", getCoachID(),  ref retValue );
		setFormatVal( "CountryCode: {0}\n", getCountryCode(), ref retValue );
		setFormatVal( "Language: {0}\n", getLanguage(), ref retValue );
		setFormatVal( "TimeZone: {0}\n", getTimeZone(), ref retValue );
		setFormatVal( "Region: {0}\n", getRegion(), ref retValue );
		setFormatVal( "Division: {0}\n", getDivision(), ref retValue );
		setFormatVal( "Publisher: {0}\n", getPublisher(), ref retValue );
		setFormatVal( "Version: {0}\n", getAppVersion(), ref retValue );

		setFormatVal( "UUID({0})\n", getUserID(true), ref retValue );

		return retValue;
	}

	/// <summary>
	/// お問い合わせ文字列を引数の形式に変換
	/// </summary>
	/// <returns>問い合わせ文字列</returns>
	/// <param name="format">変換する形式 {0} ： テキスト　を含むべし</param>
	/// <param name="val">変換する文字列</param>
	/// <param name="ret">返却する文字列</param>
	void setFormatVal(string format, string val, ref string ret)
	{
		// Null or empty values print as the literal text null, so every label line is always
		// present.
		if( string.IsNullOrEmpty( val ) )
		{
			val = "null";
		}
		ret += string.Format( format, val );
	}

	/// <summary>
	/// 端末機器の名前の取得
	/// </summary>
	/// <returns>端末機器の名前</returns>
	private string getDeviceModel()
	{
		return UnityEngine.SystemInfo.deviceModel;
	}

	private string getCoachID()
	{
		if( GameStateManager.mUserData.mValue == null )
		{
			return NULL_VALUE;
		}

		long id = GameStateManager.mUserData.mValue.invitation_id;
		// An invitation_id of 0 means no coach: 12345 gives "CoachID: 12345" and 0 gives "CoachID:
		// null".
		if( id == 0 )
		{
			return NULL_VALUE;
		}
		else
		{
			return id.ToString();
		}
	}

	private string getCountryCode()
	{
		if( GameStateManager.mUserData.mValue == null )
		{
			return NULL_VALUE;
		}

		// A missing nationality_id becomes 0 through GetValueOrDefault before the lookup; a
		// lookup that finds no entry gives the null value.
		var nationality = NationalityDataManager.Get( GameStateManager.mUserData.mValue.nationality_id.GetValueOrDefault() );
		var region = nationality == null ? null : RegionDataManager.Get( nationality.region_id );
		return region == null ? NULL_VALUE : region.country_code;
	}

	/// <summary>
	/// 言語コードを返す
	/// </summary>
	private string getLanguage()
	{
		LanguageData data = LanguageDataManager.Get( (int)SaveDataManager.Data.m_LanguageID );

		if( data == null )
		{
			return null;
		}

		string retValue = data.language_code;

		return retValue;
	}

	private string getTimeZone()
	{
		return LocalTimeZone.GetTimeZoneName();
	}

	private string getRegion()
	{
		if( GameStateManager.mUserData.mValue == null )
		{
			return NULL_VALUE;
		}

		var NationalityData = NationalityDataManager.Get(GameStateManager.mUserData.mValue.nationality_id.GetValueOrDefault());
		var regionData = NationalityData == null ? null : RegionDataManager.Get(NationalityData.region_id);

		// Unlike getCountryCode, this returns the region's numeric id as text.
		return regionData == null ? NULL_VALUE : regionData.id.ToString();
	}

	private string getDivision()
	{
		if( GameStateManager.mUserData.mValue == null )
		{
			return NULL_VALUE;
		}
		// ディビジョンIDを付けた文字列を返す
		return "game_Division_" + GameStateManager.mUserData.mValue.division_id.ToString();
	}

	private string getPublisher()
	{
		string publisher = Network.PUBLISHER.SYLAVO.GetStringValue();
		return publisher;
	}

	private string getAppVersion()
	{
		return AppVersion.GetAppVersionName();
	}

	private string getUserID(bool encode)
	{
		return getUUID(encode);
	}

	// インスタンスのユーザーのユーザー ID を返す
	protected override string getUserID()
	{
		// Authentication uses the Base64-encoded UUID, the same form as the UUID line of the info
		// block.
		return getUserID(true);
	}

	// インスタンスのユーザーのユーザー名を返す
	protected override string getUserName()
	{
		if( GameStateManager.mUserData.mValue == null )
		{
			return NULL_VALUE;
		}

		return GameStateManager.mUserData.mValue.club_name;
	}

	// インスタンスのユーザーのユーザーのメールアドレスを返す
	protected override string getUserMailAddress()
	{
		// Authentication always receives an empty mail address.
		return string.Empty;
	}

	/// <summary>
	/// 引数の情報で問い合わせ作成ウィンドウを開く
	/// </summary>
	/// <param name="type">作成するチケット種別</param>
	public void CreateTicket( TicketType type )
	{
		// The title is empty, and the base class adds the default tags after these, so GENERAL
		// yields Inquiry_Type_ClientApp, Native_plugin, the OS tag and the language code.
		OpenCreateTicketWindow( string.Empty, getTags( type ) );
	}

	private string[] getTags( TicketType type )
	{
		switch( type )
		{
		case TicketType.REVIEW:		// FAQ報告
			return new string[]{ "ReportSolution" };
		case TicketType.GENERAL:	// 一般
			return new string[]{ "Inquiry_Type_ClientApp" };

		default:
			// Any other value adds no specific tag, which leaves only the defaults.
			return new string[0];
		}
	}

	// アプリの UUID を取得するメソッド
	// encode 指定時は Base64 エンコードして返す
	private string getUUID( bool encode )
	{
		string uuid = UUIDUtility.Get();
		// With encode false the raw UUID is returned unchanged.
		if( encode )
		{
			return Base64Utility.Encode( uuid );
		}
		else
		{
			return uuid;
		}
	}
}
