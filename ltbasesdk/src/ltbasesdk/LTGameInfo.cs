/*
 * Holds the game's version strings as plain properties, plus a static game type shared by all
 * code, which starts as online ("1").
 */
using UnityEngine;

namespace ltbasesdk
{
	public class LTGameInfo  {

		public const string GameType_Online="1";
		public const string GameType_Console="2";


		private string gameVersion;  
		private string gameVersionCode;
		private string gameResVersion;
		/// <summary>
		/// Static, so one value is shared process-wide; the two constants above are its intended
		/// values.
		/// </summary>
		public static string GameType=GameType_Online;
		
		
		public string GameVersion {
			get {
				return gameVersion;
			}
			set {
				gameVersion = value;
			}
		}
		
		public string GameVersionCode {
			get {
				return gameVersionCode;
			}
			set {
				gameVersionCode = value;
			}
		}
		
		public string GameResVersion {
			get {
				return gameResVersion;
			}
			set {
				gameResVersion = value;
			}
		}
	}
}
