/*
 * Keeps one static list of CallbackFinish delegates shared by every subclass. AddFinish ignores
 * null and delegates already present, so each delegate is registered at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStateParamManager
{
	public delegate void CallbackFinish(bool isSuccessAll);
	
	private static List<CallbackFinish> m_callbackList = new List<CallbackFinish>();
	
	public static void AddFinish(CallbackFinish callback)
	{
		if (callback == null)
		{
			return;
		}

		if (m_callbackList.IndexOf(callback) >= 0)
		{
			return;
		}

		m_callbackList.Add(callback);
	}

	public static void RemoveFinish(CallbackFinish callback)
	{
		m_callbackList.Remove(callback);
	}

	public static void ClearFinish()
	{
		m_callbackList.Clear();
	}
}
