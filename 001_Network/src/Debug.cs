using System;
using UnityEngine;
using System.Diagnostics;

public static class Debug
{
	/// <summary>
	/// Main gate for output, read through IsEnable and isDebugBuild. SetUp sets it to false.
	/// </summary>
	public static bool m_IsDebugBuild;
	/// <summary>
	/// Second gate, checked before every file write. While it is false, no method writes to
	/// LogFile.
	/// </summary>
	public static bool m_LogFileIsWritable;

	static public bool isDebugBuild { get { return m_IsDebugBuild; } }
	/// <summary>
	/// These prefixes go only on file lines. The console text never carries them.
	/// </summary>
	public readonly static string m_info_tag = "info: ";
	public readonly static string m_error_tag = "error: ";
	public readonly static string m_warning_tag = "warning: ";

	public static void SetUp()
	{
		m_IsDebugBuild = false;
	}

	/// <summary>
	/// Pauses the Unity editor, but only while IsEnable is true. It has no Conditional attribute,
	/// so its calls remain in every build.
	/// </summary>
	static public void Break()
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.Break();
		}	
	}

	/// <summary>
	/// With two Conditional attributes, a call is kept when either symbol is defined where the call
	/// is made. When both are absent, the call is removed and its argument expressions are not
	/// evaluated.
	/// </summary>
	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void Log( object message )
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.Log( message );
			if( LogFileIsWritable() )
			{
				// String concatenation calls the message's ToString. A null message leaves just
				// the tag, "info: ".
				LogFile.GetInstance().Write( m_info_tag + message );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void Log( object message, UnityEngine.Object context )
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.Log( message, context );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_info_tag + message );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void LogFormat( string format, params object[] args )
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.LogFormat( format, args );
			if( LogFileIsWritable() )
			{
				// The file copy is formatted by A.CommonUtil.Format while the console copy uses Unity's
				// formatter.
				LogFile.GetInstance().Write( m_info_tag + A.CommonUtil.Format( format, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogFormat( UnityEngine.Object context, string format, params object[] args )
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.LogFormat( context, format, args );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_info_tag + A.CommonUtil.Format( format, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogError( object message )
	{
		if( IsEnable() )
		{
            // The color tag wraps the message, and the same tagged text goes to both the console
            // and the file. For example, the file line becomes "error: <color=red>x</color>".
            string tag = "<color=red>" + message + "</color>";
            UnityEngine.Debug.LogError( tag );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + tag );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogError( object message, UnityEngine.Object context )
	{
		if( IsEnable() )
		{
            string tag = "<color=red>" + message + "</color>";

			UnityEngine.Debug.LogError( message, context );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + tag );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogErrorFormat( string format, params object[] args )
	{
		if( IsEnable() )
		{
            // The tag wraps the format string before formatting, so its placeholders still line up
            // with args. Unity's formatter and A.CommonUtil.Format each format that wrapped string
            // separately.
            string tag = "<color=red>" + format + "</color>";
            UnityEngine.Debug.LogErrorFormat( tag, args );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + A.CommonUtil.Format( tag, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void LogErrorFormat( UnityEngine.Object context, string format, params object[] args )
	{
		if( IsEnable() )
		{
            string tag = "<color=red>" + format + "</color>";

            UnityEngine.Debug.LogErrorFormat( context, tag, args );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + A.CommonUtil.Format( tag, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void LogWarning( object message )
	{
		if( IsEnable() )
		{
            string tag = "<color=yellow>" + message + "</color>";

			UnityEngine.Debug.LogWarning( "<color=yellow>" + message +  "</color>" );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_warning_tag + tag );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogWarning( object message, UnityEngine.Object context )
	{
		if( IsEnable() )
		{
            string tag = "<color=yellow>" + message + "</color>";

            UnityEngine.Debug.LogWarning( tag, context );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_warning_tag + tag );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogWarningFormat( string format, params object[] args )
	{
		if( IsEnable() )
		{
            string tag = "<color=yellow>" + format + "</color>";

            UnityEngine.Debug.LogWarningFormat( tag, args );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_warning_tag + A.CommonUtil.Format( tag, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void LogWarningFormat( UnityEngine.Object context, string format, params object[] args )
	{
		if( IsEnable() )
		{
            string tag = "<color=yellow>" + format + "</color>";

            UnityEngine.Debug.LogWarningFormat( context, tag, args );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_warning_tag + A.CommonUtil.Format( tag, args ) );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void Assert( bool condition )
	{
		// A false condition only appends a line to the file. Nothing at all happens if the file is
		// not writable.
		if( !condition )
		{
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( "Assert!!" );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void Assert( bool condition, object message )
	{
		if( !condition )
		{
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( "Assert!! message = " + message );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void Assert( bool condition, UnityEngine.Object context )
	{
		if( !condition )
		{
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( "Assert!!  context = " + context.ToString() );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void Assert( bool condition, object message, UnityEngine.Object context )
	{
		if( !condition )
		{
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( "Assert!! message = " + message + " context = " + context.ToString() );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG" )]
	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	static public void LogException( Exception exception )
	{
		// The file line uses exception.ToString(), which includes the exception type, message and
		// stack trace.
		if( IsEnable() )
		{
			UnityEngine.Debug.LogException( exception );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + exception.ToString() );
			}
		}
	}

	[Conditional( "BUILD_TARGET_DEBUG_OPT" )]
	[Conditional( "BUILD_TARGET_DEBUG" )]
	static public void LogException( Exception exception, UnityEngine.Object context )
	{
		if( IsEnable() )
		{
			UnityEngine.Debug.LogException( exception, context );
			if( LogFileIsWritable() )
			{
				LogFile.GetInstance().Write( m_error_tag + exception.ToString() + " context = " + context.ToString() );
			}
		}
	}

	public static bool IsEnable()
	{
		return m_IsDebugBuild;
	}

	public static bool LogFileIsWritable()
	{
		return m_LogFileIsWritable;
	}

	/// <summary>
	/// Always throws System.Exception carrying the message, whatever the build or IsEnable. It has
	/// no Conditional attribute.
	/// </summary>
	public static void BreakOrThrow( string message )
	{
		throw new Exception( message );
	}
}
