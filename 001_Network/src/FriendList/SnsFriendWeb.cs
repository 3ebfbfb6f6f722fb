/*
 * Downloads one SNS friend's icon. SNSWebUrlSet stores the URL and index. SNSWebNetworkStart, run
 * as a coroutine, fills mTexture on success. SNSWebNetworkCheck reports a request that is still
 * running, and SNSWebNetworkEnd disposes a request that is still held.
 */
using System.Collections;
using UnityEngine;

namespace FriendList
{
    /// <summary>
    /// SNSフレンドのアイコン画像の取得
    /// </summary>
    public class SnsFriendWeb : MonoBehaviour
    {
        private string m_url;
        private int m_index;
        private WWW m_www;

        public Texture2D mTexture { get; private set; }

        public void SNSWebUrlSet(string url, int index)
        {
            m_url = url;
            m_index = index;
        }

        // 取得（URLがなければ何もしない）
        public IEnumerator SNSWebNetworkStart()
        {
            if (string.IsNullOrEmpty(m_url))
            {
                yield break;
            }
            m_www = new WWW(m_url);
            yield return m_www;
            // On an error, mTexture keeps its earlier value, which is null if nothing has loaded.
            // m_www is cleared afterwards, so SNSWebNetworkCheck reports idle.
            if (m_www != null && string.IsNullOrEmpty(m_www.error))
            {
                mTexture = m_www.texture;
            }
            m_www = null;
        }

        // 取得中なら true
        public bool SNSWebNetworkCheck()
        {
            return m_www != null && !m_www.isDone;
        }

        public void SNSWebNetworkEnd()
        {
            if (m_www != null)
            {
                m_www.Dispose();
                m_www = null;
            }
        }
    }
}
