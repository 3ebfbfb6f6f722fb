//------------------------------------------------------------------------------
// File : ThreadManager.cs
// 概  要  : マルチスレッド管理クラス
//------------------------------------------------------------------------------
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Sys
{
    /// <summary>
    /// マルチスレッド管理
    /// Sys.Singleton<ThreadManager>.Instance でアクセスして下さい
    /// </summary>
    public class ThreadManager : Singleton<ThreadManager>
    {
        // スレッド数
        public static int sThreadCount = 0;
        /// <summary>
        /// RunAsync reads this limit from whatever thread calls it.
        /// </summary>
        public int MaxThreadCount = 8;	// 最大マルチスレッド数

        /// <summary>
        /// ThreadPool用のコールバック呼び出し処理
        /// </summary>
        static WaitCallback OneArgCallback = (object action) =>
        {
            // Exceptions from the action are caught and discarded. The finally block always gives
            // back the slot that RunAsync counted.
            try
            {
                ((Action)action)();
            }
            catch
            {
            }
            finally
            {
                Interlocked.Decrement(ref sThreadCount);
            }
        };

        // メインスレッドで処理したい処理は
        // ここに積んでおく
        List<Action> mSafeFuncQueue = new List<Action>();
        /// <summary>
        /// Scratch list touched only on the main thread, so actions can run without holding the
        /// queue lock.
        /// </summary>
        List<Action> mSafeFuncWorks = new List<Action>();

        /// <summary>
        /// メインスレッドでの処理
        /// </summary>
        public void Update()
        {
            lock (mSafeFuncQueue)
            {
                if (mSafeFuncQueue.Count <= 0)
                {
                    return;
                }

                // Copying and then clearing means actions queued while the works run wait for the
                // next Update.
                mSafeFuncWorks.Clear();
                mSafeFuncWorks.AddRange(mSafeFuncQueue);
                mSafeFuncQueue.Clear();
            }

            // ※ここでやる事自体はworksの処理だけなのでlockの外に出してます
            foreach (var work in mSafeFuncWorks)
            {
                // Runs outside the lock so worker threads can keep calling RunOnMainThread during
                // these calls.
                work();
            }
        }

        /// <summary>
        /// マルチスレッドで関数を走らせて終わったら指定関数を実行
        /// </summary>
        public static void Run(Action threadFunc, Action endCallback = null)
        {
            RunAsync(() =>
            {
                threadFunc();
                // endCallback is not called on the worker. It is queued and runs on the main
                // thread's next Update after threadFunc returns.
                RunOnMainThread(() =>
                {
                    if (endCallback != null)
                    {
                        endCallback();
                    }
                });
            });
        }

        /// <summary>
        /// マルチスレッドで関数を別スレッドで実行
        /// </summary>
        public static void RunAsync(Action threadFunc)
        {
            // マルチスレッド数が既定値を超えたら待機
            while (sThreadCount >= Singleton<ThreadManager>.Instance.MaxThreadCount)
            {
                // The calling thread polls every millisecond until a running action finishes and
                // decrements the count.
                Thread.Sleep(1);
            }

            // Counting before queuing means items waiting in the ThreadPool already take up a
            // slot.
            Interlocked.Increment(ref sThreadCount);
            ThreadPool.QueueUserWorkItem(OneArgCallback, threadFunc);
        }

        /// <summary>
        /// メインスレッドで処理して欲しい処理追加
        /// </summary>
        public static void RunOnMainThread(Action safeFunc)
        {
            // Uses the same list object that Update locks, so adds and swaps never overlap.
            lock (Singleton<ThreadManager>.Instance.mSafeFuncQueue)
            {
                Singleton<ThreadManager>.Instance.mSafeFuncQueue.Add(safeFunc);
            }
        }
    }
}
