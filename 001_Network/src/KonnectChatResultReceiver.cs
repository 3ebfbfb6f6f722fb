/*
 * Keeps one result slot for each kind of chat request. Each slot holds a string value, which Reset
 * clears to null.
 */
using UnityEngine;

/// <summary>
/// ネイティブのチャットモジュールの要求ごとの結果を受ける（KonnectChat の子オブジェクト）
/// </summary>
public class KonnectChatResultReceiver : MonoBehaviour
{
	/// <summary>
	/// 一つの要求の結果（要求を出す前に Reset する）
	/// </summary>
	public class Result
	{
		public string Value;

		public void Reset()
		{
			Value = null;
		}
	}

	/// <summary>
	/// The readonly fields keep the same slot objects for the receiver's whole lifetime, so anyone
	/// holding a slot sees later values.
	/// </summary>
	public readonly Result Create11PrivateRoom = new Result();
	public readonly Result CreateGroupPrivateRoom = new Result();
	public readonly Result GetLatestMsgs = new Result();
	public readonly Result SendText = new Result();

	public void DebugFunc()
	{
		Debug.Log( "KonnectChatResultReceiver: " + gameObject.name );
	}
}
