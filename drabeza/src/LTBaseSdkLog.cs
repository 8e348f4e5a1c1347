/*
 * Wraps Unity's Debug.Log, LogError and LogWarning behind one static switch. Each one-argument
 * overload passes a null context to its two-argument form, which checks the switch before calling
 * Unity.
 */
using UnityEngine;
using System;

namespace ltbasesdk {
	public class LTBaseSdkLog {
		/// <summary>
		/// Checked on every call, so setting it false at runtime silences all later messages,
		/// errors included.
		/// </summary>
		public static bool isOutLog = true;
		public static void Log(object message)
		{
			LTBaseSdkLog.Log(message, null);
		}

		public static void Log(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.Log (message, context);	
			}
		}

		public static void LogError(object message)
		{
			LTBaseSdkLog.LogError(message, null);
		}

		public static void LogError(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.LogError (message, context);	
			}
		}

		public static void LogWarning(object message)
		{
			LTBaseSdkLog.LogWarning(message, null);
		}

		public static void LogWarning(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.LogWarning (message, context);	
			}
		}

	}	
}
