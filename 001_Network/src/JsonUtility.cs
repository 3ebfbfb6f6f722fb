/*
 * Reads values out of parsed JSON dictionaries. The three get*Value helpers deserialize a whole
 * JSON string with MiniJSON for a single key. GetData, which JsonHelper uses, fetches a key from
 * an already-parsed IDictionary and converts it to a requested type, returning false with a
 * fallback value instead of throwing. IsKeyData and DumpLog check and walk such dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class JsonUtility
{
	public	JsonUtility()
	{

	}

	//*************************************************************************
	static public int getIntValue( string strJsonString, string strKey )
	{
		Dictionary<string, object> table = MiniJSON.Json.Deserialize( strJsonString ) as Dictionary<string, object>;
		object tmp = null;
		table.TryGetValue( strKey, out tmp );
		// The value goes through ToString and int.Parse, so a stored long or a numeric string both
		// work; a missing key leaves tmp null, and the call throws.
		return int.Parse( tmp.ToString() );
	}
	
	static public long getLongValue( string strJsonString, string strKey )
	{
		Dictionary<string, object> table = MiniJSON.Json.Deserialize( strJsonString ) as Dictionary<string, object>;
		long value;
	
		// The unboxing cast needs a boxed long exactly, and any other boxed numeric type throws
		// InvalidCastException.
		value = (long)table[ strKey ];
		return value;
	}
	
	static public string getStringValue( string strJsonString, string strKey )
	{
		Dictionary<string, object> table = MiniJSON.Json.Deserialize( strJsonString ) as Dictionary<string, object>;
		string value;
		value = (string)table[ strKey ];
		return value;
	}

	//*************************************************************************
	// データ取得
	// 戻り値：true=有効 false=無効
	static public bool GetData( Type t, IDictionary data, object key, out object ret ) {
		bool success = false;
		// This fallback is what ret holds on every false return, for example 0 for int and "" for
		// string.
		object escape = SerializeHelper.NullValue( t );
		ret = escape;
		
		if( data != null ) {
			try {
				// 対象データが存在するかのチェック。
				if( data.Contains(key) == true ) {
					// 欲しいデータの型
					Type need_type;
					if( t.IsNullable() ) {
						need_type = Nullable.GetUnderlyingType(t);
					}
					else {
						need_type = t;
					}

					object val = data[key];

					if( val == null ) {
						// A JSON null is accepted for classes and Nullable types and becomes 0 for
						// plain int; any other non-nullable struct, such as bool or long, fails.
						if( t.IsValueType == true && t.IsNullable() == false ) {
							// int型とかだった場合は、下のConvertにて再変換されて消えてしまうので、
							// 逃げデータを入れて、逃げるのです。
							if( t == typeof(int) ) {
								ret = 0;
								success = true;
							}
							else {
								SetJsonErrorText( "value is null. needType=" + t + " key=[" + key + "]" );
							}
						} else {
							ret = val;
							success = true;
						}
					} else {
						// json側から見た型
						Type data_type = val.GetType();
						
						// プリミティブキャスト出来る型はキャスト。
						if( need_type.IsPrimitive == true
						 && data_type.IsPrimitive == true ) {
							// Primitive pairs convert with Convert.ChangeType. A long 3 becomes an
							// int 3 and a double 2.5 becomes an int 2 (rounded to even), while an
							// out-of-range value such as a long 5000000000 for int throws and is
							// caught below as a failure.
							ret = Convert.ChangeType(val, need_type);
							success = true;
							
						} else {
							// 型のチェック
							if( need_type.IsAssignableFrom( data_type ) == false ) {
								// Non-primitive targets need the stored value to be assignable, so
								// a JSON string cannot fill a long field and a number cannot fill
								// a string field.
								SetJsonErrorText("not match type. needType=" + t + " valueType=" + data_type + " key=[" + key + "]");
							} else {
								ret = val;
								success = true;
							}
						}
					}
				} else {
					SetJsonErrorText("not found key=[" + key + "]");
				}
			} catch( Exception e ) {
				ret = escape;
				SetJsonErrorText("fail type=" + t + " key=[" + key + "] e=" + e );
			}
		}
		
		return success;
	}
	// 戻り値：true=有効 false=無効
	static public bool GetData<T>( IDictionary data, object key, out T ret ) {
		object tmp;
		bool success = GetData( typeof(T), data, key, out tmp );
		// On a false return the fallback from NullValue(typeof(T)) already fits T, so the cast
		// holds.
		ret = (T)tmp;
		return success;
	}
	
	// ログダンプ
	static public void DumpLog( ICollection data, string left="" ) {
		bool is_empty = string.IsNullOrEmpty(left);
		
		if( data == null ) {
			return;
		}
		
		string text;
		if( data is IDictionary ) {
			foreach( DictionaryEntry entry in (IDictionary)data ) {
				text = left + "  key[" + entry.Key + "] = [" + entry.Value + "] ";
				if( entry.Value != null ) {
					text += entry.Value.GetType();
				} else {
					text += "null";
				}
				// Nested dictionaries and lists are both ICollection, so they are walked
				// recursively with four more spaces of indent.
				if( entry.Value is ICollection ) {
					string dump_left = left + "    ";
					DumpLog( (entry.Value as ICollection), dump_left );
				}
			}
		} else {
			int index = 0;
			foreach( object val in data ) {
				text = left + "  " + index + " = [" + val + "] ";
				if( val != null ) {
					text += val.GetType() ;
				} else {
					text += "null";
				}
				if( val is ICollection ) {
					string dump_left = left + "    ";
					DumpLog( (val as ICollection), dump_left );
				}
				
				index ++;
			}
		}
	}
	
	//*************************************************************************
	// キーの存在チェック。
	// 戻り値：true=有効 false=無効
	static public bool IsKeyData( IDictionary data, object key ) {
		bool is_key = false;
		if( data != null ) {
			try {
				// Contains can throw, for example on a null key in a Dictionary, and that case
				// reports false.
				if( data.Contains(key) == true ) {
					is_key = true;
				}
			} catch( Exception e ) {
				SetJsonErrorText("fail type= key=[" + key + "] e=" + e );
			}
		}
		return is_key;
	}
	
	//*************************************************************************
	static public void SetJsonErrorText( string _msg ) {
	}
}
