/*
 * Converts objects to and from MessagePack without a schema. Pack walks the object recursively,
 * choosing the encoding by runtime type. Unpack reads one value from a MsgPackReader and recurses
 * once per array element and per map key and value. Round trips are not symmetric: byte[] is
 * packed as an array of numbers, not as raw bytes.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;

using MsgPack;

namespace MsgPack
{
	/// <summary>
	/// Packs boxed primitives, strings, dictionaries and arrays; any other object throws
	/// NotSupportedException. Unpack gives back boxed numbers or bools, byte[], object[] or
	/// Dictionary&lt;object,object&gt;.
	/// </summary>
	public class BoxingPacker
	{
		/// <summary>
		/// The open generic KeyValuePair&lt;,&gt; definition, cached once so an element type such
		/// as KeyValuePair&lt;string,int&gt; can be matched for any key and value types.
		/// </summary>
		static Type KeyValuePairDefinitionType;

		static BoxingPacker()
		{
			KeyValuePairDefinitionType = typeof(System.Collections.Generic.KeyValuePair<object, object>).GetGenericTypeDefinition();
		}

		public void Pack( Stream strm,object o )
		{
			// A new writer wraps the given stream on each call; the stream is not closed here.
			MsgPackWriter writer = new MsgPackWriter(strm);
			this.Pack(writer,o);
		}

		public byte[] Pack( object o )
		{
			using( MemoryStream mem=new MemoryStream() )
			{
				this.Pack(mem,o);
				// ToArray copies all written bytes whatever the stream's position.
				return mem.ToArray();
			}
		}

		void Pack( MsgPackWriter writer, object o )
		{
			if( o==null )
			{
				writer.WriteNil();
				return;
			}
			
			Type type=o.GetType();
			// IsPrimitive is also true for Char, IntPtr and UIntPtr, which match no branch below
			// and throw NotSupportedException.
			if( type.IsPrimitive )
			{
				if ( type.Equals(typeof(Int32)) )
				{
					writer.Write((Int32)o);
				}else if( type.Equals(typeof(UInt32)) )
				{
					writer.Write((UInt32)o);
				}else if( type.Equals(typeof(float)) )
				{
					writer.Write((float)o);
				}else if( type.Equals(typeof(double)) )
				{
					writer.Write((double)o);
				}else if( type.Equals(typeof(Int64)) )
				{
					writer.Write((Int64)o);
				}else if( type.Equals(typeof(UInt64)) )
				{
					writer.Write((UInt64)o);
				}else if( type.Equals(typeof(Boolean)) )
				{
					writer.Write((Boolean)o);
				}else if( type.Equals(typeof(Byte)) )
				{
					writer.Write((Byte)o);
				}else if( type.Equals(typeof(SByte)) )
				{
					writer.Write((SByte)o);
				}else if( type.Equals(typeof(Int16)) )
				{
					writer.Write((Int16)o);
				}else if( type.Equals(typeof(UInt16)) )
				{
					writer.Write((UInt16)o);
				}else
				{
					throw new NotSupportedException();
				}
			}else if( o is string )
			{
				// Written as raw UTF-8 bytes, which Unpack gives back as byte[].
				writer.WriteRaw( System.Text.Encoding.UTF8.GetBytes( (string)o ) );
			}else if( o is IDictionary )
			{
				var map = (IDictionary)o;
				// The header count comes from Count before the entries are written; an unsupported
				// nested key or value throws after part of the map is already in the stream.
				writer.WriteMapHeader( map.Count );
				var entries = ((IDictionary)o).GetEnumerator();
				while( entries.MoveNext() )
				{
					// The non-generic enumerator yields DictionaryEntry for generic dictionaries
					// too, since they implement IDictionary.
					var entry = (DictionaryEntry)entries.Current;
					this.Pack(writer,entry.Key);
					this.Pack(writer,entry.Value);
				}
			}else if( type.IsArray )
			{
				var array = (Array)o;
				var elementType = type.GetElementType();
				// Example: a KeyValuePair<string,int>[] of length 2 writes a map header of 2, then
				// key and value of each pair, read by reflection.
				if( elementType.IsGenericType && elementType.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType) )
				{
					var keyProperty = elementType.GetProperty("Key");
					var valueProperty = elementType.GetProperty("Value");
					writer.WriteMapHeader(array.Length);
					for( int index=0;index<array.Length;index++ )
					{
						var item = array.GetValue(index);
						this.Pack(writer,keyProperty.GetValue(item,null));
						this.Pack(writer,valueProperty.GetValue(item,null));
					}
				}else
				{
					// Example: int[]{1,2} writes an array header of 2, then 1 and 2 as boxed Int32
					// values.
					writer.WriteArrayHeader(array.Length);
					for( int index=0;index<array.Length;index++ )
					{
						this.Pack(writer,array.GetValue(index));
					}
				}
			}else
			{
				throw new NotSupportedException();
			}
		}

		public object Unpack( Stream strm )
		{
			MsgPackReader reader = new MsgPackReader(strm);
			return this.Unpack(reader);
		}
		
		public object Unpack( byte[] buf,int offset,int size )
		{
			// Reads only the size bytes starting at offset.
			using ( MemoryStream strm=new MemoryStream(buf,offset,size) )
			{
				return this.Unpack(strm);
			}
		}
		
		public object Unpack( byte[] buf )
		{
			// A null buffer throws at buf.Length.
			return this.Unpack(buf,0,buf.Length);
		}
		
		object Unpack( MsgPackReader reader )
		{
			// Running out of input, including inside a nested array or map, throws
			// FormatException.
			if( !reader.Read() ) throw new System.FormatException();
			switch( reader.Type )
			{
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.PositiveFixNum:
					// Fixnums and all signed widths share ValueSigned, so the boxed type does not
					// reveal the wire width.
					return reader.ValueSigned;
				case TypePrefixes.Int64:
					return reader.ValueSigned64;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					return reader.ValueUnsigned;
				case TypePrefixes.UInt64:
					return reader.ValueUnsigned64;
				case TypePrefixes.True:
					return true;
				case TypePrefixes.False:
					return false;
				case TypePrefixes.Float:
					return reader.ValueFloat;
				case TypePrefixes.Double:
					return reader.ValueDouble;
				case TypePrefixes.Nil:
					return null;
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				case TypePrefixes.FixRaw:
				{
					// Raw data is returned as a byte[] of reader.Length bytes, with no text
					// decoding.
					var bytes = new byte[reader.Length];
					reader.ReadValueRaw( bytes,0,bytes.Length );
					return bytes;
				}
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				case TypePrefixes.FixArray:
				{
					var array = new object[reader.Length];
					for( int index=0;index<array.Length;index++ ) array[index] = this.Unpack(reader);
					return array;
				}
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				case TypePrefixes.FixMap:
				{
					// Add throws on a duplicate key and on a nil key; byte[] keys compare by
					// reference, so two equal strings never collide.
					System.Collections.Generic.IDictionary<object,object>  map= new System.Collections.Generic.Dictionary<object,object>((int)reader.Length);
					for( int index=0,count=(int)reader.Length;index<count;index++ )
					{
						var key = this.Unpack(reader);
						var value = this.Unpack(reader);
						map.Add(key,value);
					}
					return map;
				}
				default:
					// Any prefix not listed above is rejected.
					throw new System.FormatException();
			}
		}
	}
}
