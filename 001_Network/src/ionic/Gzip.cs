/*
 * Compresses and decompresses whole byte arrays in GZip format with Ionic.Zlib. Data is copied
 * through a 1024-byte buffer into a MemoryStream, and the MemoryStream's contents are returned.
 * The Stream overload of Decompress reads from the caller's stream instead of a byte array.
 */
using Ionic.Zlib;
using System.IO;

namespace ionic
{
	class Gzip
	{
		public Gzip() 
		{
		}

		public static byte[] Compress(byte[] src)
		{
			byte[] compressedData = null;
			
			using(MemoryStream sourceStream = new MemoryStream(src))
			{
				using(MemoryStream targetStream = new MemoryStream())
				{
					using(GZipStream compressedStream = new GZipStream(targetStream, CompressionMode.Compress))
					{
						byte[] readBuffer = new byte[1024];
						int readSize = 0;
						while((readSize = sourceStream.Read(readBuffer, 0, readBuffer.Length)) > 0) 
						{
							compressedStream.Write(readBuffer, 0, readSize);
						}
						// Closing before ToArray flushes the remaining compressed bytes into
						// targetStream, and MemoryStream.ToArray still returns them after the
						// stream is closed.
						compressedStream.Close();
						compressedData = targetStream.ToArray();
					}
				}
			}
			return compressedData;
		}

		public static byte[] Decompress(byte[] src)
		{
			byte[] decompressedData = null;

			using (MemoryStream sourceStream = new MemoryStream(src))
			{
				using (MemoryStream targetStream = new MemoryStream())
				{
					using (GZipStream compressedStream = new GZipStream(sourceStream, CompressionMode.Decompress))
					{
						byte[] readBuffer = new byte[1024];
						int readSize = 0;
						// Read returns 0 only at the end of the decompressed data, so the loop
						// copies the full output whatever its size.
						while ((readSize = compressedStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
						{
							targetStream.Write(readBuffer, 0, readSize);
						}
						compressedStream.Close();
						decompressedData = targetStream.ToArray();
					}
				}
			}
			return decompressedData;
		}



	    public static byte[] Decompress(Stream in_stream)
	    {
	        byte[] decompressedData = null;

	        using (MemoryStream targetStream = new MemoryStream())
	        {
	            // Decompression starts at the stream's current position.
	            using (GZipStream compressedStream = new GZipStream(in_stream, CompressionMode.Decompress))
	            {
	                byte[] readBuffer = new byte[1024];
	                int readSize = 0;
	                while ((readSize = compressedStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
	                {
	                    targetStream.Write(readBuffer, 0, readSize);
	                }
	                compressedStream.Close();
	                decompressedData = targetStream.ToArray();
	            }
	        }
	        return decompressedData;
	    }
	}
}
