/*
 * Logs the name of its GameObject when DebugFunc is called.
 */
using UnityEngine;

/// <summary>
/// ネイティブのチャットモジュールからのメッセージを受ける（KonnectChat の子オブジェクト）
/// </summary>
public class KonnectChatNativeMessage : MonoBehaviour
{
	public void DebugFunc()
	{
		Debug.Log( "KonnectChatNativeMessage: " + gameObject.name );
	}
}
