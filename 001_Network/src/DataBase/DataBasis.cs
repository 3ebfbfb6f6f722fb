/*
 * Provides the base for master data rows. Serialization goes through SerializeHelper, and ToString
 * goes through Utility. The static SetupData fills any object's instance fields from one CSV row
 * by reflection and then runs AfterSetup on the object. It matches each field by name to a column
 * index and converts the cell to the field's type. The subclasses add per-row filters on client
 * type, region group, or both. Region checks read the current region from SaveDataManager.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using DataBase;

namespace DataBase
{
	[Serializable]
	public abstract class DataBasis : IDataAfterSetup, ISerializable
	{
		// コンストラクタ
		public DataBasis()
		{
		}

		// デシリアライズ用（フィールドは派生クラスが SerializeHelper.Constructor で戻す）
		protected DataBasis(SerializationInfo info, StreamingContext context)
		{
		}

		// シリアライズ
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing the fields out is delegated to SerializeHelper, the counterpart of the
			// SerializeHelper.Constructor call in each derived deserialization constructor.
			SerializeHelper.GetObjectData(this, info, context);
		}

		/// <summary>データを文字列変換</summary>
		public override string ToString()
		{
			return Utility.ObjectToString(this);
		}

		/// <summary>導出用</summary>
		public virtual void AfterSetup()
		{
		}

		public static ClientType GetOsType()
		{
			// As shown, this always reports ANDROID whatever the device, so client type checks
			// compare against ANDROID.
			ClientType client_ret_type = ClientType.ANDROID;
			return client_ret_type;
		}

		public int GetRegion(){
			return SaveDataManager.Data.region_id;
		}

		public RegionGroupData[] GetRegionGroup(){
			// The groups come from the region saved in SaveDataManager, not from this row.
			return RegionGroupDataManager.GetFromRegionId(SaveDataManager.Data.region_id);
		}

		/// <summary>
		/// フィールドに値をセット
		/// </summary>
		/// <param name="csv">データ元</param>
		/// <param name="line">行</param>
		/// <param name="columnDic">カラム名とインデックスの辞書</param>
		public void SetupData(string[,] csv, int line, IDictionary columnDic)
		{
			SetupData(this, csv, line, columnDic);
		}
		/// <summary>
		/// Every field without [NonSerialized] must have a matching column name, and a missing one
		/// throws. An empty cell is skipped, so that field keeps its current value. For example,
		/// the cell "12" in an int field's column becomes 12 through Convert.ChangeType. Enum
		/// fields are converted with Convert.ToInt32 instead.
		/// </summary>
		public static void SetupData(object obj, string[,] csv, int line, IDictionary columnDic)
		{
			if(obj == null) throw new Exception("obj is null");

			Type type = obj.GetType();

			BindingFlags bgFlag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo[] fields = type.GetFields(bgFlag);

			// This check comes after the field lookup but before the loop, so a null dictionary
			// throws before any field is set.
			if(columnDic == null) throw new Exception("columnDic is null");

			foreach(FieldInfo f in fields)
			{
				var fType = f.FieldType;
				var fName = f.Name;
				
				// 非シリアライズ属性付き不要
				if(f.IsDefined(typeof(NonSerializedAttribute), false)) continue;

				// 見つからなければ例外
				if(!columnDic.Contains(fName))throw new Exception("not found column-name=[" + fName + "] in " + type.Name);

				// セット
				var columnIndex = (int)columnDic[fName];
				var data = csv[line, columnIndex];
				if(!string.IsNullOrEmpty(data))
				{
					try{
						object dataValue;
						if(fType.IsEnum)
						{
							dataValue =  Convert.ToInt32(data);
						}else{
							dataValue = Convert.ChangeType(data, fType);
						}

						f.SetValue(obj, dataValue);
					}catch(Exception e)
					{
						// Any conversion failure is rethrown with the cell text, the field type
						// and the column name, so that a bad master cell can be located.
						throw new Exception("fail set source=[" + data + "] fieldType=" 
							+ fType + " column-name=[" + fName + "] in " + type.Name + " e=" + e.ToString());
					}
				}
			}

			// AfterSetup runs only after every field has been set, so derived rows can compute
			// values from the loaded columns.
			if(typeof(IDataAfterSetup).IsAssignableFrom(type))
			{
				((IDataAfterSetup)obj).AfterSetup();
			}
		}
	}
}

/// <summary>クライアント属性フィルタを付けるデータはこれを継承</summary>
[Serializable]
public class DataBasisOsType : DataBasis
{
	public readonly ClientType client_type;

	public bool IsOkOsType()
	{
		// A row passes when it is marked ALL or when it matches the value GetOsType returns.
		return client_type == ClientType.ALL || client_type == GetOsType();
	}
}

/// <summary>リージョングループ属性フィルタを付けるデータはこれを継承</summary>
[Serializable]
public class DataBasisRegionGroup : DataBasis
{
	public readonly int region_group;

	public bool IsOkRegionGroup()
	{
		// A group of 0 matches every region. Any other value passes only if one of the current
		// region's groups equals it, and a null group list fails.
		if(region_group == 0){
			return true;
		}else{
			var retArr = this.GetRegionGroup();
			if(retArr != null){
				foreach(RegionGroupData data in retArr){
					if(region_group == data.region_group){
						return true;
					}
				}
			}
		}
		return false;
	}
}

[Serializable]
public class DataBasisOsTypeRegionGroup : DataBasisRegionGroup
{
	public readonly ClientType client_type;

	public bool IsOkOsType()
	{
		return client_type == ClientType.ALL || client_type == GetOsType();
	}

	public bool IsOkOsRegionGroup()
	{
		// Both the region group check and the client type check must pass.
		if(this.IsOkRegionGroup() && this.IsOkOsType()){
			return true;
		}
		return false;
	}
}
