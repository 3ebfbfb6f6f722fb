using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

[Serializable]
public class UseAgreementData : DataBase.BaseData
{
	public UseAgreementData()
	{
	}

	new static public UseAgreementData GetEntity(int line, string[] colArray)
	{
		UseAgreementData entity = new UseAgreementData();
		if(!entity.Deserialize(line, colArray))
			return null;
		return entity;
	}

	new private bool Deserialize(int line, string[] colArray)
	{
		int col = 0;
		uint pass_header_ver = 0;// パスヘッダ更新バージョン
		if(!uint.TryParse(colArray[col++], out pass_header_ver))
			return false;
		this.pass_header_ver = pass_header_ver;
		uint pass_write_ver = 0;// パス更新バージョン
		if(!uint.TryParse(colArray[col++], out pass_write_ver))
			return false;
		this.pass_write_ver = pass_write_ver;
		int sort_no = 0;// 表示順
		if(!int.TryParse(colArray[col++], out sort_no))
			return false;
		this.sort_no = sort_no;
		base.row_count = line;
		//==================================================================
		//追加　単独ですべて取得できるものではないのでここにしか記載しない
		if(row_count > UseAgreementDataManager.row_count_max)
		{
			UseAgreementDataManager.row_count_max = row_count;
		}
		//==================================================================
		return true;
	}

	/// <summary> パスヘッダ更新バージョン </summary>
	public uint pass_header_ver;
	/// <summary> パス更新バージョン </summary>
	public uint pass_write_ver;
	/// <summary> 表示順 </summary>
	public int sort_no;
};
