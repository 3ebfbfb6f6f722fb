/*
 * Keeps one SaveData alive across scenes and stores it as one JSON string under one PlayerPrefs
 * key. The first GetInstance creates a GameObject whose Awake registers the instance, makes it
 * survive scene loads and loads saved data, falling back to InitialSetup defaults. A second
 * instance destroys itself. Every static helper goes through Data and so may create the manager.
 * SetCampaignDisplayed and RemoveCampaignOutOfPeriod write to PlayerPrefs themselves; the other
 * setters change memory only until Save is called.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// セーブデータ管理
/// SaveData を JSON にして PlayerPrefs に保存し、次の起動で読み戻す。
/// 最初に使われた時にインスタンスを作り、保存されたデータを読む（無ければ初期値）。
/// </summary>
public class SaveDataManager : MonoBehaviour
{
	private static readonly string SAVE_KEY = "SaveData";

	private static SaveDataManager m_instance = null;
	private SaveData m_data = null;

	public static SaveDataManager mInstance { get { return GetInstance(); } }
	public static bool IsExistInstance { get { return m_instance != null; } }

	/// <summary>現在のセーブデータ</summary>
	public static SaveData Data { get { return GetInstance().m_data; } set { GetInstance().m_data = value; } }

	/// <summary>
	/// AddComponent runs Awake before it returns, so m_instance is already set when it is returned
	/// below.
	/// </summary>
	public static SaveDataManager GetInstance()
	{
		if (m_instance == null)
		{
			GameObject obj = new GameObject("SaveDataManager");
			obj.AddComponent<SaveDataManager>();
		}
		return m_instance;
	}

	public void Awake()
	{
		if (m_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		m_instance = this;
		DontDestroyOnLoad(gameObject);
		// m_instance is assigned first, so the GetInstance inside Load returns this object instead
		// of creating another one.
		if (!Load())
		{
			m_data = new SaveData().InitialSetup();
		}
	}

	public void OnDestroy()
	{
		// Only the registered instance clears the field, so a duplicate destroyed in Awake leaves
		// the live manager in place.
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	/// <summary>保存。セーブデータが無ければ何もしない</summary>
	public static bool Save()
	{
		SaveData data = Data;
		if (data == null)
		{
			return false;
		}
		// The whole object is written every time, and PlayerPrefs.Save flushes it to storage right
		// away.
		PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(data));
		PlayerPrefs.Save();
		return true;
	}

	/// <summary>読み込み。保存されていない・読めない時は false で、Data はそのまま</summary>
	public static bool Load()
	{
		SaveDataManager manager = GetInstance();
		string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			return false;
		}
		try
		{
			SaveData data = JsonConvert.DeserializeObject<SaveData>(json);
			if (data == null)
			{
				return false;
			}
			// Old saves can lack newer collections, and they must be filled before any helper here
			// indexes them.
			data.CheckMemberInstance();
			manager.m_data = data;
			return true;
		}
		catch (Exception)
		{
			// On unreadable JSON, Awake falls back to defaults, and the next Save overwrites the
			// stored string.
			return false;
		}
	}

	public int EncVersionAll { get { return Data.m_EncVersionAll; } set { Data.m_EncVersionAll = value; } }

	/// <summary>保存済みのマスターバージョン（無ければ 0）</summary>
	public int GetMasterVersion(string database_name)
	{
		int version;
		return Data.m_MasterVersions.TryGetValue(database_name, out version) ? version : 0;
	}

	public void SetMasterVersion(string database_name, int version)
	{
		// Locks the dictionary object itself, so any other writer has to lock the same object to
		// be excluded.
		lock (Data.m_MasterVersions)
		{
			Data.m_MasterVersions[database_name] = version;
		}
	}

	public void SetCareerClearInfo(int area_id, bool is_clear, bool is_event)
	{
		// Overwrites any earlier value for the area.
		Data.m_CareerClearList[area_id] = is_clear;
	}

	public static List<SaveData.CareerNewLeague> CareerNewLeagueList
	{
		get { return Data.m_CareerNewLeagueList; }
	}

	// アセットバンドル毎のダウンロード済みバージョン
	public static void UpdateBundleVersion(int id, int version)
	{
		// Example: ids [5,8] with versions [2,3]. Calling (8,4) gives versions [2,4]; calling
		// (9,1) appends 9 and 1 to the two lists.
		int index = Data.m_AssetBundleIds.IndexOf(id);
		if (index < 0)
		{
			Data.m_AssetBundleIds.Add(id);
			Data.m_AssetBundleVersions.Add(version);
		}
		else
		{
			Data.m_AssetBundleVersions[index] = version;
		}
	}

	/// <summary>ダウンロードしていないアセットバンドルは 0</summary>
	public static int GetBundleVersion(int id)
	{
		int index = Data.m_AssetBundleIds.IndexOf(id);
		return index < 0 ? 0 : Data.m_AssetBundleVersions[index];
	}

	public static int GetAssetBundleNum() { return Data.m_AssetBundleIds.Count; }
	/// <summary>
	/// pos is not checked, so a value outside 0..GetAssetBundleNum()-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static int GetAssetBundleId(int pos) { return Data.m_AssetBundleIds[pos]; }
	public static int GetAssetBundleVersion(int pos) { return Data.m_AssetBundleVersions[pos]; }

	/// <summary>"[1,2,3]" の形式</summary>
	public static string GetAssetbundleId() { return "[" + string.Join(",", Data.m_AssetBundleIds) + "]"; }
	/// <summary>
	/// An empty list gives "[]", and entries are in the same order as GetAssetbundleId.
	/// </summary>
	public static string GetAssetbundleVersion() { return "[" + string.Join(",", Data.m_AssetBundleVersions) + "]"; }

	// 表示済みキャンペーン
	public static void SetCampaignDisplayed(int campaign_id)
	{
		// Saves only when the id is new, so repeated calls do not write again.
		if (!Data.m_DisplayedCampaignIds.Contains(campaign_id))
		{
			Data.m_DisplayedCampaignIds.Add(campaign_id);
			Save();
		}
	}

	public static bool IsCampaignDisplayed(int campaign_id)
	{
		return Data.m_DisplayedCampaignIds.Contains(campaign_id);
	}

	/// <summary>マスターに無くなった・期間の終わったキャンペーンを表示済みから外す</summary>
	public static void RemoveCampaignOutOfPeriod()
	{
		DateTime now = GameStateManager.GetCurrentTime();
		Data.m_DisplayedCampaignIds.RemoveAll(id =>
		{
			CampaignSchedulesData data = CampaignSchedulesDataManager.Get(id);
			DateTime end;
			// The id is dropped when the master row is gone, or when end_at parses to a time
			// before now. An end_at that fails to parse keeps the id.
			return data == null || (DateTime.TryParse(data.end_at, out end) && end < now);
		});
		// Writes even when nothing was removed.
		Save();
	}
}
