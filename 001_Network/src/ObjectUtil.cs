using UnityEngine;

/// <summary>
/// GameObject の補助
/// </summary>
public static class ObjectUtil
{
	// child を parent の子にする（ローカルの位置・大きさはそのまま）
	public static void AttachChild( GameObject parent, GameObject child )
	{
		child.transform.SetParent( parent.transform, false );
	}
}
