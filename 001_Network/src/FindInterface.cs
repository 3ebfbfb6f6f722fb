/*
 * An extension method that walks from a Transform's parent up to the root and calls the action on
 * every component of each ancestor that implements T. The Transform itself is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public static class FindInterface
{
	//実行されたオブジェクト自身の親をすべて探索して対象のインターフェースを持ったもののメソッドを呼ぶ
	public static void DoParentEventSystemHandler<T>(this Transform self, Action<T> action)
		where T : IEventSystemHandler
	{
		if (action == null)
		{
			return;
		}
		for (Transform ptr = self.transform.parent; ptr != null; ptr = ptr.parent)
		{
			foreach (Component component in ptr.GetComponents<Component>())
			{
				if (component is T)
				{
					action((T)(IEventSystemHandler)component);
				}
			}
		}
	}
}
