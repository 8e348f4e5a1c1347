/*
 * Exposes the statistics functions through one lazily created, lock-guarded singleton. Each
 * instance method hands its work to a newly constructed LTStatisticsMode, so this class keeps no
 * state between calls. Only setting and clearing special attributes go through static
 * LTStatisticsMode methods instead.
 */
using System.Collections.Generic;
using ltbasesdk;

namespace ltbasesdk_statistics
{
    public class LTStatisticsEntry
    {
        private static readonly object _lock = new object();
        private static LTStatisticsEntry instance;

        private LTStatisticsEntry()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, and the
        /// inner check stops two threads that both saw null from creating two instances.
        /// </summary>
        public static LTStatisticsEntry GetInstance()
        {
            if (instance == null)
                lock (_lock)
                {
                    if (instance == null) instance = new LTStatisticsEntry();
                }

            return instance;
        }

        public void initStatisticsLog()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsEntry initStatisticsLog");
            new LTStatisticsMode().initModeStatisticsLog();
        }

        public void SendInitStatistics(string url)
        {
            new LTStatisticsMode().SendModeInitStatistics(url);
        }

        //账号注册统计
        public void sendAccountRegister()
        {
            new LTStatisticsMode().sendModeAccountRegister();
        }

        //账号登录统计
        public void sendAccountLogin()
        {
            new LTStatisticsMode().sendModeAccountLogin();
        }

        //账号登出统计
        public void sendAccountLogout()
        {
            new LTStatisticsMode().sendModeAccountLogout();
        }

        //账号登录失败统计
        public void sendAccountLoginFail(string errorCode, string errorMessage, string errorDetail)
        {
            new LTStatisticsMode().sendModeAccountLoginFail(errorCode, errorMessage, errorDetail);
        }

        //提供SDK层日志上传接口
        public void sendSdkEventLog(string logID, string logKey, Dictionary<string, object> LogValue)
        {
            new LTStatisticsMode().sendModeSdkEventLog(logID, logKey, LogValue);
        }

        //实时发送游戏日志
        public void sendGameInfoLog(string logID, string logKey, Dictionary<string, object> LogValue)
        {
            new LTStatisticsMode().sendModeGameinfoLog(logID, logKey, LogValue);
        }

        //批量发送游戏日志
        public void saveGameInfoLog(string logID, string logKey, Dictionary<string, object> LogValue)
        {
            // Goes to saveModeGameInfo rather than the real-time path used by sendGameInfoLog.
            new LTStatisticsMode().saveModeGameInfo(logID, logKey, LogValue);
        }

        //设置特殊属性
        public void setSpecialAttributes(Dictionary<string, string> specialAttr)
        {
            LTStatisticsMode.setModeSpecialAttributes(specialAttr);
        }

        //删除特殊属性
        public void cleanSpecialAttrbutes()
        {
            LTStatisticsMode.cleanModeSpecialAttributes();
        }

        /// <summary>
        /// Stops heartbeat logging through a new LTStatisticsMode instance, as the other calls here
        /// do.
        /// </summary>
        public void destoryStatistics()
        {
            new LTStatisticsMode().stopModeHeartBeatLog();
        }
    }
}
