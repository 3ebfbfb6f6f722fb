/*
 * Describes one downloadable asset bundle row and picks which of its per-language file names to
 * use. GetDownloadFileName asks GetLanguageFolderName for a folder string, then matches that
 * string against FOLDER_NAME_STR to choose a download_file_* column. The folder string comes from
 * LanguageData.asset_language_group unless the row is language-neutral. The static helpers map the
 * enums below to fixed file-name strings by position, so each enum's values must stay in the same
 * order as its array.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class AssetBundleData : DataBasis
{
	public readonly int id;
	public readonly string file_name;
	public readonly int appli_version;
	public readonly string download_file_common;
	public readonly string download_file_ja;
	public readonly string download_file_en;
	public readonly string download_file_zh_hk;
	public readonly string download_file_fr;
	public readonly string download_file_de;
	public readonly string download_file_it;
	public readonly string download_file_es;
	public readonly string download_file_pt;
	public readonly string download_file_zh_cn;

	/// <summary>
	/// Indexed by FOLDER_NAME, so the entry order must match that enum. These strings are what
	/// asset_language_group values are compared against.
	/// </summary>
	private static readonly string[] FOLDER_NAME_STR =
	{
		"common",
		"ja",
		"en",
		"zh_hk",
		"fr",
		"de",
		"it",
		"es",
		"pt",
		"zh_cn",
	};

	/// <summary>
	/// Indexed by MODEL_TYPE. AssetBundleDataManager.GetAssetModelName searches download file names
	/// for these strings.
	/// </summary>
	public static readonly string[] MODEL_TYPE_STR =
	{
		"tex_hair",
		"tex_faceall",
		"tex_skin",
		"model_body",
		"model_hair",
		"model_head",
	};

	private static readonly string[] ASSET_TYPE_STR =
	{
		"sound",
		"campaign",
		"loading_bg",
	};

	/// <summary>
	/// Indexed by SCOUT. Entries containing {0} are returned unformatted, as patterns like the
	/// banner{0} pattern that BannerTypesData passes to FileUtils.FormatFileName.
	/// </summary>
	private static readonly string[] SCOUT_ASSET_STR =
	{
		"language_scout",
		"gacha_background_image{0}",
		"scout_prefab{0}",
		"animator_scout",
		"panel_gacha{0}",
		"panel_scout",
	};

	private static readonly string[] LOGIN_BONUS_ASSET_STR =
	{
		"language_login",
		"campaign",
	};

	private static readonly string[] MINI_GAME_ASSET_STR =
	{
		"animator_freekick",
	};

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private AssetBundleData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected AssetBundleData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

	/// <summary>
	/// Only download_file_ja decides this. When it is null or empty, the whole row counts as
	/// common, whatever the other language columns hold.
	/// </summary>
	public bool IsCommonLanguage()
	{
		if (string.IsNullOrEmpty(download_file_ja))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the common folder string for a common row, or when LanguageDataManager has no entry
	/// for the language. Otherwise returns that language's asset_language_group.
	/// </summary>
	public string GetLanguageFolderName(Language _language)
	{
		string name = FOLDER_NAME_STR[(int)FOLDER_NAME.COMMON];
		if(!IsCommonLanguage())
		{
			LanguageData languageData = LanguageDataManager.Get((int)_language);
			if(languageData != null)
			{
				name = languageData.asset_language_group;
			}
		}
		return name;
	}

	/// <summary>
	/// With _force_common, the common file is returned directly. Otherwise a folder string that
	/// matches no FOLDER_NAME_STR entry also falls back to download_file_common. For example, a
	/// language whose group is fr gets download_file_fr.
	/// </summary>
	public string GetDownloadFileName(Language _language, bool _force_common = false)
	{
		string folderName = GetLanguageFolderName(_language);
		string fileName = this.download_file_common;
		
		if (_force_common)
		{
			return fileName;
		}
		
		if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.COMMON])
		{
			fileName = this.download_file_common;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.JA])
		{
			fileName = this.download_file_ja;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.EN])
		{
			fileName = this.download_file_en;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.ZH_HK])
		{
			fileName = this.download_file_zh_hk;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.FR])
		{
			fileName = this.download_file_fr;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.DE])
		{
			fileName = this.download_file_de;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.IT])
		{
			fileName = this.download_file_it;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.ES])
		{
			fileName = this.download_file_es;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.PT])
		{
			fileName = this.download_file_pt;
		}
		else if (folderName == FOLDER_NAME_STR[(int)FOLDER_NAME.ZH_CN])
		{
			fileName = this.download_file_zh_cn;
		}
		return fileName;
	}

	/// <summary>
	/// Each of these helpers indexes its array with the enum value, so a value outside the array
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static string GetAssetFileName(ASSET_TYPE type)
	{
		return ASSET_TYPE_STR[(int)type];
	}

	public static string GetScoutAssetFileName(SCOUT type)
	{
		return SCOUT_ASSET_STR[(int)type];
	}

	public static string GetLoginBonusAssetFileName(LOGIN_BONUS type)
	{
		return LOGIN_BONUS_ASSET_STR[(int)type];
	}

	public static string GetMiniGameAssetFileName(MINI_GAME type)
	{
		return MINI_GAME_ASSET_STR[(int)type];
	}

	//モデルアセット系
	public enum MODEL_TYPE
	{
		HAIR_TEXTURE=0,
		FACEALL_TEXTURE=1,
		SKIN_TEXTURE=2,
		BODY_MODEL=3,
		HAIR_MODEL=4,
		HEAD_MODEL=5,
		/// <summary>
		/// Equals the number of entries in MODEL_TYPE_STR and does not name one of them.
		/// </summary>
		MAX=6,
	}

	public enum ASSET_TYPE
	{
		SOUND = 0,
		CAMPAIGN = 1,
		LOADING_BG = 2,
	}
	
	public enum SCOUT
	{
		LANGUAGE = 0,
		BACK_GROUND = 1,
		PREFAB = 2,
		ANIMATOR = 3,
		PANEL = 4,
		HISTORY_PANEL= 5,
	}

	public enum LOGIN_BONUS
	{
		LANGUAGE = 0,
		CAMPAIGN = 1,
	}

	public enum MINI_GAME
	{
		ANIMATOR_FREEKICK = 0,
	}

	public enum FOLDER_NAME
	{
		COMMON = 0,
		JA,
		EN,
		ZH_HK,
		FR,
		DE,
		IT,
		ES,
		PT,
		ZH_CN,
	}
}
