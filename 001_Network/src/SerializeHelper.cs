/*
 * Provides reflection-based ISerializable support. GetObjectData writes every instance field not
 * marked NonSerialized into SerializationInfo under its field name, and Constructor reads them
 * back by the same names, with enums as Int32 on both sides. NullValue supplies the fallback
 * values used by the JSON helpers, and dump formats an object's fields for debugging.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;


public static class SerializeHelper {
	
	// 暗黙のnull設定
	static public object NullValue( Type t ) {
		// Value types give their default instance, such as 0 or false, and string gives "" rather
		// than null.
		if( t.IsValueType == true ) {
			return Activator.CreateInstance( t );
		} else {
			if( t == typeof(string) ) {
				return string.Empty;
			} else {
				return null;
			}
		}
	}

	//*************************************************************************
	// Constructor(コンストラクタ)
	static public void Constructor( object obj, SerializationInfo info, StreamingContext context ) {
		if( obj == null || info == null ) {
			return;
		}

		Type t = obj.GetType();

		// メンバ変数
		FieldInfo[] fis = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
		foreach( var fi in fis )
		{
			Type field_type = fi.FieldType;
			string name = fi.Name;
			
			// serialize対象外ならスルー
			if( fi.IsDefined( typeof(NonSerializedAttribute), false ) ) {
				continue;
			}
			
			// Field names are the keys, so after a field is renamed, data saved under the old name
			// is not found and the field is skipped.
			try {
				object val;
				if( field_type.IsEnum ) {
					val = info.GetInt32( name );
				}else {
					val = info.GetValue( name, field_type );
				}
				
				// A missing or unconvertible entry throws and is swallowed for that field alone,
				// which leaves the field as it was before this call.
				fi.SetValue ( obj, val);
			} catch( Exception ) {
				// バージョンアップによる差分を吸収する為にエラーを飛ばさないの。
			}
		}

		if( typeof(IDataAfterSetup).IsAssignableFrom(t) ) {
			((IDataAfterSetup)obj).AfterSetup();
		}
	}
	
	//*************************************************************************
	// ファイルセーブ処理(UnityEditorのシリアライズ互換的な。。。
	static public void GetObjectData( object obj, SerializationInfo info, StreamingContext context ) {
		if( obj == null || info == null ) {
			return;
		}

		Type t = obj.GetType();

		// メンバ変数
		FieldInfo[] fis = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
		foreach( var fi in fis )
		{
			Type field_type = fi.FieldType;
			string name = fi.Name;
			
			// serialize対象外ならスルー
			if( fi.IsDefined( typeof(NonSerializedAttribute), false ) ) {
				continue;
			}
			
			var val = fi.GetValue( obj );

			if( field_type.IsEnum ) {
				// Enums go in as Int32 so that Constructor can read them with GetInt32.
				val = Convert.ToInt32( val );
				info.AddValue( name, val );
			}
			else {
				info.AddValue( name, val );
			}
		}
	}

	// デバッグ表示用: 型名とインスタンスのフィールドを "名前=値" で並べる
	static public string dump( this object obj ) {
		var sb = new System.Text.StringBuilder( obj.GetType().Name );
		foreach( FieldInfo f in obj.GetType().GetFields( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance ) ) {
			// A null field value appends nothing, so x=1 and s=null give "P x=1 s="; a null obj
			// throws on GetType.
			sb.Append( " " ).Append( f.Name ).Append( "=" ).Append( f.GetValue( obj ) );
		}
		return sb.ToString();
	}
}
