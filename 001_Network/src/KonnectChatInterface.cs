/*
 * Static front door to a single KonnectChat. The Chat property creates it on first use, and every
 * public member forwards through it.
 */
using UnityEngine;

/// <summary>
/// KonnectChat（チャットの窓口）をどこからでも呼ぶための入口
/// 最初に呼ばれた時に、KonnectChat をその子オブジェクト（ネイティブメッセージ・結果の受け口）ごと作って初期化する
/// </summary>
public static class KonnectChatInterface
{
	private static KonnectChat s_chat;

	private static KonnectChat Chat
	{
		get
		{
			if (s_chat == null)
			{
				GameObject root = new GameObject("KonnectChat");
				new GameObject("KonnectChatNativeMessage", typeof(KonnectChatNativeMessage)).transform.SetParent(root.transform);
				new GameObject("KonnectChatResultReceiver", typeof(KonnectChatResultReceiver)).transform.SetParent(root.transform);
				// DontDestroyOnLoad keeps the root and its receiver children alive across scene
				// loads, so s_chat stays valid.
				Object.DontDestroyOnLoad(root);
				s_chat = root.AddComponent<KonnectChat>();
				s_chat.Initialize();
			}
			return s_chat;
		}
	}

	public static KonnectChatResultReceiver ResultReceiver
	{
		get { return Chat.ResultReceiver; }
	}

	public static string CreateGroupPrivateRoom(string otherUserId, string world)
	{
		return Chat.CreateGroupPrivateRoom(otherUserId, world);
	}
}
