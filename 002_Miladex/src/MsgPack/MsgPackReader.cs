/*
 * Decodes MessagePack one header at a time. Read takes one prefix byte, picks the type by its
 * range or exact value, and reads any big-endian payload of up to eight bytes. Integers land in
 * both the 32- and 64-bit properties, floats in ValueFloat or ValueDouble, and raw, array and map
 * sizes in Length; properties a type does not set keep earlier values. After a raw header the
 * caller must take exactly Length bytes with ReadValueRaw before the next Read, or the next header
 * is read from the middle of the data.
 */
using System;
using System.IO;

namespace MsgPack
{
	/// <summary>
	/// Reads one MessagePack header at a time from a stream. After Read, Type names the value and
	/// the Value* field or Length (raw, array, map) holds its content; raw bytes follow through
	/// ReadValueRaw.
	/// </summary>
	public class MsgPackReader
	{
		Stream _strm;
		/// <summary>
		/// Scratch for ReadBigEndian; eight bytes cover the largest fixed payloads (UInt64, Int64,
		/// Double).
		/// </summary>
		byte[] _tmp = new byte[8];

		public TypePrefixes Type { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }
		public uint Length { get; private set; }

		public MsgPackReader( Stream strm )
		{
			_strm = strm;
		}

		/// <summary>
		/// False at the end of the stream.
		/// </summary>
		public bool Read()
		{
			int x = _strm.ReadByte();
			if( x < 0 ) return false;

			// Fixed-range prefixes carry the value or length in the byte itself: 0x00-0x7f
			// positive ints, 0xe0-0xff ints -32 to -1, 0xa0-0xbf raws up to 31 bytes, 0x80-0x8f
			// maps and 0x90-0x9f arrays up to 15 entries.
			if( x <= 0x7f )
			{
				Type = TypePrefixes.PositiveFixNum;
				SetSigned( x );
			}
			else if( x >= 0xe0 )
			{
				Type = TypePrefixes.NegativeFixNum;
				// The cast reinterprets the byte, so 0xff gives -1 and 0xe0 gives -32.
				SetSigned( (sbyte)x );
			}
			else if( x >= 0xa0 && x <= 0xbf )
			{
				Type = TypePrefixes.FixRaw;
				Length = (uint)( x & 0x1f );
			}
			else if( x >= 0x80 && x <= 0x9f )
			{
				Type = ( x < 0x90 ) ? TypePrefixes.FixMap : TypePrefixes.FixArray;
				Length = (uint)( x & 0x0f );
			}
			else
			{
				// Every other byte must match a TypePrefixes value handled below, or
				// FormatException is thrown.
				Type = (TypePrefixes)x;
				switch( Type )
				{
					case TypePrefixes.Nil:
					case TypePrefixes.True:
					case TypePrefixes.False:
						break;
					case TypePrefixes.Float:
						ValueFloat = BitConverter.Int32BitsToSingle( (int)ReadBigEndian( 4 ) );
						break;
					case TypePrefixes.Double:
						ValueDouble = BitConverter.Int64BitsToDouble( (long)ReadBigEndian( 8 ) );
						break;
					case TypePrefixes.UInt8: SetUnsigned( ReadBigEndian( 1 ) ); break;
					case TypePrefixes.UInt16: SetUnsigned( ReadBigEndian( 2 ) ); break;
					// ValueUnsigned keeps only the low 32 bits, so a UInt64 above uint.MaxValue
					// must be taken from ValueUnsigned64.
					case TypePrefixes.UInt32: SetUnsigned( ReadBigEndian( 4 ) ); break;
					case TypePrefixes.UInt64: SetUnsigned( ReadBigEndian( 8 ) ); break;
					// The casts sign-extend: Int8 byte 0xfe gives -2, not 254.
					case TypePrefixes.Int8: SetSigned( (sbyte)ReadBigEndian( 1 ) ); break;
					case TypePrefixes.Int16: SetSigned( (short)ReadBigEndian( 2 ) ); break;
					case TypePrefixes.Int32: SetSigned( (int)ReadBigEndian( 4 ) ); break;
					case TypePrefixes.Int64: SetSigned( (long)ReadBigEndian( 8 ) ); break;
					case TypePrefixes.Raw16:
					case TypePrefixes.Array16:
					case TypePrefixes.Map16:
						Length = (uint)ReadBigEndian( 2 );
						break;
					case TypePrefixes.Raw32:
					case TypePrefixes.Array32:
					case TypePrefixes.Map32:
						Length = (uint)ReadBigEndian( 4 );
						break;
					default:
						throw new FormatException();
				}
			}
			return true;
		}

		/// <summary>
		/// Reads count bytes of the current raw value into buf.
		/// </summary>
		public int ReadValueRaw( byte[] buf, int offset, int count )
		{
			ReadFully( buf, offset, count );
			// Always returns count, because a stream that ends early throws FormatException in
			// ReadFully instead.
			return count;
		}

		void SetSigned( long x )
		{
			ValueSigned64 = x;
			// ValueSigned is truncated, so values outside the int range are only correct in
			// ValueSigned64.
			ValueSigned = (int)x;
		}

		void SetUnsigned( ulong x )
		{
			ValueUnsigned64 = x;
			ValueUnsigned = (uint)x;
		}

		ulong ReadBigEndian( int size )
		{
			ReadFully( _tmp, 0, size );
			ulong value = 0;
			for( int i = 0; i < size; i++ )
			{
				// Shifts in each byte most significant first: bytes 0x01 0x02 give 0x0102, which
				// is 258.
				value = ( value << 8 ) | _tmp[i];
			}
			return value;
		}

		void ReadFully( byte[] buf, int offset, int count )
		{
			while( count > 0 )
			{
				// Stream.Read may return fewer bytes than asked, so the loop repeats; 0 means the
				// stream ended early.
				int n = _strm.Read( buf, offset, count );
				if( n <= 0 ) throw new FormatException();
				offset += n;
				count -= n;
			}
		}
	}
}
