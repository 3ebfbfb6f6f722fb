/*
 * Converts between objects and dictionary-based JSON by reflecting over instance fields, public
 * and non-public, and using field names as keys. Only types marked JsonSerializableAttribute are
 * handled, and fields marked JsonNonSerializedAttribute are skipped in both directions. Enums
 * travel as their underlying number, one-dimensional arrays and generic lists as lists, and
 * primitives and strings as they are; any other field type recurses as a nested attributed object.
 * Reading uses JsonUtility.GetData for typed lookups and calls AfterSetup once all fields are set.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// ジャソン化が可能かどうかを示すための属性。
///
/// Example:
///		[JsonSerializable]
///		public class ClassName {
///			public string str;
///			[JsonNonSerialized]
///			public int i;
///			public TYPE_NAME _enum = TYPE_NAME.TYPE_NAME_READY;
///		}
///		
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct,
                AllowMultiple = false, Inherited = false)]
public class JsonSerializableAttribute : Attribute {
    public JsonSerializableAttribute() {
    }
}

/// <summary>
/// ジャソン化の対象外であることを示すための属性。
///
/// Example:
///		[JsonSerializable]
///		public class ClassName {
///			public string str;
///			[JsonNonSerialized]
///			public int i;
///			public TYPE_NAME _enum = TYPE_NAME.TYPE_NAME_READY;
///		}
///		
/// </summary>
[AttributeUsage(AttributeTargets.Field,
                AllowMultiple = false, Inherited = false)]
public class JsonNonSerializedAttribute : Attribute {
    public JsonNonSerializedAttribute() {
    }
}

public static class JsonHelper {
	//*************************************************************************
	
	/// <summary>
	/// ジャソンオブジェクトからオブジェクトを生成する。
	/// 
	/// ジャソン化出来るのは、JsonSerializable属性されているクラスのみ。
	/// また、暗黙の型として、Primitive型と文字列と列挙型が利用出来ます。
	/// 属性付きクラスとIList型は再帰的に扱われます。
	/// 
	/// ※ JsonToObject時には、デフォルトコンストラクタが呼ばれます。
	/// 非serialize属性はスキップされます。
	/// 
	/// ※ キー文字列とメンバ変数の名前を等しくしてます。
	/// 
	///
	/// Example:
	///		[JsonSerializable]
	///		public class ClassNameA {
	///			public string str;
	///			[JsonNonSerialized]
	///			public int i;
	///			public EnumI _enum = TYPE_NAME.TYPE_NAME_READY;
	///			public classA array[] = new classA[]
	///			{
	///			new classB(),
	///			new classB(),
	///			new classB(),
	///			};
	///			public  List<classB> list = new List<classB>();
	///			public classB class = new classB();
	///		}
	/// </summary>
	static public object JsonToObject( Type t, IDictionary json, string key = null ) {
		if( t == null ) {
			throw new Exception( "JsonToObject: type=null" );
		}
		// The check passes false for inherit, and the attribute is declared Inherited=false, so a
		// subclass needs its own attribute.
		if( t.IsDefined( typeof(JsonSerializableAttribute), false ) == false ) {
			throw new Exception( "JsonToObject: not JsonSerializable type=" + t );
		}
		
		// With a key, json is replaced by the dictionary stored under that key, so the fields are
		// read one level down; nested object fields are resolved this way.
		if( key != null && JsonUtility.GetData( json, key, out json ) == false ) {
			throw new Exception( "JsonToObject: not found key=" + key );
		}
		
		// A JSON null, whether passed in or found under the key, gives null for a class but cannot
		// become a struct.
		if( json == null ) {
			if( t.IsValueType == true) {
				throw new Exception( "JsonToObject: value-type json is null" );
			}
			return null;
		}


		// オブジェクト生成
		object obj = Activator.CreateInstance( t, true );

		// フィールド
		{
			// The instance above comes from a parameterless constructor, which may be non-public.
			// Every field not marked JsonNonSerialized is overwritten below, so only skipped
			// fields keep their initial values.
			FieldInfo[] fis = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			foreach( var fi in fis )
			{
				Type field_type = fi.FieldType;
				string field_name = fi.Name;
				string full_name = t + "." + field_name;
				
				// serialize対象外
				if( fi.IsDefined( typeof(JsonNonSerializedAttribute), false ) ) {
					continue;
				}
				
				Type type;
				// For a Nullable field, the underlying type picks the branch below; for example,
				// int? is handled as int.
				if( field_type.IsNullable() ) {
					type = Nullable.GetUnderlyingType(field_type);
				} else {
					type = field_type;
				}
				
				object val;
				
				if( type.IsEnum )
				{
					Type underlying_type = Enum.GetUnderlyingType( type );	// 列挙子の元になっている基本となる型を取得
					// The value is read as the enum's underlying type, for example an int for a
					// default enum.
					if( JsonUtility.GetData( underlying_type, json, field_name, out val ) == false )
					{
						throw new Exception( "JsonToObject: fail get data name=" + full_name + " type=" + field_type );
					}
				}
				else if( typeof(IList).IsAssignableFrom(type) == true ) {
					bool is_array = type.IsArray;
					if( is_array == true && type.GetArrayRank() != 1 ) {
						throw new Exception( "JsonToObject: not supported array rank=" + type.GetArrayRank() + " name=" + full_name + " type=" + field_type );
					}
					
					IList json_array;
					if( JsonUtility.GetData( json, field_name, out json_array ) == false )
					{
						throw new Exception( "JsonToObject: fail get data name=" + full_name + " type=" + field_type );
					}
					if( json_array == null )
					{
						val = null;
					}
					else
					{
						var cons = type.GetConstructors();
						// Arrays are created with the JSON length and filled by index, while lists
						// are created empty and appended to.
						var iList = (IList)(cons[0].Invoke( is_array ? new object[]{ json_array.Count } : null ));

						Type val_type;
						if( is_array )
						{
							val_type = type.GetElementType();	//配列から型を取得
						}
						else
						{
							val_type = type.GetGenericArguments()[0];	//List<hogeType>から型情報を取得
						}
						int arrndex = 0;
						for( int i = 0; i < json_array.Count; i++ ) {
							object json_array_item = json_array[i];
							
							object ret;
							// Elements that are neither primitive nor string must be dictionaries
							// of an attributed type and are built recursively. Primitives and
							// strings are converted instead; for example, a long 5 becomes an int
							// 5 in an int[].
							if( val_type.IsPrimitive == false
							 && val_type != typeof(string)
							)
							{
								ret = JsonToObject( val_type, (IDictionary)json_array_item );
							}
							else
							{
								ret = Convert.ChangeType(json_array_item, val_type);
							}
							
							if( is_array )
							{
								iList[ arrndex ] = ret;
							}
							else
							{
								iList.Add( ret );
							}
							arrndex++;
						}
						
						val = iList;
					}
				}
				else if( type.IsPrimitive == false
					  && type != typeof(string)
				)
				{
					// Any other non-primitive, non-string field is read as a nested object from
					// the dictionary under the field's name, and a missing key throws.
					val = JsonToObject( type, json, field_name );
				}
				else if( JsonUtility.GetData( field_type, json, field_name, out val ) == false )
				{
					// 互換性の為、一時的
					bool is_compatible = t.Equals( typeof(OwnedFootballerData) ) && "other_user_footballer_name".Equals( field_name ) ||
						t.Equals( typeof(Rating) ) && "footballer_name".Equals( field_name );
					// The declared type, Nullable included, was passed to GetData, so a JSON null
					// is accepted for an int? field. For the two type and field pairs above, a
					// missing or mismatched value is tolerated, and the field gets GetData's
					// fallback from SerializeHelper.NullValue, for example "" for a string field.
					if( is_compatible == false ) {
						throw new Exception( "JsonToObject: fail get data name=" + full_name + " type=" + field_type );
					}
				}
				fi.SetValue ( obj, val);
			}
		}
		// AfterSetup runs only after every field is assigned, so it can derive values from them.
		if( typeof(IDataAfterSetup).IsAssignableFrom(t) ) {
			((IDataAfterSetup)obj).AfterSetup();
		}

		return obj;
	}
	
	/// <summary>
	/// ジャソンオブジェクトに変換する.
	/// </summary>
	static public IDictionary ObjectToJson( object obj, IDictionary json = null ) {
		if( obj == null ) {
			return null;
		}
		
		Type t = obj.GetType();
		
		// ジャソン化許可されてるかチェック
		if( t.IsDefined( typeof(JsonSerializableAttribute), false ) == false ) {
			throw new Exception( "ObjectToJson: not JsonSerializable type=" + t );
		}
		
		// Passing an existing dictionary merges the fields into it, and the Add calls below fail
		// when a field name is already a key there.
		if( json == null ) {
			json = new Dictionary<string,object>();
		}
		
		// フィールド
		FieldInfo[] fis = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
		foreach( var fi in fis )
		{
			Type field_type = fi.FieldType;
			string field_name = fi.Name;
			string full_name = t + "." + field_name;
			
			// serialize対象外
			if( fi.IsDefined( typeof(JsonNonSerializedAttribute), false ) ) {
				continue;
			}
			
			object val = fi.GetValue( obj );//valの初期値を取得する
			Type type;
			if( field_type.IsNullable() ){
				type = Nullable.GetUnderlyingType(field_type);
			}else{
				type = field_type;
			}
			// The runtime type must equal the declared type exactly. A List<int> held in an IList
			// field, or a subclass instance in a base-class field, therefore throws here.
			if( val != null && type != val.GetType() ) {
				throw new Exception( "ObjectToJson: not macth type. name=" + full_name + " fieldType=" + field_type + " valueType=" + val.GetType() );
			}
			
			// 値の分析
			if( type.IsEnum )
			{
				Type underlying_type = Enum.GetUnderlyingType( type );	// 列挙子の元になっている基本となる型を取得
				// Enums are written as their underlying number, which is how JsonToObject reads
				// them back.
				val = Convert.ChangeType(val, underlying_type);

				json.Add( field_name, val );
			}
			else if( typeof(IList).IsAssignableFrom(type) == true ) {
				bool is_array = type.IsArray;
				if( is_array == true && type.GetArrayRank() != 1 ) {
					throw new Exception( "ObjectToJson: not supported array rank=" + type.GetArrayRank() + " name=" + full_name + " type=" + field_type );
				}
				
				if( val == null )
				{
					json.Add( field_name, null );
				}
				else
				{
					IList val_list = (IList)val;
					// Arrays and lists both come out as List<object>. Non-primitive items become
					// nested dictionaries, and a null item becomes a null entry.
					IList json_array = new List<object>();
					Type val_type;
					if( is_array )
					{
						val_type = type.GetElementType();	//配列から型を取得
					}
					else
					{
						val_type = type.GetGenericArguments()[0];	//List<hogeType>から型情報を取得
					}
					for( int i = 0; i < val_list.Count; i++ ) {
						object val_list_item = val_list[i];

						if( val_type.IsPrimitive == false
						 && val_type != typeof(string)
						)
						{
							IDictionary tmp = ObjectToJson( val_list_item );
							json_array.Add( tmp );
						}
						else
						{
							json_array.Add( val_list_item );
						}
					}
					json.Add( field_name, json_array );
				}
			}
			else if( type.IsPrimitive == false
				  && type != typeof(string)
			)
			{
				// A null nested object is written as a JSON null, which JsonToObject reads back as
				// null for a class.
				IDictionary ret = ObjectToJson( val, null );
				json.Add( field_name, ret );
			}
			else
			{
				json.Add( field_name, val );
			}
		}
		return json;
	}
	//*************************************************************************
	// throw Exceptionしないイメージ機能
	public static bool TryJsonToObject<T>( out T result, IDictionary json, string key = null ) {
		bool ret = false;
		var type = typeof(T);
		// This preset leaves a defined value when conversion fails: the default for a struct and
		// null for a class.
		result = (T)SerializeHelper.NullValue( type );
		try {
			result = (T)JsonToObject( type, json, key );
			// This is set only when the conversion returned. Every exception is swallowed, so
			// false is the only sign of failure.
			ret = true;
		}catch( Exception ) {
		}
		return ret;
	}
	public static bool TryObjectToJson( out IDictionary result, object obj, IDictionary json = null ) {
		bool ret = false;
		result = null;
		try {
			result = ObjectToJson( obj, json );
			ret = true;
		}catch( Exception ) {
		}
		return ret;
	}
	
	//*************************************************************************
	// エイリアス
	static public bool FromJson<T>( this IDictionary json, out T result, string key = null ) {
		return TryJsonToObject( out result, json, key );
	}
	
	/// <summary>
	/// Unlike FromJson, this alias calls the throwing ObjectToJson rather than the Try form.
	/// </summary>
	static public IDictionary ToJson( this object obj, IDictionary json = null ) {
		return ObjectToJson( obj, json );
	}
}
