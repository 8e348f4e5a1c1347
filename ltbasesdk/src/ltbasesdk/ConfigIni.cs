/*
 * Reads and writes single keys of an INI file through a new ConfigAccess built for each call. A
 * missing file gives an empty string on read and false on write, and neither method creates the
 * file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ltbasesdk
{
    public class ConfigIni
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        //Reading in the configuration file
        public static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                ConfigAccess config = new ConfigAccess(iniFilePath);
                return config.GetString(Section, Key, "");//Key does not exist when default error returns empty
            }
            else
                return String.Empty;
        }

        public static bool WriteIniData(string Section, string Key, string Value, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                ConfigAccess config = new ConfigAccess(iniFilePath);
                config.SetValue(Section, Key, Value);
                // True means only that the file existed and SetValue returned without throwing; it
                // does not say whether the stored value changed.
                return true;
            }
            return false;
        }
    }
}
