using UnityEngine;

/// <summary>
/// シーン上に一つだけ存在するMonoBehaviourの基底クラス.
/// Instance は既にあるものをシーンから探す（生成はしない）。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// インスタンス
	/// </summary>
	protected static T s_instance;

	/// <summary>
	/// インスタンスのGameObject
	/// </summary>
	protected static GameObject s_instanceObject;

	public static T Instance
	{
		get
		{
			if( s_instance == null )
			{
				s_instance = FindObjectOfType<T>();
				s_instanceObject = ( s_instance != null ) ? s_instance.gameObject : null;
			}
			return s_instance;
		}
	}
}
