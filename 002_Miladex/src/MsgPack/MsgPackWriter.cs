/*
 * Encodes values as MessagePack and writes them straight to the wrapped stream. Each integer
 * overload widens to ulong or long, and those two choose the smallest encoding that holds the
 * value. Every write ends in WriteBytes, which assembles the prefix and a big-endian payload in
 * one reused buffer. Array and map headers write only the count, so the caller must then write the
 * elements themselves.
 */
using System;
using System.IO;

namespace MsgPack
{
	/// <summary>
	/// Writes MessagePack values straight to a stream, each number in its shortest form.
	/// </summary>
	public class MsgPackWriter
	{
		Stream _strm;
		/// <summary>
		/// Room for a prefix byte plus up to 8 payload bytes; every write reuses it.
		/// </summary>
		byte[] _tmp = new byte[9];

		public MsgPackWriter( Stream strm )
		{
			_strm = strm;
		}

		public void Write( byte x ) { Write( (ulong)x ); }
		public void Write( ushort x ) { Write( (ulong)x ); }
		public void Write( uint x ) { Write( (ulong)x ); }
		public void Write( sbyte x ) { Write( (long)x ); }
		public void Write( short x ) { Write( (long)x ); }
		public void Write( int x ) { Write( (long)x ); }

		public void Write( ulong x )
		{
			// Values below 0x80 are the byte itself, e.g. 5 → 0x05, while 200 → 0xcc 0xc8.
			if( x < 0x80 ) WriteBytes( (byte)x, 0, 0 );
			else if( x <= byte.MaxValue ) WriteBytes( (byte)TypePrefixes.UInt8, x, 1 );
			else if( x <= ushort.MaxValue ) WriteBytes( (byte)TypePrefixes.UInt16, x, 2 );
			else if( x <= uint.MaxValue ) WriteBytes( (byte)TypePrefixes.UInt32, x, 4 );
			else WriteBytes( (byte)TypePrefixes.UInt64, x, 8 );
		}

		public void Write( long x )
		{
			// Negatives from -32 up fit in one byte, e.g. -5 → 0xfb; -100 → 0xd0 0x9c.
			if( x >= 0 ) Write( (ulong)x );
			else if( x >= -32 ) WriteBytes( (byte)x, 0, 0 );
			else if( x >= sbyte.MinValue ) WriteBytes( (byte)TypePrefixes.Int8, (ulong)x, 1 );
			else if( x >= short.MinValue ) WriteBytes( (byte)TypePrefixes.Int16, (ulong)x, 2 );
			else if( x >= int.MinValue ) WriteBytes( (byte)TypePrefixes.Int32, (ulong)x, 4 );
			else WriteBytes( (byte)TypePrefixes.Int64, (ulong)x, 8 );
		}

		public void Write( bool x )
		{
			WriteBytes( (byte)( x ? TypePrefixes.True : TypePrefixes.False ), 0, 0 );
		}

		public void Write( float x )
		{
			// The float's raw IEEE bits, written as 4 big-endian bytes after the prefix.
			WriteBytes( (byte)TypePrefixes.Float, (uint)BitConverter.SingleToInt32Bits( x ), 4 );
		}

		public void Write( double x )
		{
			WriteBytes( (byte)TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits( x ), 8 );
		}

		public void WriteNil()
		{
			WriteBytes( (byte)TypePrefixes.Nil, 0, 0 );
		}

		// The length in the shortest raw header (up to 31 in the prefix byte), then the bytes.
		public void WriteRaw( byte[] bytes )
		{
			if( bytes.Length < 32 ) WriteBytes( (byte)( (byte)TypePrefixes.FixRaw | bytes.Length ), 0, 0 );
			else if( bytes.Length <= ushort.MaxValue ) WriteBytes( (byte)TypePrefixes.Raw16, (ulong)bytes.Length, 2 );
			else WriteBytes( (byte)TypePrefixes.Raw32, (ulong)bytes.Length, 4 );
			_strm.Write( bytes, 0, bytes.Length );
		}

		public void WriteArrayHeader( int count )
		{
			WriteHeader( TypePrefixes.FixArray, TypePrefixes.Array16, TypePrefixes.Array32, count );
		}

		public void WriteMapHeader( int count )
		{
			WriteHeader( TypePrefixes.FixMap, TypePrefixes.Map16, TypePrefixes.Map32, count );
		}

		/// <summary>
		/// Counts below 16 go in the prefix's low bits, e.g. a 3-element array → 0x93; a map's
		/// count is its pairs, each written as key then value.
		/// </summary>
		void WriteHeader( TypePrefixes fix, TypePrefixes t16, TypePrefixes t32, int count )
		{
			if( count < 16 ) WriteBytes( (byte)( (byte)fix | count ), 0, 0 );
			else if( count <= ushort.MaxValue ) WriteBytes( (byte)t16, (ulong)count, 2 );
			else WriteBytes( (byte)t32, (ulong)count, 4 );
		}

		// The prefix byte, then the low 'size' bytes of value in big-endian order.
		void WriteBytes( byte prefix, ulong value, int size )
		{
			_tmp[0] = prefix;
			for( int i = 0; i < size; i++ )
			{
				// Lowest byte goes last: 0x1234 with size 2 gives 0x12, 0x34.
				_tmp[size - i] = (byte)( value >> ( 8 * i ) );
			}
			_strm.Write( _tmp, 0, size + 1 );
		}
	}
}
