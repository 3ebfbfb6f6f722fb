using UnityEngine;

/// <summary>
/// 画面部品の基底クラス
/// </summary>
public class MonoBehaviourBase : MonoBehaviour
{
}
