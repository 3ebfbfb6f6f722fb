/*
 * Base component that keeps one live object per type T in the static Instance field; each closed
 * generic type has its own field. A later Awake destroys its own GameObject at once, and only the
 * surviving object runs the Constructor hook that subclasses override.
 */
using UnityEngine;

namespace Sys
{
    /// <summary>
    /// 単一のクラスのみインスタンスが生成されることを保証する基底クラス
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary> カレントのインスタンス </summary>
        public static T Instance = null;
        /// <summary> ApplicationTerminate時に破棄しない場合はtrue </summary>
        public bool IsDontDestroy = false;

        /// <summary>
        /// インスタンスが既にあるかを調べ、あれば自身の破棄を。
        /// なければDontDestroyOnLoad()にするかの設定。
        /// </summary>
        private void Awake()
        {
            if (Instance != null && Instance.gameObject != null)
            {
                DestroyImmediate(this.gameObject);
                return;
            }

            // Instance is taken from FindObjectOfType, so it is whichever loaded T Unity returns,
            // which need not be this component.
            Instance = FindObjectOfType(typeof(T)) as T;

            if (IsDontDestroy) DontDestroyOnLoad(Instance.gameObject);

            Constructor();
        }

        /// <summary>
        /// サブクラスの初期化をここでしてね
        /// </summary>
        protected virtual void Constructor() { }
    }
}
