/*
 * Serializes object graphs to MessagePack by reflection and reads them back. Pack dispatches on
 * the runtime type and recurses into dictionaries, lists and the fields of other objects. Unpack
 * reads one prefix byte and lets Read build the result from that byte and the requested type.
 * Objects are written as maps from field name to value, base-class fields included; unknown names
 * are read and dropped, and fields absent from the data keep what construction gave them. Convert
 * coerces each value to its target type, so a written int can be read back as an enum, long or
 * DateTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace MsgPack
{
	/// <summary>
	/// Packs objects in MessagePack: numbers, bools, strings (raw UTF-8), enums as ints, arrays and
	/// lists as arrays, dictionaries as maps, and any other class or struct as a map of its
	/// fields, NonSerialized ones too (a master record keeps what its AfterSetup parsed out of a
	/// column it then clears). Unpack reads them back into the given type.
	/// </summary>
	public class ObjectPacker
	{
		/// <summary>
		/// Used with DeclaredOnly in SerializedFields so that each class in the chain is asked
		/// once, which also finds private fields of base classes.
		/// </summary>
		const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public void Pack(Stream strm, object o)
		{
			// 0xc0 is nil; it is checked before GetType, which would throw on null.
			if (o == null) { strm.WriteByte(0xc0); return; }
			Type t = o.GetType();
			if (o is string) { WriteRaw(strm, Encoding.UTF8.GetBytes((string)o)); }
			else if (o is bool) { strm.WriteByte((bool)o ? (byte)0xc3 : (byte)0xc2); }
			else if (o is float) { strm.WriteByte(0xca); WriteBE(strm, BitConverter.SingleToInt32Bits((float)o), 4); }
			else if (o is double) { strm.WriteByte(0xcb); WriteBE(strm, BitConverter.DoubleToInt64Bits((double)o), 8); }
			else if (o is ulong) { strm.WriteByte(0xcf); WriteBE(strm, (long)(ulong)o, 8); }
			else if (t.IsEnum || t.IsPrimitive || o is decimal) { WriteInt(strm, System.Convert.ToInt64(o)); }
			else if (o is DateTime) { WriteInt(strm, ((DateTime)o).ToBinary()); }
			else if (o is byte[]) { WriteRaw(strm, (byte[])o); }
			else if (o is IDictionary)
			{
				var map = (IDictionary)o;
				WriteHeader(strm, map.Count, 0x80, 0xde);
				// Each key is followed by its value, in the dictionary's enumeration order.
				foreach (DictionaryEntry e in map) { Pack(strm, e.Key); Pack(strm, e.Value); }
			}
			else if (o is IList)
			{
				var list = (IList)o;
				WriteHeader(strm, list.Count, 0x90, 0xdc);
				foreach (var v in list) Pack(strm, v);
			}
			else
			{
				var fields = SerializedFields(t);
				WriteHeader(strm, fields.Count, 0x80, 0xde);
				foreach (var f in fields) { Pack(strm, f.Name); Pack(strm, f.GetValue(o)); }
			}
		}

		public object Unpack(Type type, Stream strm)
		{
			return Read(type, strm, ReadByte(strm));
		}

		object Read(Type type, Stream s, int b)
		{
			if (b == 0xc0) return null;
			// Nil has already returned null, so Nullable<T> is unwrapped only for a present value,
			// which is then converted to T.
			Type u = Nullable.GetUnderlyingType(type);
			if (u != null) type = u;
			if (b == 0xc2 || b == 0xc3) return Convert(b == 0xc3, type);
			if (b == 0xca) return Convert(BitConverter.Int32BitsToSingle((int)ReadBE(s, 4)), type);
			if (b == 0xcb) return Convert(BitConverter.Int64BitsToDouble(ReadBE(s, 8)), type);
			// Fixnums and the 0xcc-0xd3 integer prefixes all go through ReadInt into a long before
			// conversion.
			if (b <= 0x7f || b >= 0xe0 || (b >= 0xcc && b <= 0xd3)) return Convert(ReadInt(s, b), type);
			int len;
			// Accepts the old raw codes (fixraw, 0xda, 0xdb) as well as str8 (0xd9) and bin
			// (0xc4-0xc6), though Pack writes only the old ones; 0xc4 and 0xd9 have one length
			// byte.
			if ((b & 0xe0) == 0xa0 || b == 0xda || b == 0xdb || b == 0xc4 || b == 0xc5 || b == 0xc6 || b == 0xd9)
			{
				len = (b & 0xe0) == 0xa0 ? b & 0x1f : (int)ReadBE(s, b == 0xda || b == 0xc5 ? 2 : b == 0xdb || b == 0xc6 ? 4 : 1);
				var bytes = new byte[len];
				if (s.Read(bytes, 0, len) != len) throw new FormatException();
				// Raw data stays bytes only when byte[] is asked for; otherwise it is decoded as
				// UTF-8 and converted, so "12" read into an int field gives 12.
				if (type == typeof(byte[])) return bytes;
				return Convert(Encoding.UTF8.GetString(bytes), type);
			}
			if ((b & 0xf0) == 0x90 || b == 0xdc || b == 0xdd)
			{
				len = (b & 0xf0) == 0x90 ? b & 0x0f : (int)ReadBE(s, b == 0xdc ? 2 : 4);
				// The element type is an array's element type or the first generic argument, as in
				// List<T>; any other target reads its elements untyped.
				Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
				var list = new List<object>();
				for (int i = 0; i < len; i++) list.Add(Read(elem, s, ReadByte(s)));
				if (type.IsArray)
				{
					var array = Array.CreateInstance(elem, len);
					for (int i = 0; i < len; i++) array.SetValue(list[i], i);
					return array;
				}
				// A non-array target must be an IList with a parameterless constructor; an object
				// target becomes List<object>.
				var result = (IList)Activator.CreateInstance(type == typeof(object) ? typeof(List<object>) : type);
				foreach (var v in list) result.Add(v);
				return result;
			}
			if ((b & 0xf0) == 0x80 || b == 0xde || b == 0xdf)
			{
				len = (b & 0xf0) == 0x80 ? b & 0x0f : (int)ReadBE(s, b == 0xde ? 2 : 4);
				if (typeof(IDictionary).IsAssignableFrom(type) || type == typeof(object))
				{
					// A non-generic or object target reads keys and values untyped; object becomes
					// Dictionary<object, object>.
					Type[] kv = type.IsGenericType ? type.GetGenericArguments() : new Type[] { typeof(object), typeof(object) };
					var map = (IDictionary)Activator.CreateInstance(type == typeof(object) ? typeof(Dictionary<object, object>) : type);
					for (int i = 0; i < len; i++) { var k = Read(kv[0], s, ReadByte(s)); map[k] = Read(kv[1], s, ReadByte(s)); }
					return map;
				}
				// Allocates without any constructor, so types lacking a parameterless one still
				// load; when one exists it runs on the same object to apply field initializers.
				object obj = FormatterServices.GetUninitializedObject(type);
				var ctor = type.GetConstructor(FIELDS, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(obj, null);
				var fields = SerializedFields(type);
				for (int i = 0; i < len; i++)
				{
					var name = (string)Read(typeof(string), s, ReadByte(s));
					// Matches by exact name; if a derived and a base class declare the same name,
					// Find takes the derived one, which SerializedFields lists first.
					var f = fields.Find(x => x.Name == name);
					// An unknown name still has its value read, as object, so the stream stays
					// aligned on the next key.
					var v = Read(f != null ? f.FieldType : typeof(object), s, ReadByte(s));
					if (f != null) f.SetValue(obj, v);
				}
				// Runs only after every field present in the data has been set.
				if (obj is IDataAfterSetup) ((IDataAfterSetup)obj).AfterSetup();
				return obj;
			}
			throw new FormatException("msgpack type 0x" + b.ToString("x2"));
		}

		static object Convert(object v, Type type)
		{
			// Returns v unchanged when it already fits, as with a long read into a long field;
			// otherwise ChangeType throws for values out of range, such as 300 into a byte.
			if (type == typeof(object) || type.IsInstanceOfType(v)) return v;
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt64(v));
			if (type == typeof(DateTime)) return DateTime.FromBinary(System.Convert.ToInt64(v));
			return System.Convert.ChangeType(v, type);
		}

		static List<FieldInfo> SerializedFields(Type t)
		{
			var list = new List<FieldInfo>();
			// Walks from the type up to, but not including, object, so derived fields come first.
			for (; t != null && t != typeof(object); t = t.BaseType)
			{
				list.AddRange(t.GetFields(FIELDS | BindingFlags.DeclaredOnly));
			}
			return list;
		}

		static int ReadByte(Stream s)
		{
			int b = s.ReadByte();
			if (b < 0) throw new FormatException();
			return b;
		}

		static long ReadBE(Stream s, int n)
		{
			long v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | (uint)ReadByte(s);
			return v;
		}

		static long ReadInt(Stream s, int b)
		{
			if (b <= 0x7f) return b;
			// Reinterprets 0xe0-0xff as -32 to -1.
			if (b >= 0xe0) return (sbyte)b;
			switch (b)
			{
				case 0xcc: return ReadBE(s, 1);
				case 0xcd: return ReadBE(s, 2);
				case 0xce: return ReadBE(s, 4);
				case 0xcf: return ReadBE(s, 8);
				// The casts sign-extend: Int16 bytes 0xff 0xfe give -2.
				case 0xd0: return (sbyte)ReadBE(s, 1);
				case 0xd1: return (short)ReadBE(s, 2);
				case 0xd2: return (int)ReadBE(s, 4);
				// Read only calls this for fixnums and 0xcc-0xd3, so the default case is 0xd3,
				// Int64.
				default: return ReadBE(s, 8);
			}
		}

		static void WriteBE(Stream s, long v, int n)
		{
			for (int i = n - 1; i >= 0; i--) s.WriteByte((byte)(v >> (i * 8)));
		}

		static void WriteInt(Stream s, long v)
		{
			// Unlike MsgPackWriter, anything outside the fixnum ranges takes Int32 or Int64: 200
			// becomes 0xd2 followed by four bytes, not a one-byte UInt8.
			if (v >= 0 && v <= 0x7f) s.WriteByte((byte)v);
			else if (v < 0 && v >= -32) s.WriteByte((byte)(sbyte)v);
			else if (v >= int.MinValue && v <= int.MaxValue) { s.WriteByte(0xd2); WriteBE(s, v, 4); }
			else { s.WriteByte(0xd3); WriteBE(s, v, 8); }
		}

		static void WriteHeader(Stream s, int count, int fix, int code16)
		{
			// code16 + 1 is the 32-bit form: 0xdc becomes 0xdd for arrays and 0xde becomes 0xdf
			// for maps.
			if (count < 16) s.WriteByte((byte)(fix | count));
			else if (count <= 0xffff) { s.WriteByte((byte)code16); WriteBE(s, count, 2); }
			else { s.WriteByte((byte)(code16 + 1)); WriteBE(s, count, 4); }
		}

		static void WriteRaw(Stream s, byte[] bytes)
		{
			// Under 32 bytes the length sits in the fixraw byte, so "abc" is written as 0xa3 and
			// then its three bytes.
			if (bytes.Length < 32) s.WriteByte((byte)(0xa0 | bytes.Length));
			else if (bytes.Length <= 0xffff) { s.WriteByte(0xda); WriteBE(s, bytes.Length, 2); }
			else { s.WriteByte(0xdb); WriteBE(s, bytes.Length, 4); }
			s.Write(bytes, 0, bytes.Length);
		}
	}
}
