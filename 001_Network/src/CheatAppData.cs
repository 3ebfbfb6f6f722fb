/*
 * Keeps per-OS parameters for recognising known cheat apps and runs the platform check that
 * matches a check type. MakeStringList gathers the check_param of every row that passes IsOkOsType
 * and has the requested CheckType. CheckInstalledCheatApp hands that list to the CheatAppUtility
 * method chosen by the type. The parameterless overload runs only the Android package check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CheatAppData : DataBasisOsType
{
	public readonly int    id;         //ID.0
	public readonly CheatAppData.CheckType   cheat_type;     // チート判定種別.  1. IOSのURLスキーム判定, 2. IOSの実行中アプリ判定, 3. Androidのアプリ判定, 4. iOSのアプリディレクトリ判定, 5.非脱獄だけどチートする人のための通路
	//os_type は DataBasisOsType で定義済み.
	public readonly string check_param;

	private	CheatAppData(){}

	protected CheatAppData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// The numeric values match the cheat_type column of the table.
	/// </summary>
	public enum CheckType{
		None=0,
		IOS_URLScheme=1,
		IOS_AppProcess=2,
		Android_Bundle=3,
		IOS_AppDirectory=4,
		IOS_tsProtector=5
	}

}//CheatAppData

/// <summary>
/// マスタークラス
/// </summary>
public class CheatAppDataManager : DataBase.ManagerBase<CheatAppDataManager, CheatAppData>
{
	public CheatAppDataManager() : base("cheat_apps", 1, true, false, false){}

	public static string[] MakeStringList(CheatAppData.CheckType _cheat_type)
	{
		List<string> str_list = new List<string>();
		foreach( CheatAppData cheat_data in AllData ){
			if( cheat_data.IsOkOsType() && cheat_data.cheat_type == _cheat_type ){
				str_list.Add( cheat_data.check_param );
			}
		}
		return str_list.ToArray();
	}

	// チートアプリのインストール状況をチェックして返す
	public static bool CheckInstalledCheatApp( CheatAppData.CheckType _cheat_type )
	{
		bool is_install_cheat = false;

		// When no row matches, an empty array is still passed to the chosen check.
		string[] str_list = MakeStringList(_cheat_type);
		if( str_list != null ){
			// A type without a case, such as None, leaves the result false.
			switch( _cheat_type ){
			case CheatAppData.CheckType.IOS_URLScheme:
				is_install_cheat = CheatAppUtility.CheckUsableIOSURLScheme( str_list );
				break;
			case CheatAppData.CheckType.IOS_AppProcess:
				//実行中アプリの取得は iOS 9.0 より前のみ行う.
				int compare_version = 9;
				// Strips everything but digits and dots from SystemInfo.operatingSystem and reads
				// the digits before the first dot as the major version. For example, a string that
				// reduces to 8.4.1 gives 8, which is below 9, so the process check runs. If no
				// digit comes before a dot, the check is skipped and the result stays false.
				System.Text.RegularExpressions.Regex rep = new System.Text.RegularExpressions.Regex("[^0-9.]");
				string existVersionString = rep.Replace(SystemInfo.operatingSystem, string.Empty);
				string separateVersionString = ".";
				int versionIndex = existVersionString.IndexOf(separateVersionString);
				if(0 < versionIndex){
					string versionStr = existVersionString.Substring(0, versionIndex);
					int osVersion = int.Parse(versionStr);
					if(compare_version > osVersion){
						is_install_cheat = CheatAppUtility.CheckExistIOSAppProcess( str_list );
					}
				}
				break;
			case CheatAppData.CheckType.Android_Bundle:
				is_install_cheat = CheatAppUtility.CheckInstalledAndroidPackage( str_list );
				break;
			case CheatAppData.CheckType.IOS_AppDirectory:
				is_install_cheat = CheatAppUtility.CheckInstalledAppDirectoryPath( str_list );
				break;
			case CheatAppData.CheckType.IOS_tsProtector:
				is_install_cheat = CheatAppUtility.CheckInstallCheatAppFile( str_list );
				break;
			}
		}
		return is_install_cheat;
	}//CheckInstalledCheatApp

	// チートアプリが存在するかチェック用
	public static bool CheckInstalledCheatApp()
	{
		// Only Android packages are checked here. The iOS types run only through the typed
		// overload.
		if( CheckInstalledCheatApp( CheatAppData.CheckType.Android_Bundle ) ){
			return true;
		}
		return false;
	}

}//CheatAppDataManager
