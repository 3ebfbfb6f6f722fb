/*
 * Shadows the base Instance with a lazy getter that, on first read, builds a GameObject named
 * after T, adds a T component and hands the object to CommonObject.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Singleton化されたMonoBehaviour実装クラス.
/// </summary>
public class BellevoSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
	/// <summary>
	/// インスタンス
	/// </summary>
	new public static T Instance 
	{
		get 
		{
			// Later reads reuse the stored component.
			if( s_instance == null )
			{
				BellevoSingletonMonoBehaviour<T>.CreateInstance();
			}

			return s_instance;
		}
	}

	/// <summary>
	/// インスタンスを生成し呼び出し元のオブジェクトにアタッチする
	/// </summary>
	public static void CreateInstance()
	{
		s_instanceObject = new GameObject( ( ( MemberInfo )typeof( T ) ).Name );
		s_instance = s_instanceObject.AddComponent<T> ();
		CommonObject.Instance.Attach( s_instanceObject );
	}
}
