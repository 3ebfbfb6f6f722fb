using UnityEngine;

/// <summary>
/// 画面のSafeAreaを持つ（シーンに置かれ、Common.Scene.SafeAreaScalerが参照する）
/// </summary>
public class SafeAreaFitter : MonoBehaviour
{
    /// <summary>
    /// 端末のSafeArea
    /// </summary>
    public Rect SafeArea
    {
        get { return Screen.safeArea; }
    }

    /// <summary>
    /// 画面全体
    /// </summary>
    public static Rect WholeScreen
    {
        get { return new Rect(0, 0, Screen.width, Screen.height); }
    }
}
