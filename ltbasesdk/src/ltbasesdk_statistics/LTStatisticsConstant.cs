namespace ltbasesdk_statistics
{
    public class LTStatisticsConstant
    {
        /// <summary>
        /// Log ids that pass by default: the ids the SDK itself sends outside the always-sent set.
        /// </summary>
        public static readonly string[] DefaultValidLogID =
        {
            "4", "31", "32", "2990", "2991", "3004", "3005", "4010", "4012",
            "5006", "5007", "5010", "5011", "5012", "5013", "11003"
        };
    }
}
