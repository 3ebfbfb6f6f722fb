using UnityEngine;
using DataBase;

namespace Miladex.GpgPlugin
{
    /// <summary>
    /// 画像の読み込みステータス.
    /// </summary>
    public enum TextureState
    {
        /// <summary>
        /// 何もなし
        /// </summary>
        NONE,

        /// <summary>
        /// 未読み込み
        /// </summary>
        UNLOAD,

        /// <summary>
        /// 読み込み中
        /// </summary>
        LOADING,

        /// <summary>
        /// 読み込み終了
        /// </summary>
        COMPLETE,

        /// <summary>
        /// 読み込む画像なし
        /// </summary>
        NOTHING,

        /// <summary>
        /// エラーが発生
        /// </summary>
        ERROR
    }
}
