/*
 * Holds one master-data table for a Unity singleton manager, as a dictionary of TData records
 * keyed by string. The table can be filled from CSV text, from MsgPack cache files in persistent
 * storage, or from encrypted bundled resources. Setup and SetupAsync parse the CSV into a fresh
 * dictionary, swap it in only on success and then call AfterSetup. Save and CallbackSaveAsync
 * write the magic, the version, the count and the key/record pairs, and Load and CallbackDecode
 * read them back in that order. Every file name comes from GetBaseNamePlus, so the language
 * setting at call time picks the file. Static accessors go through GetInstance, and
 * CheckDictionary reloads from the cache after Reset has released the table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Diagnostics;


namespace DataBase
{
	/// <summary>
	/// TManager is the concrete subclass itself, so each subclass gets its own static instance,
	/// managerName and accessors, because every closed generic type has separate static fields.
	/// </summary>
	public abstract class ManagerBase<TManager, TData>
        : MonoBehaviour 
        , IManagerBase
        , IDataAfterSetup
        where TData : DataBasis
        where TManager : ManagerBase<TManager, TData>, new()
	{
        protected readonly int managerVersion;

        /// <summary>
        /// Every other constructor chains to this one. Clear leaves an empty, non-null dictionary
        /// at version 0 that is not ready. autoIdnt names the record member used as the key, and
        /// null switches Setup to sequential numeric keys. autoComment turns on header-row and
        /// '@'-row handling.
        /// </summary>
        public ManagerBase(string _databaseName, int _managerVersion, bool _is_define_os, bool _is_define_region, bool _is_define_language, string _autoIdnt, bool _autoComment)
        {
            DatabaseName = _databaseName;
            managerVersion = _managerVersion;
            IsDefineOs = _is_define_os;
            IsDefineRegionGroup = _is_define_region;
            IsDefineLanguage = _is_define_language;
            autoIdnt = _autoIdnt;
            autoComment = _autoComment;
            Clear();
        }

        /// <summary>
        /// Same as the full constructor, with header and '@'-row handling turned on.
        /// </summary>
        public ManagerBase(string _databaseName, int _managerVersion, bool _is_define_os, bool _is_define_region, bool _is_define_language, string _autoIdnt)
            : this(_databaseName, _managerVersion, _is_define_os, _is_define_region, _is_define_language, _autoIdnt, true)
        { }

        /// <summary>
        /// Uses "id" as the key member.
        /// </summary>
        public ManagerBase(string _databaseName, int _managerVersion, bool _is_define_os, bool _is_define_region, bool _is_define_language)
            : this(_databaseName, _managerVersion, _is_define_os, _is_define_region, _is_define_language, DEFAULT_IDNT_FIELD)
        { }

        /// <summary>
        /// Version 1, with OS, region and language all left undefined, so the language part of the
        /// file name is "_all".
        /// </summary>
        public ManagerBase(string _databaseName)
            : this(_databaseName, 1, false, false, false)
        { }

        /// <summary>
        /// Assigned to CsvReader.mCommentTokens before each parse, so no comment tokens are set for
        /// CSV analysis here.
        /// </summary>
        protected static readonly string[] DEFAULT_COMMENTS = new string[0];
        /// <summary>
        /// Row 0 is the header: with autoComment it supplies column names instead of a record.
        /// </summary>
        protected static readonly int DEFAULT_HEADER_LINE = 0;
        protected static readonly string DEFAULT_IDNT_FIELD = "id";

        /// <summary>
        /// Written first in every cache file; Load and CallbackDecode reject a stream whose first
        /// string differs.
        /// </summary>
        protected static readonly string SAVE_MAGIC = "ManagerBase";
        protected static readonly int MANAGER_BASE_VERSION = 1;
        /// <summary>
        /// Version stored when the table comes from bundled resources through localDataSetup.
        /// </summary>
        protected static readonly int LOCAL_MASTER_VERASION = 0;
        readonly protected string autoIdnt;
		readonly protected bool autoComment;

		/// <summary>
		/// Set by Awake and cleared by OnDestroy; one slot per subclass.
		/// </summary>
		static protected TManager instance = null;
		static public TManager Instance { get { return GetInstance(); } }

		static public readonly string managerName = typeof(TManager).Name;

        static private int FRAME_NEXT_MSEC;

        protected bool m_UseApiDownloadLocalData;

        string m_databaseName;
        public string DatabaseName { get { return m_databaseName; } protected set { m_databaseName = value; } }

        int m_masterVersion;
        public int MasterVersion { get { return m_masterVersion; } set { m_masterVersion = value; } }

        /// <summary>ダウンロードしたマスターのバージョン</summary>
        public int EncVersion { get; set; }
        public int EncVersionAll { get; set; }

        /// <summary>ブート時に必要なテーブルは 0、後回しにできるテーブルは DataDefine.BOOT_LEVEL_ALTERNATIVE</summary>
        public int BootLevel
        {
            get
            {
                // The position of TManager in DataDefine.AllManager indexes DataDefine.IsBootDB. A
                // type missing from the list (index -1) also gets the alternative level.
                int index = Array.IndexOf(DataDefine.AllManager, typeof(TManager));
                return (index >= 0 && DataDefine.IsBootDB[index]) ? 0 : DataDefine.BOOT_LEVEL_ALTERNATIVE;
            }
        }


        
        bool m_isReady;
        public bool IsReady { get { return m_isReady; } protected set { m_isReady = value; } }

        bool m_isDefineOs;
		public bool IsDefineOs { get { return m_isDefineOs; } protected set { m_isDefineOs = value; } }

        bool m_isDefineRegionGroup;
        public bool IsDefineRegionGroup { get { return m_isDefineRegionGroup; } protected set { m_isDefineRegionGroup = value; } }

        bool m_isDefineLanguage;
        public bool IsDefineLanguage { get { return m_isDefineLanguage; } protected set { m_isDefineLanguage = value; } }

		static public bool IsExistInstance { get { return instance != null; } }

        Dictionary<string, TData> m_dictionary;
        protected Dictionary<string, TData> Dictionary { get { return m_dictionary; } set { m_dictionary = value; } }
        /// <summary>
        /// Reads the table back from the cache when Reset has released it. If that load fails too,
        /// a new empty dictionary is returned but not stored, so lookups see no entries instead of
        /// null.
        /// </summary>
        protected Dictionary<string, TData> CheckDictionary
        {
            get
            {
                if (m_dictionary == null)
                    Load(-1);

                return m_dictionary ?? new Dictionary<string, TData>();
            }
            set { m_dictionary = value; }
        }
                
        
        
        /// <summary>
        /// AddComponent runs Awake on the new component, which stores it in instance, so the
        /// freshly created manager is what is returned.
        /// </summary>
        static public TManager GetInstance()
        {
            if (instance == null)
            {
                GameObject obj = new GameObject();
                obj.AddComponent<TManager>();
                obj.name = managerName;
            }

            return instance;
        }

		//アプリケーション終了時にAwakeで作成したインスタンスを破棄
        public void OnApplicationQuit()
        {
            if (instance != null)
            {
                // Destroys only the manager component, not its GameObject.
                Destroy(instance);
            }
        }

		//インスタンスをアタッチ
        public void Awake()
        {
            // A second copy, such as one placed in a scene after the singleton exists, removes its
            // own GameObject so only the first one stays registered.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            // Keeps the manager alive across scene loads.
            DontDestroyOnLoad(gameObject);

            instance = this as TManager;

            Clear();

            CommonObject.Instance.Attach(gameObject);

			// In local mode the table is loaded from bundled resources right away. Any failure is
			// reported with the manager name instead of leaving a half-built manager silently.
			if( DataDefine.IsUseLocal)
			{
				try {
					LocalSetup();
				} catch (Exception e) {
					Debug.BreakOrThrow("fatal error " + managerName + " local-setup data fail e=" + e);
				}
			}
		}

		//アタッチ済みだった場合に削除した時に、nullを設定しておく
        public void OnDestroy()
        {
            // Only the registered manager clears the slot, so destroying a rejected duplicate does
            // not unregister the live one.
            if (instance == this)
            {
                instance = null;
            }
        }

		static private string ClientTypeStr = "_o"; // clientType
		static private string RegionStr = "_r"; // RegionGroup

		public string  GetBaseNamePlus(bool force_use_region=false)
        {
            return GetBaseNamePlus(DatabaseName, force_use_region);
        }

		/// <summary>
		/// Builds base + "_o" + client type + "_r" + region + language part, with client type and
		/// region both 0. Example: base "item" with language off gives "item_o0_r0_all"; with
		/// language on and a language code of "en" it gives "item_o0_r0_en".
		/// </summary>
		public string GetBaseNamePlus(string base_name, bool force_use_region=false)
		{
			int clientType = 0;

            int languageId = 0;
            // Uses the saved language id unless it equals Language.Kind, in which case
            // GameCommonManager.OTHER_LANGUAGE is used. Only an id above 0 leads to a code lookup.
            if (IsDefineLanguage)
            {
                if (SaveDataManager.Data.m_LanguageID != Language.Kind)
                {
                    languageId = (int)SaveDataManager.Data.m_LanguageID;
                }
                else
                {
                    languageId = GameCommonManager.OTHER_LANGUAGE;
                }
            }

			string languageStr = "_all";
            // 作業スレッドが並んでテーブル名を作るので、言語テーブルの一時セットアップから解放までは一度に一つ
            if (languageId > 0)
            lock (typeof(LanguageDataManager))
            {
                // If the language table is empty, it is loaded from resources only for this
                // lookup. The flag makes sure only a table loaded here is released afterwards, so
                // one already loaded elsewhere stays in memory.
                bool initializeFlag = false;
                if (LanguageDataManager.Count == 0L)
                {
                    LanguageDataManager.Instance.LocalSetup();
                    initializeFlag = true;
                }

				// When no row exists for the id, the suffix stays "_all".
				LanguageData languageData = LanguageDataManager.Get(languageId);
				if (languageData != null)
				{
					languageStr = "_" + languageData.language_code;
				}

                if (LanguageDataManager.IsExistInstance && initializeFlag)
                {
                    LanguageDataManager.Instance.Reset();
                }
            }

            {
                int region = 0;
				return base_name + ClientTypeStr + clientType + RegionStr + region + languageStr;
            }
		}

		//現在のデータをファイルに保存
		public void Save(string stroage_path = null)
		{
			string strogePath;
			// A null or empty path falls back to the persistent data path.
			if (string.IsNullOrEmpty (stroage_path)) {
				strogePath = A_C.CacheFileHandler.GetPathForPersistentData ();
			} else {
				strogePath = stroage_path;
			}
			string fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });
			// The layout is magic, version as a string, count as a string, then each key followed
			// by its packed record. Load and CallbackDecode parse the numbers back with int.Parse
			// and long.Parse. Dictionary must be non-null here, so this cannot follow Reset
			// directly.
			bool isSuccess = A_C.CacheFileHandler.SaveFile (strogePath, fileName, true, delegate(Stream stream) {
				MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker ();
				packer.Pack (stream, SAVE_MAGIC);
				packer.Pack (stream, MasterVersion.ToString());
				packer.Pack (stream, Dictionary.Count.ToString());
				foreach (KeyValuePair<string, TData> pair in Dictionary) {
					packer.Pack (stream, pair.Key);
					packer.Pack (stream, pair.Value);
				}
				return true;
			});	
		}

		static public bool LoadIfEmpty(int id = -1)
		{
			bool retFlag = true;
			// Count is also 0 after Reset, so a released table is read back. A table that already
			// has entries returns true without touching the file.
			if (Count == 0L)
			{
				retFlag = Instance.Load(id);
			}
			return retFlag;
		}

		//ファイルからデータをロード
        public bool Load(int id = -1 )
        {
            // Readiness stays false for the whole read and ends up equal to the load result.
            IsReady = false;
            string fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });
			bool isSuccess = A_C.CacheFileHandler.LoadFile (A_C.CacheFileHandler.GetPathForPersistentData (), fileName, true, delegate(Stream stream) {
				MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker ();
				string magic = (string)packer.Unpack (typeof(string), stream);
				if (magic != SAVE_MAGIC) {
					return false;
				}

				int masterVersion = int.Parse ((string)packer.Unpack (typeof(string), stream));
				MasterVersion = masterVersion;

				// id indexes DataDefine.IsStayDB. For a table that should not stay resident, only
				// the version is taken; the records are left unread, the current dictionary is
				// kept, and the load still counts as a success.
				if (id != -1 && !DataDefine.IsStayDB [id]) {
					return true;
				}
				long count = long.Parse ((string)packer.Unpack (typeof(string), stream));
				var dic = new Dictionary<string, TData> ();
				for (var i = 0L; i < count; ++i) {
					var k = (string)packer.Unpack (typeof(string), stream);
					var v = (TData)packer.Unpack (typeof(TData), stream);
					dic.Add (k, v);
				}
				// The table is replaced only after every pair has been read.
				Dictionary = dic;
				AfterSetup ();
				return true;
			});
			if (isSuccess && DataDefine.IsDumpAfterSetup) {
				DumpLog ();
			}

			IsReady = isSuccess;
			return isSuccess;
        }

		//セーブをコルーチンで実行
		public IEnumerator SaveAsync(Action<bool> set_return_callback)
		{
			// The file I/O is done by MasterSaveLoadAsync, which calls CallbackSaveAsync with the
			// stream. If no helper instance exists, the callback receives false.
			var fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus (false) });
			bool isSuccess = false;
			var masterSaveLoadAsync = MasterSaveLoadAsync.GetInstance ();
			if (masterSaveLoadAsync != null) {
				yield return StartCoroutine (masterSaveLoadAsync.EasySaveAsync (A_C.CacheFileHandler.GetPathForPersistentData (), fileName, true
					,new MasterSaveLoadAsync.CallbackSaveAsync(CallbackSaveAsync)
					,delegate(bool r){isSuccess = r;})
				);
			}

			set_return_callback (isSuccess);
		}

		//ファイルにセーブ
		public IEnumerator CallbackSaveAsync(Stream stream, Action<bool> set_return_callback)
		{
			// Same layout as Save, so Load and CallbackDecode can read either output.
			var packer = new MsgPack.ObjectPacker();
			packer.Pack(stream, SAVE_MAGIC);
			packer.Pack(stream, MasterVersion.ToString());
			packer.Pack (stream, Dictionary.Count.ToString());
			var sw = new Stopwatch();
			sw.Start ();
			foreach (var pair in Dictionary)
			{
				packer.Pack(stream, pair.Key);
				packer.Pack(stream, pair.Value);
				// After more than 20 ms of packing, the coroutine gives up the frame and restarts
				// the timer. The dictionary must not change between yields, because the foreach
				// enumerator throws if the dictionary is modified.
				if (sw.ElapsedMilliseconds > 20)
				{
					yield return null;
					sw.Reset();
					sw.Start ();
				}
			}
			set_return_callback (true);
		}


		//バイナリ形式で、アップデート済みとみなし、同期版 Loadを呼ぶ
		public bool LoadBinary()
		{
			bool setSuccess = false;
			string fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });

			// IsReady is cleared and is not set again by this method.
			IsReady = false;

			MasterSaveLoadAsync masterSaveLoadAsync = MasterSaveLoadAsync.GetInstance();
			if(masterSaveLoadAsync != null)
				setSuccess = masterSaveLoadAsync.EasyLoadBinary(A_C.CacheFileHandler.GetPathForPersistentData (), fileName);

			return setSuccess;
		}

		//アップデートの必要があれば、バイナリ形式を渡し、必要なければセットアップを行う
		public bool Decode(bool isNeed, int id = -1)
		{
            // Passes the file name and CallbackDecode to the helper; isNeed and id are forwarded
            // to the callback, and readiness follows the result.
            bool setSuccess = false;
			string fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });

			IsReady = false;

			MasterSaveLoadAsync masterSaveLoadAsync = MasterSaveLoadAsync.GetInstance();
            if (masterSaveLoadAsync != null)
            {
                setSuccess = masterSaveLoadAsync.EasyDecode(fileName, true
					, new MasterSaveLoadAsync.CallbackDecode(CallbackDecode),isNeed,id);
            }

			IsReady = setSuccess;
            return setSuccess;
        }

		//Decodeから呼ばれ、具体的にセーブされているバイナリからセットアップを行う
        public bool CallbackDecode(bool isNeed, int id, Stream stream)
		{
			// With this flag set, the stream is ignored and the table is rebuilt from bundled
			// resources.
			if(m_UseApiDownloadLocalData){
				LocalSetup();
				return true;
			}
			var packer = new MsgPack.ObjectPacker();
			string magic = (string)packer.Unpack( typeof(string), stream );
			if( magic != SAVE_MAGIC )
			{
				return false;
			}

			int masterVersion = int.Parse ( (string)packer.Unpack( typeof(string), stream ) );
			MasterVersion = masterVersion;

			// The version is recorded in save data under this database name even when the records
			// are skipped below.
			SaveDataManager.mInstance.SetMasterVersion(m_databaseName, this.MasterVersion);

			// When a specific id is given and the table is not needed now, only the version is
			// taken and the current dictionary stays as it is.
			if( id != -1 && !isNeed )
			{
				return true;
			}
            
			
			var dic = new Dictionary<string,TData>();
			long count = long.Parse ( (string)packer.Unpack (typeof(string), stream) );
			for (var i = 0L; i < count; ++i)
			{
				var k = (string)packer.Unpack (typeof(string), stream);
				TData v = (TData)null;
				// Setting Dictionary to null on a bad record means the next CheckDictionary access
				// tries Load from the cache again.
				try
				{
					v = (TData)packer.Unpack (typeof(TData), stream);
				}
				catch(System.Exception)
				{
					//解析に失敗した場合は、後続データも解析できないこととする
					Dictionary = null;
					return false;
				}
				dic.Add (k, v);
            }

            // 言語テーブルは GetBaseNamePlus の一時セットアップと同じロックで差し替える（読む間にバージョン 0 で置かれても戻す）
            lock (typeof(TManager))
            {
                Dictionary = dic;
                MasterVersion = masterVersion;
            }

            AfterSetup();
            return true;
        }

		//現在のデータ内容からセーブファイルを作成する
		public bool SetupFromEnc(string storage_path, string file_name, int version)
		{
			// The raw file's first packed string is the CSV text. A stream shorter than 256 bytes
			// leaves enc_string null, so the result is false. After a successful Setup, the table
			// is written back as a cache file in the same storage path.
			string enc_string = null;
			A_C.CacheFileHandler.LoadRawFile (storage_path, file_name, true, delegate(Stream stream) {
				var packer = new MsgPack.ObjectPacker();
				if (stream.Length < 256)
					return false;

				enc_string = (string)packer.Unpack (typeof(string), stream);
				return true;
			});
			if (enc_string != null) {
				if (Setup (enc_string, version)) {
					Save (storage_path);
					return true;
				}
			}
			return false;
		}

		//ダウンロードしたファイルからセットアップし、is_need でなければメモリから解放する（キャッシュファイルから読み直せる）
		public bool SetupFromEnc(string storage_path, string file_name, int version, bool is_need)
		{
			// EncVersion changes only on success. After Reset, CheckDictionary reloads through
			// Load, which reads from the persistent data path, so a reload finds this data only
			// when storage_path is that same path.
			bool ret = SetupFromEnc(storage_path, file_name, version);
			if (ret)
			{
				EncVersion = version;
				if (!is_need)
				{
					Reset();
				}
			}
			return ret;
		}

		//端末のリソースからセットアップ
		public bool SetupFromSource()
		{
			// LocalSetup ends by setting IsReady true, so this returns true whenever LocalSetup
			// returns without throwing.
			LocalSetup();
			return IsReady;
		}

		//データクリア
        public void Clear()
        {
            // Unlike Reset, this leaves an empty, non-null table, resets the version to 0 and
            // marks the manager not ready.
            Dictionary = new Dictionary<string,TData>();
            MasterVersion = 0;
            IsReady = false;
        }

        /// <summary>
        /// Drops the table to null but keeps MasterVersion and IsReady. Count then reports 0, and
        /// the next CheckDictionary read reloads from the cache.
        /// </summary>
        public void Reset()
        {
            if (Dictionary != null)
            {
                Dictionary.Clear();
                Dictionary = null;
            }
        }

		//端末のリソースから、データのセットアップを行う
        public virtual void LocalSetup()
        {
            // The resource name uses RESOURCE_NAME with the same base name as the cache file. A
            // missing resource yields null, which localDataSetup turns into false.
            string fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.RESOURCE_NAME, new object[] { GetBaseNamePlus(false) });
            object data = Resources.Load(fileName);

            localDataSetup(data);

            IsReady = true;
        }

        //リソースファイルをロードする
        protected bool localDataSetup(object obj)
        {
            var ret = false;
            try
            {
                var res = obj as TextAsset;
                if (res == null)
                    return false;

                // The asset bytes are decrypted, and the first packed string in them is the CSV
                // text. Data under 256 bytes is rejected.
                byte[] resourceByte = res.bytes;
                resourceByte = A_C.CacheFileHandler.DecryptBytes(resourceByte, null);
                var ms = new MemoryStream(resourceByte);
                var packer = new MsgPack.ObjectPacker();

                if (ms.Length < 256)
                {
                    ms.Close();
                    return ret;
                }

                var enry_string = packer.Unpack(typeof(string), ms) as string;

                // Bundled data is recorded with the local master version.
                if (Setup(enry_string, LOCAL_MASTER_VERASION))
                {
                    ret = true;
                }

                ms.Close();
            }
            catch (Exception e)
            {
                // Setup catches its own errors, so anything rewrapped here comes from decrypting,
                // reading or unpacking, tagged with the manager name.
                throw new Exception(managerName + " setup data fail.",e);
            }

            IsReady = ret;
            return ret;
        }

		//セットアップ処理本体
        public bool Setup(string text, int version )
        {
            var ret = false;

			// With autoComment, a row whose first cell starts with '@' is skipped, and header row
			// 0 maps each non-empty column name to its index in columnDic, which SetupData
			// receives. Without autoComment, columnDic stays null and row 0 is parsed as a record.
			// An empty first cell makes top[0] throw, which the catch turns into a false result.
			int line = -1;
            try
            {
                CsvReader.mCommentTokens = DEFAULT_COMMENTS;
                string[,] csv = CsvReader.Analyze(text);
                // Rows are collected into a local table, so any failure leaves the previous table
                // and version in place.
                Dictionary<string, TData> dictionary = new Dictionary<string, TData>();

				IDictionary columnDic = null;

				int autoNumber = 0;

				line = DEFAULT_HEADER_LINE;
                for (; line < csv.GetLength(0); line++)
                {
					if( autoComment )
					{
						string top = csv[line, 0];
						if( top[0] == '@')
						{
							continue;
						}
						
						if( line == DEFAULT_HEADER_LINE)
						{
							columnDic = new Dictionary<string, int>();
							for (int i=0; i<csv.GetLength(1); i++) 
							{
								string key = csv[line, i];
								if( String.IsNullOrEmpty( key ))
								{
									continue;
								}
								// A repeated column name throws from Add and fails the whole
								// table.
								columnDic.Add(key, i);
							}
							continue;
						}
					}

					string idnt;
					TData data;
                    MakeData(csv, line, columnDic, out idnt, out data);

					// With no key member, keys are "0", "1", and so on, counting only record rows.
					// Example: header, "@note", A, B gives A the key "0" and B the key "1".
					// Otherwise each row needs a non-empty key and a non-null record.
					if( autoIdnt == null)
					{
						if (!(string.IsNullOrEmpty(idnt)))
						{
							throw new Exception("not empty idnt=[" + idnt + "]");
						}
						idnt = autoNumber.ToString();
						autoNumber ++;
					}else{
						if (string.IsNullOrEmpty(idnt))
						{
							throw new Exception("empty idnt");
						}
						
						if (data == null) 
						{
							throw new Exception("empty data");
						}
					}
					
                    // A repeated key fails the whole table instead of overwriting.
                    if (dictionary.ContainsKey(idnt))
                    {
						throw new Exception("exist idnt=[" + idnt + "] data=" + data + "");
                    }

                    dictionary.Add(idnt, data);
                }

                // 言語テーブルは GetBaseNamePlus の一時セットアップと同じロックで差し替える
                lock (typeof(TManager))
                {
                    Dictionary = dictionary;
                    MasterVersion = version;
                }

                AfterSetup();
                ret = true;
            }
			catch(Exception)
			{
			}

            if (ret && DataDefine.IsDumpAfterSetup)
			{
				DumpLog();

            }

            IsReady = ret;

            return ret;
        }

		/// <summary>
		/// Applies the same row and key rules as Setup but reports failure through the callback and
		/// ends the coroutine. It has no try block, so exceptions from CsvReader or MakeData leave
		/// the coroutine, and IsReady is not changed on failure.
		/// </summary>
		public IEnumerator SetupAsync(string text, int version, Action<bool> set_return_callback)
		{
			if(m_UseApiDownloadLocalData){
				LocalSetup();
				set_return_callback(true);
				yield break;
			}
			var ret = false;

			int line = -1;

			CsvReader.mCommentTokens = DEFAULT_COMMENTS;
			var csv = CsvReader.Analyze (text);
			Dictionary<string, TData> dictionary = new Dictionary<string, TData>();

			IDictionary columnDic = null;

			int autoNumber = 0;
			var sw = new Stopwatch();
			sw.Start ();

			line = DEFAULT_HEADER_LINE;
			for (; line < csv.GetLength(0); line++)
			{
				if( autoComment )
				{
					string top = csv[line, 0];
					if( top[0] == '@')
					{
						continue;
					}

					if( line == DEFAULT_HEADER_LINE)
					{
						columnDic = new Dictionary<string, int>();
						for (int i=0; i<csv.GetLength(1); i++) 
						{
							string key = csv[line, i];
							if( String.IsNullOrEmpty( key ))
							{
								continue;
							}
							columnDic.Add(key, i);
						}
						continue;
					}
				}

				string idnt;
				TData data;
				MakeData(csv, line, columnDic, out idnt, out data);

				if( autoIdnt == null)
				{
					if (!(string.IsNullOrEmpty(idnt)))
					{
						set_return_callback (false);
						yield break;
					}
					idnt = autoNumber.ToString();
					autoNumber ++;
				}else{
					if (string.IsNullOrEmpty(idnt))
					{
						set_return_callback (false);
						yield break;
					}

					if (data == null) 
					{
						set_return_callback (false);
						yield break;
					}
				}

				if (dictionary.ContainsKey(idnt))
				{
					set_return_callback (false);
					yield break;
				}

				dictionary.Add(idnt, data);

				// Gives up the frame once more than 20 ms of parsing has passed, then restarts the
				// timer.
				if (sw.ElapsedMilliseconds > 20) {
					yield return null;
					sw.Reset ();
					sw.Start ();
				}
			}

			Dictionary = dictionary;
			MasterVersion = version;

			AfterSetup();
			ret = true;

			if (ret && DataDefine.IsDumpAfterSetup)
			{
				DumpLog();
			}

			IsReady = ret;

			set_return_callback (true);
		}

		//セーブファイル削除
		public void DeleteFile()
		{
			// Uses the same name as Save and Load, and does nothing when the file is absent.
			var fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });
			var path = A_C.CacheFileHandler.GetPathForPersistentData () + fileName;
			if(System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}

		//セーブファイルが存在するかを返す
		public bool FileExists()
		{
			var fileName = A_C.CacheFileHandler.FormatFileName(DataDefine.SAVE_NAME, new object[] { GetBaseNamePlus(false) });
			var path = A_C.CacheFileHandler.GetPathForPersistentData () + fileName;
			return System.IO.File.Exists(path);
		}

		//テキストを、行、列情報からデータ生成に振り分ける処理
		protected virtual void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TData data)
        {
            var type = typeof(TData);
            // Passing true allows a non-public parameterless constructor, so TData does not need a
            // public one. SetupData then fills the record from this row.
            data = (TData)System.Activator.CreateInstance(type, true);
            data.SetupData(csv, line, columnDic);

			if (autoIdnt == null ) {
				idnt = null;
			} else {
				// This reads the property or field named by autoIdnt through reflection on the new record
				// and uses its string form as the key. Example: with the default name "id" and a
				// value of 12, the key is "12".
				idnt = type.InvokeMember (autoIdnt, System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.GetField, null, data, null).ToString ();
			}

        }

		//セットアップ完了後に呼ばれる処理
        public virtual void AfterSetup()
        {
        }

        public void DumpLog()
        {
			
            var dic = Dictionary;
            foreach (var pair in dic)
            {
				
            }
        }

        static public Dictionary<string, TData>.KeyCollection AllIdnt
        {
            get
            {
                // The key collection is a view of the dictionary current at this call. After Setup
                // swaps in a new dictionary, a collection kept from before still shows the old
                // keys.
                var dic = GetInstance().CheckDictionary;
                return dic.Keys;
            }
        }
        static public Dictionary<string, TData>.ValueCollection AllData
        {
			get
			{
				var dic = GetInstance().CheckDictionary;
				return dic.Values;
			}
        }

        /// <summary>
        /// Reloads when the table is missing or empty, whereas CheckDictionary reloads only when it
        /// is null.
        /// </summary>
        public Dictionary<string, TData>.ValueCollection FailSafeAllData
        {
            get
            {
                var dic = GetInstance().Dictionary;
                if (dic == null || dic.Count == 0)
                {
                    GetInstance().Load(-1);
                    dic = GetInstance().Dictionary;
                }
                return dic.Values;
            }
        }
		static public TData[] AllDataToArray
		{
			get
			{
				// Returns a copy, so later table swaps do not change the array.
				var dic = GetInstance().CheckDictionary;
				TData[] array = new TData[ dic.Values.Count ];
				dic.Values.CopyTo( array, 0 );
				return array;
			}
		}

		/// <summary>
		/// Never triggers a reload, and reads 0 for a released table.
		/// </summary>
		static public long Count
        {
            get
            {
                var dic = GetInstance().Dictionary;
                if (dic != null)
                {
                    return dic.Count;
                }
                return 0L;
            }
        }

		/// <summary>
		/// True only when the current table holds at least one entry; this never loads anything.
		/// </summary>
		static public bool IsSetup()
		{
			var dic = GetInstance().Dictionary;
			if (dic != null)
			{
				return dic.Count > 0;
			}
			return false;
		}

		static public bool ContainsId(string idnt)
		{
            Dictionary<string, TData> dic;
            // The cache reload happens only when save data exists; otherwise the dictionary is
            // read as it stands.
            if(SaveDataManager.Data != null)
                dic = GetInstance().CheckDictionary;
            else
                dic = GetInstance().Dictionary;
			return dic.ContainsKey( idnt );
		}

		static public TData Get(string idnt)
		{
			var dic = GetInstance().CheckDictionary;
			TData data;
			// A missing key leaves data at its default value, which is what is returned.
			dic.TryGetValue( idnt, out data );
			return data;
		}

		static public TData Get(int idnt)
		{
			// The int is formatted with ToString, so 12 looks up the key "12", matching keys built
			// from an "id" value.
			return Get( idnt.ToString() );
		}

		static public string GetDatabaseName() {
			return GetInstance().DatabaseName;
		}

		static public string GetSaveDataName() {
			return GetInstance().GetBaseNamePlus(false);
		}
		
		static public int GetMasterVersion() {
			return GetInstance().MasterVersion;
		}
		
		static public MasterVersion GetMasterVersionData() {
			// Pairs the database name with the current version in one value.
			MasterVersion m = new MasterVersion( GetDatabaseName(), GetMasterVersion() );
			return m;
		}
	}
}
