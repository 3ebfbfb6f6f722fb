/*
 * Holds web view URL templates from the web_view_urls table and picks and expands them for the
 * current client. The manager filters records by division, region group, client type, URL type
 * and, when asked, a time window, returning the first match or all of them; a record then replaces
 * its angle-bracket tags with values from NetworkManager, user or save data and the caller's args,
 * and inserts AppConfig.SCHEMA after the scheme. The manager's Load sets the table up from CSV
 * text kept in SaveDataManager.Data.m_WebViewUrls.
 */
using System;
using System.Collections.Generic;
using DataBase;

	/// <summary>
	/// マスターデータのデータフォーマット
	/// </summary>
	[Serializable]
	public class WebViewUrlData : DataBasis
	{
		public readonly int id;
		public readonly int url_type;
		/// <summary>
		/// 0 means the record fits any region group; see IsOkRegionGroup.
		/// </summary>
		public readonly int region_group;
		/// <summary>
		/// 0 matches any division in the manager's filters.
		/// </summary>
		public readonly int division_id;
		/// <summary>
		/// 0 matches any OS type; otherwise compared with DataBasis.GetOsType().
		/// </summary>
		public readonly int client_type;
		public readonly string url;
		/// <summary>
		/// Used in place of url only for the support URL type when AppConfig.is_demoUrl is set.
		/// </summary>
		public readonly string sta_url;
		/// <summary>
		/// Passed with start_at and end_at to GameStateManager.IsWithinTheTime when the manager's
		/// time_check is on.
		/// </summary>
		public readonly int time_zone_type;
		public readonly string start_at;
		public readonly string end_at;

		//====================================================================================================
		public WebViewUrlData()
		{
		}
		protected WebViewUrlData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}

		/// <summary>
		/// URLに含まれるタグを展開して文字列変換し返却する
		/// 
		/// タグは以下のように展開
		/// 「<url>」・・・ホスト
		/// 「<region_id>」・・・リージョンID
		/// 「<language_id>」・・・言語ID
		/// 「<client_type>」・・・デバイス種別
		/// 「<hometown_id>」・・・ホームタウンID
		/// 「<xxxasd>」・・・プレイデータID
		/// 「<session_id>」・・・セッションID
		/// 「<survey>」・・・アンケート用クエリ
		/// 
		/// args( string配列で上限値は特にない)
		/// 「<arg_?>」 ? は0スタート。
		/// </summary>
		/// <returns>置き換え後のURL</returns>
		/// <param name="args">文字列配列上限なし</param>
		public	string GetURL( params object[] args )
		{
			// For the support URL type, when GameConstantDataManager exists, no tag is replaced
			// and no schema is added: the raw url, or sta_url in demo mode, is returned.
			String ret = url;
			//	マスターデータの設定
			if(GameConstantDataManager.IsExistInstance && url_type == GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SUPPORT").intValue)
			{ 
				//ここはテスト
				if(AppConfig.is_demoUrl)
				{
					ret = sta_url;
				}
			}
			else
			{
				// A missing NetworkManager or user data makes the matching tags become the text
				// null instead of failing.
				NetworkManager			_nmgr		= NetworkManager.instance; 
				UserData				_user_data	= GameStateManager.mUserData.mValue; 
				ret		= ret.Replace("<url>", (_nmgr != null) ? _nmgr.NimsHost : "null" );
				ret		= ret.Replace("<region_id>",	(_user_data != null) ? _user_data.region_id.ToString() : "null" );
				ret		= ret.Replace("<language_id>",	(_user_data != null) ? _user_data.language_id.ToString() : "null" );
				ret		= ret.Replace("<client_type>", AppConfig.client_type.ToString() );
				ret		= ret.Replace("<hometown_id>",	(_user_data != null) ? _user_data.hometown_id.ToString() : "null" );
				ret = ret.Replace("<xxxasd>",   (_nmgr != null) ? _nmgr.GetMakePlayDataIDString() : "null");
                ret = ret.Replace("<session_id>", (_nmgr != null) ? _nmgr.SessionID : "null");
				// The survey query is computed whenever NetworkManager exists, whether or not the
				// URL contains the survey tag.
				ret		= ret.Replace("<survey>",		(_nmgr != null) ? getSurveyQuery() : "null" );
				
				if( args != null )
				{
					for( int idx = 0; idx < args.Length; ++idx )
					{
						// Example: with args "7" and null, <arg_0> becomes 7 and <arg_1> becomes
						// the text null; tags numbered past the args given stay in the URL.
						ret		= ret.Replace("<arg_" + idx + ">", (args[idx] != null) ? args[idx].ToString() : "null" );
					}
				}
				if( ret.IndexOf("http://") >= 0 )
				{
					ret		= ret.Replace("http://", "http://" + AppConfig.SCHEMA );
				}
				else if( ret.IndexOf("https://") >= 0 )
				{
					ret		= ret.Replace("https://", "https://" + AppConfig.SCHEMA );
				}
			}
			
			return ret;
		}

		/// <summary>
		/// セーブデータを参照してURLに含まれるタグを展開し返却する
		/// </summary>
		/// <returns>置き換え後のURL</returns>
		/// <param name="args">文字列配列上限なし</param>
		public	string GetURLbyReferenceSaveData( SaveData save_data, bool is_maintenance, params object[] args )
		{
			String ret = url;

			//	マスターデータの設定
			if(GameConstantDataManager.IsExistInstance && url_type == GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SUPPORT").intValue)
			{ 
				//ここはテスト
				if(AppConfig.is_demoUrl)
				{
					ret = sta_url;
				}
			}
			else
			{
				NetworkManager				_nmgr		= NetworkManager.instance; 
				
				// Start as null so a missing save_data turns these tags into the text null.
				int?						_region_id	= null;
				int?						_language_id = null;
				int?						_hometown_id = null;
				if( save_data != null )
				{
					_region_id		= save_data.region_id;
					_language_id	= (int)save_data.m_LanguageID;
					_hometown_id	= save_data.m_HometownId;
				}
				// Example: region 0 with language 2 fails this test; in maintenance both become
				// -1, otherwise both become null. The hometown value is never reset here.
				if( _region_id.HasValue == false 
				   || _region_id.Value <= 0 
				   || _language_id.HasValue == false
				   || _language_id.Value <= 0 )
				{
					if( is_maintenance )
					{//	メンテナンス中?
						_region_id		= -1;
						_language_id	= -1;
					}
					else
					{
						_region_id		= null;
						_language_id	= null;
					}
				}
				
				// Same steps as GetURL, except region, language and hometown come from the save
				// data instead of the current user data.
				ret		= ret.Replace("<url>",			(_nmgr != null) ? _nmgr.NimsHost : "null" );
				ret		= ret.Replace("<region_id>",	(_region_id.HasValue) ? _region_id.Value.ToString() : "null" );
				ret		= ret.Replace("<language_id>",	(_language_id.HasValue) ? _language_id.Value.ToString() : "null" );
				ret		= ret.Replace("<client_type>", AppConfig.client_type.ToString() );
				ret		= ret.Replace("<hometown_id>",	(_hometown_id.HasValue) ? _hometown_id.Value.ToString() : "null" );
				ret		= ret.Replace("<xxxasd>",		(_nmgr != null) ? _nmgr.GetMakePlayDataIDString()  : "null" );
				ret		= ret.Replace("<session_id>",	(_nmgr != null) ? _nmgr.SessionID : "null" );
				ret		= ret.Replace("<survey>",		(_nmgr != null) ? getSurveyQuery() : "null" );
				
				if( args != null )
				{
					for( int idx = 0; idx < args.Length; ++idx )
					{
						ret		= ret.Replace("<arg_" + idx + ">", (args[idx] != null) ? args[idx].ToString() : "null" );
					}
				}
				if( ret.IndexOf("http://") >= 0 )
				{
					ret		= ret.Replace("http://", "http://" + AppConfig.SCHEMA );
				}
				else if( ret.IndexOf("https://") >= 0 )
				{
					ret		= ret.Replace("https://", "https://" + AppConfig.SCHEMA );
				}
			}
			return ret;
		}

		// アンケート用CRM情報クエリを取得
		private string getSurveyQuery()
		{
			// Stays empty when NetworkManager or user data is missing.
			string ret = string.Empty;
			NetworkManager nmgr		= NetworkManager.instance;
			UserData user_data		= GameStateManager.mUserData.mValue;
			
			// ネットワークマネージャとユーザーデータが利用可能であるか
			if( nmgr != null && user_data != null )
			{
				// 招待Id
				long invID = user_data.invitation_id;
				// 区分Id
				int divID	= SaveDataManager.Data.division_id;

				// Five values joined by colons: session id, user id, invitation id, division id
				// and the region's publisher; the joined text is then passed to CryptUtil.Encrypt.
				string sourceStr = ( nmgr.m_SessionID + ":" + user_data.user_id + ":" + invID + ":" + divID + ":" +
						RegionDataManager.Get(user_data.region_id).publisher );	// パブリッシャーID

				ret = CryptUtil.Encrypt( sourceStr );
			}
			
			return ret;
		}
		/// <summary>
		/// 指定リージョングループがWebViewUrlDataのリージョングループに含まれているか
		/// </summary>
		/// <returns>含まれていればtrue</returns>
		/// <param name="_region_group_array">URLを持つリージョングループの配列.リージョングループを使わないのなら空白でもよい.ユーザーが所属リージョングループを用いる</param>
		public bool IsOkRegionGroup(Int32[] _region_group_array)
		{
			// A record with region_group 0 passes even for a null array; otherwise its group must
			// appear in the array, so a null or empty array fails.
			bool is_ok = false;

			//リージョングループを使わないなら通る
			if(this.region_group == 0)
			{
				is_ok = true;
				return is_ok;

			}

			if(_region_group_array != null)
			{
				foreach(Int32 rg in _region_group_array)
				{
					if(this.region_group == rg)
					{
						is_ok = true;
						break;
					}
				}
			}
			return is_ok;
		}


	}


	//----Description--------------------------------------------------------------------------------
	/// <summary>
	///  SNSコンテンツのURLリストを管理しています。
	/// </summary>
	//	RuNOTE:	api読み込みを行います。

	public class WebViewUrlDataManager : ManagerBase<WebViewUrlDataManager, WebViewUrlData>
	{
		//====================================================================================
		//　constructor.
		//====================================================================================
		public WebViewUrlDataManager() : base("web_view_urls", 1,
		                                        true,	//	(1) Have timestamp field in data table. true / false
		                                        true,	//debug:false use api download master file.
		                                        true 	//	(3) check global management V. true / false
		)
		{
			m_UseApiDownloadLocalData	= true;
		}
		
		
		
		/// <summary>
		/// Returns true whether or not LocalSetup found any CSV text.
		/// </summary>
		public bool Load()//	(2)
		{
			bool result = false;

			LocalSetup();
			result				= true;
			
			
			return result;
		}

		/// <summary>
		/// 指定区分、リージョングループの項目を取得します。
		/// </summary>
		/// <param name="division_id">区分ID</param>
		/// <param name="region_group_array">リージョングループの配列</param>
		/// <param name="url_type">URL種別</param>
		/// <param name="time_check">時間的にok</param>
		/// <returns>request one Data request.</returns>
		public static	WebViewUrlData	GetUrlFromUrlType(Int32 division_id, Int32[] region_group_array, int url_type, bool time_check = true)//	(2)
		{
			// Returns the first record in AllData order that passes every filter, so table order
			// decides between several matches.
			DataBase.ClientType	client_type
			= DataBase.DataBasis.GetOsType();

			foreach(var item in AllData)
			{
				//区分ID
					if( item.division_id == division_id || item.division_id == 0)
					{
					//リージョングループ
						if( item.IsOkRegionGroup(region_group_array) )
						{
						//プラットフォーム
							if((int)client_type == item.client_type || item.client_type == 0)
							{
							//URL種別
								if( url_type == item.url_type )
								{
									// A false time_check skips the window test entirely.
									if(time_check == false || GameStateManager.IsWithinTheTime(item.time_zone_type,item.start_at,item.end_at))
									{
										return item;
									}
								}
							}
						}
					}
			}
			return null;
		}


		/// <summary>
		/// 指定区分、リージョングループの項目を取得します。
		/// </summary>
		/// <param name="division_id">区分ID</param>
		/// <param name="region_group_array">リージョングループの配列</param>
		/// <param name="url_type">URL種別</param>
		/// <param name="time_check">時間的にok</param>
		/// <returns>条件に合う項目のリスト</returns>
		public static List<WebViewUrlData> MakeList(Int32 division_id, Int32[] region_group_array, int url_type, bool time_check = true)
		{
			// Same filters as GetUrlFromUrlType, but all matches are kept; no match gives an empty
			// list, not null.
			DataBase.ClientType client_type = DataBase.DataBasis.GetOsType();
			List<WebViewUrlData> filtered = new List<WebViewUrlData>();

			foreach(var item in AllData)
			{
				//区分ID
				if( item.division_id == division_id || item.division_id == 0)
				{
					//リージョングループ
					if( item.IsOkRegionGroup(region_group_array) )
					{
						//プラットフォーム
						if((int)client_type == item.client_type || item.client_type == 0)
						{
							//URL種別
							if( url_type == item.url_type )
							{
								if(time_check == false || GameStateManager.IsWithinTheTime(item.time_zone_type,item.start_at,item.end_at))
								{
									filtered.Add(item);
								}
							}
						}
					}
				}
			}
			return filtered;
		}

		
		//LocalSetup
		public override void LocalSetup()
		{
			bool	bResult	= false;

			// Setup runs only when m_WebViewUrls holds non-empty text; otherwise nothing is loaded
			// and IsReady is not touched here.
			bool	need_api_download	= true;

			if(SaveDataManager.Data.m_WebViewUrls == null)
			{
				need_api_download = false;
			}
			else if(SaveDataManager.Data.m_WebViewUrls.Length == 0)
			{
				need_api_download = false;
			}
			if(need_api_download)
			{
				bResult	= localDataSetupCsv( SaveDataManager.Data.m_WebViewUrls);
			}
		}

	


		//	CSVデータロード
		protected bool localDataSetupCsv(string text)
		{
			bool ret = false;
			try
			{
				string tmp = text;
				
				// Setup parses the CSV text; a false result leaves IsReady false.
				if( Setup (tmp, 0) )
				{
					ret = true;
				}
			}
			catch(Exception e)
			{
				// The exception is rethrown with managerName before IsReady is set, so IsReady
				// keeps its old value.
				throw new Exception( managerName + " setup data fail.", e);
			}
			IsReady = ret; 
			return ret;
		}
		
	}
