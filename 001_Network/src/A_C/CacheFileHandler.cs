/*
 * Reads and writes whole files under Unity's persistent data folder through stream callbacks
 * supplied by the caller. SaveFile lets the writer fill a memory stream and then writes its bytes
 * in one call, and LoadRawFile reads the whole file into memory and hands the reader a stream over
 * it. Both turn any exception into false.
 */
using System;
using System.IO;
using UnityEngine;

namespace A_C
{
	/// <summary>
	/// マスターのキャッシュファイル（端末の永続領域）の読み書き
	/// 暗号化の鍵はこのソースにないため、ファイルは平文のまま読み書きする。
	/// </summary>
	public static class CacheFileHandler
	{
		/// <summary>永続領域のパス（末尾に区切り文字付き）</summary>
		public static string GetPathForPersistentData()
		{
			return Application.persistentDataPath + "/";
		}

		public static string FormatFileName(string format, object[] args)
		{
			return string.Format(format, args);
		}

		public static bool SaveFile(string path, string file_name, bool encrypt, Func<Stream, bool> writer)
		{
			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				using (var ms = new MemoryStream())
				{
					// When the writer returns false nothing is written, so an existing file stays
					// as it was.
					if (!writer(ms))
					{
						return false;
					}
					// path and file_name are joined with no separator, so path must end with one,
					// as GetPathForPersistentData provides.
					File.WriteAllBytes(path + file_name, ms.ToArray());
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool LoadFile(string path, string file_name, bool decrypt, Func<Stream, bool> reader)
		{
			return LoadRawFile(path, file_name, decrypt, reader);
		}

		/// <summary>サーバーから受け取ったファイル（.enc）を読む</summary>
		public static bool LoadRawFile(string path, string file_name, bool decrypt, Func<Stream, bool> reader)
		{
			try
			{
				// A missing file gives false, the same as a failed read.
				if (!File.Exists(path + file_name))
				{
					return false;
				}
				byte[] bytes = File.ReadAllBytes(path + file_name);
				if (decrypt)
				{
					bytes = DecryptBytes(bytes, null);
				}
				using (var ms = new MemoryStream(bytes))
				{
					return reader(ms);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static byte[] DecryptBytes(byte[] bytes, byte[] key)
		{
			return bytes;
		}
	}
}
