using System;
using UnityEngine;

/// <summary>
/// 決定機で閃く選手判定
/// </summary>
[JsonSerializable()]
public class PickupUnits : System.ICloneable
{
    public int target_type;  // 判定要素
    public int target_value; // 数値

    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public PickupUnits()
    {
    }

    /// <summary>
    /// 複製処理
    /// </summary>
    /// <returns>オブジェクト</returns>
    public object Clone()
    {
        PickupUnits clone = new PickupUnits();
        clone.CopyFrom(this);
        return clone;
    }

    /// <summary>
    /// 複製処理
    /// </summary>
    /// <param name="src">複製元スコア</param>
    public void CopyFrom(PickupUnits src)
    {
        // A null source leaves the fields unchanged, so Clone of a PickupUnits always copies both
        // values.
        if (src != null)
        {
            target_type = src.target_type;
            target_value = src.target_value;
        }
    }
}
