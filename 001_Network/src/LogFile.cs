/*
 * Scene-persistent singleton that appends UTF-8 lines to a log file. GetInstance depends on
 * AddComponent running Awake immediately, because Awake opens the file and sets m_instance.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class LogFile : MonoBehaviour
{
	readonly static string LOG_FILENAME = "log.txt";

	static LogFile m_instance;
	Stream m_file;

	public static LogFile GetInstance()
	{
		if( m_instance == null )
		{
			GameObject go = new GameObject();
			go.AddComponent<LogFile>();
			go.name = "LogFile";
		}
		return m_instance;
	}

	public void OnApplicationQuit()
	{
		if( m_instance != null )
		{
			m_file.Close();
			m_file = null;
			Destroy( m_instance );
		}
	}
	void Awake()
	{
		// A second instance destroys its own GameObject, so only the first one keeps the file
		// open.
		if( m_instance != null )
		{
			Destroy( gameObject );
			return;
		}

		DontDestroyOnLoad( gameObject );
		m_instance = this;

		string directory = A.CommonUtil.GetLogDirectory();
		if( !Directory.Exists( directory ) )
		{
			Directory.CreateDirectory( directory );
		}

		// Plain string concatenation, so the directory string must end in a path separator. Append
		// mode keeps the lines written by earlier runs.
		directory += LOG_FILENAME;
		m_file = File.Open( directory, FileMode.Append, FileAccess.Write, FileShare.Write | FileShare.Read );
		Write( "---------- LogFile begin ----------" );

        CommonObject.Instance.Attach(gameObject);
    }

	public void Write( string msg )
	{
		if( m_file != null )
		{
			// Each call adds a newline, so "x" is written as the bytes for "x\n". After
			// OnApplicationQuit sets m_file to null, writes are dropped.
			byte[] bytes = Encoding.UTF8.GetBytes( msg + "\n" );
			m_file.Write( bytes, 0, bytes.Length );
		}
	}

	public void Write( object msg )
	{
		Write( msg.ToString() );
	}
}
