/*
 * Asks the server which endpoints to use, optionally passing a store-release flag and a region. It
 * reads back API, asset, web view, other and chat URLs plus an environment name. All six strings
 * must be present for the callback to succeed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/////////////////////////////////////////////////////////////////
	public class MessageGetURLRedirect
	: Network.MessageBase
	{
		/// <summary>
		/// A nullable int rather than a bool, so the flag can be left out entirely.
		/// </summary>
		private int? m_isBuiltForStoreRelease;
		private int? m_regionId;

		public string mApiUrl;
		public string mAssetUrl;
		public string mWebviewUrl;
		public string mOtherUrl;
		public string mEnv;
		public string mChatURL;

		/////////////////////////////////////////////////////////////////
		public
		MessageGetURLRedirect
		( int?					isBuiltForStoreRelease
		, int?					regionId
		, Network.MessageBase.Callback	callback
		)
		: base
		( Command.get_url_redirect
		, callback
		)
		{
			m_isBuiltForStoreRelease	= isBuiltForStoreRelease;
			m_regionId					= regionId;
		}

		/////////////////////////////////////////////////////////////////
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url  = CreateUrl(HOST_NAME);
			data = CreateGetDictionary();

			if( data != null )
			{
				// Each parameter is added only when it has a value; null means the key is absent
				// from the request.
				if( m_isBuiltForStoreRelease.HasValue ) data.Add( "is_built_for_store_release",	m_isBuiltForStoreRelease.Value );
				if( m_regionId					  .HasValue ) data.Add( "region_id",						m_regionId                   .Value );
			}

			return true;
		}

		/////////////////////////////////////////////////////////////////
		protected override bool CallbackNetworkContent( bool success, System.Collections.IDictionary data, Network.StatusCode statusCode )
		{
			if( ! success )
			return false;
			
			// A missing key stops parsing there. URLs read before it keep their new values, and
			// later ones keep their old values.
			if( ! getDictValue(	data, "api_url"    , out this.mApiUrl     ) ) return false;
			if( ! getDictValue( data, "asset_url"  , out this.mAssetUrl   ) ) return false;
			if( ! getDictValue( data, "webview_url", out this.mWebviewUrl ) ) return false;
			if( ! getDictValue( data, "other_url"  , out this.mOtherUrl   ) ) return false;
			if( ! getDictValue( data, "env"        , out this.mEnv        ) ) return false;
			if( ! getDictValue( data, "chat_url"   , out this.mChatURL    ) ) return false;

			return true;
		}
	}
}
