/*
 * Chat constants; IsValidRoomId rejects null, empty and the placeholder id that the room-creation
 * wrappers return.
 */
using System;
using UnityEngine;

public class KonnectDefine
{
	//Androidのネイティブメッセージの返り値の区切り文字
	public static readonly char m_NativeMessageDelimiter	=	';';

	//Never change!
	public static readonly String m_DummyRoomId	=	"DummyRoomId";

	//World Room IDの文字列
	public static readonly String m_WorldString	=	"world";

	public static bool IsValidRoomId( string roomId )
	{
		return ( !String.IsNullOrEmpty( roomId ) && roomId != m_DummyRoomId );
	}
}
