/*
 * Runs a background thread that sets every signal slot once per tick. Consumers poll IsSignalled
 * and call ResetSignal, so each slot fires at most once per tick however often it is polled. The
 * slot count is fixed by the constructor. RequestStop ends the loop after the current sleep at the
 * latest.
 */
using System;
using System.Threading;

namespace Gecko
{
    /// <summary>
    /// Background ticker that rate-limits display refreshes: every tick it sets all signal slots,
    /// and a consumer refreshes only when its slot is set, then resets it.
    /// </summary>
    public class TickerThread
    {
        private readonly bool[] m_bSignals;
        /// <summary>
        /// Read again on every loop, so SetTickTime applies from the next tick; 40 ms is about 25
        /// ticks a second.
        /// </summary>
        private volatile int m_nTickTimeMs = 40;
        private volatile bool m_bStopRequested;
        private Thread m_Thread;

        public TickerThread(int nSlots)
        {
            m_bSignals = new bool[nSlots];
        }

        public void Start()
        {
            m_bStopRequested = false;
            // A background thread does not keep the process alive on exit.
            m_Thread = new Thread(Run);
            m_Thread.IsBackground = true;
            m_Thread.Name = "DisplayTicker";
            m_Thread.Start();
        }

        public void RequestStop()
        {
            m_bStopRequested = true;
        }

        public void SetTickTime(int nMilliseconds)
        {
            // Clamped to at least 1 ms; zero or a negative value becomes 1.
            m_nTickTimeMs = Math.Max(1, nMilliseconds);
        }

        public bool IsSignalled(int nSlot)
        {
            // A slot outside the range reads as not signalled, and resetting it does nothing.
            return nSlot >= 0 && nSlot < m_bSignals.Length && m_bSignals[nSlot];
        }

        public void ResetSignal(int nSlot)
        {
            if (nSlot >= 0 && nSlot < m_bSignals.Length)
                m_bSignals[nSlot] = false;
        }

        private void Run()
        {
            while (!m_bStopRequested)
            {
                for (int i = 0; i < m_bSignals.Length; i++)
                    m_bSignals[i] = true;
                Thread.Sleep(m_nTickTimeMs);
            }
        }
    }
}
