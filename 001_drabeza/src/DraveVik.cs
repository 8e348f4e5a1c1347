using UnityEngine;
using System;

namespace drabeza {
	public class DraveVik {
		/// <summary>
		/// Global switch checked on every call; false silences plain, error and warning output
		/// alike, so errors vanish too. Being a mutable static field, any code may flip it at
		/// runtime.
		/// </summary>
		public static bool isOutLog = true;
		public static void Log(object message)
		{
			// Passing null context logs with no scene object attached; the switch is checked only
			// in the two-argument overload.
			DraveVik.Log(message, null);
		}

		public static void Log(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.Log (message, context);	
			}
		}

		public static void LogError(object message)
		{
			DraveVik.LogError(message, null);
		}

		public static void LogError(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.LogError (message, context);	
			}
		}

		public static void LogWarning(object message)
		{
			DraveVik.LogWarning(message, null);
		}

		public static void LogWarning(object message, UnityEngine.Object context)
		{
			if (isOutLog) {
				UnityEngine.Debug.LogWarning (message, context);	
			}
		}

	}	
}
