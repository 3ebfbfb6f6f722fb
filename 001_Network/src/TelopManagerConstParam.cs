using System;
using UnityEngine;

/// <summary>
/// テロップのパラメータ.
/// </summary>
[Serializable]
public class TelopManagerConstParam
{
    /// <summary>
    /// Serializable, so inspector values override these defaults.
    /// </summary>
    public float TELOP_MARGIN_OFFSET_END = 3f;
    public float TELOP_WAIT_TIME = 0.5f;
    public float TELOP_MOVE_WIDTH = 100f;

    /// <summary>
    /// テロップの状態
    /// </summary>
    public enum STATE
    {
        NONE,       /// 不正値
        INIT,       /// 初期状態
        IN,         /// テロップが流れてくる
        WAIT,       /// テロップの処理完了後、一定時間待ち状態
        MOVE,       /// テロップの移動時
        NEXT_SETTING, /// 次のテロップの準備中
    }
}
