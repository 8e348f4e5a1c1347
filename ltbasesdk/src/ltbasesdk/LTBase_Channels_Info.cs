/*
 * Holds the channel identity that LTChannelsManage reads by reflection through these getters: the
 * package and class names combine into ltbasesdk.LTBase_Channels_Steam, and CHANNELS_VER becomes
 * the suffix of LTBaseConstant.SDKVER.
 */
using System;

namespace ltbasesdk
{
    public class LTBase_Channels_Info
    {
        public static string CHANNELS_VER = "10567.005";
		public static string PackageName = "ltbasesdk";
		public static string ClassName = "LTBase_Channels_Steam";
        public static string Other_Ver = "V154";

        public static String getPackageName()
        {
			return PackageName;
        }
		public static String getClassName()
		{
			return ClassName;
		}

        public static String getotherVer()
        {
            return Other_Ver;
        }

        public static String getCHANNELS_VER()
        {
            return CHANNELS_VER;
        }

    }
}
