/*
 * Runs the heartbeat report. A System.Threading.Timer fires 100 ms after
 * CreateStatisticsHeartBeat, then again every mTime milliseconds. Each tick builds a fresh
 * LTStatisticsMode and sends one heartbeat log. DestroyStatisticsHeartBeat stops and releases the
 * timer, so a later Create call can start a new one.
 */
using System.Threading;
using ltbasesdk;

namespace ltbasesdk_statistics
{
    //心跳统计
    public class LTStatisticsHeartBeat
    {
        private static object _lock = new object();
        /// <summary>
        /// 5 * 60 * 1000 = 300000 ms, the wait between ticks after the first.
        /// </summary>
        int mTime = 5 * 60 * 1000;//更改为5分钟
        Timer threadTimer;

        private static LTStatisticsHeartBeat instance = null;
        public static LTStatisticsHeartBeat GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTStatisticsHeartBeat();
                    }
                }
            }

            return instance;
        }

        private void Run(object state)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsHeartBeat  Run state:"+state);
            new LTStatisticsMode().sendModeHeartBeatLog();
        }

        /// <summary>
        /// 创建心跳上报
        /// </summary>
        public void CreateStatisticsHeartBeat()
        {
            LTBaseSdkLog.Log("LTStatisticsLog   CreateStatisticsHeartBeat ");
            if (threadTimer == null)
            {
                // Callbacks run on a thread-pool thread. The null check keeps a second call from
                // starting a second timer.
                threadTimer = new Timer(Run, this, 100, mTime);
            }
        }

        /// <summary>
        /// 销毁心跳上报
        /// </summary>
        public void DestroyStatisticsHeartBeat()
        {
            if (threadTimer != null)
            {
                threadTimer.Change(Timeout.Infinite, Timeout.Infinite);
                threadTimer.Dispose();
                // Clearing the field lets CreateStatisticsHeartBeat build a new timer later.
                threadTimer = null;
            }
        }

    }
}
