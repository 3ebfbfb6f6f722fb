using UnityEngine;

/// <summary>
/// GameObject / Transform の拡張
/// </summary>
public static class UnityExtensions
{
    /// <summary>
    /// オブジェクト自身か子（非アクティブも含む）のコンポーネント（Utility.FindComponentと同じ）
    /// </summary>
    public static T FindComponent<T>(this GameObject obj) where T : Component
    {
        return Utility.FindComponent<T>(obj);
    }

    /// <summary>
    /// ローカル座標の X だけを設定する
    /// </summary>
    public static void SetLocalPositionX(this Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    /// <summary>
    /// ローカル座標の Y だけを設定する
    /// </summary>
    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    /// <summary>
    /// ローカル座標の Y に加える
    /// </summary>
    public static void AddLocalPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y += y;
        transform.localPosition = position;
    }
}
