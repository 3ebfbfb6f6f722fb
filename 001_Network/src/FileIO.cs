/*
 * Reads and writes whole byte arrays as files, resolving relative paths against a fixed base
 * directory that the constructor sets once; one write variant takes a full path instead. Writes
 * replace existing files and let exceptions reach the caller, while reads report any failure as
 * null.
 */
using UnityEngine;
using System.IO;


public class FileIO
{
	private string	m_strSavePath;
	
	public FileIO()
	{
		// The base ends with a slash, so callers pass relative paths without a leading one; for
		// example, createDirectory("save") creates base + "save".
		m_strSavePath = savePath();
	}

	private string savePath()
	{
		string path;
		  path = "/data/data/com.OBTAREL.WorldOfOtama/files/";
		return path;
	}
	
	public void	createDirectory( string strDirectory )
	{
		if( !Directory.Exists( m_strSavePath + strDirectory ) )
		{
			Directory.CreateDirectory( m_strSavePath + strDirectory );
		}
	}
	
	public void writeBinary(string strFilePath, byte[] bData)
	{
	    Stream fp = null;
	    BinaryWriter bw = null;
	    try {
	        // FileMode.Create replaces an existing file. Any failure is passed on to the caller.
	        fp = File.Open(m_strSavePath + strFilePath, FileMode.Create, FileAccess.Write);
	        bw = new BinaryWriter(fp);
	        bw.Write(bData);
	    }
	    catch ( System.Exception ) {
	        throw;
	    }
	    finally {
	        if (bw != null)
	        {
	            bw.Close();
	        }
	        if (fp != null)
	        {
	            fp.Close();
	        }
	    }
	}

	public void writeBinaryPathSpecify(string strFilePath, byte[] bData)
	{
	    Stream fp = null;
	    BinaryWriter bw = null;
	    try {
	        // Unlike writeBinary, the path is used as given, without the base directory.
	        fp = File.Open(strFilePath, FileMode.Create, FileAccess.Write);
	        bw = new BinaryWriter(fp);
	        bw.Write(bData);
	    }
	    catch ( System.Exception ) {
	        throw;
	    }
	    finally {
	        if (bw != null)
	        {
	            bw.Close();
	        }
	        if (fp != null)
	        {
	            fp.Close();
	        }
	    }
	}
	
	public byte[]	readBinary( string strFilePath )
	{
		byte[] bRead = new byte[0];
		Stream fp = null;
		BinaryReader br = null;
		try {
			fp = File.Open(m_strSavePath + strFilePath, FileMode.Open, FileAccess.Read);
			br = new BinaryReader( fp );
			bRead = new byte [ fp.Length ];
			br.Read(bRead, 0, bRead.Length);
		}
		catch ( System.Exception ) {
			// A missing or unreadable file returns null, while an existing empty file returns an
			// empty array, so callers can tell the two apart.
			return null;
		}
		finally {
			if ( br != null ) {
				br.Close();
			}
			if ( fp  != null)
			{
				fp.Close();
			}
		}
		return bRead;
	}
	

}
