/*
 * Declares the types shared by the DataBase namespace. These are a client platform enum and the
 * IManagerBase contract for managers that load, decode, set up, save, clear and name a database.
 * There is also a struct holding a pc_footballer_id with five item IDs, and a language enum.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

namespace DataBase
{
	public enum ClientType
	{
	    ALL,
	    IOS,
	    ANDROID,
	    STANDALONE,
	}
}

namespace DataBase {
	public interface IManagerBase {
		string DatabaseName { get;}
		int  MasterVersion   { get; set; }
		int  EncVersion      { get; set; }
		int  EncVersionAll   { get; set; }
		int  BootLevel       { get; }
		bool IsReady      { get;}
		void Save(string stroage_path = null);
		bool Load(int id = -1);
		IEnumerator SaveAsync(System.Action<bool> set_return_callback);
		bool LoadBinary();
		bool Decode(bool isNeed,int id = -1);
		bool SetupFromEnc(string storage_path, string file_name, int version);
		bool SetupFromEnc(string storage_path, string file_name, int version, bool is_need);
		bool SetupFromSource();

		void Clear();
		void Reset();

        void LocalSetup();
		bool Setup(string text, int version);

		IEnumerator SetupAsync(string text, int version, System.Action<bool> set_return_callback);

        void DumpLog();
        void DeleteFile();
		/// <summary>
		/// ファイルが存在しているかどうか
		/// </summary>
		/// <returns></returns>
		bool FileExists();
        /// <summary>
        /// ベース名に現在のリージョンを付与したものを返す
        /// </summary>
        /// <returns></returns>
        string GetBaseNamePlus( bool force_use_region = false );
        /// <summary>
        /// 引数のベース名にリージョンを付与したものを返す
        /// </summary>
        /// <returns></returns>
        string GetBaseNamePlus( string base_name, bool force_use_region = false );
    }
}

namespace DataBase {
	[JsonSerializable]
	public struct Footballers {
		public Int32	pc_footballer_id;
		public Int32	shirt_item_id;
		public Int32	pants_item_id;
		public Int32	socks_item_id;
		public Int32	shoes_item_id;
		public Int32	gloves_item_id;
	}
}

namespace DataBase {
	[System.Serializable]
	public enum Language {
	    INVALID = -1,
	    JA   = 1,
	    EN   = 2,
	    ZH_HK   = 3,
	    ZH_TW   = 4,
	    TH   = 5,
	    TR   = 6,
	    PL   = 7,
	    FR   = 8,
	    AR   = 9,
	    RU   = 10,
	    DE   = 11,
	    ID   = 12,
	    MS   = 13,
	    VI   = 14,
	    IT   = 15,
	    ES   = 16,
	    PT   = 17,
	    ZH_CN   = 18,			

		/// <summary>
		/// Kind follows ZH_CN implicitly, so it is 19, one past the last language. With Start at 1,
		/// a loop from Start up to but not including Kind visits all 18 languages. No member is 0,
		/// so default(Language) matches no named member.
		/// </summary>
		Kind,

		Start = JA,
	}
}
