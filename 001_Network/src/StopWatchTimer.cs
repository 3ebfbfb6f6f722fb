/*
 * Wraps System.Diagnostics.Stopwatch: Start after Stop adds to the elapsed time, and Reset both
 * stops the timer and sets the time back to zero.
 */
using System;
using System.Diagnostics;

/// <summary>
/// 経過時間計測（端末の実時間）
/// </summary>
public class StopWatchTimer
{
    private Stopwatch m_stopwatch = new Stopwatch();

    public void Start()
    {
        m_stopwatch.Start();
    }

    public void Stop()
    {
        m_stopwatch.Stop();
    }

    public void Reset()
    {
        m_stopwatch.Reset();
    }

    /// <summary>
    /// Startからの経過時間
    /// </summary>
    public TimeSpan GetElapsed()
    {
        return m_stopwatch.Elapsed;
    }
}
