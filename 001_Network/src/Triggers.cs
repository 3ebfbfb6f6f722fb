using UnityEngine;

/// <summary>
/// カットシーンの中に置くトリガーの基底. 再生中のカットシーン(cutScene)を派生クラスが参照する.
/// </summary>
public abstract class Triggers : MonoBehaviour
{
	protected CutScene cutScene;
}
