/*
 * Takes actions from any thread and runs them during the next Update of a scene-persistent
 * Scheduler object. The queue is locked only to enqueue and dequeue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 処理を次のフレームでメインスレッドから実行する
/// </summary>
public class Scheduler : MonoBehaviour
{
    private static Scheduler s_instance = null;

    private readonly Queue<Action> m_actions = new Queue<Action>();

    public static void Add(Action action)
    {
        // This creates a GameObject, which Unity allows only on the main thread, so the first Add
        // has to come from there.
        if (s_instance == null)
        {
            GameObject obj = new GameObject("Scheduler");
            DontDestroyOnLoad(obj);
            s_instance = obj.AddComponent<Scheduler>();
        }
        lock (s_instance.m_actions)
        {
            s_instance.m_actions.Enqueue(action);
        }
    }

    private void Update()
    {
        while (true)
        {
            Action action;
            lock (m_actions)
            {
                if (m_actions.Count == 0)
                {
                    return;
                }
                action = m_actions.Dequeue();
            }
            // The action runs outside the lock, so it can call Add. Actions added this way also
            // run within this same Update, because the loop continues until the queue is empty.
            action();
        }
    }
}
